using System;
using System.IO;
using System.Windows.Forms;
using web_scr_02.Classes;
using web_scr_02.Common;
using web_scr_02.Properties;
using web_scr_02.UI;

namespace web_scr_02
{
    internal static class Program
    {
        /// <summary>
        /// Creates the database and the settings file when missing, then checks the licence. The
        /// main window opens only with a valid licence.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Databasehelper helper = new Databasehelper();
            if (!File.Exists("resources.sqlite"))
            {
                helper.Create_Database();
            }
            if (!File.Exists("settings.ini"))
            {
                helper.Create_Settings();
            }

            GlobalVars.serial = Settings.Default.serial;
            License license = new License(GlobalVars.serial, Settings.Default.key);
            if (!license.isValid)
            {
                MessageBox.Show(license.statusMessage ?? "Licença inválida.");
                return;
            }

            Application.Run(new MainForm());
        }
    }
}
