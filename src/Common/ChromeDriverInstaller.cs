using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace web_scr_02.Common
{
    /// <summary>
    /// Finds the installed Chrome's version and fetches the chromedriver of that version into the
    /// program's folder.
    /// </summary>
    public class ChromeDriverInstaller
    {
        public string GetChromeVersion()
        {
            string chromePath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe", null, null);
            if (string.IsNullOrEmpty(chromePath) || !File.Exists(chromePath))
                throw new Exception("Google Chrome não encontrado.");
            return FileVersionInfo.GetVersionInfo(chromePath).FileVersion;
        }

        public async Task Install(string chromeVersion)
        {
            string url = "https://storage.googleapis.com/chrome-for-testing-public/" + chromeVersion + "/win64/chromedriver-win64.zip";
            using (HttpClient client = new HttpClient())
            using (HttpResponseMessage response = await client.GetAsync(url))
            {
                response.EnsureSuccessStatusCode();
                using (ZipArchive zip = new ZipArchive(await response.Content.ReadAsStreamAsync()))
                {
                    zip.GetEntry("chromedriver-win64/chromedriver.exe").ExtractToFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "chromedriver.exe"), true);
                }
            }
        }
    }
}
