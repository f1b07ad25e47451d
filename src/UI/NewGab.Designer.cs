namespace web_scr_02.UI {
    partial class NewGab {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            nomegabbox = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            pastagabbox = new System.Windows.Forms.TextBox();
            srchfolderbtn = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            addgabbtn = new System.Windows.Forms.Button();
            cancelgabbtn = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            gab_ftp_box = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // nomegabbox
            // 
            nomegabbox.Location = new System.Drawing.Point(28, 47);
            nomegabbox.Name = "nomegabbox";
            nomegabbox.Size = new System.Drawing.Size(408, 20);
            nomegabbox.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(25, 30);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(39, 13);
            label1.TabIndex = 1;
            label1.Text = "Nome";
            // 
            // pastagabbox
            // 
            pastagabbox.Location = new System.Drawing.Point(25, 99);
            pastagabbox.Name = "pastagabbox";
            pastagabbox.Size = new System.Drawing.Size(344, 20);
            pastagabbox.TabIndex = 2;
            // 
            // srchfolderbtn
            // 
            srchfolderbtn.Location = new System.Drawing.Point(375, 99);
            srchfolderbtn.Name = "srchfolderbtn";
            srchfolderbtn.Size = new System.Drawing.Size(58, 20);
            srchfolderbtn.TabIndex = 3;
            srchfolderbtn.Text = "Procurar";
            srchfolderbtn.UseVisualStyleBackColor = true;
            srchfolderbtn.Click += srchfolderbtn_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(25, 80);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(106, 13);
            label2.TabIndex = 4;
            label2.Text = "Pasta de destino:";
            // 
            // addgabbtn
            // 
            addgabbtn.Location = new System.Drawing.Point(133, 195);
            addgabbtn.Name = "addgabbtn";
            addgabbtn.Size = new System.Drawing.Size(75, 23);
            addgabbtn.TabIndex = 5;
            addgabbtn.Text = "Adicionar";
            addgabbtn.UseVisualStyleBackColor = true;
            addgabbtn.Click += addgabbtn_Click;
            // 
            // cancelgabbtn
            // 
            cancelgabbtn.Location = new System.Drawing.Point(259, 195);
            cancelgabbtn.Name = "cancelgabbtn";
            cancelgabbtn.Size = new System.Drawing.Size(75, 23);
            cancelgabbtn.TabIndex = 6;
            cancelgabbtn.Text = "Cancelar";
            cancelgabbtn.UseVisualStyleBackColor = true;
            cancelgabbtn.Click += cancelgabbtn_Click;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label3.Location = new System.Drawing.Point(28, 136);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(70, 13);
            label3.TabIndex = 7;
            label3.Text = "Pasta FTP:";
            // 
            // gab_ftp_box
            // 
            gab_ftp_box.Location = new System.Drawing.Point(25, 153);
            gab_ftp_box.Name = "gab_ftp_box";
            gab_ftp_box.Size = new System.Drawing.Size(344, 20);
            gab_ftp_box.TabIndex = 8;
            // 
            // NewGab
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(454, 241);
            Controls.Add(gab_ftp_box);
            Controls.Add(label3);
            Controls.Add(cancelgabbtn);
            Controls.Add(addgabbtn);
            Controls.Add(label2);
            Controls.Add(srchfolderbtn);
            Controls.Add(pastagabbox);
            Controls.Add(label1);
            Controls.Add(nomegabbox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "NewGab";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Novo Tipo de Entidade";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox nomegabbox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox pastagabbox;
        private System.Windows.Forms.Button srchfolderbtn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button addgabbtn;
        private System.Windows.Forms.Button cancelgabbtn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox gab_ftp_box;
    }
}
