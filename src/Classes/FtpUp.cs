using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using web_scr_02.Properties;

namespace web_scr_02.Classes
{
    /// <summary>
    /// FTP to two servers: the central one that records each run (the *_srv settings kept by
    /// Databasehelper) and the user's own (Properties.Settings). The constructors with a file
    /// name upload that file from the temp folder and throw when the upload fails.
    /// </summary>
    public class FtpUp
    {
        public FtpUp() { }

        // Uploads Path.GetTempPath() + fileName into the central server's folder.
        public FtpUp(string fileName)
        {
            Upload(Servidor(), Path.GetTempPath() + fileName, fileName);
        }

        // Uploads Path.GetTempPath() + fileName to the user's server, into hostpath/ftp_dest.
        public FtpUp(string fileName, string ftp_dest)
        {
            Upload(Local(ftp_dest), Path.GetTempPath() + fileName, fileName);
        }

        public bool FileExists(string fileName)
        {
            return Listar(Servidor()).Contains(fileName);
        }

        public void ftptest_server_available()
        {
            Listar(Servidor());
        }

        public void ftptest_server()
        {
            Testar(Servidor());
        }

        public void ftptest_local()
        {
            Testar(Local(""));
        }

        // The user's password is kept in the user settings encrypted for the current user.
        public static string Proteger(string password)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        // A password saved before it was kept encrypted is read as it stands.
        public static string Desproteger(string guardada)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(guardada), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return guardada;
            }
        }

        private class Ligacao
        {
            public string pasta;
            public string username;
            public string password;
            public bool ssl;
        }

        private Ligacao Servidor()
        {
            Databasehelper helper = new Databasehelper();
            return new Ligacao
            {
                pasta = Caminho(helper.get_setting("ftpadd_srv"), helper.get_setting("hostpath_srv")),
                username = helper.get_setting("username_srv"),
                password = helper.get_setting("password_srv"),
                ssl = helper.get_setting("useftps_srv") == "true"
            };
        }

        private Ligacao Local(string ftp_dest)
        {
            return new Ligacao
            {
                pasta = Caminho(Settings.Default.ftpaddress, Settings.Default.hostpath, ftp_dest),
                username = Settings.Default.username,
                password = Desproteger(Settings.Default.password),
                ssl = Settings.Default.useftps
            };
        }

        // Joins the non-empty parts with "/", so an empty folder setting puts no "//" into the path.
        private static string Caminho(params string[] partes)
        {
            return "ftp://" + string.Join("/", partes.Where(p => !string.IsNullOrEmpty(p)));
        }

        private static FtpWebRequest Pedido(Ligacao l, string url, string metodo)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
            request.Method = metodo;
            request.Credentials = new NetworkCredential(l.username, l.password);
            request.EnableSsl = l.ssl;
            request.KeepAlive = false;
            return request;
        }

        private static void Upload(Ligacao l, string localFile, string fileName)
        {
            FtpWebRequest request = Pedido(l, l.pasta + "/" + fileName, WebRequestMethods.Ftp.UploadFile);
            byte[] conteudo = File.ReadAllBytes(localFile);
            request.ContentLength = conteudo.Length;
            using (Stream s = request.GetRequestStream())
            {
                s.Write(conteudo, 0, conteudo.Length);
            }
            using (request.GetResponse()) { }
        }

        // The names in the folder; throws when the server can't be reached.
        private static string[] Listar(Ligacao l)
        {
            using (FtpWebResponse response = (FtpWebResponse)Pedido(l, l.pasta + "/", WebRequestMethods.Ftp.ListDirectory).GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(Path.GetFileName).ToArray();
            }
        }

        private static void Testar(Ligacao l)
        {
            try
            {
                Listar(l);
                MessageBox.Show("Ligação estabelecida com sucesso.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Não foi possivel estabelecer ligação: " + ex.Message);
            }
        }
    }
}
