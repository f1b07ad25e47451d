/*
 * Checks a serial and key pair again each time isValid is read. The constructor splits the serial
 * at its underscore into a serial number and a nifs part. LicenseCheck tests the FTP server,
 * derives a number from both parts and compares it with the key.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace web_scr_02.Classes
{
    public class License
    {
        private readonly string serialNumber;
        private readonly string nifs;

        private readonly string key;
        public bool isValid
        {
            get
            {
                return LicenseCheck();
            }
        }
        public string statusMessage { get; private set; }

        public License(string serial, string key)
        {
            // Input without exactly one underscore leaves all fields null, and isValid then
            // returns false.
            if (!serial.Contains('_'))
            {
                return;
            }
            string[] data = serial.Split('_');
            if (data.Length != 2)
            {
                return;
            }
            serialNumber = data[0];
            nifs = data[1];
            this.key = key;

        }
        private bool LicenseCheck()
        {
            if (string.IsNullOrEmpty(serialNumber))
                return false;
            try
            {
                FtpUp ftp = new FtpUp();
                ftp.ftptest_server_available();
            }
            catch (Exception)
            {
                statusMessage = "Erro de ligaçao ao servidor remoto.";
                return false;
            }

            long number = 0;
            // serialNumber must be all digits and at least six characters long. Characters 0, 2,
            // 3, 4 and 5 are multiplied as char codes; for example, '1' gives 49*13.
            number = (long)serialNumber[0] * 13;
            for (int i = 2; i < 6; i++)
            {
                number *= (long)serialNumber[i];
            }
            number = (long.Parse(nifs) % long.Parse(serialNumber)) * 179 * number /113;

            // A mismatch shows a message and ends the process, so false is returned only for a
            // missing serial or a failed server test.
            if(number != long.Parse(key))
            {
                MessageBox.Show("Licença inválida.");
                Environment.Exit(0);
            }
            return true;
        }
    }
}
