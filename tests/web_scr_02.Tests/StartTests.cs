using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using web_scr_02.Classes;
using web_scr_02.Properties;
using web_scr_02.UI;
using Xunit;

namespace web_scr_02.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_creates_the_files_and_ends_without_a_licence()
        {
            using (TempFolder pasta = new TempFolder(false))
            using (Mensagens mensagens = new Mensagens())
            {
                Settings.Default.serial = "";
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Equal(new[] { "Licença inválida." }, mensagens.Textos);
                Assert.Empty(Application.OpenForms.OfType<MainForm>());
                Assert.Empty(new Databasehelper().GetClientsList());
                Assert.Empty(new Databasehelper().GetGabineteList());
                Assert.Equal("false", new Databasehelper().get_setting("useftps_srv"));
            }
        }

        [Fact]
        public void Licence_says_when_the_central_server_is_down()
        {
            using (new TempFolder())
            {
                new Databasehelper().Save_Settings("false", "user", "pass", "127.0.0.1:" + FtpServer.FreePort(), "");
                License licenca = new License("123456_123456789", "1");

                Assert.False(licenca.isValid);
                Assert.Equal("Erro de ligaçao ao servidor remoto.", licenca.statusMessage);
            }
        }
    }
}
