namespace GMailBackup.Dialog
{
    partial class AdminCredentials
    {
        private void InitializeComponent()
        {
            this.rbtnSingleUser = new System.Windows.Forms.RadioButton();
            this.rbtnCSV = new System.Windows.Forms.RadioButton();
            this.rbtnAllUsers = new System.Windows.Forms.RadioButton();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtCSVPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbtnSingleUser
            // 
            this.rbtnSingleUser.AutoSize = true;
            this.rbtnSingleUser.Checked = true;
            this.rbtnSingleUser.Location = new System.Drawing.Point(20, 15);
            this.rbtnSingleUser.Text = "Single User Backup";
            this.rbtnSingleUser.CheckedChanged += new System.EventHandler(this.rbtnUsers_CheckedChanged);
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(40, 45);
            this.lblUserName.Text = "User name *";
            this.txtUserName.Location = new System.Drawing.Point(150, 42);
            this.txtUserName.Size = new System.Drawing.Size(230, 20);
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(40, 75);
            this.lblPassword.Text = "Password *";
            this.txtPassword.Location = new System.Drawing.Point(150, 72);
            this.txtPassword.Size = new System.Drawing.Size(230, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // rbtnCSV
            // 
            this.rbtnCSV.AutoSize = true;
            this.rbtnCSV.Location = new System.Drawing.Point(20, 110);
            this.rbtnCSV.Text = "Import From CSV";
            this.rbtnCSV.CheckedChanged += new System.EventHandler(this.rbtnUsers_CheckedChanged);
            this.txtCSVPath.Location = new System.Drawing.Point(40, 138);
            this.txtCSVPath.Size = new System.Drawing.Size(290, 20);
            this.btnBrowse.Location = new System.Drawing.Point(335, 136);
            this.btnBrowse.Size = new System.Drawing.Size(45, 23);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // rbtnAllUsers
            // 
            this.rbtnAllUsers.AutoSize = true;
            this.rbtnAllUsers.Location = new System.Drawing.Point(20, 175);
            this.rbtnAllUsers.Text = "All Users";
            this.rbtnAllUsers.CheckedChanged += new System.EventHandler(this.rbtnUsers_CheckedChanged);
            // 
            // btnOk, btnCancel
            // 
            this.btnOk.Location = new System.Drawing.Point(210, 215);
            this.btnOk.Size = new System.Drawing.Size(80, 26);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(300, 215);
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            // 
            // AdminCredentials
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 255);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbtnSingleUser, this.lblUserName, this.txtUserName, this.lblPassword, this.txtPassword,
                this.rbtnCSV, this.txtCSVPath, this.btnBrowse, this.rbtnAllUsers, this.btnOk, this.btnCancel });
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdminCredentials";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Google Apps users to back up";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.RadioButton rbtnSingleUser;
        internal System.Windows.Forms.RadioButton rbtnCSV;
        internal System.Windows.Forms.RadioButton rbtnAllUsers;
        private System.Windows.Forms.Label lblUserName;
        internal System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        internal System.Windows.Forms.TextBox txtPassword;
        internal System.Windows.Forms.TextBox txtCSVPath;
        private System.Windows.Forms.Button btnBrowse;
        internal System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
