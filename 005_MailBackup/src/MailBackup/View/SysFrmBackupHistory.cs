/*
 * Shows the user's unfinished backups and lets them resume one or start a new backup. The control
 * creates its own presenter with the same navigator, shared DTO and manager, then fills a grid
 * from m_ObjViewDTO.m_HistoryDto as soon as it is built. Each row keeps its History record so
 * Resume can pass that exact record to the presenter, and a successful resume rebuilds the grid.
 * Errors while filling or resuming are logged, not shown.
 */
using MailBackup.Common;
using MailBackup.Presenter;
using System;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// History screen after login: the user's unfinished backups (ViewDTO.m_HistoryDto), or the
    /// SysNoHistory placeholder when there are none; "Resume" finishes the selected one, "New
    /// Backup" opens the backup options.
    /// </summary>
    public partial class SysFrmBackupHistory : UserControl
    {
        #region Class Members
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager;
        private SysFrmBackupHistoryPresenter m_ObjPresenter;
        #endregion

        #region Constructor
        internal SysFrmBackupHistory(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
            // The presenter shares m_ObjViewDTO with this control, so any change it makes to
            // m_HistoryDto shows up on the next FillHistory.
            m_ObjPresenter = new SysFrmBackupHistoryPresenter(p_ObjNavigator, p_ObjViewDTO, p_ObjManager);
            InitializeComponent();
            // Must follow InitializeComponent, which creates dgvHistory and the other controls
            // used here.
            FillHistory();
        }
        #endregion

        #region Private Methods
        private void FillHistory()
        {
            try
            {
                // Clearing first stops a refill after a resume from duplicating rows.
                dgvHistory.Rows.Clear();
                // A null list and an empty list both count as no history.
                bool l_bHasHistory = m_ObjViewDTO.m_HistoryDto != null && m_ObjViewDTO.m_HistoryDto.Count > 0;
                if (l_bHasHistory)
                {
                    foreach (History l_Record in m_ObjViewDTO.m_HistoryDto)
                    {
                        // An unset DateTime.MinValue shows as a blank cell, and a Percentage of 40
                        // shows as "40 %".
                        int l_iRow = dgvHistory.Rows.Add(l_Record.UserName,
                            l_Record.DateTime == DateTime.MinValue ? string.Empty : l_Record.DateTime.ToString("yyyy-MM-dd HH:mm"),
                            l_Record.DestinationPath,
                            l_Record.Percentage.ToString() + " %",
                            l_Record.EmailCount, l_Record.CalendarCount, l_Record.ContactCount, l_Record.DocumentCount);
                        // The row's Tag holds the record, so btnResume_Click does not have to
                        // rebuild it from cell values.
                        dgvHistory.Rows[l_iRow].Tag = l_Record;
                    }
                }
                // The grid and Resume button show only when there is history; otherwise the
                // placeholder replaces them.
                dgvHistory.Visible = btnResume.Visible = l_bHasHistory;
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

        private void btnResume_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selected row, Resume does nothing.
                if (dgvHistory.CurrentRow == null)
                    return;
                History l_Record = (History)dgvHistory.CurrentRow.Tag;
                // A false result leaves the grid as it is and shows a warning.
                if (m_ObjPresenter.ResumeBackup(l_Record))
                    FillHistory();
                else
                    Messages.ShowAlert(AppSettings.ProductTitle, "This backup cannot be resumed.", Messages.Choice.OK, Messages.IconType.WARNING);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupHistory", "btnResume_Click", ex);
            }
        }
        #endregion
    }
}
