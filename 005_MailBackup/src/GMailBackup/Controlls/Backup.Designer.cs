namespace GMailBackup.Controlls
{
    partial class Backup
    {
        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label { Text = "Backup", Dock = System.Windows.Forms.DockStyle.Top, Height = 31, BackColor = System.Drawing.Color.SteelBlue, ForeColor = System.Drawing.Color.White, Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.cmbProfile = new System.Windows.Forms.ComboBox { DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 50), Size = new System.Drawing.Size(400, 21) };
            this.btnStart = new System.Windows.Forms.Button { Text = "Start", Location = new System.Drawing.Point(110, 90), Size = new System.Drawing.Size(120, 30) };
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnCancel = new System.Windows.Forms.Button { Text = "Cancel", Location = new System.Drawing.Point(240, 90), Size = new System.Drawing.Size(120, 30) };
            this.btnCancel.Click += (s, e) => CancelReport?.Invoke();
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { new System.Windows.Forms.Label { Text = "Profile", Location = new System.Drawing.Point(20, 53), AutoSize = true },
                this.cmbProfile, this.btnStart, this.btnCancel, this.lblHeader });
            this.Name = "Backup";
        }

        private System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.ComboBox cmbProfile;
        internal System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnCancel;
    }
}
