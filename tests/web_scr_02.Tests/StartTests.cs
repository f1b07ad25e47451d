/*
 * Drives the application's start, the licence check and the office, client and FTP settings
 * windows the way a user would, through Ui and Mensagens. Each test works in its own TempFolder.
 * The window tests show MainForm, open each dialog with Ui.Dialog, fill its fields and press its
 * buttons. They then check the main window's lists and what Databasehelper or Settings.Default
 * holds. Message boxes are closed as they appear, and their texts are checked in order.
 */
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
            // TempFolder(false) leaves the folder empty, so the start itself must make the
            // database and settings.ini that the later asserts read.
            using (TempFolder pasta = new TempFolder(false))
            using (Mensagens mensagens = new Mensagens())
            {
                // An empty serial is the case under test: the start ends with the invalid-licence
                // message and shows no main window.
                Settings.Default.serial = "";
                // Main is not public, so it is found and invoked through reflection; it takes no
                // parameters, hence the null argument list.
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Equal(new[] { "Licença inválida." }, mensagens.Textos);
                Assert.Empty(Application.OpenForms.OfType<MainForm>());
                // The database and settings.ini exist although the run ended early: the client and
                // office lists are empty, and useftps_srv reads false.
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
                // The central address points at a free port with nothing listening, so the licence
                // check cannot connect.
                new Databasehelper().Save_Settings("false", "user", "pass", "127.0.0.1:" + FtpServer.FreePort(), "");
                License licenca = new License("123456_123456789", "1");

                Assert.False(licenca.isValid);
                Assert.Equal("Erro de ligaçao ao servidor remoto.", licenca.statusMessage);
            }
        }
    

        /// <summary>
        /// Returns the texts of every column of a row, the item's own text first.
        /// </summary>
        private static string[] Linha(ListViewItem item)
        {
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void Offices_are_added_edited_and_removed_and_invalid_ones_not_saved()
        {
            using (TempFolder pasta = new TempFolder())
            using (MainForm main = new MainForm())
            {
                main.Show();
                ListView lista = Ui.Find<ListView>(main, "gab_listview");

                // The name is left empty and the folder does not exist, so both boxes turn
                // LightCoral and nothing is saved. Ui.Dialog then closes the dialog that was left
                // open.
                Ui.Dialog<NewGab>(() => Ui.Click(main, "novo_gab_btn"), g =>
                {
                    Ui.Text(g, "pastagabbox", Path.Combine(pasta.Path, "nao_existe"));
                    Ui.Click(g, "addgabbtn");
                    Assert.Equal(Color.LightCoral, Ui.Find<TextBox>(g, "nomegabbox").BackColor);
                    Assert.Equal(Color.LightCoral, Ui.Find<TextBox>(g, "pastagabbox").BackColor);
                });
                Assert.Empty(lista.Items);

                Ui.Dialog<NewGab>(() => Ui.Click(main, "novo_gab_btn"), g =>
                {
                    Ui.Text(g, "nomegabbox", "Contabilidade");
                    Ui.Text(g, "pastagabbox", pasta.Path);
                    // The FTP folder is shown without its slashes: /clientes/ appears as clientes.
                    Ui.Text(g, "gab_ftp_box", "/clientes/");
                    Ui.Click(g, "addgabbtn");
                });
                Assert.Equal(new[] { "Contabilidade", pasta.Path, "clientes" }, Linha(lista.Items[0]));

                lista.Items[0].Selected = true;
                // Editing opens the dialog filled from the selected row.
                Ui.Dialog<NewGab>(() => Ui.Click(main, "editar_gab_btn"), g =>
                {
                    Assert.Equal("Contabilidade", Ui.Find<TextBox>(g, "nomegabbox").Text);
                    // Cancelling the folder browser keeps the folder.
                    using (System.Windows.Forms.Timer cancelar = new System.Windows.Forms.Timer { Interval = 100 })
                    {
                        // Closes any visible form from the Windows Forms assembly, here the folder
                        // browser. NewGab belongs to the application's assembly, so it stays open.
                        cancelar.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Assembly == typeof(Form).Assembly)?.Close();
                        cancelar.Start();
                        Ui.Click(g, "srchfolderbtn");
                    }
                    Assert.Equal(pasta.Path, Ui.Find<TextBox>(g, "pastagabbox").Text);
                    Ui.Text(g, "nomegabbox", "Empresas");
                    Ui.Click(g, "addgabbtn");
                });
                // Saving the edit replaces the office rather than adding one: a single row is
                // left, renamed.
                Assert.Equal("Empresas", Assert.Single(lista.Items.Cast<ListViewItem>()).Text);

                lista.Items[0].Selected = true;
                // Removing the selected office clears both the list and the database.
                Ui.Click(main, "remover_gab_btn");
                Assert.Empty(lista.Items);
                Assert.Empty(new Databasehelper().GetGabineteList());
            }
        }

        [Fact]
        public void Clients_are_added_edited_and_removed_and_duplicate_or_short_nifs_not_saved()
        {
            using (TempFolder pasta = new TempFolder())
            using (Mensagens mensagens = new Mensagens())
            {
                // Two offices are inserted before MainForm is made, so its office list shows them.
                new Databasehelper().Insert(new Gabinete("Contabilidade", pasta.Path, ""));
                new Databasehelper().Insert(new Gabinete("Empresas", pasta.Path, ""));
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    ListView clientes = Ui.Find<ListView>(main, "cl_listview");
                    // With the second office selected, the new-client dialog opens with that
                    // office chosen.
                    Ui.Find<ListView>(main, "gab_listview").Items[1].Selected = true;

                    Ui.Dialog<NewClient>(() => Ui.Click(main, "novo_cl_btn"), c =>
                    {
                        Assert.Equal("Empresas", Ui.Find<ComboBox>(c, "gabcombobox").Text);
                        // A three-digit NIF is marked LightCoral and nothing is saved. The dialog
                        // stays open, so the same dialog is then given a nine-digit NIF.
                        Ui.Text(c, "nifbox", "123");
                        Ui.Text(c, "nomeclbox", "Ana");
                        Ui.Text(c, "passwdbox", "segredo");
                        Ui.Click(c, "add_cl_btn");
                        Assert.Equal(Color.LightCoral, Ui.Find<TextBox>(c, "nifbox").BackColor);
                        Assert.Empty(new Databasehelper().GetClientsList());
                        Ui.Text(c, "nifbox", "123456789");
                        Ui.Click(c, "add_cl_btn");
                    });
                    // A client row shows name, NIF and office name.
                    Assert.Equal(new[] { "Ana", "123456789", "Empresas" }, Linha(clientes.Items[0]));

                    Ui.Dialog<NewClient>(() => Ui.Click(main, "novo_cl_btn"), c =>
                    {
                        // A second client with the same NIF is refused with a message box, and the
                        // list keeps its one row.
                        Ui.Text(c, "nifbox", "123456789");
                        Ui.Text(c, "nomeclbox", "Outro");
                        Ui.Text(c, "passwdbox", "x");
                        Ui.Find<ComboBox>(c, "gabcombobox").SelectedIndex = 0;
                        Ui.Click(c, "add_cl_btn");
                    });
                    Assert.Equal(new[] { "Já existe um cliente com o mesmo NIF." }, mensagens.Textos);
                    Assert.Equal("Ana", Assert.Single(clientes.Items.Cast<ListViewItem>()).Text);

                    clientes.Items[0].Selected = true;
                    Ui.Dialog<NewClient>(() => Ui.Click(main, "editar_cl_btn"), c =>
                    {
                        // When editing, the NIF box is disabled, while name and office can still
                        // change.
                        Assert.False(Ui.Find<TextBox>(c, "nifbox").Enabled);
                        Ui.Text(c, "nomeclbox", "Ana Maria");
                        Ui.Find<ComboBox>(c, "gabcombobox").SelectedIndex = 0;
                        Ui.Click(c, "add_cl_btn");
                    });
                    Assert.Equal(new[] { "Ana Maria", "123456789", "Contabilidade" }, Linha(clientes.Items[0]));

                    clientes.Items[0].Selected = true;
                    Ui.Click(main, "remover_cl_btn");
                    Assert.Empty(clientes.Items);
                    Assert.Empty(new Databasehelper().GetClientsList());
                }
            }
        }

        [Fact]
        public void User_ftp_settings_are_saved_shown_again_and_tested()
        {
            using (new TempFolder())
            using (Mensagens mensagens = new Mensagens())
            using (FtpServer servidor = new FtpServer())
            using (MainForm main = new MainForm())
            {
                main.Show();
                Directory.CreateDirectory(Path.Combine(servidor.Dir, "faturas"));
                Ui.Dialog<ftpConf>(() => Ui.Click(main, "ftp_conf_btn"), f =>
                {
                    Ui.Text(f, "ftp_add_box", "ftp://127.0.0.1:" + servidor.Port + "/");
                    Ui.Text(f, "hostpath_box", "/faturas/");
                    Ui.Text(f, "ftp_user_box", "user");
                    Ui.Text(f, "ftp_pass_bx", "pass");
                    Ui.Find<CheckBox>(f, "ftps_checkbox").Checked = false;
                    Ui.Click(f, "ftp_acpt_btn");
                });
                // The stored password differs from the typed one, yet the reopened dialog shows
                // pass again.
                Assert.NotEqual("pass", Settings.Default.password);

                Ui.Dialog<ftpConf>(() => Ui.Click(main, "ftp_conf_btn"), f =>
                {
                    Assert.Equal("127.0.0.1:" + servidor.Port, Ui.Find<TextBox>(f, "ftp_add_box").Text);
                    Assert.Equal("faturas", Ui.Find<TextBox>(f, "hostpath_box").Text);
                    Assert.Equal("user", Ui.Find<TextBox>(f, "ftp_user_box").Text);
                    Assert.Equal("pass", Ui.Find<TextBox>(f, "ftp_pass_bx").Text);
                    Assert.False(Ui.Find<CheckBox>(f, "ftps_checkbox").Checked);
                    // The first test reaches the running server and succeeds. The second points at
                    // a free port and fails, which gives the two messages checked below.
                    Ui.Click(f, "test_ftp");
                    Ui.Text(f, "ftp_add_box", "127.0.0.1:" + FtpServer.FreePort());
                    Ui.Click(f, "test_ftp");
                });
                Assert.Equal(2, mensagens.Textos.Count);
                Assert.Equal("Ligação estabelecida com sucesso.", mensagens.Textos[0]);
                Assert.StartsWith("Não foi possivel estabelecer ligação", mensagens.Textos[1]);
            }
        }

        [Fact]
        public void Central_server_settings_are_saved_into_settings_ini_shown_again_and_tested()
        {
            using (new TempFolder())
            using (Mensagens mensagens = new Mensagens())
            using (FtpServer servidor = new FtpServer())
            using (MainForm main = new MainForm())
            {
                main.Show();
                Directory.CreateDirectory(Path.Combine(servidor.Dir, "logs", "in"));
                Ui.Dialog<ftpConf_serv>(() => Ui.Click(main, "ftp_serv_btn"), f =>
                {
                    Ui.Text(f, "ftp_add_box", "ftp://127.0.0.1:" + servidor.Port + "/");
                    Ui.Text(f, "hostpath_box", "/logs/in/");
                    Ui.Text(f, "ftp_user_box", "user");
                    Ui.Text(f, "ftp_pass_bx", "pass");
                    Ui.Find<CheckBox>(f, "ftps_checkbox").Checked = false;
                    Ui.Click(f, "ftp_acpt_btn");
                });
                // These settings land in settings.ini through Databasehelper, not in
                // Settings.Default, with address and host path trimmed the same way.
                Databasehelper helper = new Databasehelper();
                Assert.Equal("127.0.0.1:" + servidor.Port, helper.get_setting("ftpadd_srv"));
                Assert.Equal("logs/in", helper.get_setting("hostpath_srv"));
                Assert.Equal("false", helper.get_setting("useftps_srv"));

                Ui.Dialog<ftpConf_serv>(() => Ui.Click(main, "ftp_serv_btn"), f =>
                {
                    Assert.Equal("logs/in", Ui.Find<TextBox>(f, "hostpath_box").Text);
                    Assert.Equal("user", Ui.Find<TextBox>(f, "ftp_user_box").Text);
                    Assert.Equal("pass", Ui.Find<TextBox>(f, "ftp_pass_bx").Text);
                    Assert.False(Ui.Find<CheckBox>(f, "ftps_checkbox").Checked);
                    // A single connection test against the running server gives the single success
                    // message.
                    Ui.Click(f, "test_ftp");
                });
                Assert.Equal(new[] { "Ligação estabelecida com sucesso." }, mensagens.Textos);
            }
        }
    }
}
