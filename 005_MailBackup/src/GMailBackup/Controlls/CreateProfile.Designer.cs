namespace GMailBackup.Controlls
{
    partial class CreateProfile
    {
        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label();
            this.txtProfileName = new System.Windows.Forms.TextBox();
            this.txtMailId = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.checkBoxSSL = new System.Windows.Forms.CheckBox();
            this.txtBackupFolder = new System.Windows.Forms.TextBox();
            this.btnCreateProfile = new System.Windows.Forms.Button();
            this.btnUpdateProfile = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBackup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblHeader.BackColor = System.Drawing.Color.SteelBlue;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeader.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Size = new System.Drawing.Size(650, 31);
            this.lblHeader.Text = "Profile";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Controls.Add(new System.Windows.Forms.Label { Text = "Profile name", Location = new System.Drawing.Point(20, 53), AutoSize = true });
            this.txtProfileName.Location = new System.Drawing.Point(180, 50);
            this.txtProfileName.Size = new System.Drawing.Size(300, 20);
            this.Controls.Add(new System.Windows.Forms.Label { Text = "Gmail address", Location = new System.Drawing.Point(20, 88), AutoSize = true });
            this.txtMailId.Location = new System.Drawing.Point(180, 85);
            this.txtMailId.Size = new System.Drawing.Size(300, 20);
            this.Controls.Add(new System.Windows.Forms.Label { Text = "Password", Location = new System.Drawing.Point(20, 123), AutoSize = true });
            this.txtPassword.Location = new System.Drawing.Point(180, 120);
            this.txtPassword.Size = new System.Drawing.Size(300, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.checkBoxSSL.AutoSize = true;
            this.checkBoxSSL.Location = new System.Drawing.Point(180, 152);
            this.checkBoxSSL.Text = "Enable SSL";
            this.Controls.Add(new System.Windows.Forms.Label { Text = "Backup folder", Location = new System.Drawing.Point(20, 188), AutoSize = true });
            this.txtBackupFolder.Location = new System.Drawing.Point(180, 185);
            this.txtBackupFolder.Size = new System.Drawing.Size(300, 20);
            this.btnCreateProfile.Location = new System.Drawing.Point(180, 230);
            this.btnCreateProfile.Size = new System.Drawing.Size(120, 30);
            this.btnCreateProfile.Text = "Create";
            this.btnCreateProfile.Click += new System.EventHandler(this.btnCreateProfile_Click);
            this.btnUpdateProfile.Location = new System.Drawing.Point(180, 230);
            this.btnUpdateProfile.Size = new System.Drawing.Size(120, 30);
            this.btnUpdateProfile.Text = "Update";
            this.btnUpdateProfile.Visible = false;
            this.btnUpdateProfile.Click += new System.EventHandler(this.btnUpdateProfile_Click);
            this.btnCancel.Location = new System.Drawing.Point(310, 230);
            this.btnCancel.Size = new System.Drawing.Size(120, 30);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // A saved profile is backed up from the backup screen.
            this.btnBackup.Location = new System.Drawing.Point(440, 230);
            this.btnBackup.Size = new System.Drawing.Size(120, 30);
            this.btnBackup.Text = "Backup";
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.txtProfileName, this.txtMailId, this.txtPassword, this.checkBoxSSL,
                this.txtBackupFolder, this.btnCreateProfile, this.btnUpdateProfile, this.btnCancel, this.btnBackup, this.lblHeader });
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "CreateProfile";
            this.Size = new System.Drawing.Size(650, 470);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.TextBox txtProfileName;
        internal System.Windows.Forms.TextBox txtMailId;
        internal System.Windows.Forms.TextBox txtPassword;
        internal System.Windows.Forms.CheckBox checkBoxSSL;
        internal System.Windows.Forms.TextBox txtBackupFolder;
        internal System.Windows.Forms.Button btnCreateProfile;
        internal System.Windows.Forms.Button btnUpdateProfile;
        private System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnBackup;
    }
}
