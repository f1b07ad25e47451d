/*
 * A dialog that collects a client's name, NIF, password and establishment, then writes the record
 * through Databasehelper. One constructor fills the fields from an existing Cliente and switches
 * to edit mode with the NIF locked. The other starts empty and can preselect an establishment.
 * Both constructors load the establishment list into the combo box as comboboxitem wrappers, and
 * the add button reads the chosen wrapper back to get the establishment id. The add button checks
 * every field, then calls Insert or Edit depending on editmode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace web_scr_02.UI
{
    public class NewClient : Form
    {
        // Form to create a new client
        Classes.Cliente cliente;
        /// <summary>
        /// Set only by the edit constructor. It is false by default, which sends the add button
        /// down the Insert path.
        /// </summary>
        bool editmode;

        private IContainer components;
        private Label label1;
        private TextBox nifbox;
        private Label label2;
        private TextBox nomeclbox;
        private Label label3;
        private TextBox passwdbox;
        private ComboBox gabcombobox;
        private Label gabLabel;
        private Button add_cl_btn;
        private Button cancel_cl_btn;

        /// <summary>
        /// Items must be added before the selection loop, because the match is searched among the
        /// combo box entries. If no establishment id equals cliente.owner, nothing is selected and
        /// validation flags the combo box until the user picks one.
        /// </summary>
        public NewClient(Classes.Cliente cliente, List<Classes.Gabinete> gab_list)
        {
            // Opens in edit mode from a table selection
            InitializeComponent();
            this.cliente = cliente;
            nomeclbox.Text = cliente.nome;
            nifbox.Text = cliente.nif;
            add_cl_btn.Text = "Modificar";
            // The NIF is locked in edit mode, so the Cliente passed to Edit always carries the NIF
            // that was loaded.
            nifbox.Enabled = false;
            passwdbox.Text = cliente.password;
            foreach(Classes.Gabinete g in gab_list)
            {
                gabcombobox.Items.Add(new comboboxitem(g));
            }
            foreach (comboboxitem citem in gabcombobox.Items)
            {
                if (cliente.owner == citem.g.id)
                {
                    gabcombobox.SelectedItem = citem;
                    break;
                }
            }
            editmode = true;
        }

        /// <summary>
        /// If def is null, or no entry's id matches def.id, the combo box starts with no selection.
        /// </summary>
        public NewClient(List<Classes.Gabinete> gab_list, Classes.Gabinete def)
        {
            // Opens in new client mode. def is the establishment to preselect.
            InitializeComponent();
            foreach (Classes.Gabinete g in gab_list)
            {
                gabcombobox.Items.Add(new comboboxitem(g));
            }
            if (def != null)
            {
                foreach (comboboxitem citem in gabcombobox.Items)
                {
                    if (def.id == citem.g.id)
                    {
                        gabcombobox.SelectedItem = citem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Highlights from an earlier attempt are cleared first, so a field fixed since then no
        /// longer shows red. Every failing field is then marked rather than stopping at the first,
        /// so the user sees all problems at once.
        /// </summary>
        private void add_cl_btn_Click(object sender, EventArgs e)
        {
            // Validating if everything is filled

            nifbox.BackColor = Color.Empty;
            nomeclbox.BackColor = Color.Empty;
            passwdbox.BackColor = Color.Empty;
            gabLabel.ForeColor = Color.Empty;

            bool proceed = true;

            // A NIF needs at least 4 characters, and with MaxLength 16 it accepts 4 to 16. For
            // example, "123" fails and "1234" passes. No digit check is made.
            if (nifbox.TextLength < 4)
            {
                proceed = false;
                nifbox.BackColor = Color.LightCoral;
            }

            if (nomeclbox.TextLength < 1)
            {
                proceed = false;
                nomeclbox.BackColor = Color.LightCoral;
            }

            if (passwdbox.TextLength < 1)
            {
                proceed = false;
                passwdbox.BackColor = Color.LightCoral;
            }

            // The combo box is a DropDownList, so its Text stays empty while nothing is selected.
            // This check is what keeps the SelectedItem casts below from reaching a null item.
            if (gabcombobox.Text.Length < 1)
            {
                proceed = false;
                gabLabel.ForeColor = Color.Red;
            }

            if (proceed == true && editmode == false)
            {
                // Proceeding as a new client
                Classes.Cliente cliente = new Classes.Cliente(nifbox.Text, nomeclbox.Text, passwdbox.Text, ((comboboxitem)gabcombobox.SelectedItem).g.id);
                Classes.Databasehelper helper = new Classes.Databasehelper();
                helper.Insert(cliente);
                // OK tells a caller using ShowDialog that a new client was inserted.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // Proceeding as editor
                if (proceed == true && editmode == true)
                {
                    // The edit path builds a fresh Cliente from the form fields rather than
                    // changing the stored one, and closes without setting DialogResult.
                    Classes.Cliente cliente = new Classes.Cliente(nifbox.Text, nomeclbox.Text, passwdbox.Text, ((comboboxitem)gabcombobox.SelectedItem).g.id);
                    Classes.Databasehelper helper = new Classes.Databasehelper();
                    helper.Edit(cliente);
                    this.Close();
                }
            }
        }

        private void cancel_cl_btn_Click(object sender, EventArgs e)
        {
            // Closing without creating
            this.Close();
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
        /// Builds the controls. add_cl_btn starts as "Adicionar" and the edit constructor relabels
        /// it. The combo box uses DropDownList so only listed establishments can be chosen, and the
        /// password box masks its text.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.nifbox = new TextBox();
            this.label2 = new Label();
            this.nomeclbox = new TextBox();
            this.label3 = new Label();
            this.passwdbox = new TextBox();
            this.gabcombobox = new ComboBox();
            this.gabLabel = new Label();
            this.add_cl_btn = new Button();
            this.cancel_cl_btn = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(20, 70);
            this.label1.Name = "label1";
            this.label1.Size = new Size(31, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "NIF:";
            // 
            // nifbox
            // 
            this.nifbox.Location = new Point(23, 87);
            this.nifbox.MaxLength = 16;
            this.nifbox.Name = "nifbox";
            this.nifbox.Size = new Size(137, 20);
            this.nifbox.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(20, 19);
            this.label2.Name = "label2";
            this.label2.Size = new Size(43, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Nome:";
            // 
            // nomeclbox
            // 
            this.nomeclbox.Location = new Point(23, 35);
            this.nomeclbox.MaxLength = 200;
            this.nomeclbox.Name = "nomeclbox";
            this.nomeclbox.Size = new Size(408, 20);
            this.nomeclbox.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(200, 70);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Password:";
            // 
            // passwdbox
            // 
            this.passwdbox.Location = new Point(203, 87);
            this.passwdbox.MaxLength = 60;
            this.passwdbox.Name = "passwdbox";
            this.passwdbox.Size = new Size(228, 20);
            this.passwdbox.TabIndex = 6;
            this.passwdbox.UseSystemPasswordChar = true;
            // 
            // gabcombobox
            // 
            this.gabcombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.gabcombobox.FormattingEnabled = true;
            this.gabcombobox.Location = new Point(23, 143);
            this.gabcombobox.Name = "gabcombobox";
            this.gabcombobox.Size = new Size(408, 21);
            this.gabcombobox.TabIndex = 8;
            // 
            // gabLabel
            // 
            this.gabLabel.AutoSize = true;
            this.gabLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gabLabel.Location = new Point(20, 127);
            this.gabLabel.Name = "gabLabel";
            this.gabLabel.Size = new Size(108, 13);
            this.gabLabel.TabIndex = 9;
            this.gabLabel.Text = "Tipo de Entidade:";
            // 
            // add_cl_btn
            // 
            this.add_cl_btn.Location = new Point(131, 195);
            this.add_cl_btn.Name = "add_cl_btn";
            this.add_cl_btn.Size = new Size(75, 23);
            this.add_cl_btn.TabIndex = 10;
            this.add_cl_btn.Text = "Adicionar";
            this.add_cl_btn.UseVisualStyleBackColor = true;
            this.add_cl_btn.Click += new EventHandler(this.add_cl_btn_Click);
            // 
            // cancel_cl_btn
            // 
            this.cancel_cl_btn.Location = new Point(255, 195);
            this.cancel_cl_btn.Name = "cancel_cl_btn";
            this.cancel_cl_btn.Size = new Size(75, 23);
            this.cancel_cl_btn.TabIndex = 11;
            this.cancel_cl_btn.Text = "Cancelar";
            this.cancel_cl_btn.UseVisualStyleBackColor = true;
            this.cancel_cl_btn.Click += new EventHandler(this.cancel_cl_btn_Click);
            // 
            // NewClient
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(454, 241);
            this.Controls.Add(this.cancel_cl_btn);
            this.Controls.Add(this.add_cl_btn);
            this.Controls.Add(this.gabLabel);
            this.Controls.Add(this.gabcombobox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.passwdbox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nomeclbox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nifbox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "NewClient";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Novo Cliente";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Wraps a Gabinete so the combo box shows g.nome through ToString, while the whole object,
    /// including its id, stays reachable from SelectedItem.
    /// </summary>
    class comboboxitem
    {
        // This is a work around to obtain the ID from a combobox
        public Classes.Gabinete g { get; set; }
        public comboboxitem(Classes.Gabinete g)
        {
            this.g = g;
        }
        public override string ToString()
        {
            return g.nome;
        }
    }
}
