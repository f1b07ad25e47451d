/*
 * Checks three parts of the build against real files and a local FTP server: the settings kept in
 * settings.ini, FtpUp uploading to the central and user servers, and the CSV export of an invoice
 * list. Tests that touch settings run inside a TempFolder. It makes settings.ini and the database
 * in a fresh folder and makes that folder current.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using web_scr_02.Classes;
using web_scr_02.Common;
using Xunit;

namespace web_scr_02.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Settings_file_is_encrypted_and_read_back()
        {
            using (new TempFolder())
            {
                // settings.ini is read by a relative path because TempFolder made it in the
                // current directory. Its first 15 bytes must not be the SQLite header text, so the
                // file is not a plain SQLite database.
                byte[] inicio = File.ReadAllBytes("settings.ini").Take(15).ToArray();
                Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(inicio));

                Databasehelper helper = new Databasehelper();
                // Values go in as FTPS flag, user, password, address and host path. They come back
                // under useftps_srv, username_srv, password_srv, ftpadd_srv and hostpath_srv.
                helper.Save_Settings("true", "registo", "s3gredo", "ftp.exemplo.pt", "logs/in");
                Assert.Equal("true", helper.get_setting("useftps_srv"));
                Assert.Equal("registo", helper.get_setting("username_srv"));
                Assert.Equal("s3gredo", helper.get_setting("password_srv"));
                Assert.Equal("ftp.exemplo.pt", helper.get_setting("ftpadd_srv"));
                Assert.Equal("logs/in", helper.get_setting("hostpath_srv"));
            }
        }

        [Fact]
        public void FtpUp_uploads_to_both_servers_finds_files_and_throws_when_down()
        {
            using (new TempFolder())
            {
                string nome = "ftpup_" + Guid.NewGuid().ToString("N") + ".csv";
                // The file is written under the system temp path, and FtpUp is then given only its
                // name.
                File.WriteAllText(Path.GetTempPath() + nome, "conteudo");
                FtpServer servidor = new FtpServer();
                try
                {
                    // The target folder is made on the server's disk first; registos is also the
                    // host path that Central sets for the upload.
                    Directory.CreateDirectory(Path.Combine(servidor.Dir, "registos"));
                    servidor.Central("registos");
                    new FtpUp(nome);
                    Assert.Equal("conteudo", File.ReadAllText(Path.Combine(servidor.Dir, "registos", nome)));
                    Assert.True(new FtpUp().FileExists(nome));
                    Assert.False(new FtpUp().FileExists("outro_" + nome));

                    // An empty hostpath puts no "//" into the path.
                    Directory.CreateDirectory(Path.Combine(servidor.Dir, "gabinete"));
                    servidor.Local("");
                    new FtpUp(nome, "gabinete");
                    Assert.Equal("conteudo", File.ReadAllText(Path.Combine(servidor.Dir, "gabinete", nome)));
                }
                finally
                {
                    servidor.Dispose();
                }
                // Once the server process is gone, both an upload and the availability check must
                // throw.
                Assert.ThrowsAny<Exception>(() => new FtpUp(nome));
                Assert.ThrowsAny<Exception>(() => new FtpUp().ftptest_server_available());
            }
        }

        [Fact]
        public void Faturas_list_view_is_written_as_csv_lines()
        {
            Faturas faturas = new Faturas();
            // The issuer names hold a semicolon and double quotes, so the expected CSV wraps them
            // in quotes and doubles the inner ones: Outra "Loja" becomes "Outra ""Loja""". Every
            // other value passes through as given.
            faturas.Add(new Fatura("1", "2024-01-05", "Loja; Filial") { FornecedorNIF = "500100200", Tipo = "Fatura", Estado = "Registado", NFatura = "FT 1/1", ValorTotal = "-12,30", TaxaIVA = "23,00", ValorIVA = "2,30" });
            faturas.Add(new Fatura("2", "2024-01-06", "Outra \"Loja\"") { FornecedorNIF = "500300400", Tipo = "Fatura", Estado = "Anulado", NFatura = "FT 1/2", ValorTotal = "1,00", TaxaIVA = "6,00", ValorIVA = "0,06" });
            string csv = Path.GetTempFileName();

            new ListViewToCSV(faturas.ToListView(), csv, true);

            Assert.Equal(new[]
            {
                "NIF Emitente;Emitente;Tipo;Estado;Nº Fatura;Data Emissão;Valor Total;Taxa IVA;Valor IVA",
                "500100200;\"Loja; Filial\";Fatura;Registado;FT 1/1;2024-01-05;-12,30;23,00;2,30",
                "500300400;\"Outra \"\"Loja\"\"\";Fatura;Anulado;FT 1/2;2024-01-06;1,00;6,00;0,06",
            }, File.ReadAllLines(csv));
        }
    }
}
