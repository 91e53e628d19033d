using System;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;

namespace GMailBackup.Dialog
{
    /// <summary>
    /// The mails that the run ObjectHolder.BACKUPID names could not save (Report's Error Count link);
    /// closing it lets Report open it again.
    /// </summary>
    public partial class FrmErrorDetails : Form
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("FrmErrorDetails");

        public FrmErrorDetails()
        {
            InitializeComponent();
            try
            {
                dataGridViewErrors.DataSource = new BusinessAccessLayer().getErrorDetails(ObjectHolder.BACKUPID.ToString());
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmErrorDetails:FrmErrorDetails--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
            FormClosed += (s, e) => ObjectHolder.ERRORFORMLOADED = false;
        }
    }
}
