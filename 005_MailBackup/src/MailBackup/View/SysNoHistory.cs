/*
 * User control that shows a fixed image above a centred "No History Available" label on white.
 * InitializeComponent builds both child controls and anchors them on every side so they stretch
 * with the control. Dispose releases the component container only when one exists.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MailBackup.View
{
    public class SysNoHistory : UserControl
    {
        private IContainer components;
        internal PictureBox ImgHistory;
        internal global::DevComponents.DotNetBar.LabelX lblNoHistory;

        public SysNoHistory()
        {
            this.components = null;
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblNoHistory = new global::DevComponents.DotNetBar.LabelX();
            this.ImgHistory = new PictureBox();
            ((ISupportInitialize)this.ImgHistory).BeginInit();
            this.SuspendLayout();
            this.lblNoHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblNoHistory.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.lblNoHistory.Font = new Font("Segoe UI Semibold", 20.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.lblNoHistory.ForeColor = Color.FromArgb(92, 92, 92);
            this.lblNoHistory.Location = new Point(254, 81);
            this.lblNoHistory.Name = "lblNoHistory";
            this.lblNoHistory.Size = new Size(333, 44);
            this.lblNoHistory.TabIndex = 1;
            this.lblNoHistory.Text = "No History Available";
            this.lblNoHistory.TextAlignment = StringAlignment.Center;
            this.ImgHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ImgHistory.BackgroundImage = Properties.Resources.No_History;
            this.ImgHistory.BackgroundImageLayout = ImageLayout.Center;
            this.ImgHistory.Location = new Point(254, 3);
            this.ImgHistory.Name = "ImgHistory";
            this.ImgHistory.Size = new Size(333, 72);
            this.ImgHistory.TabIndex = 0;
            this.ImgHistory.TabStop = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblNoHistory);
            this.Controls.Add(this.ImgHistory);
            this.ForeColor = Color.FromArgb(92, 92, 92);
            this.Name = "SysNoHistory";
            this.Size = new Size(801, 128);
            ((ISupportInitialize)this.ImgHistory).EndInit();
            this.ResumeLayout(false);
        }
    }
}
