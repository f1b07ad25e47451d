/*
 * A settings dialog for the local host's FTP upload target, kept in the application settings. The
 * constructor fills the boxes from stored values and passes the stored password through
 * FtpUp.Desproteger. The save button normalizes the address and folder, passes the password
 * through FtpUp.Proteger, and calls Save. The test link stores the same values except the folder,
 * then calls ftptest_local.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace web_scr_02.UI
{
    /// <summary>
    /// Same layout as ftpConf_serv, but for the local host. Values live in Properties.Settings instead
    /// of Databasehelper.
    /// </summary>
    public class ftpConf : Form
    {
        private IContainer components;
        private TextBox ftp_add_box;
        private Label label1;
        private TextBox ftp_user_box;
        private Label label2;
        private TextBox ftp_pass_bx;
        private Label label3;
        private CheckBox ftps_checkbox;
        private Button ftp_acpt_btn;
        private Button ftp_cancl_btn;
        private Label test_ftp;
        private Label label4;
        private TextBox hostpath_box;

        // Standard host FTP configurations window
        public ftpConf()
        {
            InitializeComponent();

            // Empty stored values leave a box blank. The FTPS checkbox is checked by the designer,
            // so only a stored useftps of false unchecks it.
            if (Properties.Settings.Default.ftpaddress != "")
            {
                ftp_add_box.Text = Properties.Settings.Default.ftpaddress;
            }
            if (Properties.Settings.Default.hostpath != "")
            {
                hostpath_box.Text = Properties.Settings.Default.hostpath;
            }
            if (Properties.Settings.Default.username != "")
            {
                ftp_user_box.Text = Properties.Settings.Default.username;
            }
            if (Properties.Settings.Default.password != "")
            {
                ftp_pass_bx.Text = Classes.FtpUp.Desproteger(Properties.Settings.Default.password);
            }
            if (Properties.Settings.Default.useftps == false)
            {
                ftps_checkbox.Checked = false;
            }
        }

        private void ftp_acpt_btn_Click(object sender, EventArgs e)
        {
            // Saving user FTP configurations and closing

            if (ftp_add_box.Text == "")
            {
                // An empty address turns uploading off, and the Save call below persists that
                // flag. Nothing here turns it back on when an address is given.
                Properties.Settings.Default.upload = false;
            }

            string addr = ftp_add_box.Text.Replace("ftp://", "").Replace("FTP://", "").Replace("ftps://", "").Replace("ftpes://", "").TrimEnd(System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.AltDirectorySeparatorChar);
            // The folder loses its leading and trailing separators, so on Windows "/site/www/" is
            // stored as "site/www".
            string path = hostpath_box.Text.TrimEnd(System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.AltDirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.AltDirectorySeparatorChar);

            Properties.Settings.Default.ftpaddress = addr;
            Properties.Settings.Default.hostpath = path;
            Properties.Settings.Default.username = ftp_user_box.Text;
            // The password is stored only in its Proteger form, and the constructor reverses it
            // with Desproteger.
            Properties.Settings.Default.password = Classes.FtpUp.Proteger(ftp_pass_bx.Text);
            if (ftps_checkbox.Checked == true)
            {
                Properties.Settings.Default.useftps = true;
            }
            else
            {
                Properties.Settings.Default.useftps = false;
            }
            // Without Save, the changed settings would last only for this run of the program.
            Properties.Settings.Default.Save();

            this.Close();
        }

        private void ftp_cancl_btn_Click(object sender, EventArgs e)
        {
            // Closing FTP configurations without saving
            this.Close();
        }

        private void test_ftp_Click(object sender, EventArgs e)
        {
            // Saves the settings and runs the FTP connection test routine

            if (ftp_add_box.Text == "")
            {
                Properties.Settings.Default.upload = false;
            }

            // hostpath_box is not written here. Only the address, user, password and FTPS flag are
            // saved before ftptest_local runs, and the window stays open so the user can adjust
            // and test again.
            string addr = ftp_add_box.Text.Replace("ftp://", "").Replace("FTP://", "").Replace("ftps://", "").Replace("ftpes://", "").TrimEnd(System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.AltDirectorySeparatorChar);
            Properties.Settings.Default.ftpaddress = addr;
            Properties.Settings.Default.username = ftp_user_box.Text;
            Properties.Settings.Default.password = Classes.FtpUp.Proteger(ftp_pass_bx.Text);
            if (ftps_checkbox.Checked == true)
            {
                Properties.Settings.Default.useftps = true;
            }
            else
            {
                Properties.Settings.Default.useftps = false;
            }
            Properties.Settings.Default.Save();

            Classes.FtpUp ftp = new Classes.FtpUp();
            ftp.ftptest_local();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The FTPS checkbox starts checked here, which the constructor relies on because it only
        /// ever unchecks it.
        /// </summary>
        private void InitializeComponent()
        {
            this.ftp_add_box = new TextBox();
            this.label1 = new Label();
            this.ftp_user_box = new TextBox();
            this.label2 = new Label();
            this.ftp_pass_bx = new TextBox();
            this.label3 = new Label();
            this.ftps_checkbox = new CheckBox();
            this.ftp_acpt_btn = new Button();
            this.ftp_cancl_btn = new Button();
            this.test_ftp = new Label();
            this.label4 = new Label();
            this.hostpath_box = new TextBox();
            this.SuspendLayout();
            // 
            // ftp_add_box
            // 
            this.ftp_add_box.Location = new Point(74, 28);
            this.ftp_add_box.Name = "ftp_add_box";
            this.ftp_add_box.Size = new Size(439, 20);
            this.ftp_add_box.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 31);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Endereço:";
            // 
            // ftp_user_box
            // 
            this.ftp_user_box.Location = new Point(74, 90);
            this.ftp_user_box.Name = "ftp_user_box";
            this.ftp_user_box.Size = new Size(167, 20);
            this.ftp_user_box.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 93);
            this.label2.Name = "label2";
            this.label2.Size = new Size(53, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Utilizador:";
            // 
            // ftp_pass_bx
            // 
            this.ftp_pass_bx.Location = new Point(346, 90);
            this.ftp_pass_bx.Name = "ftp_pass_bx";
            this.ftp_pass_bx.Size = new Size(167, 20);
            this.ftp_pass_bx.TabIndex = 4;
            this.ftp_pass_bx.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(284, 93);
            this.label3.Name = "label3";
            this.label3.Size = new Size(56, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Password:";
            // 
            // ftps_checkbox
            // 
            this.ftps_checkbox.AutoSize = true;
            this.ftps_checkbox.Checked = true;
            this.ftps_checkbox.CheckState = CheckState.Checked;
            this.ftps_checkbox.Location = new Point(74, 129);
            this.ftps_checkbox.Name = "ftps_checkbox";
            this.ftps_checkbox.Size = new Size(188, 17);
            this.ftps_checkbox.TabIndex = 6;
            this.ftps_checkbox.Text = "Utilizar Encriptação FTP TLS/SSL";
            this.ftps_checkbox.UseVisualStyleBackColor = true;
            // 
            // ftp_acpt_btn
            // 
            this.ftp_acpt_btn.Location = new Point(154, 166);
            this.ftp_acpt_btn.Name = "ftp_acpt_btn";
            this.ftp_acpt_btn.Size = new Size(87, 23);
            this.ftp_acpt_btn.TabIndex = 7;
            this.ftp_acpt_btn.Text = "Guardar";
            this.ftp_acpt_btn.UseVisualStyleBackColor = true;
            this.ftp_acpt_btn.Click += new EventHandler(this.ftp_acpt_btn_Click);
            // 
            // ftp_cancl_btn
            // 
            this.ftp_cancl_btn.Location = new Point(310, 166);
            this.ftp_cancl_btn.Name = "ftp_cancl_btn";
            this.ftp_cancl_btn.Size = new Size(87, 23);
            this.ftp_cancl_btn.TabIndex = 8;
            this.ftp_cancl_btn.Text = "Cancelar";
            this.ftp_cancl_btn.UseVisualStyleBackColor = true;
            this.ftp_cancl_btn.Click += new EventHandler(this.ftp_cancl_btn_Click);
            // 
            // test_ftp
            // 
            this.test_ftp.AutoSize = true;
            this.test_ftp.Cursor = Cursors.Hand;
            this.test_ftp.ForeColor = SystemColors.HotTrack;
            this.test_ftp.Location = new Point(455, 181);
            this.test_ftp.Name = "test_ftp";
            this.test_ftp.Size = new Size(78, 13);
            this.test_ftp.TabIndex = 9;
            this.test_ftp.Text = "Testar Ligaçao";
            this.test_ftp.Click += new EventHandler(this.test_ftp_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(31, 57);
            this.label4.Name = "label4";
            this.label4.Size = new Size(37, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Pasta:";
            // 
            // hostpath_box
            // 
            this.hostpath_box.Location = new Point(74, 54);
            this.hostpath_box.Name = "hostpath_box";
            this.hostpath_box.Size = new Size(439, 20);
            this.hostpath_box.TabIndex = 11;
            // 
            // ftpConf
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(545, 201);
            this.Controls.Add(this.hostpath_box);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.test_ftp);
            this.Controls.Add(this.ftp_cancl_btn);
            this.Controls.Add(this.ftp_acpt_btn);
            this.Controls.Add(this.ftps_checkbox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ftp_pass_bx);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ftp_user_box);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ftp_add_box);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ftpConf";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configuração de Servidor FTP";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
