/*
 * Connects a backup Manager to the backup progress window by relaying the Manager's events to the
 * presenter's own events, which the window can subscribe to. The constructor stores its
 * collaborators, builds a two-column rename table and subscribes to the Manager, in that order.
 * Handlers forward folder, item, status and destination-path notifications and log any exception
 * instead of passing it back to the Manager. Each file rename adds a row to the table, and the
 * whole table is handed over when the download completes. Separate calls localize the window's
 * labels, pause or resume the Manager, and format an items-per-minute rate.
 */
using System;
using System.Windows.Forms;
using System.Data;
using TORTEZA.Writer;
using MailBackup.Common;
using MailBackup.View;

namespace MailBackup.Presenter
{
    class SysFrmBackupProgressPresenter
    {
        #region Class Members

        private Navigator m_ObjNavigator;
        private Manager m_ObjManager;

        private SysFrmBackupProgress m_ObjSysFrmBackupProgress;
        /// <summary>
        /// Holds one row per renamed file during the run; the same instance, not a copy, is passed
        /// to OnDownloadComplete subscribers.
        /// </summary>
        private DataTable m_DataTableObj;

        /// <summary>
        /// Count of items exported before this run; CalculateRate subtracts it so the rate reflects
        /// only items exported since the start time.
        /// </summary>
        private int m_OldExoirtedItemCount;
        #endregion
        /// <summary>
        /// add default resource text to backup progresswindow in connected page.
        /// </summary>
        internal void ReadResources()
        {
            // Every label text below is looked up in this resource manager for the language in
            // AppSettings.AppLanguage.
            SYSLocalLibrary.ClassResourceManager m_ObjResourceManager = Common.Common.GetResourceManager();
            m_ObjSysFrmBackupProgress.LblCountsText = m_ObjResourceManager.GetString("BACKUPPROGRESS_COUNT", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.LblCurrentFolderNameText = m_ObjResourceManager.GetString("BACKUPPROGRESS_CUREENT_FOLDER_NAME", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.LblRateText = m_ObjResourceManager.GetString("BACKUPPROGRESS_RATE", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.BtnPauseText = m_ObjResourceManager.GetString("PROGRESS_PAUSE_TEXT", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.LblProgressText = m_ObjResourceManager.GetString("BACKUPPROGRESS_LBL_PROGRESS", AppSettings.AppLanguage);
            // The status label joins two resource strings with a padded bar, giving a "label |
            // connected value" line.
            m_ObjSysFrmBackupProgress.LblStatusText = m_ObjResourceManager.GetString("FOLDERVIEW_LBL_STATUS", AppSettings.AppLanguage)+"     |     "+ m_ObjResourceManager.GetString("FOLDERVIEW_LBL_STATUS_CONNECTED_VALUE", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.LblUnitText = m_ObjResourceManager.GetString("PROGRESS_RATE_UNIT", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.DgvColItemName = m_ObjResourceManager.GetString("BACKUPPROGRESS_GRID_COL_ITEMNAME", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.DgvColItemCount = m_ObjResourceManager.GetString("BACKUPPROGRESS_GRID_COL_COUNT", AppSettings.AppLanguage);
            m_ObjSysFrmBackupProgress.DestinationPathHeader = m_ObjResourceManager.GetString("BACKUPPROGRESS_DESTINATION_PATH", AppSettings.AppLanguage);
        }

        /// <summary>
        /// initializing object for SysFrmBackupProgressPresenter.
        /// </summary>
        /// <param name="p_ObjNavigator">object Navigator</param>
        /// <param name="p_ObjManager">object Manager</param>
        /// <param name="p_ObjSysFrmBackupProgress">object SysFrmBackupProgress</param>
        internal SysFrmBackupProgressPresenter(Navigator p_ObjNavigator, Manager p_ObjManager, SysFrmBackupProgress p_ObjSysFrmBackupProgress, int p_oldExportedItemCount)
        {
            m_ObjNavigator = null;
            m_ObjManager = null;
            m_ObjSysFrmBackupProgress = null;
            m_DataTableObj = null;
            m_OldExoirtedItemCount = 0;

            this.m_ObjNavigator = p_ObjNavigator;
            this.m_ObjManager = p_ObjManager;
            this.m_ObjSysFrmBackupProgress = p_ObjSysFrmBackupProgress;
            // The table must exist before RegisterManagerEvents runs, because
            // Manager_eFileNameChanged writes into it as soon as the Manager raises the event.
            m_DataTableObj = new DataTable();
            m_OldExoirtedItemCount = p_oldExportedItemCount;
            // Column order matters: Manager_eFileNameChanged adds rows positionally as original
            // name first, changed name second.
            m_DataTableObj.Columns.Add("Original File Path", typeof(string));
            m_DataTableObj.Columns.Add("Changed File Path", typeof(string));

            // Subscription is the last step, so every field is set before any Manager event can
            // reach a handler.
            this.RegisterManagerEvents();
        }

        #region Users defined delegates

        internal delegate void FolderObjectFound(object p_FolderObj);

        /// <summary>
        /// Raised by Manager_OnFolderFound with the folder object after it has been cast to a
        /// string.
        /// </summary>
        internal event FolderObjectFound OnFolderObjectFound;

        internal delegate void ItemFound(object p_ItemObj);

        internal event ItemFound OnItemFound;

        internal delegate void DownloadedFolder();

        internal event DownloadedFolder OnDownloadedFolder;

        internal delegate void DownloadComplete(System.Data.DataTable p_objDataTable);

        /// <summary>
        /// Receives the rename table accumulated from eFileNameChanged events.
        /// </summary>
        internal event DownloadComplete OnDownloadComplete;

        internal delegate void DownloadingStatus(string p_status);

        internal event DownloadingStatus OnDownloadingStatus;

        internal delegate void ChangedDestPath(string p_objDataTable);

        /// <summary>
        /// Carries the adjusted destination path string passed on from the Manager's
        /// eUpdateDestPath event.
        /// </summary>
        internal event ChangedDestPath OnChangedDestPath;

        #endregion Users defined delegates      

        #region For Progress Bar Window

        /// <summary>
        /// OnUpdateStatus  event for status update to show in the label 
        /// </summary>
        /// <param name="p_status">string</param>
        void Manager_OnUpdateStatus(string p_status)
        {
            try
            {
                // With no subscriber the status is dropped; an exception from a subscriber is
                // caught and logged below instead of reaching the Manager.
                if (OnDownloadingStatus != null)
                {
                    OnDownloadingStatus(p_status);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "Manager_OnUpdateStatus", ex);
            }
        }
        /// <summary>
        /// OnDownlaodCompleted event 
        /// </summary>
        void Manager_OnDownloadCompleted()
        {
            // This is the only handler without a try/catch, so an exception thrown by a completion
            // subscriber propagates back to the code that raised the Manager event.
            if (OnDownloadComplete != null)
            {
                OnDownloadComplete(this.m_DataTableObj);
            }
        }

        /// <summary>
        /// call when u are downloading folder with mailfolderobject
        /// </summary>
        void Manager_OnDownloadFolder()
        {
            try
            {
                if (OnDownloadedFolder != null)
                {
                    OnDownloadedFolder();
                }

            }
            catch (Exception e)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "m_ObjManager_OnDownloadFolder", e);

            }
        }

        /// <summary>
        /// Pauses or resumes the download process.
        /// </summary>
        internal void PauseDownloading(bool p_IsPause)
        {
            try
            {
                // The flag is passed straight to the Manager; any exception it throws is logged
                // and not rethrown to the caller.
                m_ObjManager.PauseDownlodProcess(p_IsPause);
            }
            catch (Exception exp)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "PauseDownloading", exp);
            }
        }

        #endregion For Progress Bar Window

        #region File Name Changed

        /// <summary>
        /// Update Datable with MailDetails And Destination Path.
        /// </summary>
        /// <param name="p_ObjExportInfo"></param>
        void Manager_eFileNameChanged(ExportFileInfo p_ObjExportInfo)
        {
            try
            {
                // Values are given in the same order as the columns added in the constructor; a
                // null ExportFileInfo throws and is only logged, so no row is added.
                this.m_DataTableObj.Rows.Add(new object[]{p_ObjExportInfo.OriginalFileName,p_ObjExportInfo.ChangedFileName});

            }
            catch (Exception exp)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "Manager_eFileNameChanged", exp);
            }
        }

        /// <summary>
        /// It is called for each item found in Gmail which is downloaded
        /// </summary>
        /// <param name="p_objEntry">MailItem</param>
        void Manager_OnItemFound(object p_objEntry)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objEntry);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "Manager_OnItemFound", ex);

            }
        }

        /// <summary>
        /// It is called for each folder found in Gmail which is downloaded
        /// </summary>
        /// <param name="p_FolderPath">folder path</param>
        void Manager_OnFolderFound(object p_FolderPath)
        {
            string strItemFolder="";
            try
            {
                // A non-string argument throws InvalidCastException, which is logged and the event
                // is not raised; a null argument casts to null and is forwarded as null.
                strItemFolder =(string) p_FolderPath;
                if (OnFolderObjectFound != null)
                {
                    OnFolderObjectFound(strItemFolder);
                }

            }
            catch (Exception exp)
            {
                // Message and stack trace are logged as two separate entries rather than the
                // exception object.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "m_ObjManager_OnFolderFound", exp.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "m_ObjManager_OnFolderFound", exp.StackTrace);
            }
        }

        /// <summary>
        /// Method to run event for change dest path if dest path contains any un suppport characters..
        /// </summary>
        /// <param name="p_strChangedDestPath"></param>
        void Manager_eUpdateDestPath(string p_strChangedDestPath)
        {
            try
            {
                // No subscriber means the changed path is silently ignored.
                if (OnChangedDestPath != null)
                {
                    OnChangedDestPath(p_strChangedDestPath);
                }
            }
            catch (Exception exp)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "Manager_eUpdateDestPath", exp.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "Manager_eUpdateDestPath", exp.StackTrace);
            }
        }

        /// <summary>
        /// Register manager events.
        /// </summary>
        private void RegisterManagerEvents()
        {
            try
            {
                // Removing each handler before adding it keeps exactly one subscription per event
                // from this instance even if registration runs twice; removing a handler that was
                // never added does nothing. Handlers of other presenter instances are unaffected
                // because the delegates target this object.
                m_ObjManager.OnDownloadFolder -= new Manager.DownloadFolder(Manager_OnDownloadFolder);
                m_ObjManager.OnCurrentFolder -= new Manager.CurrentDownloadFolder(Manager_OnFolderFound);
                m_ObjManager.OnItemFound -= new Manager.ItemFound(Manager_OnItemFound);
                m_ObjManager.OnDownloadCompleted -= new Manager.DownloadCompleted(Manager_OnDownloadCompleted);
                this.m_ObjManager.OnUpdateStatus -= new Manager.UpdateStatus(Manager_OnUpdateStatus);
                m_ObjManager.eFileNameChanged -= new Manager.FileNameChanged(Manager_eFileNameChanged);
                m_ObjManager.eUpdateDestPath -= new Manager.UpdateDestPath(Manager_eUpdateDestPath);

                // The add block mirrors the remove block; a handler added here without a matching
                // removal above would be subscribed again on every repeat call.
                m_ObjManager.OnDownloadFolder += new Manager.DownloadFolder(Manager_OnDownloadFolder);
                m_ObjManager.OnCurrentFolder += new Manager.CurrentDownloadFolder(Manager_OnFolderFound);
                m_ObjManager.OnItemFound += new Manager.ItemFound(Manager_OnItemFound);
                m_ObjManager.OnDownloadCompleted += new Manager.DownloadCompleted(Manager_OnDownloadCompleted);
                this.m_ObjManager.OnUpdateStatus += new Manager.UpdateStatus(Manager_OnUpdateStatus);
                m_ObjManager.eFileNameChanged += new Manager.FileNameChanged(Manager_eFileNameChanged);
                m_ObjManager.eUpdateDestPath += new Manager.UpdateDestPath(Manager_eUpdateDestPath);

            }
            catch (Exception e)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "RegisterManagerEvents", e.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "RegisterManagerEvents", e.StackTrace);
            }

        }

        /// <summary>
        /// Calls to launch the backup progress window.
        /// </summary>
        internal void LoadBackupProgressView()
        {
            try
            {
                // The Manager is passed along with the view name, so the view being opened
                // receives the same Manager whose events this presenter relays.
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupProgress, m_ObjManager);
            }
            catch (Exception e)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "LoadBackupProgressView", e.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "LoadBackupProgressView", e.StackTrace);
            }
        }



        #endregion
        /// <summary>
        /// calculate rate of export items.
        /// </summary>
        /// <param name="p_StartTime"></param>
        /// <param name="p_TotalExportExportedItem"></param>
        /// <returns></returns>
        internal string CalculateRate(DateTime p_StartTime, int p_TotalExportExportedItem)
        {
            // Starts at zero so that any failure below still returns "0".
            decimal dRate = 0;
            try
            {
                // Elapsed time is floored to whole seconds; during the first second this is 0, the
                // decimal division throws DivideByZeroException, the exception is logged and "0"
                // is returned.
                decimal dElapsedSeconds = (decimal)Math.Floor((System.DateTime.Now - p_StartTime).TotalSeconds);
                // Items per minute since the start: with a baseline of 100, a total of 160 and
                // 90.7 s elapsed (floored to 90), the rate is (160 - 100) * 60 / 90 = 40.
                dRate = (((decimal)p_TotalExportExportedItem - (decimal)this.m_OldExoirtedItemCount) * 60) / dElapsedSeconds;
                // Rounds to two decimal places, so 3 items in 7 seconds gives 25.714... which
                // becomes 25.71.
                dRate = Math.Round(dRate, 2);
            }
            catch (Exception exp)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgressPresenter", "CalculateRate", exp);
            }
            // Decimal.ToString uses the current culture, so the decimal separator follows the
            // machine's regional settings.
            return dRate.ToString();
        }
    }
}
