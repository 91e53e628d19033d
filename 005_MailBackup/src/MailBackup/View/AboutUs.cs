/*
 * Shows a fixed-size About dialog whose texts come from an AboutUsPresenter, which receives this
 * form when the form is constructed. On Load the presenter reads its resources, and the write-only
 * properties below put each string into its label. All link labels share one click handler that
 * opens the label's own text, so the shown text is the target.
 */
using MailBackup.Common;
using MailBackup.Presenter;
using System;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// About dialog: product name and version, links to the product, blog, FAQ and support.
    /// </summary>
    public partial class AboutUs : Form
    {
        /// <summary>
        /// Created in the constructor and used on Load.
        /// </summary>
        private AboutUsPresenter m_ObjAboutUsPresenter;

        #region Texts set by the presenter
        internal string LblAboutUsText { set { lblAboutUs.Text = value; } }
        internal string LblAppNameText { set { lblAppName.Text = value; } }
        internal string LnklblAppNameText { set { lnkLblAppName.Text = value; } }
        internal string LblBlogText { set { lblBlog.Text = value; } }
        internal string LnkLblBlogText { set { lnkLblBlog.Text = value; } }
        internal string LblFaqsText { set { lblFaqs.Text = value; } }
        internal string LnkLblFaqsText { set { lnkLblFaqs.Text = value; } }
        internal string LblSupportText { set { lblSupport.Text = value; } }
        internal string LnklblSupportText { set { lnkLblSupport.Text = value; } }
        internal string LblTicketText { set { lblTicket.Text = value; } }
        internal string LblCopyRightsText { set { lblCopyRights.Text = value; } }
        internal string LblWarningContentText { set { lblWarningContent.Text = value; } }
        internal string LnkLblCoreDataText { set { lnkLblCoreData.Text = value; } }
        internal string LnkLblPrinoVexText { set { lnkLblPrinoVex.Text = value; } }
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because each text property writes into a control
        /// that exists only after that call.
        /// </summary>
        public AboutUs()
        {
            InitializeComponent();
            m_ObjAboutUsPresenter = new AboutUsPresenter(this);
        }

        private void AboutUs_Load(object sender, EventArgs e)
        {
            try
            {
                // A failure is logged and the dialog still opens with the designer texts.
                m_ObjAboutUsPresenter.ReadResources();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("AboutUs", "AboutUs_Load", ex);
            }
        }

        /// <summary>
        /// Each link shows its target: a web address, or a mail address that opens a new mail.
        /// </summary>
        private void Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string l_strTarget = ((LinkLabel)sender).Text.Trim();
                // A link whose text was never set is blank, so clicking it does nothing.
                if (l_strTarget.Length == 0)
                    return;
                // Text with an @ but no :// gets the mailto: prefix; a web address with an @ after
                // :// opens as it is.
                if (l_strTarget.Contains("@") && !l_strTarget.Contains("://"))
                    l_strTarget = "mailto:" + l_strTarget;
                UtilityFunctions.OpenLink(l_strTarget);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("AboutUs", "Link_LinkClicked", ex);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
