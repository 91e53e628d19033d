namespace GMailBackup.Controlls
{
    partial class History
    {
        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label { Text = "History", Dock = System.Windows.Forms.DockStyle.Top, Height = 31, BackColor = System.Drawing.Color.SteelBlue, ForeColor = System.Drawing.Color.White, Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold), TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.dataGridViewHistory = new System.Windows.Forms.DataGridView { Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel { Dock = System.Windows.Forms.DockStyle.Bottom, Height = 38 };
            this.btnResume = new System.Windows.Forms.Button { Text = "Resume", Size = new System.Drawing.Size(120, 30) };
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            this.btnReport = new System.Windows.Forms.Button { Text = "Report", Size = new System.Drawing.Size(120, 30) };
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            this.btnCancel = new System.Windows.Forms.Button { Text = "Cancel", Size = new System.Drawing.Size(120, 30) };
            this.btnCancel.Click += (s, e) => CancelHistoryReport?.Invoke();
            this.panelButtons.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnResume, this.btnReport, this.btnCancel });
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.dataGridViewHistory, this.panelButtons, this.lblHeader });
            this.Name = "History";
        }

        private System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.DataGridView dataGridViewHistory;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        internal System.Windows.Forms.Button btnResume;
        internal System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnCancel;
    }
}
