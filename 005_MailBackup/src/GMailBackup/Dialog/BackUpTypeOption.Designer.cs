namespace GMailBackup.Dialog
{
    partial class BackUpTypeOption
    {
        private void InitializeComponent()
        {
            this.rbtnSingleUser = new System.Windows.Forms.RadioButton();
            this.rbtnMultiUser = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.rbtnSingleUser.AutoSize = true;
            this.rbtnSingleUser.Checked = true;
            this.rbtnSingleUser.Location = new System.Drawing.Point(25, 20);
            this.rbtnSingleUser.Text = "Single User BackUp";
            this.rbtnMultiUser.AutoSize = true;
            this.rbtnMultiUser.Location = new System.Drawing.Point(25, 50);
            this.rbtnMultiUser.Text = "Multi User BackUp";
            this.btnOk.Location = new System.Drawing.Point(110, 90);
            this.btnOk.Size = new System.Drawing.Size(80, 26);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(200, 90);
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 130);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbtnSingleUser, this.rbtnMultiUser, this.btnOk, this.btnCancel });
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackUpTypeOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Backup type";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbtnSingleUser;
        private System.Windows.Forms.RadioButton rbtnMultiUser;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
