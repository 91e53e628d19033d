namespace GMailBackup.Controlls
{
    partial class BackupProgress
    {
        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label { Text = "Backup Progress", Dock = System.Windows.Forms.DockStyle.Top, Height = 31, BackColor = System.Drawing.Color.SteelBlue, ForeColor = System.Drawing.Color.White, Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.lblStatus = new System.Windows.Forms.Label { Location = new System.Drawing.Point(20, 45), Size = new System.Drawing.Size(600, 20) };
            this.progressBar = new System.Windows.Forms.ProgressBar { Location = new System.Drawing.Point(20, 70), Size = new System.Drawing.Size(500, 20) };
            this.lblCount = new System.Windows.Forms.Label { Location = new System.Drawing.Point(20, 100), Size = new System.Drawing.Size(500, 20) };
            this.btnCancel = new System.Windows.Forms.Button { Text = "Cancel", Location = new System.Drawing.Point(20, 130), Size = new System.Drawing.Size(120, 30) };
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblStatus, this.progressBar, this.lblCount, this.btnCancel, this.lblHeader });
            this.Name = "BackupProgress";
        }

        private System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar progressBar;
        internal System.Windows.Forms.Label lblCount;
        internal System.Windows.Forms.Button btnCancel;
    }
}
