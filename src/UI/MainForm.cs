using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using web_scr_02.Classes;
using web_scr_02.Properties;

namespace web_scr_02.UI
{
    /// <summary>
    /// The offices and clients, the FTP dialogs, and the fetch of the selected clients' invoices.
    /// Both lists are read again after each dialog closes.
    /// </summary>
    public partial class MainForm : Form
    {
        List<Gabinete> gab_list;
        WebCore webcore;
        bool cancelado;

        public MainForm()
        {
            InitializeComponent();
            upload_checkbox.Checked = Settings.Default.upload;
            Carregar();
        }

        private void Carregar()
        {
            Databasehelper helper = new Databasehelper();
            gab_list = helper.GetGabineteList();
            gab_listview.Items.Clear();
            foreach (Gabinete g in gab_list)
            {
                gab_listview.Items.Add(new ListViewItem(new[] { g.nome, g.pasta, g.ftp }) { Tag = g });
            }
            cl_listview.Items.Clear();
            foreach (Cliente c in helper.GetClientsList())
            {
                cl_listview.Items.Add(new ListViewItem(new[] { c.nome, c.nif, GabineteDe(c)?.nome ?? "" }) { Tag = c });
            }
        }

        private Gabinete GabineteDe(Cliente c)
        {
            return gab_list.Find(g => g.id == c.owner);
        }

        private Gabinete GabSelecionado()
        {
            return (Gabinete)gab_listview.SelectedItems.Cast<ListViewItem>().FirstOrDefault()?.Tag;
        }

        private void Dialogo(Form f)
        {
            using (f)
            {
                f.ShowDialog(this);
            }
            Carregar();
        }

        private void novo_gab_btn_Click(object sender, EventArgs e)
        {
            Dialogo(new NewGab());
        }

        private void editar_gab_btn_Click(object sender, EventArgs e)
        {
            if (GabSelecionado() != null)
                Dialogo(new NewGab(GabSelecionado()));
        }

        private void remover_gab_btn_Click(object sender, EventArgs e)
        {
            if (GabSelecionado() != null)
            {
                new Databasehelper().remove(GabSelecionado());
                Carregar();
            }
        }

        private void novo_cl_btn_Click(object sender, EventArgs e)
        {
            Dialogo(new NewClient(gab_list, GabSelecionado()));
        }

        private void editar_cl_btn_Click(object sender, EventArgs e)
        {
            if (cl_listview.SelectedItems.Count > 0)
                Dialogo(new NewClient((Cliente)cl_listview.SelectedItems[0].Tag, gab_list));
        }

        private void remover_cl_btn_Click(object sender, EventArgs e)
        {
            Databasehelper helper = new Databasehelper();
            foreach (ListViewItem item in cl_listview.SelectedItems)
            {
                helper.remove((Cliente)item.Tag);
            }
            Carregar();
        }

        private void upload_checkbox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.upload = upload_checkbox.Checked;
            Settings.Default.Save();
        }

        private void ftp_conf_btn_Click(object sender, EventArgs e)
        {
            Dialogo(new ftpConf());
            // ftpConf turns upload off when the address is left empty.
            upload_checkbox.Checked = Settings.Default.upload;
        }

        private void ftp_serv_btn_Click(object sender, EventArgs e)
        {
            Dialogo(new ftpConf_serv());
        }

        /// <summary>
        /// Fetches the selected clients in turn, each into its office's folder or FTP folder. An
        /// error in one client is logged and the next one follows.
        /// </summary>
        private async void iniciar_btn_Click(object sender, EventArgs e)
        {
            List<Cliente> clientes = cl_listview.SelectedItems.Cast<ListViewItem>().Select(i => (Cliente)i.Tag).ToList();
            if (clientes.Count == 0)
                return;
            string d_i = data_i_picker.Value.ToString("yyyy-MM-dd");
            string d_f = data_f_picker.Value.ToString("yyyy-MM-dd");
            iniciar_btn.Enabled = false;
            status_label.Text = "";
            cancelado = false;
            Log("A iniciar o Chrome...");
            webcore = new WebCore();
            webcore.StatusChanged += webcore_StatusChanged;
            webcore.ProgressChanged += webcore_ProgressChanged;
            try
            {
                foreach (Cliente c in clientes)
                {
                    if (cancelado)
                        break;
                    Log("NIF: " + c.nif + " " + c.nome);
                    try
                    {
                        ParseResult r = await webcore.GrabFromList(c.nif, c.password, d_i, d_f, GabineteDe(c)?.pasta, GabineteDe(c)?.ftp, nif_emitente_box.Text);
                        Log(r.errorType == ErrorType.None ? "NIF: " + c.nif + " " + r.parsed + " de " + r.total + " faturas obtidas." : r.message);
                    }
                    catch (Exception ex)
                    {
                        Log("NIF: " + c.nif + " ERRO: " + ex.Message);
                    }
                }
            }
            finally
            {
                webcore.Close();
                webcore = null;
                iniciar_btn.Enabled = true;
                status_label.Text = "Concluído.";
            }
        }

        private void cancelar_btn_Click(object sender, EventArgs e)
        {
            cancelado = true;
            webcore?.Cancel();
        }

        // WebCore's events also come from its worker thread.
        private void NaJanela(Action a)
        {
            if (InvokeRequired)
                BeginInvoke(a);
            else
                a();
        }

        private void webcore_StatusChanged(object sender, WebCoreStatusEventArgs e)
        {
            NaJanela(() =>
            {
                if (e.StatusText != null)
                    Log(e.StatusText);
                if (e.LabelText != null)
                    status_label.Text = e.LabelText;
            });
        }

        private void webcore_ProgressChanged(object sender, WebCoreProgressEventArgs e)
        {
            NaJanela(() =>
            {
                progressBar.Maximum = e.ProgressTotal;
                progressBar.Value = (int)e.Progress;
            });
        }

        private void Log(string texto)
        {
            status_listbox.Items.Add(DateTime.Now.ToString("HH:mm:ss") + " " + texto);
            status_listbox.TopIndex = status_listbox.Items.Count - 1;
        }
    }
}
