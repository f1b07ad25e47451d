/*
 * Runs the invoice fetch end to end: a Python portal fed from a JSON file, a browser set up by the
 * launcher script, and FTP servers for the central and user copies. The Portal fixture is built
 * once for the class and shares one WebCore across the tests. Each test first rewrites the portal
 * data with Escrever and repoints the settings. It then fetches through Buscar or through the main
 * window and checks the CSV files and status texts. Invoices are built in the portal's JSON shape
 * with amounts in cents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using web_scr_02.Classes;
using web_scr_02.Common;
using web_scr_02.Properties;
using web_scr_02.UI;
using Xunit;

namespace web_scr_02.Tests
{
    /// <summary>
    /// The portal stand-in (stubs/portal) with Chrome sent to it (stubs/chrome/launcher.sh), a
    /// central FTP server and one WebCore for the tests that drive it directly.
    /// </summary>
    public sealed class Portal : IDisposable
    {
        /// <summary>
        /// The data file sits in a new folder of its own, and the portal process is given its path
        /// on the command line.
        /// </summary>
        public readonly string Dados = Path.Combine(Ferramentas.NovaPasta(), "dados.json");
        public readonly FtpServer Central = new FtpServer();
        public readonly WebCore WebCore;
        private readonly Process processo;

        public Portal()
        {
            // Walks up from the test binaries until it finds a folder that holds stubs; the
            // scripts are addressed from that root.
            string raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(raiz, "stubs")))
                raiz = Path.GetDirectoryName(raiz.TrimEnd('/'));
            int port = FtpServer.FreePort();
            // Writes an empty taxpayer list first, so the file exists with valid JSON when the
            // portal is started with its path.
            File.WriteAllText(Dados, "{\"contribuintes\": []}");
            processo = Ferramentas.Iniciar("/usr/bin/python3", $"{raiz}/stubs/portal/portal.py {port} {Dados}", port);
            // Sources the launcher script with the portal port in a bash shell and prints the PATH
            // it leaves. This process then adopts that PATH. WebCore is made only after this step,
            // so anything it starts resolves through the new PATH.
            Process bash = Process.Start(new ProcessStartInfo("bash", $"-c '. {raiz}/stubs/chrome/launcher.sh {port} && printf %s \"$PATH\"'") { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("PATH", bash.StandardOutput.ReadToEnd());
            WebCore = new WebCore();
        }

        /// <summary>
        /// Replaces the whole data file with the given taxpayers under the key contribuintes;
        /// earlier data is not kept.
        /// </summary>
        public void Escrever(params JObject[] contribuintes)
        {
            File.WriteAllText(Dados, new JObject(new JProperty("contribuintes", new JArray(contribuintes))).ToString());
        }

        /// <summary>
        /// Closes WebCore before killing the portal process, then stops the central FTP server.
        /// </summary>
        public void Dispose()
        {
            WebCore.Close();
            processo.Kill();
            Central.Dispose();
        }
    }

    /// <summary>
    /// Posts to the thread of one window. Mono's WindowsFormsSynchronizationContext posts to the
    /// thread of the first test that made it.
    /// </summary>
    public sealed class Janela : SynchronizationContext
    {
        private readonly Control janela;

        public Janela(Control janela)
        {
            this.janela = janela;
        }

        /// <summary>
        /// Only Post is overridden. BeginInvoke queues the callback on the window's thread, which
        /// the main-window test pumps with Application.DoEvents. Send keeps the base behaviour of
        /// running the callback inline.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            janela.BeginInvoke(d, state);
        }
    }

    public class FetchTests : IClassFixture<Portal>
    {
        private readonly Portal portal;
        private readonly List<string> estados = new List<string>();

        /// <summary>
        /// xUnit makes a new FetchTests for each test but shares the one Portal. The serial TESTE
        /// becomes the prefix of the central copy's name, as in
        /// TESTE_123456789_2024-01-01_2024-01-31.csv. Upload to the user's server starts switched
        /// off for every test.
        /// </summary>
        public FetchTests(Portal portal)
        {
            this.portal = portal;
            GlobalVars.serial = "TESTE";
            Settings.Default.upload = false;
        }

        private static JObject Contribuinte(string nif, string password, IEnumerable<JObject> faturas)
        {
            return JObject.FromObject(new { nif, password, faturas });
        }

        // An invoice with one line per (cents, "C" or "D") pair; the VAT rate is 23%.
        private static JObject Fatura(int id, string nifEmitente, string data, params object[] linhas)
        {
            // valorIva is 23/123 of the line total with integer division: 12300 cents gives 2300,
            // expected as Valor(23) beside Valor(123), and 6150 gives 1150. linhas.Length / 2
            // drops a trailing unpaired value.
            return JObject.FromObject(new
            {
                idDocumento = id, nifEmitente, nomeEmitente = "Emitente " + nifEmitente, tipoDocumento = "Fatura", numDocumento = "FT " + id,
                estadoDocumento = "Registado", dataEmissaoDocumento = data,
                linhas = Enumerable.Range(0, linhas.Length / 2).Select(i => new { valorTotal = linhas[2 * i], indicadorDebitoCredito = linhas[2 * i + 1], taxaIva = 2300, valorIva = (int)linhas[2 * i] * 23 / 123 })
            });
        }

        /// <summary>
        /// Makes invoices numbered primeiro to primeiro + quantas - 1, all from issuer 500100200,
        /// each with one 100-cent credit line and dated by the data function.
        /// </summary>
        private static IEnumerable<JObject> Muitas(int primeiro, int quantas, Func<int, string> data)
        {
            return Enumerable.Range(primeiro, quantas).Select(i => Fatura(i, "500100200", data(i), 100, "C"));
        }

        private static string Valor(double v)
        {
            return v.ToString("F2");
        }

        /// <summary>
        /// Each call adds another handler that copies status texts into this test's estados, then
        /// runs one fetch into the folder. ftp_dest and the issuer filter stay empty unless given.
        /// </summary>
        private async Task<ParseResult> Buscar(TempFolder pasta, string password, string d_i, string d_f, string nifEmitente = "", string ftp_dest = "", string nif = "123456789")
        {
            portal.WebCore.StatusChanged += (s, e) => estados.Add(e.StatusText);
            return await portal.WebCore.GrabFromList(nif, password, d_i, d_f, pasta.Path, ftp_dest, nifEmitente);
        }

        /// <summary>
        /// CSV files are named NIF_start_end.csv in the office folder; the default matches the
        /// usual client and January 2024.
        /// </summary>
        private string Csv(TempFolder pasta, string nome = "123456789_2024-01-01_2024-01-31.csv")
        {
            return Path.Combine(pasta.Path, nome);
        }

        [Fact]
        public void Main_window_fetches_two_clients_into_their_office_folders()
        {
            portal.Escrever(
                Contribuinte("123456789", "segredo", new[] { Fatura(1, "500100200", "2024-01-05", 12300, "C", 6150, "C"), Fatura(2, "500300400", "2024-01-31", 2460, "D"), Fatura(3, "500300400", "2024-02-01", 100, "C") }),
                Contribuinte("987654321", "outra", new[] { Fatura(4, "500100200", "2024-01-01", 1230, "C") }));
            using (TempFolder pasta = new TempFolder())
            {
                // Points the central settings at the fixture's FTP server with an empty host path.
                portal.Central.Central();
                string outra = Ferramentas.NovaPasta();
                new Databasehelper().Insert(new Gabinete("Contabilidade", pasta.Path, ""));
                new Databasehelper().Insert(new Gabinete("Empresas", outra, ""));
                // The last argument ties each client to office 1 or 2, and the asserts below find
                // each client's CSV in that office's folder.
                new Databasehelper().Insert(new Cliente("123456789", "Ana", "segredo", 1));
                new Databasehelper().Insert(new Cliente("987654321", "Rui", "outra", 2));
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Ui.Find<DateTimePicker>(main, "data_i_picker").Value = new DateTime(2024, 1, 1);
                    Ui.Find<DateTimePicker>(main, "data_f_picker").Value = new DateTime(2024, 1, 31);
                    foreach (ListViewItem item in Ui.Find<ListView>(main, "cl_listview").Items)
                        item.Selected = true;
                    // As under Application.Run, the awaits in the window come back to its thread.
                    SynchronizationContext.SetSynchronizationContext(new Janela(main));
                    Button iniciar = Ui.Find<Button>(main, "iniciar_btn");
                    Ui.Click(main, "iniciar_btn");
                    Stopwatch tempo = Stopwatch.StartNew();
                    // The start button stays disabled while the run lasts. The loop pumps messages
                    // so the posted continuations run, and it stops when the button is enabled
                    // again or after three minutes.
                    while (!iniciar.Enabled && tempo.Elapsed.TotalMinutes < 3)
                        Application.DoEvents();

                    ProgressBar barra = Ui.Find<ProgressBar>(main, "progressBar");
                    Assert.Equal(barra.Maximum, barra.Value);
                    // Invoice 3 is dated 2024-02-01, outside the range, so the first client
                    // reports 2 of 2 January invoices.
                    Assert.Contains(Ui.Find<ListBox>(main, "status_listbox").Items.Cast<string>(), l => l.EndsWith("NIF: 123456789 2 de 2 faturas obtidas."));
                }
                // Each invoice line becomes its own row, so invoice 1 gives two. The debit line of
                // invoice 2 comes out negative: 2460 cents as Valor(-24.6), with VAT Valor(4.6).
                // Rows are sorted with the header first because its key is empty, so the order the
                // app writes them in does not matter.
                Assert.Equal(new[]
                {
                    "NIF Emitente;Emitente;Tipo;Estado;Nº Fatura;Data Emissão;Valor Total;Taxa IVA;Valor IVA",
                    "500100200;Emitente 500100200;Fatura;Registado;FT 1;2024-01-05;" + Valor(123) + ";" + Valor(23) + ";" + Valor(23),
                    "500100200;Emitente 500100200;Fatura;Registado;FT 1;2024-01-05;" + Valor(61.5) + ";" + Valor(23) + ";" + Valor(11.5),
                    "500300400;Emitente 500300400;Fatura;Registado;FT 2;2024-01-31;" + Valor(-24.6) + ";" + Valor(23) + ";" + Valor(4.6),
                }, File.ReadAllLines(Csv(pasta)).OrderBy(l => l.StartsWith("NIF") ? "" : l));
                // The second client's one invoice gives a header and a single row in the other
                // office's folder.
                Assert.Equal(2, File.ReadAllLines(Path.Combine(outra, "987654321_2024-01-01_2024-01-31.csv")).Length);
                Assert.True(File.Exists(Path.Combine(portal.Central.Dir, "TESTE_123456789_2024-01-01_2024-01-31.csv")));
            }
        }

        [Fact]
        public async Task Issuer_filter_keeps_only_that_issuer()
        {
            portal.Escrever(Contribuinte("123456789", "segredo", new[] { Fatura(1, "500100200", "2024-01-05", 100, "C"), Fatura(2, "500300400", "2024-01-06", 200, "C") }));
            using (TempFolder pasta = new TempFolder())
            {
                portal.Central.Central();
                // Filtering by issuer 500300400 leaves only invoice 2, so total is 1 and the CSV
                // holds one row after the header.
                ParseResult r = await Buscar(pasta, "segredo", "2024-01-01", "2024-01-31", "500300400");

                Assert.Equal(1, r.total);
                Assert.StartsWith("500300400;", File.ReadAllLines(Csv(pasta)).Skip(1).Single());
                // After a fetch with the right password, AutenticationResult returns true.
                Assert.True(await portal.WebCore.AutenticationResult());
            }
        }

        [Fact]
        public async Task Ranges_over_300_invoices_are_split_and_a_full_day_asks_for_the_issuer_filter()
        {
            // Days come from 1 + i % 4: invoice 1 falls on 2024-03-02 and invoice 4 on 2024-03-01,
            // spreading 301 invoices over the first four days. Invoices 1000 to 1299 all fall on
            // 2024-03-05.
            portal.Escrever(Contribuinte("123456789", "segredo", Muitas(1, 301, i => "2024-03-0" + (1 + i % 4)).Concat(Muitas(1000, 300, i => "2024-03-05"))));
            using (TempFolder pasta = new TempFolder())
            {
                portal.Central.Central();
                // With 301 invoices in range, all must be parsed and written as 301 distinct rows,
                // none lost or repeated across the split.
                ParseResult r = await Buscar(pasta, "segredo", "2024-03-01", "2024-03-04");

                Assert.Equal(301, r.total);
                Assert.Equal(301, r.parsed);
                Assert.Equal(301, File.ReadAllLines(Csv(pasta, "123456789_2024-03-01_2024-03-04.csv")).Skip(1).Distinct().Count());

                // A single day cannot be split further, so fetching 2024-03-05 alone ends with an
                // AccessError asking for the issuer filter.
                r = await Buscar(pasta, "segredo", "2024-03-05", "2024-03-05");
                Assert.Equal("O dia 2024-03-05 contém mais de 300 faturas. Utilize filtro do emitente.", r.message);
                Assert.Equal(ErrorType.AccessError, r.errorType);
            }
        }

        [Fact]
        public async Task Empty_range_and_unreachable_central_server_save_nothing()
        {
            portal.Escrever(Contribuinte("123456789", "segredo", new[] { Fatura(1, "500100200", "2024-01-05", 100, "C") }));
            using (TempFolder pasta = new TempFolder())
            {
                // This first fetch runs on the settings TempFolder just made; a 2023 range matches
                // no invoice.
                ParseResult r = await Buscar(pasta, "segredo", "2023-01-01", "2023-01-31");
                Assert.Equal("NIF: 123456789 ERRO: O intervalo selecionado não devolveu resultados", r.message);

                // FreePort gives a port nothing listens on, so the central server cannot be
                // reached. The invoice is still parsed, but the status list shows the error and no
                // CSV is left in the office folder.
                new Databasehelper().Save_Settings("false", "user", "pass", "127.0.0.1:" + FtpServer.FreePort(), "");
                r = await Buscar(pasta, "segredo", "2024-01-01", "2024-01-31");
                Assert.Equal(1, r.parsed);
                Assert.Contains("ERRO: Não foi possivel contactar o servidor remoto.", estados);
                Assert.False(File.Exists(Csv(pasta)));
            }
        }

        [Fact]
        public async Task Upload_puts_the_csv_on_the_users_server_and_removes_the_temp_file()
        {
            // A NIF over 9 characters is cut to 9 in the file names.
            portal.Escrever(Contribuinte("123456789012", "segredo", new[] { Fatura(1, "500100200", "2024-01-05", 100, "C") }));
            using (TempFolder pasta = new TempFolder())
            using (FtpServer utilizador = new FtpServer())
            {
                portal.Central.Central();
                utilizador.Local("faturas");
                Directory.CreateDirectory(Path.Combine(utilizador.Dir, "faturas", "gabinete"));
                // With upload on, the CSV goes to the user's server under faturas/gabinete, the
                // host path followed by ftp_dest. Neither the temp copy nor the office-folder copy
                // remains, and the central copy is still made.
                Settings.Default.upload = true;
                await Buscar(pasta, "segredo", "2024-01-01", "2024-01-31", "", "gabinete", "123456789012");

                Assert.Equal(2, File.ReadAllLines(Path.Combine(utilizador.Dir, "faturas", "gabinete", "123456789_2024-01-01_2024-01-31.csv")).Length);
                Assert.False(File.Exists(Path.GetTempPath() + "123456789_2024-01-01_2024-01-31.csv"));
                Assert.False(File.Exists(Csv(pasta)));
                Assert.True(File.Exists(Path.Combine(portal.Central.Dir, "TESTE_123456789_2024-01-01_2024-01-31.csv")));
            }
        }

        [Fact]
        public async Task Wrong_password_fails_authentication()
        {
            portal.Escrever(Contribuinte("123456789", "segredo", new JObject[0]));
            using (TempFolder pasta = new TempFolder())
            {
                // Read on the page after the failed login, before GrabFromList logs out.
                bool? autenticado = null;
                // Reads the login result once, at the first status change, while the page after
                // the failed login is shown. The ?? keeps later changes from overwriting it, and
                // Task.Run with Result waits for the async call inside the synchronous handler.
                WebCore.StatusChangeEventHandler ver = (s, e) => autenticado = autenticado ?? Task.Run(() => portal.WebCore.AutenticationResult()).Result;
                portal.WebCore.StatusChanged += ver;
                try
                {
                    ParseResult r = await Buscar(pasta, "errada", "2024-01-01", "2024-01-31");
                    Assert.Equal("Erro na resposta do servidor", r.message);
                    Assert.Equal(ErrorType.AccessError, r.errorType);
                    Assert.False(autenticado);
                }
                finally
                {
                    // The handler is removed so it does not stay on the shared WebCore for later
                    // tests.
                    portal.WebCore.StatusChanged -= ver;
                }
            }
        }

        [Fact]
        public async Task Cancel_stops_a_run()
        {
            portal.Escrever(Contribuinte("123456789", "segredo", Muitas(1, 50, i => "2024-01-05")));
            using (TempFolder pasta = new TempFolder())
            {
                portal.Central.Central();
                // Cancels at the first progress report. The run still counts all 50 invoices found
                // but stops before ten are parsed.
                WebCore.ProgressChangeEventHandler cancelar = (s, e) => portal.WebCore.Cancel();
                portal.WebCore.ProgressChanged += cancelar;
                try
                {
                    ParseResult r = await Buscar(pasta, "segredo", "2024-01-01", "2024-01-31");
                    Assert.Equal(50, r.total);
                    Assert.True(r.parsed < 10);
                }
                finally
                {
                    portal.WebCore.ProgressChanged -= cancelar;
                }
            }
        }
    }
}
