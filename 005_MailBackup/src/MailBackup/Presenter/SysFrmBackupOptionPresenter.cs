/*
 * Drives the backup options form: it fills the form's labels with localized text, checks the
 * chosen categories, destination and filters held in the shared ViewDTO, and starts a backup.
 * LoadBackupProgressView records the start time, switches to the progress view and passes the
 * selected folder list to Manager.ScanFolderList on an AbortableBackgroundWorker.
 * stopBackgroundworker clears that list, and aborts the worker only on logout. CalculatePercentage
 * splits 100 progress points across the selected folders and categories. InsertFolderIdInDataBase
 * writes one row per selected folder through SqlLiteDataBase, stamped with the start time that
 * LoadBackupProgressView records.
 */
using TORTEZA.SysMessagingItems;
using MailBackup.Common;
using MailBackup.Model;
using MailBackup.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MailBackup.Presenter
{
    class SysFrmBackupOptionPresenter
    {
        #region declaration
        /// <summary>
        /// The four injected collaborators are set once by the constructor; the ViewDTO is the
        /// shared state that the form, this presenter and the Manager all read and write.
        /// </summary>
        Navigator m_ObjNavigator = null;
        Manager m_ObjManager = null;
        ViewDTO m_ObjViewDTO = null;
        SysFrmBackupOption m_ObjSysFrmBackupOption = null;
        /// <summary>
        /// Created anew by each LoadBackupProgressView call, so stopBackgroundworker can only reach
        /// the most recently started worker.
        /// </summary>
        AbortableBackgroundWorker m_objBackWorker = null;
        #endregion

        #region methods
        internal SysFrmBackupOptionPresenter(SysFrmBackupOption p_objSysFrmBackupOption, Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjSysFrmBackupOption = p_objSysFrmBackupOption;
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
        }

        private void f_objBackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /*
         * Call Manager's, ScanFolderList method
         * with the list of choosen folders
         * */
        void f_objBackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker's thread, so the scan does not block the form; ScanFolderList
            // receives the same ViewDTO to report through.
            try
            {
                /* Pass selected folders to the scan folder function */
                m_ObjManager.ScanFolderList(m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders, m_ObjViewDTO);
            }
            catch (Exception ex)
            {
                // Exceptions from the scan are logged here and not rethrown, so the worker still
                // completes normally.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "f_objBackWorker_DoWork", ex);
            }
        }

        /*To stop and dispose Backgroundworker*/
        public void stopBackgroundworker()
        {
            // Any exception in clearing or stopping is swallowed without logging.
            try
            {
                /* Clear selected folder list*/
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Clear();

                // The folder selection is cleared on every call, but the worker is aborted and
                // disposed only when the user is logging out; otherwise a running scan continues.
                if(Constants.IsLogOut)
                {
                    /* Stop Backgroundworker and Dispose resources */
                    if (m_objBackWorker != null)
                    {
                        m_objBackWorker.Abort();
                        m_objBackWorker.Dispose();
                    }
                }
                
                
            }
            catch (Exception)
            {
            }
        }

        /*
        * Open progress view and start scanning the selected folders
        * */
        internal void LoadBackupProgressView()
        {
            try
            {
                // This timestamp is later written into every FolderId row by
                // InsertFolderIdInDataBase.
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime = DateTime.Now;
                // Resetting the last document, contact and calendar IDs makes the new run begin
                // with no remembered position.
                m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID = "";
                m_ObjViewDTO.m_ObjCurrentRecord.LastContactID = "";
                m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID = "";

                // The progress view is shown before the worker starts, so it is already in place
                // when scanning begins.
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupProgress, m_ObjManager);

                // A fresh worker is built for each run rather than reused.
                m_objBackWorker = new AbortableBackgroundWorker();
                m_objBackWorker.WorkerReportsProgress = true;
                m_objBackWorker.WorkerSupportsCancellation = true;
                /* Start scanning the selected folders from 
                 * here ,due to the performance  using AbortableBackgroundWorker */
                m_objBackWorker.DoWork += new DoWorkEventHandler(f_objBackWorker_DoWork);
                m_objBackWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_objBackWorker_RunWorkerCompleted);
                if (!m_objBackWorker.IsBusy)
                {
                    m_objBackWorker.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                // Message and stack trace are logged as two separate entries.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "LoadBackupProgressView", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "LoadBackupProgressView", ex.StackTrace);
            }
        }

        /* Set Global Resources(String) to the Backup Option form controls*/
        internal void InitilizeStringResources()
        {
            try
            {
                // Each label is looked up by resource key in the current AppSettings.AppLanguage
                // and pushed into the matching view property.
                SYSLocalLibrary.ClassResourceManager objResourceManager = Common.Common.GetResourceManager();

                m_ObjSysFrmBackupOption.BtnApplyFilterText = objResourceManager.GetString("BACKUPFORM_APPLY_FILTER", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnBrowseText = objResourceManager.GetString("BACKUPFORM_BROWSE_DESTINATION_PATH", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnContactsText = objResourceManager.GetString("BACKUPFORM_BTN_CONTACTS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnDeleteAfterDownloadText = objResourceManager.GetString("BACKUPFORM_DELETE_AFTER_DOWNLOAD", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnDocumentText = objResourceManager.GetString("BACKUPFORM_BTN_DOCUMENT", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnMailsText = objResourceManager.GetString("BACKUPFORM_BTN_EMAIL", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnEMLText = objResourceManager.GetString("BACKUPFORM_FORMAT_EML", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnMboxText = objResourceManager.GetString("BACKUPFORM_FORMAT_MBOX", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnMSGText = objResourceManager.GetString("BACKUPFORM_FORMAT_MSG", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnPstText = objResourceManager.GetString("BACKUPFORM_FORMAT_PST", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnStartText = objResourceManager.GetString("BACKUPFORM_START", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnTimeIntervalText = objResourceManager.GetString("BACKUPFORM_FILETR_TIMEINTERVALS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblFromText = objResourceManager.GetString("BACKUPFORM_FILETR_TIMEINTERVALS_FROM", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblToText = objResourceManager.GetString("BACKUPFORM_FILETR_TIMEINTERVALS_TO", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblSelectDestinationText = objResourceManager.GetString("BACKUPFORM_SELECT_DESTINATION", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblSlectCategoryText = objResourceManager.GetString("BACKUPFORM_SELECTCATEGARY", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblSelectFormatText = objResourceManager.GetString("BACKUPFORM_SELECT_EMAIL_FORMAT", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblSelectFoldersText = objResourceManager.GetString("BACKUPFORM_SELECT_FOLDERS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnCalendarsText = objResourceManager.GetString("BACKUPFORM_BTN_CALENDARS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.TabItemFilterText = objResourceManager.GetString("BACKUPFORM_FILTERS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.TabItemOptionsText = objResourceManager.GetString("BACKUPFORM_OPTIONS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.LblNoteSelectCategoryText = objResourceManager.GetString("BACKUPFORM_LBL_NOTE_SELECT_ITEMS_TYPE", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnDateFiltersText = objResourceManager.GetString("BACKUPFORM_FILETR_OPTIONS", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.CheckBox_outlookmust = objResourceManager.GetString("CHECKBOX_OUTLOOK_MUST", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.BtnIncrementalBKPText = objResourceManager.GetString("INCREMENTAL_BACKUP", AppSettings.AppLanguage);
                m_ObjSysFrmBackupOption.Lbl_IncreBackup = objResourceManager.GetString("INCREMENTAL_TEXT", AppSettings.AppLanguage);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "InitilizeStringResources", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "InitilizeStringResources", ex.StackTrace);
            }
        }

        /*
         * Validate all fields of the Backup Option Form before going for Archiving
         */
        internal bool ValidateAllFields(out string p_Message, ref bool p_IsOptionError)
        {
            // The out message is empty whenever validation succeeds.
            p_Message = string.Empty;
            try
            {
                // A trailing backslash is removed and written back to the DTO before any check, so
                // "C:\Backup\" is validated and later used as "C:\Backup".
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath.TrimEnd('\\');
                string l_strDestinationPath = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath;
                // Validation reads the shared resource manager field instead of calling
                // GetResourceManager as InitilizeStringResources does.
                SYSLocalLibrary.ClassResourceManager l_out_ObjResourceManager = Common.Common.m_ResourcesManager;


                // Checks run in a fixed order and the first failure wins: category, then
                // destination, then folder list, then dates.
                if (!m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect && !m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect
                    && !m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect && !m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect)//category checking
                {
                    p_IsOptionError = true;
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_SELECT_ATLEAST_ONE_CATEGORY", AppSettings.AppLanguage);
                    return false;
                }
                else if (string.IsNullOrEmpty(l_strDestinationPath))//dest path null checking
                {
                    // p_IsOptionError is true for the first three failures, which concern the
                    // options themselves.
                    p_IsOptionError = true;
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_DESTINATION_PATH_NOT_SELECTED", AppSettings.AppLanguage);
                    return false;
                }
                else if (!(Directory.Exists(l_strDestinationPath)) || l_strDestinationPath.StartsWith(@"\") || (l_strDestinationPath.Contains(@"\\")) || l_strDestinationPath.Contains("//"))//dest validation
                {
                    // The path is rejected if the directory does not exist, if it starts with a
                    // backslash (so "\\server\share" fails), or if it contains a doubled backslash
                    // or "//" anywhere.
                    p_IsOptionError = true;
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_DESTINATION_PATH_NOT_VALID", AppSettings.AppLanguage);
                    return false;
                }
                else if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders == null)
                {
                    // A null list means the folder selection is still being built; p_IsOptionError
                    // is left as the caller passed it.
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_SELECTION_PROCESS_IN_PROGRESS", AppSettings.AppLanguage);
                    return false;
                }//gmail folder null checking
                else if ((m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders == null || m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Count == 0)
                    && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect && !m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter)
                {
                    // With email chosen, no filter applied and an empty list, the message reports
                    // that the folder list is still being read, and p_IsOptionError is false.
                    p_IsOptionError = false;
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_READING_GMAIL_FOLDERLIST", AppSettings.AppLanguage);
                    return false;
                }
                else if ((m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders == null || m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Count == 0)
                    && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter)
                {
                    // With the filter applied, an empty list means the user deselected every
                    // folder.
                    p_IsOptionError = false;
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_SELECT_ATLEAST_ONE_FOLDER", AppSettings.AppLanguage);
                    return false;
                }//Date checking
                else if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals &&
                    (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtToDate.Date.CompareTo(m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtFromDate.Date) < 0 ||
                    DateTime.Now.CompareTo(m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtToDate) < 0))
                {
                    // The date check only applies when both the filter and time intervals are on.
                    // It fails when the to-date's calendar day is before the from-date's, or when
                    // the full to-date timestamp is later than now.
                    p_IsOptionError = false;
                    p_Message = l_out_ObjResourceManager.GetString("MESSAGE_SELECTED_DATE_IS_NOT_PROPER", AppSettings.AppLanguage);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "ValidateAllFields", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "ValidateAllFields", ex.StackTrace);
            }
            // Reached when no branch rejected the input.
            return true;
        }

        /*
        * 
        * Return the progress increment for each selected folder or category
        *  
        * */
        internal float CalculatePercentage()
        {
            // The count is a float so the division below keeps fractions.
            float l_out_fFolderCount = 0;
            float l_out_fIncrementVal = 0;
            // 100 is the whole progress bar that is shared out.
            float l_fTotalEmailCount = 100f;

            try
            {
                // Each selected email folder counts as one unit, but only when email is chosen;
                // otherwise the folder list is ignored.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect)
                {
                    l_out_fFolderCount = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Count;
                }

                // Calendar, contacts and documents each add one unit, whatever their size.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect)
                {
                    l_out_fFolderCount += 1;
                }

                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect)
                {
                    l_out_fFolderCount += 1;
                }

                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect)
                {
                    l_out_fFolderCount += 1;
                }



                // Example: email with 3 folders plus contacts gives 4 units, so each unit advances
                // progress by 100 / 4 = 25.
                l_out_fIncrementVal = l_fTotalEmailCount / l_out_fFolderCount;

                // The increment is stored on the current record as well as returned.
                m_ObjViewDTO.m_ObjCurrentRecord.IncrementVal = l_out_fIncrementVal;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "CalculatePercentage", ex);
            }
            return l_out_fIncrementVal;
        }

        /*
         * 
         * Insert Gmail folder attribute in DB
         * 
         * */
        internal void InsertFolderIdInDataBase()
        {
            try
            {
                // The table is created on first use and left as is on later calls.
                SqlLiteDataBase l_DataBaseInstance = SqlLiteDataBase.GetInstance();
                // Columns are the run timestamp, folder ID, mailbox ID, reader ID, parent folder
                // ID, folder name and a status integer.
                String l_strQuery = "Create table if not exists FolderId(DateTime DateTime,FolderID TEXT,MailBoxId TEXT,ReaderID TEXT,PerantID TEXT,FolderName TEXT,Status INT)";
                l_DataBaseInstance.ExecuteQuery(l_strQuery, l_DataBaseInstance.m_oSQLiteConnection);
                List<Folder> l_lstSeletectedFolders = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders;
                // One row is inserted per selected folder, in list order, with the same run
                // timestamp on every row.
                for (int i = 0; i < l_lstSeletectedFolders.Count; i++)
                {
                    FolderID l_FolderId = l_lstSeletectedFolders[i].m_objFolderID;
                    // Each text value goes through EscapeSqlValue before being placed in quotes;
                    // the timestamp uses a fixed "yyyy-MM-dd HH:mm:ss" format and status is always
                    // 0.
                    String l_strQuery1 = "insert into FolderId values('" + m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(l_FolderId.m_strFolderID) + "','" + EscapeSqlValue(l_FolderId.m_objMailboxId.m_strMailboxID) + "','" + EscapeSqlValue(l_FolderId.m_objMailboxId.m_strReaderID) + "','" + EscapeSqlValue(l_lstSeletectedFolders[i].m_parentFolderID) + "','" + EscapeSqlValue(l_lstSeletectedFolders[i].m_strFolderName) + "'," + ((int)0).ToString() + ")";
                    l_DataBaseInstance.ExecuteQuery(l_strQuery1, l_DataBaseInstance.m_oSQLiteConnection);

                }

            }
            catch (Exception ex)
            {
                // The loop sits inside one try, so a failure on one folder stops the remaining
                // inserts, and rows already written stay.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOptionPresenter", "InsertFolderIdInDataBase", ex);
            }

        }

        /* Quote a value for use inside a SQL string literal */
        private static string EscapeSqlValue(object p_objValue)
        {
            // Convert.ToString turns null into an empty string, and each single quote is doubled,
            // so "O'Brien" becomes "O''Brien" inside the literal.
            return Convert.ToString(p_objValue).Replace("'", "''");
        }
        #endregion
    }
}
