namespace GMailBackup.Controlls
{
    partial class History
    {
        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label { Text = "History", Dock = System.Windows.Forms.DockStyle.Top, Height = 31, BackColor = System.Drawing.Color.SteelBlue, ForeColor = System.Drawing.Color.White, Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.dataGridViewHistory = new System.Windows.Forms.DataGridView { Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill };
            this.btnCancel = new System.Windows.Forms.Button { Text = "Cancel", Dock = System.Windows.Forms.DockStyle.Bottom, Height = 32 };
            this.btnCancel.Click += (s, e) => CancelHistoryReport?.Invoke();
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.dataGridViewHistory, this.btnCancel, this.lblHeader });
            this.Name = "History";
        }

        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.DataGridView dataGridViewHistory;
        private System.Windows.Forms.Button btnCancel;
    }
}
