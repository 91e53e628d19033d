namespace GMailBackup.Dialog
{
    partial class FrmErrorDetails
    {
        private void InitializeComponent()
        {
            this.dataGridViewErrors = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewErrors)).BeginInit();
            this.SuspendLayout();
            this.dataGridViewErrors.AllowUserToAddRows = false;
            this.dataGridViewErrors.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewErrors.ReadOnly = true;
            this.dataGridViewErrors.RowHeadersVisible = false;
            this.ClientSize = new System.Drawing.Size(600, 350);
            this.Controls.Add(this.dataGridViewErrors);
            this.Name = "FrmErrorDetails";
            this.Text = "Error details";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewErrors)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridViewErrors;
    }
}
