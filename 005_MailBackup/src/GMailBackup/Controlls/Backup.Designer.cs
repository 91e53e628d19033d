namespace GMailBackup.Controlls
{
    partial class Backup
    {
        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label { Text = "Backup", Dock = System.Windows.Forms.DockStyle.Top, Height = 31, BackColor = System.Drawing.Color.SteelBlue, ForeColor = System.Drawing.Color.White, Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.btnCancel = new System.Windows.Forms.Button { Text = "Cancel", Location = new System.Drawing.Point(20, 50), Size = new System.Drawing.Size(120, 30) };
            this.btnCancel.Click += (s, e) => CancelReport?.Invoke();
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnCancel, this.lblHeader });
            this.Name = "Backup";
        }

        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Button btnCancel;
    }
}
