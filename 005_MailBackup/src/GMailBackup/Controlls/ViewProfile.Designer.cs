namespace GMailBackup.Controlls
{
    partial class ViewProfile
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelViewProfileHeader = new System.Windows.Forms.Panel();
            this.lblJob = new System.Windows.Forms.Label();
            this.panelViewProfileBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelViewProfileMain = new System.Windows.Forms.Panel();
            this.dataGridViewProfile = new System.Windows.Forms.DataGridView();
            this.panelViewProfileHeader.SuspendLayout();
            this.panelViewProfileBottom.SuspendLayout();
            this.panelViewProfileMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProfile)).BeginInit();
            this.SuspendLayout();
            // 
            // panelViewProfileHeader
            // 
            this.panelViewProfileHeader.BackgroundImage = global::GMailBackup.Properties.Resources.sectionheader;
            this.panelViewProfileHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelViewProfileHeader.Controls.Add(this.lblJob);
            this.panelViewProfileHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelViewProfileHeader.Location = new System.Drawing.Point(0, 0);
            this.panelViewProfileHeader.Margin = new System.Windows.Forms.Padding(0);
            this.panelViewProfileHeader.Name = "panelViewProfileHeader";
            this.panelViewProfileHeader.Size = new System.Drawing.Size(650, 31);
            this.panelViewProfileHeader.TabIndex = 34;
            // 
            // lblJob
            // 
            this.lblJob.AutoSize = true;
            this.lblJob.BackColor = System.Drawing.Color.Transparent;
            this.lblJob.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJob.ForeColor = System.Drawing.Color.White;
            this.lblJob.Location = new System.Drawing.Point(7, 8);
            this.lblJob.Name = "lblJob";
            this.lblJob.Size = new System.Drawing.Size(84, 13);
            this.lblJob.TabIndex = 0;
            this.lblJob.Text = "View Profile";
            // 
            // panelViewProfileBottom
            // 
            this.panelViewProfileBottom.BackgroundImage = global::GMailBackup.Properties.Resources.back3;
            this.panelViewProfileBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelViewProfileBottom.Controls.Add(this.btnCancel);
            this.panelViewProfileBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelViewProfileBottom.Location = new System.Drawing.Point(0, 430);
            this.panelViewProfileBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelViewProfileBottom.Name = "panelViewProfileBottom";
            this.panelViewProfileBottom.Size = new System.Drawing.Size(650, 40);
            this.panelViewProfileBottom.TabIndex = 35;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnCancel.Location = new System.Drawing.Point(256, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 32);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelViewProfileMain
            // 
            this.panelViewProfileMain.BackgroundImage = global::GMailBackup.Properties.Resources.back1;
            this.panelViewProfileMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelViewProfileMain.Controls.Add(this.dataGridViewProfile);
            this.panelViewProfileMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelViewProfileMain.Location = new System.Drawing.Point(0, 31);
            this.panelViewProfileMain.Name = "panelViewProfileMain";
            this.panelViewProfileMain.Size = new System.Drawing.Size(650, 399);
            this.panelViewProfileMain.TabIndex = 36;
            // 
            // dataGridViewProfile
            // 
            this.dataGridViewProfile.AllowUserToAddRows = false;
            this.dataGridViewProfile.AllowUserToDeleteRows = false;
            this.dataGridViewProfile.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewProfile.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewProfile.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProfile.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewProfile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewProfile.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewProfile.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewProfile.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewProfile.Name = "dataGridViewProfile";
            this.dataGridViewProfile.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProfile.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewProfile.RowHeadersVisible = false;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.MenuHighlight;
            this.dataGridViewProfile.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewProfile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewProfile.Size = new System.Drawing.Size(650, 399);
            this.dataGridViewProfile.TabIndex = 1;
            this.dataGridViewProfile.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewProfile_CellContentClick_1);
            // 
            // ViewProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelViewProfileMain);
            this.Controls.Add(this.panelViewProfileBottom);
            this.Controls.Add(this.panelViewProfileHeader);
            this.Name = "ViewProfile";
            this.Size = new System.Drawing.Size(650, 470);
            this.Load += new System.EventHandler(this.ViewProfile_Load);
            this.SizeChanged += new System.EventHandler(this.ViewProfile_SizeChanged);
            this.panelViewProfileHeader.ResumeLayout(false);
            this.panelViewProfileHeader.PerformLayout();
            this.panelViewProfileBottom.ResumeLayout(false);
            this.panelViewProfileMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProfile)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelViewProfileHeader;
        private System.Windows.Forms.Label lblJob;
        private System.Windows.Forms.Panel panelViewProfileBottom;
        private System.Windows.Forms.Panel panelViewProfileMain;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridView dataGridViewProfile;
    }
}
