using MailBackup.Common;
using MailBackup.Presenter;
using System;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// History screen after login: the user's earlier backups (ViewDTO.m_HistoryDto), or the
    /// SysNoHistory placeholder when there are none; "New Backup" opens the backup options.
    /// </summary>
    public partial class SysFrmBackupHistory : UserControl
    {
        #region Class Members
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager;
        #endregion

        #region Constructor
        internal SysFrmBackupHistory(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
            InitializeComponent();
            FillHistory();
        }
        #endregion

        #region Private Methods
        private void FillHistory()
        {
            try
            {
                dgvHistory.Rows.Clear();
                bool l_bHasHistory = m_ObjViewDTO.m_HistoryDto != null && m_ObjViewDTO.m_HistoryDto.Count > 0;
                if (l_bHasHistory)
                {
                    foreach (History l_Record in m_ObjViewDTO.m_HistoryDto)
                    {
                        dgvHistory.Rows.Add(
                            l_Record.DateTime == DateTime.MinValue ? string.Empty : l_Record.DateTime.ToString("yyyy-MM-dd HH:mm"),
                            l_Record.DestinationPath,
                            l_Record.Percentage.ToString() + " %",
                            l_Record.EmailCount, l_Record.CalendarCount, l_Record.ContactCount, l_Record.DocumentCount);
                    }
                }
                dgvHistory.Visible = l_bHasHistory;
                ctlNoHistory.Visible = !l_bHasHistory;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupHistory", "FillHistory", ex);
            }
        }
        #endregion

        #region Event Handlers
        private void btnNewBackup_Click(object sender, EventArgs e)
        {
            m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupOption, m_ObjManager);
        }
        #endregion
    }
}
