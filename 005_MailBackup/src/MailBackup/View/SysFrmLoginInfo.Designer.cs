namespace MailBackup.View
{
    partial class SysFrmLoginInfo
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblLoginHeader;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkRememberCredential;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Label lblSelectLanguage;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.Label lblSingleUser;
        private System.Windows.Forms.Panel pnlNote;
        internal System.Windows.Forms.Label labelX_EN;
        internal System.Windows.Forms.Label labelX_Fr;
        internal System.Windows.Forms.Label labelX_Ger;
        internal System.Windows.Forms.Label labelX_Jp;
        internal System.Windows.Forms.Label labelX_PT;
        internal System.Windows.Forms.Label labelX_Spanish;
        internal System.Windows.Forms.Label labelX_CN;
        internal System.Windows.Forms.Label labelX_It;
        internal System.Windows.Forms.Label labelX_Ru;
        internal System.Windows.Forms.Label labelX_Tn;
        internal System.Windows.Forms.Label labelX_Id;
        internal System.Windows.Forms.LinkLabel lnkLbl_auth;
        internal System.Windows.Forms.LinkLabel lnkLbl_Apps;
        internal System.Windows.Forms.LinkLabel linkLabel_Policy;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Header, credentials, remember-me, login button and error line in the middle; the
        /// language choice at the top right; the sign-in note with its links below.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Color l_TextColor = System.Drawing.Color.FromArgb(92, 92, 92);
            System.Drawing.Font l_Font = new System.Drawing.Font("Segoe UI", 9.75F);
            // The note in English, with room for the links the presenter places on its last lines.
            string l_strNote = "Note: If you cannot connect to your account, make sure that you" + System.Environment.NewLine
                + "1. sign in with an 'App Password' when 2-Step Verification is on, and" + System.Environment.NewLine
                + "2. turn on 'IMAP' access in the mail settings." + System.Environment.NewLine
                + "Help on both:" + System.Environment.NewLine
                + "Privacy Policy:";
            this.lblLoginHeader = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkRememberCredential = new System.Windows.Forms.CheckBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lblError = new System.Windows.Forms.Label();
            this.lblSelectLanguage = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.lblSingleUser = new System.Windows.Forms.Label();
            this.pnlNote = new System.Windows.Forms.Panel();
            this.lnkLbl_auth = new System.Windows.Forms.LinkLabel();
            this.lnkLbl_Apps = new System.Windows.Forms.LinkLabel();
            this.linkLabel_Policy = new System.Windows.Forms.LinkLabel();
            this.labelX_EN = new System.Windows.Forms.Label();
            this.labelX_Fr = new System.Windows.Forms.Label();
            this.labelX_Ger = new System.Windows.Forms.Label();
            this.labelX_Jp = new System.Windows.Forms.Label();
            this.labelX_PT = new System.Windows.Forms.Label();
            this.labelX_Spanish = new System.Windows.Forms.Label();
            this.labelX_CN = new System.Windows.Forms.Label();
            this.labelX_It = new System.Windows.Forms.Label();
            this.labelX_Ru = new System.Windows.Forms.Label();
            this.labelX_Tn = new System.Windows.Forms.Label();
            this.labelX_Id = new System.Windows.Forms.Label();
            this.pnlNote.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLoginHeader
            // 
            this.lblLoginHeader.Font = new System.Drawing.Font("Segoe UI Semibold", 15.75F, System.Drawing.FontStyle.Bold);
            this.lblLoginHeader.ForeColor = l_TextColor;
            this.lblLoginHeader.Location = new System.Drawing.Point(180, 40);
            this.lblLoginHeader.Name = "lblLoginHeader";
            this.lblLoginHeader.Size = new System.Drawing.Size(480, 36);
            this.lblLoginHeader.TabIndex = 0;
            this.lblLoginHeader.Text = "Login";
            this.lblLoginHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUserName
            // 
            this.lblUserName.Font = l_Font;
            this.lblUserName.ForeColor = l_TextColor;
            this.lblUserName.Location = new System.Drawing.Point(200, 100);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(120, 24);
            this.lblUserName.TabIndex = 1;
            this.lblUserName.Text = "User Name";
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUserName
            // 
            this.txtUserName.Font = l_Font;
            this.txtUserName.Location = new System.Drawing.Point(330, 100);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(300, 25);
            this.txtUserName.TabIndex = 2;
            // 
            // lblPassword
            // 
            this.lblPassword.Font = l_Font;
            this.lblPassword.ForeColor = l_TextColor;
            this.lblPassword.Location = new System.Drawing.Point(200, 140);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(120, 24);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPassword
            // 
            this.txtPassword.Font = l_Font;
            this.txtPassword.Location = new System.Drawing.Point(330, 140);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(300, 25);
            this.txtPassword.TabIndex = 4;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // chkRememberCredential
            // 
            this.chkRememberCredential.Font = l_Font;
            this.chkRememberCredential.ForeColor = l_TextColor;
            this.chkRememberCredential.Location = new System.Drawing.Point(330, 175);
            this.chkRememberCredential.Name = "chkRememberCredential";
            this.chkRememberCredential.Size = new System.Drawing.Size(300, 24);
            this.chkRememberCredential.TabIndex = 5;
            this.chkRememberCredential.Text = "Remember me";
            // 
            // btnLogin
            // 
            this.btnLogin.Font = l_Font;
            this.btnLogin.Location = new System.Drawing.Point(530, 210);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(100, 30);
            this.btnLogin.TabIndex = 6;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblError
            // 
            this.lblError.Font = l_Font;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(200, 250);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(430, 24);
            this.lblError.TabIndex = 7;
            this.lblError.Visible = false;
            // 
            // lblSelectLanguage
            // 
            this.lblSelectLanguage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblSelectLanguage.Font = l_Font;
            this.lblSelectLanguage.ForeColor = l_TextColor;
            this.lblSelectLanguage.Location = new System.Drawing.Point(560, 8);
            this.lblSelectLanguage.Name = "lblSelectLanguage";
            this.lblSelectLanguage.Size = new System.Drawing.Size(130, 24);
            this.lblSelectLanguage.TabIndex = 8;
            this.lblSelectLanguage.Text = "Select Language";
            this.lblSelectLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.Font = l_Font;
            this.cmbLanguage.Location = new System.Drawing.Point(695, 8);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(140, 25);
            this.cmbLanguage.TabIndex = 9;
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // lblSingleUser
            // 
            this.lblSingleUser.Font = l_Font;
            this.lblSingleUser.ForeColor = l_TextColor;
            this.lblSingleUser.Location = new System.Drawing.Point(180, 76);
            this.lblSingleUser.Name = "lblSingleUser";
            this.lblSingleUser.Size = new System.Drawing.Size(480, 20);
            this.lblSingleUser.TabIndex = 10;
            this.lblSingleUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSingleUser.Visible = false;
            // 
            // pnlNote: one note label per language (the presenter shows one) and three links
            // that the presenter places for the language shown.
            // 
            System.Windows.Forms.Label[] l_Notes = { this.labelX_EN, this.labelX_Fr, this.labelX_Ger, this.labelX_Jp, this.labelX_PT,
                this.labelX_Spanish, this.labelX_CN, this.labelX_It, this.labelX_Ru, this.labelX_Tn, this.labelX_Id };
            string[] l_NoteNames = { "labelX_EN", "labelX_Fr", "labelX_Ger", "labelX_Jp", "labelX_PT",
                "labelX_Spanish", "labelX_CN", "labelX_It", "labelX_Ru", "labelX_Tn", "labelX_Id" };
            for (int i = 0; i < l_Notes.Length; i++)
            {
                l_Notes[i].Dock = System.Windows.Forms.DockStyle.Fill;
                l_Notes[i].Font = new System.Drawing.Font("Segoe UI", 9F);
                l_Notes[i].ForeColor = l_TextColor;
                l_Notes[i].Name = l_NoteNames[i];
                l_Notes[i].Text = l_strNote;
                l_Notes[i].Visible = i == 0;
            }
            this.lnkLbl_auth.AutoSize = true;
            this.lnkLbl_auth.Location = new System.Drawing.Point(110, 48);
            this.lnkLbl_auth.Name = "lnkLbl_auth";
            this.lnkLbl_auth.Text = "Click here";
            this.lnkLbl_auth.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLbl_auth_LinkClicked);
            this.lnkLbl_Apps.AutoSize = true;
            this.lnkLbl_Apps.Location = new System.Drawing.Point(170, 48);
            this.lnkLbl_Apps.Name = "lnkLbl_Apps";
            this.lnkLbl_Apps.Text = "Click here";
            this.lnkLbl_Apps.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLbl_Apps_LinkClicked);
            this.linkLabel_Policy.AutoSize = true;
            this.linkLabel_Policy.Location = new System.Drawing.Point(145, 65);
            this.linkLabel_Policy.Name = "linkLabel_Policy";
            this.linkLabel_Policy.Text = "Click here";
            this.linkLabel_Policy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Policy_LinkClicked);
            this.pnlNote.Controls.Add(this.lnkLbl_auth);
            this.pnlNote.Controls.Add(this.lnkLbl_Apps);
            this.pnlNote.Controls.Add(this.linkLabel_Policy);
            this.pnlNote.Controls.AddRange(l_Notes);
            this.pnlNote.Location = new System.Drawing.Point(180, 290);
            this.pnlNote.Name = "pnlNote";
            this.pnlNote.Size = new System.Drawing.Size(560, 130);
            this.pnlNote.TabIndex = 11;
            // 
            // SysFrmLoginInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblLoginHeader);
            this.Controls.Add(this.lblSingleUser);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkRememberCredential);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblSelectLanguage);
            this.Controls.Add(this.cmbLanguage);
            this.Controls.Add(this.pnlNote);
            this.Name = "SysFrmLoginInfo";
            this.Size = new System.Drawing.Size(844, 430);
            this.Load += new System.EventHandler(this.SysFrmLoginInfo_Load);
            this.pnlNote.ResumeLayout(false);
            this.pnlNote.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
