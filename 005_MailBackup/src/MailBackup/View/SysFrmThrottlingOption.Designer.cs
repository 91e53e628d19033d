namespace MailBackup.View
{
    partial class SysFrmThrottlingOption
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblInternalBWHeader;
        private System.Windows.Forms.Label lblInternalBandwidth;
        private System.Windows.Forms.NumericUpDown nudInternalBW;
        private System.Windows.Forms.Label lblTimeSlotSetting;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label lblThrottlingVal;
        private System.Windows.Forms.NumericUpDown nudThrottleVal;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnOk;
        internal System.Windows.Forms.DataGridView dgvSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFrom;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBandwidth;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Internal bandwidth on top, then the slot editor (from, to, throttle value, add,
        /// delete), the slot grid and OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Color l_TextColor = System.Drawing.Color.FromArgb(92, 92, 92);
            System.Drawing.Font l_Font = new System.Drawing.Font("Segoe UI", 9.75F);
            System.Drawing.Font l_HeaderFont = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblInternalBWHeader = new System.Windows.Forms.Label();
            this.lblInternalBandwidth = new System.Windows.Forms.Label();
            this.nudInternalBW = new System.Windows.Forms.NumericUpDown();
            this.lblTimeSlotSetting = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.lblThrottlingVal = new System.Windows.Forms.Label();
            this.nudThrottleVal = new System.Windows.Forms.NumericUpDown();
            this.lblUnit = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.dgvSummary = new System.Windows.Forms.DataGridView();
            this.colFrom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBandwidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.nudInternalBW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudThrottleVal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // internal bandwidth
            // 
            this.lblInternalBWHeader.Font = l_HeaderFont;
            this.lblInternalBWHeader.ForeColor = l_TextColor;
            this.lblInternalBWHeader.Location = new System.Drawing.Point(15, 10);
            this.lblInternalBWHeader.Name = "lblInternalBWHeader";
            this.lblInternalBWHeader.Size = new System.Drawing.Size(480, 24);
            this.lblInternalBWHeader.Text = "Internal Bandwidth";
            this.lblInternalBandwidth.Font = l_Font;
            this.lblInternalBandwidth.ForeColor = l_TextColor;
            this.lblInternalBandwidth.Location = new System.Drawing.Point(15, 42);
            this.lblInternalBandwidth.Name = "lblInternalBandwidth";
            this.lblInternalBandwidth.Size = new System.Drawing.Size(200, 24);
            this.lblInternalBandwidth.Text = "Bandwidth";
            this.nudInternalBW.Font = l_Font;
            this.nudInternalBW.Location = new System.Drawing.Point(220, 42);
            this.nudInternalBW.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudInternalBW.Name = "nudInternalBW";
            this.nudInternalBW.Size = new System.Drawing.Size(100, 25);
            this.nudInternalBW.TabIndex = 0;
            // 
            // time slot editor
            // 
            this.lblTimeSlotSetting.Font = l_HeaderFont;
            this.lblTimeSlotSetting.ForeColor = l_TextColor;
            this.lblTimeSlotSetting.Location = new System.Drawing.Point(15, 80);
            this.lblTimeSlotSetting.Name = "lblTimeSlotSetting";
            this.lblTimeSlotSetting.Size = new System.Drawing.Size(480, 24);
            this.lblTimeSlotSetting.Text = "Time Slot Setting";
            this.lblFrom.Font = l_Font;
            this.lblFrom.ForeColor = l_TextColor;
            this.lblFrom.Location = new System.Drawing.Point(15, 112);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(60, 24);
            this.lblFrom.Text = "From";
            this.dtpFrom.CustomFormat = "HH:mm";
            this.dtpFrom.Font = l_Font;
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(80, 112);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.ShowUpDown = true;
            this.dtpFrom.Size = new System.Drawing.Size(80, 25);
            this.dtpFrom.TabIndex = 1;
            this.lblTo.Font = l_Font;
            this.lblTo.ForeColor = l_TextColor;
            this.lblTo.Location = new System.Drawing.Point(175, 112);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(40, 24);
            this.lblTo.Text = "To";
            this.dtpTo.CustomFormat = "HH:mm";
            this.dtpTo.Font = l_Font;
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(220, 112);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.ShowUpDown = true;
            this.dtpTo.Size = new System.Drawing.Size(80, 25);
            this.dtpTo.TabIndex = 2;
            this.lblThrottlingVal.Font = l_Font;
            this.lblThrottlingVal.ForeColor = l_TextColor;
            this.lblThrottlingVal.Location = new System.Drawing.Point(15, 147);
            this.lblThrottlingVal.Name = "lblThrottlingVal";
            this.lblThrottlingVal.Size = new System.Drawing.Size(200, 24);
            this.lblThrottlingVal.Text = "Throttle Value";
            this.nudThrottleVal.Font = l_Font;
            this.nudThrottleVal.Location = new System.Drawing.Point(220, 147);
            this.nudThrottleVal.Name = "nudThrottleVal";
            this.nudThrottleVal.Size = new System.Drawing.Size(80, 25);
            this.nudThrottleVal.TabIndex = 3;
            this.lblUnit.Font = l_Font;
            this.lblUnit.ForeColor = l_TextColor;
            this.lblUnit.Location = new System.Drawing.Point(305, 147);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 24);
            this.lblUnit.Text = "%";
            this.btnAdd.Font = l_Font;
            this.btnAdd.Location = new System.Drawing.Point(310, 110);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 28);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnDelete.Font = l_Font;
            this.btnDelete.Location = new System.Drawing.Point(400, 110);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(85, 28);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dgvSummary
            // 
            this.colFrom.HeaderText = "From";
            this.colFrom.Name = "colFrom";
            this.colTo.HeaderText = "To";
            this.colTo.Name = "colTo";
            this.colBandwidth.HeaderText = "Bandwidth";
            this.colBandwidth.Name = "colBandwidth";
            this.dgvSummary.AllowUserToAddRows = false;
            this.dgvSummary.AllowUserToDeleteRows = false;
            this.dgvSummary.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSummary.BackgroundColor = System.Drawing.Color.White;
            this.dgvSummary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colFrom, this.colTo, this.colBandwidth });
            this.dgvSummary.Location = new System.Drawing.Point(15, 185);
            this.dgvSummary.MultiSelect = false;
            this.dgvSummary.Name = "dgvSummary";
            this.dgvSummary.ReadOnly = true;
            this.dgvSummary.RowHeadersVisible = false;
            this.dgvSummary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSummary.Size = new System.Drawing.Size(470, 150);
            this.dgvSummary.TabIndex = 6;
            // 
            // btnOk
            // 
            this.btnOk.Font = l_Font;
            this.btnOk.Location = new System.Drawing.Point(400, 345);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(85, 28);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // SysFrmThrottlingOption
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(500, 385);
            this.Controls.Add(this.lblInternalBWHeader);
            this.Controls.Add(this.lblInternalBandwidth);
            this.Controls.Add(this.nudInternalBW);
            this.Controls.Add(this.lblTimeSlotSetting);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.lblThrottlingVal);
            this.Controls.Add(this.nudThrottleVal);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.dgvSummary);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SysFrmThrottlingOption";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.SysFrmThrottlingOption_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudInternalBW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudThrottleVal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSummary)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
