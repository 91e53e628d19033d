namespace MailBackup.View
{
    partial class AlertMessage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.LinkLabel lnkBrowse;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnSecond;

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
        /// Icon at the left, message and link at the right, two buttons at the bottom right.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Font l_Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lnkBrowse = new System.Windows.Forms.LinkLabel();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnSecond = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(15, 15);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picIcon.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = l_Font;
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.lblMessage.Location = new System.Drawing.Point(60, 15);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(340, 80);
            this.lblMessage.TabIndex = 0;
            // 
            // lnkBrowse
            // 
            this.lnkBrowse.Font = l_Font;
            this.lnkBrowse.Location = new System.Drawing.Point(60, 98);
            this.lnkBrowse.Name = "lnkBrowse";
            this.lnkBrowse.Size = new System.Drawing.Size(340, 20);
            this.lnkBrowse.TabIndex = 1;
            this.lnkBrowse.Visible = false;
            this.lnkBrowse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBrowse_LinkClicked);
            // 
            // btnFirst
            // 
            this.btnFirst.Font = l_Font;
            this.btnFirst.Location = new System.Drawing.Point(220, 125);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(85, 28);
            this.btnFirst.TabIndex = 2;
            this.btnFirst.Text = "OK";
            this.btnFirst.UseVisualStyleBackColor = true;
            // 
            // btnSecond
            // 
            this.btnSecond.Font = l_Font;
            this.btnSecond.Location = new System.Drawing.Point(315, 125);
            this.btnSecond.Name = "btnSecond";
            this.btnSecond.Size = new System.Drawing.Size(85, 28);
            this.btnSecond.TabIndex = 3;
            this.btnSecond.Text = "Cancel";
            this.btnSecond.UseVisualStyleBackColor = true;
            // 
            // AlertMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(415, 165);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lnkBrowse);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnSecond);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
