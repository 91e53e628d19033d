namespace GMailBackup.Controlls
{
    partial class MutiUserBackUpControlProgress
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelDataGrid = new System.Windows.Forms.Panel();
            this.sysUserNameGridView = new GalneVan.Tools.SysDataGridView.SysDataGridView();
            this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EmailCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalenderCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ContactCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DocumentCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelHeaderControlName = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysUserNameGridView)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.panelDataGrid, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panelHeader, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelBottom, 0, 2);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.222063F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 93.77794F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(692, 522);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // panelDataGrid
            // 
            this.panelDataGrid.Controls.Add(this.sysUserNameGridView);
            this.panelDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDataGrid.Location = new System.Drawing.Point(0, 30);
            this.panelDataGrid.Margin = new System.Windows.Forms.Padding(0);
            this.panelDataGrid.Name = "panelDataGrid";
            this.panelDataGrid.Size = new System.Drawing.Size(692, 459);
            this.panelDataGrid.TabIndex = 0;
            // 
            // sysUserNameGridView
            // 
            this.sysUserNameGridView.AllowUserToAddRows = false;
            this.sysUserNameGridView.AllowUserToDeleteRows = false;
            this.sysUserNameGridView.AllowUserToResizeRows = false;
            this.sysUserNameGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.sysUserNameGridView.BackgroundColor = System.Drawing.Color.White;
            this.sysUserNameGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sysUserNameGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.sysUserNameGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sysUserNameGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UserName,
            this.EmailCount,
            this.CalenderCount,
            this.ContactCount,
            this.DocumentCount,
            this.Status});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sysUserNameGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.sysUserNameGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysUserNameGridView.EnableHeadersVisualStyles = false;
            this.sysUserNameGridView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(218)))), ((int)(((byte)(255)))));
            this.sysUserNameGridView.Location = new System.Drawing.Point(0, 0);
            this.sysUserNameGridView.Margin = new System.Windows.Forms.Padding(0);
            this.sysUserNameGridView.Name = "sysUserNameGridView";
            this.sysUserNameGridView.PagingSize = 0;
            this.sysUserNameGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sysUserNameGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.sysUserNameGridView.RowHeadersVisible = false;
            this.sysUserNameGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sysUserNameGridView.Size = new System.Drawing.Size(692, 459);
            this.sysUserNameGridView.TabIndex = 14;
            this.sysUserNameGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.sysUserNameGridView_CellMouseClick);
            // 
            // UserName
            // 
            this.UserName.HeaderText = "User Name ";
            this.UserName.Name = "UserName";
            this.UserName.ReadOnly = true;
            // 
            // EmailCount
            // 
            this.EmailCount.HeaderText = "Email Count";
            this.EmailCount.Name = "EmailCount";
            this.EmailCount.ReadOnly = true;
            // 
            // CalenderCount
            // 
            this.CalenderCount.HeaderText = "Calendar Count";
            this.CalenderCount.Name = "CalenderCount";
            this.CalenderCount.ReadOnly = true;
            // 
            // ContactCount
            // 
            this.ContactCount.HeaderText = "Contact Count";
            this.ContactCount.Name = "ContactCount";
            this.ContactCount.ReadOnly = true;
            // 
            // DocumentCount
            // 
            this.DocumentCount.HeaderText = "Document Count";
            this.DocumentCount.Name = "DocumentCount";
            this.DocumentCount.ReadOnly = true;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            // 
            // panelHeader
            // 
            this.panelHeader.BackgroundImage = global::GMailBackup.Properties.Resources.back3;
            this.panelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelHeader.Controls.Add(this.labelHeaderControlName);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(692, 30);
            this.panelHeader.TabIndex = 1;
            // 
            // labelHeaderControlName
            // 
            this.labelHeaderControlName.AutoSize = true;
            this.labelHeaderControlName.BackColor = System.Drawing.Color.Transparent;
            this.labelHeaderControlName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeaderControlName.ForeColor = System.Drawing.Color.White;
            this.labelHeaderControlName.Location = new System.Drawing.Point(8, 11);
            this.labelHeaderControlName.Margin = new System.Windows.Forms.Padding(0);
            this.labelHeaderControlName.Name = "labelHeaderControlName";
            this.labelHeaderControlName.Size = new System.Drawing.Size(116, 13);
            this.labelHeaderControlName.TabIndex = 0;
            this.labelHeaderControlName.Text = "Backup Progress";
            // 
            // panelBottom
            // 
            this.panelBottom.BackgroundImage = global::GMailBackup.Properties.Resources.back3;
            this.panelBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 489);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(692, 33);
            this.panelBottom.TabIndex = 2;
            // 
            // MutiUserBackUpControlProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MutiUserBackUpControlProgress";
            this.Size = new System.Drawing.Size(692, 522);
            this.Load += new System.EventHandler(this.MutiUserBackUpControlProgress_Load);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.panelDataGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sysUserNameGridView)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Panel panelDataGrid;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label labelHeaderControlName;
        private GalneVan.Tools.SysDataGridView.SysDataGridView sysUserNameGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserName;
        private System.Windows.Forms.DataGridViewTextBoxColumn EmailCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn CalenderCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn ContactCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn DocumentCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
    }
}
