// Stand-in for the ExpectedConditions of DotNetSeleniumExtras.WaitHelpers, which the package
// registry does not serve. It holds only the member that web_scr_02 calls.
using System;
using OpenQA.Selenium;

namespace SeleniumExtras.WaitHelpers
{
    public static class ExpectedConditions
    {
        /// <summary>
        /// A condition for WebDriverWait.Until: the first element that the locator finds. While
        /// there is none, FindElement throws NoSuchElementException, which WebDriverWait ignores
        /// and polls again.
        /// </summary>
        public static Func<IWebDriver, IWebElement> ElementExists(By locator)
        {
            return driver => driver.FindElement(locator);
        }
    }
}
