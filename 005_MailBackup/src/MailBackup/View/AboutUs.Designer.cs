namespace MailBackup.View
{
    partial class AboutUs
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblAboutUs;
        private System.Windows.Forms.Label lblAppName;
        private System.Windows.Forms.LinkLabel lnkLblAppName;
        private System.Windows.Forms.Label lblBlog;
        private System.Windows.Forms.LinkLabel lnkLblBlog;
        private System.Windows.Forms.Label lblFaqs;
        private System.Windows.Forms.LinkLabel lnkLblFaqs;
        private System.Windows.Forms.Label lblSupport;
        private System.Windows.Forms.LinkLabel lnkLblSupport;
        private System.Windows.Forms.Label lblTicket;
        private System.Windows.Forms.LinkLabel lnkLblCoreData;
        private System.Windows.Forms.LinkLabel lnkLblPrinoVex;
        private System.Windows.Forms.Label lblCopyRights;
        private System.Windows.Forms.Label lblWarningContent;
        private System.Windows.Forms.Button btnOk;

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
        /// Labels and links one below the other, OK at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Color l_TextColor = System.Drawing.Color.FromArgb(92, 92, 92);
            System.Drawing.Font l_Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblAboutUs = new System.Windows.Forms.Label();
            this.lblAppName = new System.Windows.Forms.Label();
            this.lnkLblAppName = new System.Windows.Forms.LinkLabel();
            this.lblBlog = new System.Windows.Forms.Label();
            this.lnkLblBlog = new System.Windows.Forms.LinkLabel();
            this.lblFaqs = new System.Windows.Forms.Label();
            this.lnkLblFaqs = new System.Windows.Forms.LinkLabel();
            this.lblSupport = new System.Windows.Forms.Label();
            this.lnkLblSupport = new System.Windows.Forms.LinkLabel();
            this.lblTicket = new System.Windows.Forms.Label();
            this.lnkLblCoreData = new System.Windows.Forms.LinkLabel();
            this.lnkLblPrinoVex = new System.Windows.Forms.LinkLabel();
            this.lblCopyRights = new System.Windows.Forms.Label();
            this.lblWarningContent = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblAboutUs.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.lblAboutUs.Location = new System.Drawing.Point(15, 12);
            this.lblAboutUs.Name = "lblAboutUs";
            this.lblAboutUs.Size = new System.Drawing.Size(470, 30);
            this.lblAboutUs.TabIndex = 0;
            this.lblAboutUs.Text = "About Us";
            this.lblAboutUs.ForeColor = l_TextColor;
            this.Controls.Add(this.lblAboutUs);
            this.lblAppName.Font = l_Font;
            this.lblAppName.Location = new System.Drawing.Point(15, 46);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(470, 22);
            this.lblAppName.TabIndex = 1;
            this.lblAppName.Text = "";
            this.lblAppName.ForeColor = l_TextColor;
            this.Controls.Add(this.lblAppName);
            this.lnkLblAppName.Font = l_Font;
            this.lnkLblAppName.Location = new System.Drawing.Point(15, 72);
            this.lnkLblAppName.Name = "lnkLblAppName";
            this.lnkLblAppName.Size = new System.Drawing.Size(470, 22);
            this.lnkLblAppName.TabIndex = 2;
            this.lnkLblAppName.Text = "";
            this.lnkLblAppName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(this.lnkLblAppName);
            this.lblBlog.Font = l_Font;
            this.lblBlog.Location = new System.Drawing.Point(15, 98);
            this.lblBlog.Name = "lblBlog";
            this.lblBlog.Size = new System.Drawing.Size(470, 22);
            this.lblBlog.TabIndex = 3;
            this.lblBlog.Text = "Blog";
            this.lblBlog.ForeColor = l_TextColor;
            this.Controls.Add(this.lblBlog);
            this.lnkLblBlog.Font = l_Font;
            this.lnkLblBlog.Location = new System.Drawing.Point(15, 124);
            this.lnkLblBlog.Name = "lnkLblBlog";
            this.lnkLblBlog.Size = new System.Drawing.Size(470, 22);
            this.lnkLblBlog.TabIndex = 4;
            this.lnkLblBlog.Text = "";
            this.lnkLblBlog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(this.lnkLblBlog);
            this.lblFaqs.Font = l_Font;
            this.lblFaqs.Location = new System.Drawing.Point(15, 150);
            this.lblFaqs.Name = "lblFaqs";
            this.lblFaqs.Size = new System.Drawing.Size(470, 22);
            this.lblFaqs.TabIndex = 5;
            this.lblFaqs.Text = "FAQs";
            this.lblFaqs.ForeColor = l_TextColor;
            this.Controls.Add(this.lblFaqs);
            this.lnkLblFaqs.Font = l_Font;
            this.lnkLblFaqs.Location = new System.Drawing.Point(15, 176);
            this.lnkLblFaqs.Name = "lnkLblFaqs";
            this.lnkLblFaqs.Size = new System.Drawing.Size(470, 22);
            this.lnkLblFaqs.TabIndex = 6;
            this.lnkLblFaqs.Text = "";
            this.lnkLblFaqs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(this.lnkLblFaqs);
            this.lblSupport.Font = l_Font;
            this.lblSupport.Location = new System.Drawing.Point(15, 202);
            this.lblSupport.Name = "lblSupport";
            this.lblSupport.Size = new System.Drawing.Size(470, 22);
            this.lblSupport.TabIndex = 7;
            this.lblSupport.Text = "Contact Support";
            this.lblSupport.ForeColor = l_TextColor;
            this.Controls.Add(this.lblSupport);
            this.lnkLblSupport.Font = l_Font;
            this.lnkLblSupport.Location = new System.Drawing.Point(15, 228);
            this.lnkLblSupport.Name = "lnkLblSupport";
            this.lnkLblSupport.Size = new System.Drawing.Size(470, 22);
            this.lnkLblSupport.TabIndex = 8;
            this.lnkLblSupport.Text = "";
            this.lnkLblSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(this.lnkLblSupport);
            this.lblTicket.Font = l_Font;
            this.lblTicket.Location = new System.Drawing.Point(15, 254);
            this.lblTicket.Name = "lblTicket";
            this.lblTicket.Size = new System.Drawing.Size(470, 22);
            this.lblTicket.TabIndex = 9;
            this.lblTicket.Text = "";
            this.lblTicket.ForeColor = l_TextColor;
            this.Controls.Add(this.lblTicket);
            this.lnkLblCoreData.Font = l_Font;
            this.lnkLblCoreData.Location = new System.Drawing.Point(15, 280);
            this.lnkLblCoreData.Name = "lnkLblCoreData";
            this.lnkLblCoreData.Size = new System.Drawing.Size(470, 22);
            this.lnkLblCoreData.TabIndex = 10;
            this.lnkLblCoreData.Text = "";
            this.lnkLblCoreData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(this.lnkLblCoreData);
            this.lnkLblPrinoVex.Font = l_Font;
            this.lnkLblPrinoVex.Location = new System.Drawing.Point(15, 306);
            this.lnkLblPrinoVex.Name = "lnkLblPrinoVex";
            this.lnkLblPrinoVex.Size = new System.Drawing.Size(470, 22);
            this.lnkLblPrinoVex.TabIndex = 11;
            this.lnkLblPrinoVex.Text = "";
            this.lnkLblPrinoVex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            this.Controls.Add(this.lnkLblPrinoVex);
            this.lblCopyRights.Font = l_Font;
            this.lblCopyRights.Location = new System.Drawing.Point(15, 332);
            this.lblCopyRights.Name = "lblCopyRights";
            this.lblCopyRights.Size = new System.Drawing.Size(470, 22);
            this.lblCopyRights.TabIndex = 12;
            this.lblCopyRights.Text = "";
            this.lblCopyRights.ForeColor = l_TextColor;
            this.Controls.Add(this.lblCopyRights);
            this.lblWarningContent.Font = l_Font;
            this.lblWarningContent.Location = new System.Drawing.Point(15, 358);
            this.lblWarningContent.Name = "lblWarningContent";
            this.lblWarningContent.Size = new System.Drawing.Size(470, 60);
            this.lblWarningContent.TabIndex = 13;
            this.lblWarningContent.Text = "";
            this.lblWarningContent.ForeColor = l_TextColor;
            this.Controls.Add(this.lblWarningContent);
            // 
            // btnOk
            // 
            this.btnOk.Font = l_Font;
            this.btnOk.Location = new System.Drawing.Point(400, 428);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(85, 28);
            this.btnOk.TabIndex = 14;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.Controls.Add(this.btnOk);
            // 
            // AboutUs
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(500, 468);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutUs";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new System.EventHandler(this.AboutUs_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
