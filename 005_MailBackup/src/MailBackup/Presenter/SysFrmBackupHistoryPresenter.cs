/*
 * Restores a backup saved in the History table so it can run again. The matching row's options,
 * counts and last item IDs are copied into the shared ViewDTO, as if set on the login and options
 * screens, and its folder list is reloaded from the FolderId table. The row is then deleted and
 * the global Constants flags are set for a running export. Finally the progress screen is shown
 * and the Manager rebuilds the reader from its serialized state file.
 */
using System;
using System.Data.SQLite;
using System.IO;
using MailBackup.Common;
using MailBackup.Model;
using MailBackup.View;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Resumes an unfinished backup of the history screen: its History row gives the choices,
    /// counts and reader state file, and the Manager rebuilds the reader from that state.
    /// </summary>
    class SysFrmBackupHistoryPresenter
    {
        #region Class Members
        /// <summary>
        /// All three are handed in by the constructor and shared with the other screens.
        /// </summary>
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager;
        #endregion

        internal SysFrmBackupHistoryPresenter(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
        }

        /// <summary>
        /// Takes the row's backup as the current one (its row is removed; a later logout saves a
        /// new one), shows the progress screen and resumes it. False when it cannot be resumed;
        /// while a backup runs, its progress screen shows instead.
        /// </summary>
        internal bool ResumeBackup(History p_Record)
        {
            try
            {
                // With an export already running, the record is left alone and the user only sees
                // its progress screen; the true return does not mean this row was resumed.
                if (Constants.IsExporting)
                {
                    m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupProgress, m_ObjManager);
                    return true;
                }
                SqlLiteDataBase l_DataBase = SqlLiteDataBase.GetInstance();
                // Rows are matched on this text form of the time, to the second, in both the
                // History and the FolderId lookups.
                string l_strDateTime = p_Record.DateTime.ToString("yyyy-MM-dd HH:mm:ss");
                HistoryDetails l_Details = (HistoryDetails)l_DataBase.GetSerialisePath("select * from History where Username=@User and DateTime=@DateTime",
                    new SQLiteParameter("@User", p_Record.UserName), new SQLiteParameter("@DateTime", l_strDateTime));
                // Returns false in three cases: no matching row (user name null), mail was chosen
                // but the reader state file is gone, or CheckResumeQouta refuses.
                if (l_Details.m_strUserName == null || (l_Details.m_IsMailSelect && !File.Exists(l_Details.m_strDeserializePath)) || !SysFrmBackupProgress.CheckResumeQouta())
                    return false;

                History l_Current = m_ObjViewDTO.m_ObjCurrentRecord;
                // The user name comes from the current login, not from the stored row.
                l_Current.UserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                l_Current.DestinationPath = l_Details.m_strDestPath;
                l_Current.DateTime = l_Details.m_DateTime;
                l_Current.Percentage = l_Details.m_iPer;
                l_Current.EmailCount = l_Details.m_iEmailCount;
                l_Current.CalendarCount = l_Details.m_iCalCount;
                l_Current.ContactCount = l_Details.m_iContCount;
                l_Current.DocumentCount = l_Details.m_iDocCount;
                l_Current.ExportType = l_Details.m_ExportType;
                l_Current.LastEmailID = l_Details.m_LastEmailID;
                l_Current.LastCalendarID = l_Details.m_LastCalendarId;
                l_Current.LastContactID = l_Details.m_LastContactId;
                l_Current.LastDocumentID = l_Details.m_LastDocumentId;
                l_Current.IsEmailSelect = l_Details.m_IsMailSelect;
                l_Current.IsCalendarSelect = l_Details.m_IsCalendarSelect;
                l_Current.IsContactSelect = l_Details.m_IsContactSelect;
                l_Current.IsDocumentSelect = l_Details.m_IsDocSelect;
                l_Current.IncrementVal = l_Details.m_fIncrementVal;
                l_Current.IsDeleteAfterDownload = l_Details.m_bIsDeleteAfterDownload;
                // Sets the global flag as well as the record, so code that reads Constants sees
                // the resumed mode.
                l_Current.IsIncremental = Constants.IsIncremental = l_Details.IsIncremental;

                // The choices as the options screen would have set them: the writer, the
                // destination (the user's folder of the first run) and the folders left.
                ViewDTO.SysFrmBackupOptionDTO l_Options = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO;
                l_Options.m_bisEmailSelect = l_Details.m_IsMailSelect;
                l_Options.m_bisCalendarSelect = l_Details.m_IsCalendarSelect;
                l_Options.m_bisContactSelect = l_Details.m_IsContactSelect;
                l_Options.m_bisDocSelect = l_Details.m_IsDocSelect;
                l_Options.m_bIsDeleteAfterDownload = l_Details.m_bIsDeleteAfterDownload;
                // A stored value from 1 to 5 sets exactly one format flag; any other value sets
                // none.
                l_Options.m_bisRBEML = l_Details.m_ExportType == (int)ExportType.EML;
                l_Options.m_bisRBPST = l_Details.m_ExportType == (int)ExportType.PST;
                l_Options.m_bisRBMSG = l_Details.m_ExportType == (int)ExportType.MSG;
                l_Options.m_bisRBPDF = l_Details.m_ExportType == (int)ExportType.PDF;
                l_Options.m_bisRBMBOX = l_Details.m_ExportType == (int)ExportType.MBOX;
                l_Options.m_strDestPath = l_Details.m_strDestPath;
                l_Options.m_LstSelectedFolders = l_DataBase.GetFolderIdFromDB("select * from FolderId where DateTime=@DateTime", new SQLiteParameter("@DateTime", l_strDateTime));
                // The start time is set to now, not to the time of the first run.
                l_Options.m_DtStartDownloadTime = DateTime.Now;

                // Deleting the row, and its copy in the loaded list, keeps the resumed backup from
                // appearing twice once it is saved again.
                l_DataBase.ExecuteQuery("delete from History where Username=@User and DateTime=@DateTime", l_DataBase.m_oSQLiteConnection,
                    new SQLiteParameter("@User", p_Record.UserName), new SQLiteParameter("@DateTime", l_strDateTime));
                if (m_ObjViewDTO.m_HistoryDto != null)
                    m_ObjViewDTO.m_HistoryDto.Remove(p_Record);

                Constants.IsComplete = false;
                Constants.IsLogOut = false;
                // Setting IsExporting before navigating makes any later call take the early branch
                // at the top instead of starting a second run.
                Constants.IsExporting = true;
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupProgress, m_ObjManager);
                // The reader is rebuilt only after the progress screen is shown.
                m_ObjManager.CreateReaderObject(l_Details.m_strDeserializePath);
                return true;
            }
            catch (Exception ex)
            {
                // Steps completed before the exception stay done; a failure after the delete, for
                // instance, leaves the row removed while false is returned.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupHistoryPresenter", "ResumeBackup", ex);
            }
            return false;
        }
    }
}
