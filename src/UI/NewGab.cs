/*
 * Dialog that adds a Gabinete or, when built with one, edits it. The add button checks that a name
 * is given and that hasWriteAccessToFolder accepts the folder, and it marks failing boxes in light
 * coral. When both checks pass, it trims separators from the FTP path, saves through
 * Databasehelper.Insert or Edit and closes; otherwise the dialog stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using web_scr_02.Classes;

namespace web_scr_02.UI
{
    public partial class NewGab : Form
    {
        /// <summary>
        /// Set only by hasWriteAccessToFolder, which addgabbtn_Click calls right before reading
        /// this field.
        /// </summary>
        bool validfolder;
        /// <summary>
        /// In edit mode this is the record passed in, and its id picks the row that Edit updates.
        /// </summary>
        Gabinete gab = new Gabinete();
        bool editmode;
        public NewGab()
        {
            InitializeComponent();
        }
        public NewGab(Gabinete g)
        {
            InitializeComponent();
            editmode = true;
            Text = "Editar Tipo de Entidade";
            addgabbtn.Text = "Modificar";
            nomegabbox.Text = g.nome;
            pastagabbox.Text = g.pasta;
            gab_ftp_box.Text= g.ftp;
            gab = g;
        }
        private void srchfolderbtn_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                    pastagabbox.Text = fbd.SelectedPath;
            }
        }

        private void addgabbtn_Click(object sender, EventArgs e)
        {
            // Colours are reset first, so a box corrected since the last click no longer shows as
            // invalid.
            nomegabbox.BackColor = Color.Empty;
            pastagabbox.BackColor= Color.Empty;
            bool valid = true;
            if (nomegabbox.TextLength < 1)
            {
                valid = false;
                nomegabbox.BackColor= Color.LightCoral;
            }
            hasWriteAccessToFolder(pastagabbox.Text);
            if (!validfolder)
            {
                valid= false;
                pastagabbox.BackColor= Color.LightCoral;
            }
            if (valid && !editmode)
            {
                // Leading and trailing separator characters are stripped, so "\dir\" becomes
                // "dir".
                string adjusted_ftp=gab_ftp_box.Text.TrimEnd(System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.AltDirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.AltDirectorySeparatorChar);
                // Insert(Gabinete) writes no id, so the table assigns one.
                Gabinete gab=new Gabinete(nomegabbox.Text,pastagabbox.Text, adjusted_ftp);
                Databasehelper d=new Databasehelper();
                d.Insert(gab);
                Close();
            }else if (valid && editmode)
            {
                string adjusted_ftp = gab_ftp_box.Text.TrimEnd(System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.AltDirectorySeparatorChar).TrimStart(System.IO.Path.DirectorySeparatorChar).TrimStart(System.IO.Path.AltDirectorySeparatorChar);

                // Keeps the original id so that Edit updates the same row.
                Gabinete editado = new Gabinete(gab.id, nomegabbox.Text, pastagabbox.Text, adjusted_ftp);
                Databasehelper d = new Databasehelper();
                d.Edit(editado);
                Close();
            }
        }

        /// <summary>
        /// An empty or missing path throws inside GetAccessControl and ends as false.
        /// </summary>
        private void hasWriteAccessToFolder(string folderPath)
        {
            try
            {
                // Attempt to get a list of security permissions from the folder. 
                // This will raise an exception if the folder is missing or do not have access to view the permissions. 
                // Mono reads no permissions for any folder: there the folder must exist.
                Directory.GetAccessControl(folderPath);
                validfolder=true;
            }
            catch (PlatformNotSupportedException)
            {
                validfolder = Directory.Exists(folderPath);
            }
            catch (Exception)
            {
                validfolder=false;
            }
        }

        private void cancelgabbtn_Click(object sender, EventArgs e)
        {
            // Closes the dialog without saving.
            Close();
        }
    }
}
