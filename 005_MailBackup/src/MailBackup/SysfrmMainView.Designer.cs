namespace MailBackup
{
    partial class SysfrmMainView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton tsBtnHome;
        private System.Windows.Forms.ToolStripButton tsBtnBackup;
        private System.Windows.Forms.ToolStripButton tsBtnPref;
        private System.Windows.Forms.ToolStripButton tsBtnAboutUs;
        private System.Windows.Forms.ToolStripButton tsBtnHelp;
        private System.Windows.Forms.ToolStripButton tsBtnSupport;
        private System.Windows.Forms.ToolStripButton tsBtnActivate;
        private System.Windows.Forms.ToolStripButton tsBtnBuy;
        private System.Windows.Forms.ToolStripButton tsBtnLogout;
        private System.Windows.Forms.ToolStripLabel tsLblUserName;
        private System.Windows.Forms.Panel pnlContent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.tsBtnHome = new System.Windows.Forms.ToolStripButton();
            this.tsBtnBackup = new System.Windows.Forms.ToolStripButton();
            this.tsBtnPref = new System.Windows.Forms.ToolStripButton();
            this.tsBtnAboutUs = new System.Windows.Forms.ToolStripButton();
            this.tsBtnHelp = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSupport = new System.Windows.Forms.ToolStripButton();
            this.tsBtnActivate = new System.Windows.Forms.ToolStripButton();
            this.tsBtnBuy = new System.Windows.Forms.ToolStripButton();
            this.tsBtnLogout = new System.Windows.Forms.ToolStripButton();
            this.tsLblUserName = new System.Windows.Forms.ToolStripLabel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackColor = System.Drawing.Color.White;
            this.toolStripMain.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnHome,
            this.tsBtnBackup,
            this.tsBtnPref,
            this.tsBtnAboutUs,
            this.tsBtnHelp,
            this.tsBtnSupport,
            this.tsBtnActivate,
            this.tsBtnBuy,
            this.tsBtnLogout,
            this.tsLblUserName});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Padding = new System.Windows.Forms.Padding(4);
            this.toolStripMain.Size = new System.Drawing.Size(884, 33);
            this.toolStripMain.TabIndex = 0;
            // 
            // toolstrip buttons
            // 
            this.tsBtnHome.Name = "tsBtnHome";
            this.tsBtnHome.Text = "Home";
            this.tsBtnHome.Click += new System.EventHandler(this.tsBtnHome_Click);
            this.tsBtnBackup.Name = "tsBtnBackup";
            this.tsBtnBackup.Text = "Backup";
            this.tsBtnBackup.Click += new System.EventHandler(this.tsBtnBackup_Click);
            this.tsBtnPref.Name = "tsBtnPref";
            this.tsBtnPref.Text = "Preferences";
            this.tsBtnPref.Click += new System.EventHandler(this.tsBtnPref_Click);
            this.tsBtnAboutUs.Name = "tsBtnAboutUs";
            this.tsBtnAboutUs.Text = "About Us";
            this.tsBtnAboutUs.Click += new System.EventHandler(this.tsBtnAboutUs_Click);
            this.tsBtnHelp.Name = "tsBtnHelp";
            this.tsBtnHelp.Text = "Help";
            this.tsBtnHelp.Click += new System.EventHandler(this.tsBtnHelp_Click);
            this.tsBtnSupport.Name = "tsBtnSupport";
            this.tsBtnSupport.Text = "Support";
            this.tsBtnSupport.Click += new System.EventHandler(this.tsBtnSupport_Click);
            this.tsBtnActivate.Name = "tsBtnActivate";
            this.tsBtnActivate.Text = "Activate";
            this.tsBtnActivate.Click += new System.EventHandler(this.tsBtnActivate_Click);
            this.tsBtnBuy.Name = "tsBtnBuy";
            this.tsBtnBuy.Text = "Buy Now";
            this.tsBtnBuy.Click += new System.EventHandler(this.tsBtnBuy_Click);
            this.tsBtnLogout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsBtnLogout.Name = "tsBtnLogout";
            this.tsBtnLogout.Text = "Logout";
            this.tsBtnLogout.Click += new System.EventHandler(this.tsBtnLogout_Click);
            this.tsLblUserName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsLblUserName.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.tsLblUserName.Name = "tsLblUserName";
            // 
            // pnlContent
            // 
            this.pnlContent.BackColor = System.Drawing.Color.White;
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 33);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(884, 528);
            this.pnlContent.TabIndex = 1;
            // 
            // SysfrmMainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.toolStripMain);
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "SysfrmMainView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mail Backup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SysfrmMainView_FormClosing);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
