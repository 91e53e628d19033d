namespace MailBackup.View
{
    partial class SysFrmBackupProgress
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblCurrentFolderName;
        private System.Windows.Forms.Label lblCurrentFolderValue;
        private System.Windows.Forms.Label lblCounts;
        private System.Windows.Forms.DataGridView dgvCounts;
        private System.Windows.Forms.DataGridViewTextBoxColumn colItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colItemCount;
        private System.Windows.Forms.Label lblRate;
        private System.Windows.Forms.Label lblRateValue;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Label lblProgressValue;
        private System.Windows.Forms.Label lblDestinationPath;
        private System.Windows.Forms.Button btnPause;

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
        /// Status line, current folder, counts grid, rate, progress bar with percentage,
        /// destination path and the pause button, top to bottom.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Color l_TextColor = System.Drawing.Color.FromArgb(92, 92, 92);
            System.Drawing.Font l_Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblCurrentFolderName = new System.Windows.Forms.Label();
            this.lblCurrentFolderValue = new System.Windows.Forms.Label();
            this.lblCounts = new System.Windows.Forms.Label();
            this.dgvCounts = new System.Windows.Forms.DataGridView();
            this.colItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblRate = new System.Windows.Forms.Label();
            this.lblRateValue = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgressValue = new System.Windows.Forms.Label();
            this.lblDestinationPath = new System.Windows.Forms.Label();
            this.btnPause = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCounts)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Font = l_Font;
            this.lblStatus.ForeColor = l_TextColor;
            this.lblStatus.Location = new System.Drawing.Point(20, 15);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(600, 24);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Status";
            // 
            // lblCurrentFolderName
            // 
            this.lblCurrentFolderName.Font = l_Font;
            this.lblCurrentFolderName.ForeColor = l_TextColor;
            this.lblCurrentFolderName.Location = new System.Drawing.Point(20, 50);
            this.lblCurrentFolderName.Name = "lblCurrentFolderName";
            this.lblCurrentFolderName.Size = new System.Drawing.Size(160, 24);
            this.lblCurrentFolderName.TabIndex = 1;
            this.lblCurrentFolderName.Text = "Current Folder";
            // 
            // lblCurrentFolderValue
            // 
            this.lblCurrentFolderValue.Font = l_Font;
            this.lblCurrentFolderValue.ForeColor = l_TextColor;
            this.lblCurrentFolderValue.Location = new System.Drawing.Point(190, 50);
            this.lblCurrentFolderValue.Name = "lblCurrentFolderValue";
            this.lblCurrentFolderValue.Size = new System.Drawing.Size(500, 24);
            this.lblCurrentFolderValue.TabIndex = 2;
            // 
            // lblCounts
            // 
            this.lblCounts.Font = l_Font;
            this.lblCounts.ForeColor = l_TextColor;
            this.lblCounts.Location = new System.Drawing.Point(20, 85);
            this.lblCounts.Name = "lblCounts";
            this.lblCounts.Size = new System.Drawing.Size(300, 24);
            this.lblCounts.TabIndex = 3;
            this.lblCounts.Text = "Counts";
            // 
            // dgvCounts
            // 
            this.colItemName.HeaderText = "Item";
            this.colItemName.Name = "colItemName";
            this.colItemName.ReadOnly = true;
            this.colItemName.Width = 250;
            this.colItemCount.HeaderText = "Count";
            this.colItemCount.Name = "colItemCount";
            this.colItemCount.ReadOnly = true;
            this.colItemCount.Width = 150;
            this.dgvCounts.AllowUserToAddRows = false;
            this.dgvCounts.AllowUserToDeleteRows = false;
            this.dgvCounts.AllowUserToResizeRows = false;
            this.dgvCounts.BackgroundColor = System.Drawing.Color.White;
            this.dgvCounts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCounts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colItemName, this.colItemCount });
            this.dgvCounts.Location = new System.Drawing.Point(20, 112);
            this.dgvCounts.Name = "dgvCounts";
            this.dgvCounts.ReadOnly = true;
            this.dgvCounts.RowHeadersVisible = false;
            this.dgvCounts.Size = new System.Drawing.Size(420, 130);
            this.dgvCounts.TabIndex = 4;
            // 
            // lblRate / lblRateValue / lblUnit
            // 
            this.lblRate.Font = l_Font;
            this.lblRate.ForeColor = l_TextColor;
            this.lblRate.Location = new System.Drawing.Point(20, 255);
            this.lblRate.Name = "lblRate";
            this.lblRate.Size = new System.Drawing.Size(160, 24);
            this.lblRate.TabIndex = 5;
            this.lblRate.Text = "Rate";
            this.lblRateValue.Font = l_Font;
            this.lblRateValue.ForeColor = l_TextColor;
            this.lblRateValue.Location = new System.Drawing.Point(190, 255);
            this.lblRateValue.Name = "lblRateValue";
            this.lblRateValue.Size = new System.Drawing.Size(90, 24);
            this.lblRateValue.TabIndex = 6;
            this.lblRateValue.Text = "0";
            this.lblUnit.Font = l_Font;
            this.lblUnit.ForeColor = l_TextColor;
            this.lblUnit.Location = new System.Drawing.Point(285, 255);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(160, 24);
            this.lblUnit.TabIndex = 7;
            this.lblUnit.Text = "items/min";
            // 
            // lblProgress / pbProgress / lblProgressValue
            // 
            this.lblProgress.Font = l_Font;
            this.lblProgress.ForeColor = l_TextColor;
            this.lblProgress.Location = new System.Drawing.Point(20, 290);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(160, 24);
            this.lblProgress.TabIndex = 8;
            this.lblProgress.Text = "Progress";
            this.pbProgress.Location = new System.Drawing.Point(190, 292);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(450, 20);
            this.pbProgress.TabIndex = 9;
            this.lblProgressValue.Font = l_Font;
            this.lblProgressValue.ForeColor = l_TextColor;
            this.lblProgressValue.Location = new System.Drawing.Point(650, 290);
            this.lblProgressValue.Name = "lblProgressValue";
            this.lblProgressValue.Size = new System.Drawing.Size(70, 24);
            this.lblProgressValue.TabIndex = 10;
            this.lblProgressValue.Text = "0 %";
            // 
            // lblDestinationPath
            // 
            this.lblDestinationPath.Font = l_Font;
            this.lblDestinationPath.ForeColor = l_TextColor;
            this.lblDestinationPath.Location = new System.Drawing.Point(20, 325);
            this.lblDestinationPath.Name = "lblDestinationPath";
            this.lblDestinationPath.Size = new System.Drawing.Size(700, 40);
            this.lblDestinationPath.TabIndex = 11;
            // 
            // btnPause
            // 
            this.btnPause.Font = l_Font;
            this.btnPause.Location = new System.Drawing.Point(620, 375);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(100, 30);
            this.btnPause.TabIndex = 12;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // SysFrmBackupProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblCurrentFolderName);
            this.Controls.Add(this.lblCurrentFolderValue);
            this.Controls.Add(this.lblCounts);
            this.Controls.Add(this.dgvCounts);
            this.Controls.Add(this.lblRate);
            this.Controls.Add(this.lblRateValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lblProgressValue);
            this.Controls.Add(this.lblDestinationPath);
            this.Controls.Add(this.btnPause);
            this.Name = "SysFrmBackupProgress";
            this.Size = new System.Drawing.Size(844, 430);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCounts)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
