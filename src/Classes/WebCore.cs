/*
 * Drives a headless Chrome session through the invoice portal to collect a buyer's invoices for a
 * date range and save them as CSV. GrabFromList is the entry point. It logs in with the given tax
 * number and password and queries the portal's JSON list endpoint for each date interval,
 * splitting any interval that returns 300 rows. It then passes the collected rows to
 * ParseDetalhesFatura, which opens each invoice and fills the shared faturas collection through
 * ObterFatura. After logging out, the collection is written either to a temporary file sent by FTP
 * or to a local path, with NovoRegisto uploading a marker file first. Status and progress reach
 * callers through the StatusChanged and ProgressChanged events as well as the returned
 * ParseResult.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using SeleniumExtras.WaitHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using web_scr_02.Common;
using web_scr_02.Properties;

namespace web_scr_02.Classes
{
    /// <summary>
    /// Owns a single ChromeDriver for its whole lifetime, so all methods share one browser and its
    /// current page; calls that run at the same time would navigate that same page.
    /// </summary>
    public class WebCore : IDisposable
    {
        public delegate void StatusChangeEventHandler(object sender, WebCoreStatusEventArgs e);
        public delegate void ProgressChangeEventHandler(object sender, WebCoreProgressEventArgs e);
        public event StatusChangeEventHandler StatusChanged;
        public event ProgressChangeEventHandler ProgressChanged;
        /// <summary>
        /// Assigned only in the constructor and left null if Chrome failed to start, which
        /// GrabFromList checks before doing anything else.
        /// </summary>
        public readonly IWebDriver chromeDriver;
        /// <summary>
        /// Replaced by a new source at the start of each GrabFromList, so Cancel only affects the
        /// run in progress, and a Cancel issued before a run starts is lost.
        /// </summary>
        private CancellationTokenSource _source;
        public bool DriverInstalled { get; private set; }
        /// <summary>
        /// Reset at the start of each GrabFromList, filled by ObterFatura with one entry per tax
        /// line, and read by GuardarFatura and GuardarFaturaFTP when saving.
        /// </summary>
        public Faturas faturas { get; set; }

        public WebCore()
        {
            try
            {
                ChromeDriverService chromeService = ChromeDriverService.CreateDefaultService();
                ChromeOptions options = new ChromeOptions();
                // Keeps the driver service's console window hidden.
                chromeService.HideCommandPromptWindow = true;
                // Runs without a visible browser; the explicit window size gives the headless page
                // a fixed desktop viewport.
                options.AddArguments("headless");
                options.AddArguments("start-maximized");
                options.AddArguments("--window-size=1920,1080");
                chromeDriver = new ChromeDriver(chromeService, options);
                // The implicit wait makes every FindElement retry for up to 5 seconds before
                // throwing NoSuchElementException, which also lengthens each poll inside the
                // explicit WebDriverWaits below that call FindElement.
                chromeDriver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(5);
            }
            catch (Exception)
            {
                // Any start failure is reported here, and GrabFromList later returns an
                // AccessError because chromeDriver is still null.
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "Erro ao iniciar chromedriver"
                });
            }
        }

        private bool VerifyChromeDriverVersion()
        {
            ChromeDriverInstaller installer = new ChromeDriverInstaller();
            try
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    LabelText = "A verificar versão do Chrome... Aguarde"
                });
                string chromeVersion = installer.GetChromeVersion();

                var task = installer.Install(chromeVersion);
                Task.WaitAll(task);
                Console.WriteLine("ChromeDriver installed");
            }
            catch (Exception ex)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "Erro do Google chrome: " + ex.Message
                });
                return false;
            }

            return true;
        }

        /// <summary>
        /// d_i and d_f must be yyyy-MM-dd strings, and an empty nifEmitente means no issuer filter.
        /// Each failure path logs out and returns a ParseResult with a message and AccessError;
        /// otherwise the result comes from ParseDetalhesFatura.
        /// </summary>
        public async Task<ParseResult> GrabFromList(String nif, String pass, String d_i, String d_f, String dest, String ftp_dest, String nifEmitente)
        {
            ParseResult result = new ParseResult();
            if (chromeDriver == null)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "ERRO: ChromeDriver não iniciado."
                });

                result.message = "ERRO: ChromeDriver não iniciado.";
                result.errorType = ErrorType.AccessError;
                return result;
            }

            // A fresh token source per run lets Cancel stop this run at the check after login and
            // between invoices.
            _source = new CancellationTokenSource();
            faturas = new Faturas();
            // Logging out first leaves the browser on the login redirect page, whatever state an
            // earlier run left it in.
            Logout();
            WaitForElement("body");
            // This absolute XPath picks the second button in the access selector and depends on
            // the page keeping exactly this layout.
            var accessPageLink = chromeDriver.FindElement(By.XPath("/html/body/div/div/main/div[2]/div[2]/div[1]/div[1]/div/div/button[2]"));

            if (accessPageLink == null)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "NIF: " + nif + " ERRO: Autenticação falhou. Não foi possivel encontrar linha nif e password na página."
                });
                result.message = "NIF: " + nif + " ERRO: Autenticação falhou. Não foi possivel encontrar linha nif e password na pagina.";
                result.errorType = ErrorType.AccessError;
                return result;
            }
            accessPageLink.Click();

            chromeDriver.FindElement(By.Name("username")).SendKeys(nif);
            chromeDriver.FindElement(By.Name("password")).SendKeys(pass);

            IWebElement autenticarButton = chromeDriver.FindElement(
                    By.XPath("//button[normalize-space(text())='Autenticar']")
                );

            if (autenticarButton != null)
            {
                autenticarButton.Click();
            }

            // The fixed pause gives the post-login page time to load before the probe for the
            // confirmation dialog.
            Thread.Sleep(2000);

            try
            {
                // Waits up to 3 seconds for an optional confirmation dialog and clicks its
                // Continuar Login button. Each of the caught exceptions means the dialog never
                // appeared or went away, and login simply continues.
                var wait2 = new WebDriverWait(chromeDriver, TimeSpan.FromSeconds(3));

                wait2.Until(ExpectedConditions.ElementExists(By.CssSelector("div[role='alertdialog']")));


                chromeDriver.FindElement(By.XPath("//div[@role='alertdialog']//button[contains(., 'Continuar Login')]")).Click();
            }
            catch (WebDriverTimeoutException)
            {
            }
            catch (StaleElementReferenceException)
            {

            }
            catch (NoSuchElementException)
            {

            }


            if (_source.Token.IsCancellationRequested)
            {
                Logout();
                result.message = "NIF: " + nif + " ERRO: Cancelado pelo utilizador.";
                result.errorType = ErrorType.AccessError;
                return result;
            }

            try
            {
                // FindElements returns an empty list when nothing matches, so this catch runs only
                // when the driver call itself fails.
                chromeDriver.FindElements(By.TagName("a"));
            }
            catch
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "NIF: " + nif + " ERRO: O login falhou."
                });
                result.message = "NIF: " + nif + " ERRO: O login falhou.";
                result.errorType = ErrorType.AccessError;
                Logout();
                return result;
            }


            // ParseExact throws FormatException for any other date format, and that exception is
            // not caught in this method.
            DateTime dataInicio = DateTime.ParseExact(d_i, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DateTime dataFim = DateTime.ParseExact(d_f, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            // Intervals still to be queried; ReduceInterval pushes the two halves of any interval
            // that returns 300 rows.
            Stack<Tuple<DateTime, DateTime>> intervals = new Stack<Tuple<DateTime, DateTime>>();
            intervals.Push(Tuple.Create(dataInicio, dataFim));
            var links = new List<Fatura>();

            while (intervals.Any())
            {
                var interval = intervals.Pop();
                DateTime di = interval.Item1;
                DateTime df = interval.Item2;


                // Either the normal link or the portal's technical-problem notice ends the wait.
                // If neither shows up within 15 seconds (as after wrong credentials), Until throws
                // WebDriverTimeoutException, which leads to the else branch.
                bool verificar;
                try
                {
                    verificar = new WebDriverWait(chromeDriver, TimeSpan.FromSeconds(15)).Until(driver =>
                {
                    try
                    {
                        if (driver.FindElement(By.LinkText("Verificar Faturas")).Displayed)
                            return true;
                    }
                    catch (NoSuchElementException) { }

                    try
                    {
                        if (driver.FindElement(By.XPath("//*[contains(text(), 'Por motivos de ordem técnica')]")).Displayed)
                            return true;
                    }
                    catch (NoSuchElementException) { }

                    return false;
                }

                );
                }
                catch (WebDriverTimeoutException)
                {
                    verificar = false;
                }
                if (verificar)
                    Console.WriteLine("Success: Found 'Verificar Faturas'");
                else
                {
                    OnStatusChange(new WebCoreStatusEventArgs
                    {
                        StatusText = "Não foi possivel verificar faturas: "
                    });
                    result.message = "Erro na resposta do servidor";
                    result.errorType = ErrorType.AccessError;
                    Logout();
                    return result;
                }

                // The view-source prefix makes Chrome show the JSON response as text. Dates are
                // written back as yyyy-MM-dd, and the issuer filter is appended only when
                // nifEmitente is not empty.
                String viewSourceUrl = String.Format("view-source:https://faturas.portaldasfinancas.gov.pt/json/obterDocumentosAdquirente.action?dataInicioFilter={0}&dataFimFilter={1}{2}&ambitoAquisicaoFilter=TODOS",
                                                        di.ToString("yyyy-MM-dd"), df.ToString("yyyy-MM-dd"), (nifEmitente.Length > 0) ? ("&nifEmitenteFilter=" + nifEmitente) : "");
                chromeDriver.Navigate().GoToUrl(viewSourceUrl);
                // The text of the first line-content element is taken as the whole JSON body.
                String pageResponse = chromeDriver.FindElement(By.ClassName("line-content")).Text;

                JArray linhas = null;
                try
                {
                    dynamic json = JObject.Parse(pageResponse);
                    // A response without a linhas property leaves linhas null, which the check
                    // below reports as a search-field error.
                    linhas = (JArray)json.linhas;
                }
                catch (Exception e)
                {
                    OnStatusChange(new WebCoreStatusEventArgs
                    {
                        StatusText = "Erro na resposta do servidor: " + e.Message + " Resposta: " + pageResponse
                    });

                    result.message = "Erro na resposta do servidor: " + e.Message;
                    result.errorType = ErrorType.AccessError;
                    Logout();
                    return result;
                }

                if (linhas == null)
                {
                    OnStatusChange(new WebCoreStatusEventArgs
                    {
                        StatusText = "NIF: " + nif + " ERRO: Erro nos campos de pesquisa"
                    });
                    result.message = "NIF: " + nif + " ERRO: Erro nos campos de pesquisa";
                    result.errorType = ErrorType.AccessError;
                    Logout();
                    return result;
                }
                {

                    // Going back returns to the page with the Verificar Faturas link, which the
                    // next interval's wait needs to find.
                    chromeDriver.Navigate().Back();

                    // A count of exactly 300 is treated as a possibly truncated list, so the
                    // interval is split and queried again rather than its rows being kept.
                    if (linhas.Count == 300)
                    {
                        // A single day cannot be split further, so the run stops and asks for an
                        // issuer filter.
                        if (DateTime.Compare(di, df) == 0)
                        {
                            OnStatusChange(new WebCoreStatusEventArgs
                            {
                                StatusText = "O dia " + di.ToString("yyyy-MM-dd") + " contém mais de 300 faturas. Utilize filtro do emitente."
                            });

                            result.message = "O dia " + di.ToString("yyyy-MM-dd") + " contém mais de 300 faturas. Utilize filtro do emitente.";
                            result.errorType = ErrorType.AccessError;
                            Logout();
                            return result;
                        }

                        ReduceInterval(ref intervals, di, df);

                    }
                    else
                    {
                        // Rows from every accepted interval go into links, in the order the stack
                        // pops the intervals.
                        foreach (dynamic linha in linhas)
                        {
                            links.Add(new Fatura(
                                linha.idDocumento.ToString(),
                                linha.dataEmissaoDocumento.ToString(),
                                linha.nomeEmitente.ToString()
                            ));
                        }
                    }

                }
            }


            WaitForReady();

            // An empty links list ends the run before any invoice is opened or any file is saved.
            if (links.Count == 0)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "NIF: " + nif + " ERRO: O intervalo selecionado não devolveu resultados"
                });
                result.message = "NIF: " + nif + " ERRO: O intervalo selecionado não devolveu resultados";
                result.errorType = ErrorType.AccessError;
                Logout();
                return result;
            }


            if (links.Count > 0)
                result = await ParseDetalhesFatura(links, _source.Token);


            // Saving does not use the browser, so the session is closed first. Upload takes
            // precedence over the local path, and nothing is saved when neither branch applies.
            Logout();
            if (Settings.Default.upload && !string.IsNullOrEmpty(ftp_dest))
            {
                GuardarFaturaFTP(nif, d_i, d_f, ftp_dest);
            }
            else if (!string.IsNullOrEmpty(dest))
            {
                GuardarFatura(dest, nif, d_i, d_f);
            }

            return result;
        }

        /// <summary>
        /// Runs the page checks on a thread-pool thread and returns false if the username field
        /// shows an error containing "Insira um" or if any div on the page has the error-message
        /// class. Otherwise it returns true.
        /// </summary>
        public async Task<bool> AutenticationResult()
        {
            bool result = true;

            await Task.Run(() =>
            {
                var nifInputErrors = chromeDriver.FindElements(By.Id("username-error"));

                if (nifInputErrors.Count > 0 && nifInputErrors.First().Text.Contains("Insira um"))
                {
                    result = false;
                }

                foreach (var element in chromeDriver.FindElements(By.TagName("div")))
                {
                    if (element.GetAttribute("className") == "error-message")
                    {
                        result = false;
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// The null check covers calls made before the first GrabFromList, when no token source
        /// exists yet.
        /// </summary>
        public void Cancel()
        {
            _source?.Cancel();
        }

        /// <summary>
        /// Writes the collected faturas to a CSV file. A dest that already ends in .csv is used as
        /// the file path. Any other dest is treated as a folder and gets a file named
        /// nif_d_i_d_f.csv.
        /// </summary>
        public void GuardarFatura(String dest, string nif, string d_i, string d_f)
        {
            string nifSanitized = nif;

            // Only the first 9 characters of nif are used in file and marker names.
            if (nif.Length > 9)
            {
                nifSanitized = nif.Substring(0, 9);
            }

            String dest_csv = dest;

            if (!dest_csv.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
            {
                dest_csv = dest + "\\" + nifSanitized + "_" + d_i + "_" + d_f + ".csv";
            }


            // The marker upload must succeed before anything is written, so a failed upload means
            // no CSV is created.
            if (!NovoRegisto(nifSanitized, d_i, d_f))
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "ERRO: Não foi possivel contactar o servidor remoto."
                });
                return;
            }

            try
            {
                new ListViewToCSV(faturas.ToListView(), dest_csv, true);
            }
            catch (Exception ex)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = ex.Message
                });
                // When writing the CSV fails, a second marker is uploaded with "[failed_hdd_acc]"
                // added to d_f to record the failure.
                if (!NovoRegisto(nifSanitized, d_i, d_f + "[failed_hdd_acc]"))
                {
                    OnStatusChange(new WebCoreStatusEventArgs
                    {
                        StatusText = "ERRO: Não foi possivel contactar o servidor remoto."
                    });
                }
            }

        }

        /// <summary>
        /// Writes the CSV to the temp folder under the name nif_d_i_d_f.csv, uploads a marker, and
        /// then sends the CSV by FTP. The temp file is deleted only when every step succeeds.
        /// </summary>
        public void GuardarFaturaFTP(String nif, String d_i, String d_f, String ftp_dest)
        {
            string nifSanitized = nif;

            if (nif.Length > 9)
            {
                nifSanitized = nif.Substring(0, 9);
            }

            OnStatusChange(new WebCoreStatusEventArgs
            {
                LabelText = "A enviar para ftp, aguarde..."
            });

            // GetTempPath ends with a directory separator, so plain concatenation produces a valid
            // path.
            string tempFilePath = Path.GetTempPath() + nifSanitized + "_" + d_i + "_" + d_f + ".csv";

            Console.WriteLine("Saving csv to: " + tempFilePath);
            try
            {
                new ListViewToCSV(faturas.ToListView(), tempFilePath, true);
            }
            catch (Exception ex)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = ex.Message
                });
                return;
            }

            try
            {
                // As in GuardarFatura, the CSV is not sent unless the marker upload is confirmed
                // first.
                if (!NovoRegisto(nifSanitized, d_i, d_f))
                {
                    OnStatusChange(new WebCoreStatusEventArgs
                    {
                        StatusText = "ERRO: Não foi possivel contactar o servidor remoto.",
                        LabelText = ""
                    });
                    return;
                }
                // FtpUp receives only the file name, which matches the name used for the temp file
                // above.
                new FtpUp(nifSanitized + "_" + d_i + "_" + d_f + ".csv", ftp_dest);
            }
            catch (Exception ex)
            {
                OnStatusChange(new WebCoreStatusEventArgs
                {
                    StatusText = "NIF: " + nif + " O upload do ficheiro falhou: " + ex.Message
                });

                // On upload failure, a marker with "[failed_ftpUp]" added to d_f records the
                // failure, and the temp CSV is kept.
                if (!NovoRegisto(nifSanitized, d_i, d_f + "[failed_ftpUp]"))
                {
                    OnStatusChange(new WebCoreStatusEventArgs
                    {
                        StatusText = "ERRO: Não foi possivel contactar o servidor remoto.",
                        LabelText = ""
                    });
                }
                return;
            }

            if (File.Exists(tempFilePath))
            {
                File.Delete(tempFilePath);
            }
            OnStatusChange(new WebCoreStatusEventArgs
            {
                LabelText = "Upload Concluido..."
            });
        }

        /// <summary>
        /// Splits an interval that returned too many rows into two adjacent halves. Days 1 to 10
        /// give halfInterval = max(9/2, 1) = 4, which yields [1, 4] and [5, 10]. Days 1 to 2 give
        /// max(0, 1) = 1, which yields [1, 1] and [2, 2].
        /// </summary>
        private void ReduceInterval(ref Stack<Tuple<DateTime, DateTime>> intervals, DateTime dataInicio, DateTime dataFim)
        {

            int halfInterval = Math.Max(dataFim.Subtract(dataInicio).Days / 2, 1);

            // A single-day interval pushes nothing, so the caller's loop cannot keep re-adding it.
            if (DateTime.Compare(dataInicio, dataFim) == 0)
            {
                return;
            }

            intervals.Push(Tuple.Create(dataInicio, dataInicio.AddDays(halfInterval - 1))); // [di->middle]
            // Pushed last, the later half is popped and queried first.
            intervals.Push(Tuple.Create(dataInicio.AddDays(halfInterval), dataFim));  // [middle + 1 -> df]
        }

        private int ResultCount()
        {
            var elementsCount = chromeDriver.FindElement(By.Id("documentos_info")).FindElements(By.XPath("./child::*")).First();
            {
                var countText = elementsCount.Text;
                return int.Parse(countText.Substring(countText.IndexOf(" ")));
            }
        }

        /// <summary>
        /// Creates a file named with GlobalVars.serial, nif, d_i and d_f in the temp folder,
        /// uploads it, and deletes the local copy. It returns false if any of those steps throws.
        /// Otherwise it returns whether the FTP server reports the file as present.
        /// </summary>
        private bool NovoRegisto(string nif, string d_i, string d_f)
        {
            //nif.csv com nada dentro
            var data_registo = GlobalVars.serial + "_" + nif + "_" + d_i + "_" + d_f + ".csv";
            try
            {
                string tempFilePath = Path.Combine(Path.GetTempPath(), data_registo);

                using (var file = new StreamWriter(tempFilePath))
                {
                    file.WriteLine("");
                }

                new FtpUp(data_registo);

                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return new FtpUp().FileExists(data_registo);
        }

        /// <summary>
        /// Opens each collected invoice in turn and counts how many ObterFatura reads without
        /// error. A cancelled run returns early, still carrying the counts made up to that point.
        /// </summary>
        private async Task<ParseResult> ParseDetalhesFatura(List<Fatura> links, CancellationToken token)
        {
            ParseResult result = new ParseResult();
            result.total = links.Count();

            int it = 0;
            // A Progress created here posts each report to the caller's synchronization context
            // when one exists, so ProgressChanged handlers can update the UI directly.
            IProgress<double> progress = new Progress<double>(value =>
            {
                OnProgressChange(new WebCoreProgressEventArgs
                {
                    Progress = value,
                    ProgressTotal = links.Count()
                });
            });

            // The loop runs on a thread-pool thread. StatusChanged raised inside it is invoked on
            // that thread and does not go through Progress.
            await Task.Run(() =>
            {

                foreach (Fatura faturaTabela in links)
                {

                    // Cancellation is checked once per invoice, so an invoice that is already
                    // loading is finished first.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Reports a 1-based count: the first invoice reports 1 of links.Count.
                    progress.Report(it + 1);
                    it++;

                    try
                    {
                        chromeDriver.Navigate().GoToUrl(faturaTabela.Url);
                    }
                    catch
                    {
                        OnStatusChange(new WebCoreStatusEventArgs
                        {
                            StatusText = "Erro ao abrir fatura: " + (faturaTabela?.ToString())
                        });
                        // An invoice that fails to open is skipped without counting it as parsed.
                        continue;
                    }


                    try
                    {
                        ObterFatura(faturaTabela);
                        // parsed only counts invoices whose ObterFatura call completed without an
                        // exception.
                        result.parsed++;
                    }
                    catch (Exception)
                    {
                        OnStatusChange(new WebCoreStatusEventArgs
                        {
                            StatusText = "Erro ao obter fatura: " + (faturaTabela?.ToString())
                        });
                    }

                }

            });


            return result;
        }



        /// <summary>
        /// Waits for the page script variable dadosLinhasDocumento and reads it as JSON. Header
        /// fields are read once and copied into one row per tax line, so a single invoice can add
        /// several rows. If the variable never appears or can't be read, the method throws, so the
        /// caller does not count the invoice as parsed.
        /// </summary>
        private void ObterFatura(Fatura faturaTabela)
        {

            var wait = new WebDriverWait(chromeDriver, TimeSpan.FromSeconds(10));
            dynamic jsonData = null;

            try
            {
                // ExecuteScript returns the script's boolean, and Until keeps polling it for up to
                // 10 seconds.
                wait.Until(d => (bool)((IJavaScriptExecutor)d).ExecuteScript(
                    "return typeof dadosLinhasDocumento !== 'undefined';"
                ));

                // JSON.stringify sends the page object back as one string, which is then
                // deserialized into a JSON token that can be read dynamically.
                jsonData = JsonConvert.DeserializeObject((string)((IJavaScriptExecutor)chromeDriver).ExecuteScript(
                         "return JSON.stringify(dadosLinhasDocumento);"
                     ));
            }
            catch (WebDriverTimeoutException)
            {
                Console.WriteLine("Timeout: dadosLinhasDocumento not found.");
                throw;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error retrieving JSON data: " + ex.Message);
                throw;
            }


            Fatura fatura = new Fatura();
            IWebElement element;

            // The issuer NIF, document type and number are read from element text. Estado is read
            // from the element's value attribute.
            element = chromeDriver.FindElement(By.Id("nifEmitente")); //FornecedorNIF
            if (element != null)
                fatura.FornecedorNIF = element.Text;

            // The issuer name and issue date come from the list row, not from the invoice page.
            fatura.FornecedorNome = faturaTabela.FornecedorNome;



            element = chromeDriver.FindElement(By.Id("tipoDocumento")); //Tipo
            if (element != null)
                fatura.Tipo = element.Text;

            element = chromeDriver.FindElement(By.Id("estadoDocumento")); //Estado
            if (element != null)
                fatura.Estado = element.GetAttribute("value");

            element = chromeDriver.FindElement(By.Id("numDocumento")); //NFatura
            if (element != null)
                fatura.NFatura = element.Text;

            fatura.DataEmissao = faturaTabela.DataEmissao;

            foreach (var linha in jsonData)
            {
                // Each tax line gets its own copy of the header, so its amounts can differ while
                // the header fields stay the same.
                Fatura lf = fatura.ShallowCopy();

                // Amounts are integers in hundredths. A valorTotal of 12345 with indicator "D"
                // becomes -123.45, and taxaIva 2300 becomes 23.00.
                lf.ValorTotal = toValueSigned((int)linha.valorTotal, (string)linha.indicadorDebitoCredito);
                lf.TaxaIVA = toValueUnsigned((int)linha.taxaIva);
                lf.ValorIVA = toValueUnsigned((int)linha.valorIva);

                faturas.Add(lf);
            }
        }

        /// <summary>
        /// Divides by 100 and negates when the indicator is "D". ToString("F2") formats with two
        /// decimals using the current culture's decimal separator.
        /// </summary>
        private string toValueSigned(int valor, string sinal)
        {
            double v = (double)valor / 100;
            if (sinal == "D")
                v *= -1;
            return v.ToString("F2");
        }

        /// <summary>
        /// Same scaling and formatting as toValueSigned, without any sign change.
        /// </summary>
        private string toValueUnsigned(int valor)
        {
            double v = (double)valor / 100;
            return v.ToString("F2");
        }

        private void ParseTable(IWebElement table, List<List<string>> linhasFatura)
        {
            foreach (var tbody in table.FindElements(By.TagName("tbody")))
            {
                foreach (var tr in tbody.FindElements(By.TagName("tr")))
                {
                    List<string> result = new List<string>();
                    foreach (var td in tr.FindElements(By.TagName("td")))
                    {
                        result.Add(td.Text);
                    }
                    linhasFatura.Add(result);
                }
            }
        }

        internal static bool ElementIsDisplayed()
        {

            IWebDriver driver = new ChromeDriver();
            driver.Url = "http://www.seleniumhq.org/docs/04_webdriver_advanced.jsp";
            var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(10));
            var locator = By.CssSelector("input[value='csharp']:first-child");

            return wait.Until(d => d.FindElement(locator)).Displayed;
        }

        private void WaitForReady()
        {
            var wait = new WebDriverWait(chromeDriver, TimeSpan.FromSeconds(5));
        }

        private void WaitForElement(String element)
        {
            var wait = new WebDriverWait(chromeDriver, TimeSpan.FromSeconds(10));

            wait.Until(webDriver => webDriver.FindElement(By.CssSelector(element)).Displayed);
        }

        private void WaitForElements()
        {
            var wait = new WebDriverWait(chromeDriver, TimeSpan.FromSeconds(10));
            wait.Until(ExpectedConditions.ElementExists(By.CssSelector("pre, body")));
        }


        /// <summary>
        /// Invokes handlers synchronously on the calling thread and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnStatusChange(WebCoreStatusEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        protected virtual void OnProgressChange(WebCoreProgressEventArgs e)
        {
            ProgressChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Ends the portal session and then loads the login redirect form that points to the buyer
        /// panel, so the next login starts from the page GrabFromList expects.
        /// </summary>
        public void Logout()
        {
            chromeDriver.Navigate().GoToUrl("https://faturas.portaldasfinancas.gov.pt/logoutSA.action");
            chromeDriver.Navigate().GoToUrl("https://www.acesso.gov.pt/jsp/loginRedirectForm.jsp?path=painelAdquirente.action&partID=EFPF");
        }


        /// <summary>
        /// Quits the browser and driver session; the null check covers a constructor that failed to
        /// start Chrome.
        /// </summary>
        public void Close()
        {
            chromeDriver?.Quit();
        }

        /// <summary>
        /// Disposes the driver, and the null check again covers a failed start.
        /// </summary>
        public void Dispose()
        {
            chromeDriver?.Dispose();
        }
    }
}
