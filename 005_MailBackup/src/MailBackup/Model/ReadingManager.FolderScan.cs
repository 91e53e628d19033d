/*
 * Runs one backup pass for the current record in m_ObjViewDTO. The destination folder is created
 * first. If email is selected, the mail folders are read from the SQLite FolderId table and
 * restamped with the new start time. Each folder is then downloaded through the per-user reader
 * object, followed by optional server deletion, logging of skipped mails and logout. Calendar,
 * contacts and documents run next, each at most once per record. The static flags in Constants
 * (IsPause, IsLogOut, IsDemoVersion, m_MailCount) gate every step, and HoldWhilePaused blocks
 * between steps. Most methods catch exceptions and log the message and stack trace rather than
 * rethrowing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TORTEZA.Reader.Reader2.ICloudReader;
using ICloudReader = TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

using MailBackup.Common;
using DataSourceCommon;
using PrinoVex.Web.CustomerManagement.Client.Models;
using MailBackup.Presenter;
using MailBackup.Controller.Helpers;

namespace MailBackup.Model
{
    internal partial class ReadingManager
    {
        /// <summary>
        /// Maps a month number to the matching month constant: 1 gives Constants.January and 12
        /// gives Constants.December. Any number outside 1 to 12, such as 0 or 13, matches no case
        /// and returns null.
        /// </summary>
        private string getMonthValue(int number)
        {
            string value = null;
            try
            {
                switch (number)
                {
                    case 1: value = Constants.January;
                        break;
                    case 2: value = Constants.February;
                        break;
                    case 3: value = Constants.March; break;
                    case 4: value = Constants.April; break;
                    case 5: value = Constants.May; break;
                    case 6: value = Constants.June; break;
                    case 7: value = Constants.July; break;
                    case 8: value = Constants.August; break;
                    case 9: value = Constants.September; break;
                    case 10: value = Constants.October; break;
                    case 11: value = Constants.November; break;
                    case 12: value = Constants.December; break;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "getMonthValue", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "getMonthValue", ex.StackTrace);
            }
            return value;
        }

        /// <summary>
        /// Creates the folder, including any missing parent folders, when it does not exist, and
        /// returns the same path unchanged. An I/O or permission failure throws to the caller; in
        /// ScanFolderItems that aborts the whole pass into its log-only catch.
        /// </summary>
        private static string GetNewDestPath(string f_strDestPathUser)
        {
            if (!Directory.Exists(f_strDestPathUser))
            {
                Directory.CreateDirectory(f_strDestPathUser);
            }
            return f_strDestPathUser;
        }


        public void SetDemoDownloadCount(int p_Count)
        {
        }

        /// <summary>
        /// Sets the static licensing flags. IsContinue starts false. An empty or null activation
        /// code means demo mode, with IsContinue set to true. A licensed, resumed run asks for
        /// quota, and if quota allows it, activates the user. A failed activation drops back to
        /// demo, records "Not Activated" and warns; for incremental runs it also turns incremental
        /// off. For a licensed run that is not resumed, IsContinue stays false. Exceptions are
        /// discarded without logging, leaving whatever flags were set so far.
        /// </summary>
        private void CheckedQouta()
        {
            Constants.IsContinue = false;
            try
            {
                LicenseModule.Classes.Activate objWindowsServices = new LicenseModule.Classes.Activate();
                ConfigConstant.ActivationCode = objWindowsServices.ReadJsonFile(); ;
                if (string.IsNullOrEmpty(ConfigConstant.ActivationCode))
                {
                    Constants.IsDemoVersion = true;
                    Constants.IsContinue = true;
                }
                else
                {
                    Constants.IsDemoVersion = false;
                }
                if (!Constants.IsDemoVersion && Constants.IsResume)
                {
                    Constants.IsContinue = objWindowsServices.CheckQouta();
                    if (Constants.IsContinue)
                    {
                        LicenseValidity objLicenseValidity = objWindowsServices.ActivateUser(Constants.UserName);
                        if (objLicenseValidity.ActivationStatus)
                        {
                            Constants.IsDemoVersion = false;
                        }
                        else
                        {
                            Constants.IsDemoVersion = true;
                            objWindowsServices.ChangeActivationStatus("Not Activated");
                            if (Constants.IsIncremental)
                            {
                                Messages.ShowAlert(AppSettings.ProductTitle, Common.Common.DEMO_LIMITAION_EXPORT_MESSAGE + " Incremental backup will not work.", Messages.Choice.OK, Messages.IconType.WARNING);
                                Constants.IsIncremental = false;
                            }
                            else
                            {
                                Messages.ShowAlert(AppSettings.ProductTitle, "License Quota Full. " + Common.Common.DEMO_LIMITAION_EXPORT_MESSAGE, Messages.Choice.OK, Messages.IconType.WARNING);
                            }
                        }
                    }
                }
            }
            #region ex
            catch (Exception)
            {
            }
            #endregion
        }

        /// <summary>
        /// Drives the whole backup for m_ObjViewDTO.m_ObjCurrentRecord: mail folders first, then
        /// calendar, contacts and documents, then the completion callback. All failures are logged
        /// here and the method simply returns.
        /// </summary>
        internal void ScanFolderItems()
        {
            ICloudReader.ICloudReaderExtended l_ObjInfra = null;
            string l_strErrorMessage = string.Empty;
            string l_strUserName = string.Empty;
            string l_strPassword = string.Empty;
            string l_strDestinationPath = string.Empty;
            string l_strBackupPath = string.Empty;
            bool IsPst = false;
            bool IsPDF = false;
            try
            {
               
                l_strUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                l_strPassword = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strPassword;
                m_ObjCloudGetParams = new CloudGetParams();
                // ExportType 2 selects PST output and 4 selects PDF; any other value leaves both
                // false. The two flags reach only the calendar and contact writers.
                if (m_ObjViewDTO.m_ObjCurrentRecord.ExportType.Equals(2))
                    IsPst = true;
                if (m_ObjViewDTO.m_ObjCurrentRecord.ExportType.Equals(4))
                    IsPDF = true;
                l_strDestinationPath = m_ObjViewDTO.m_ObjCurrentRecord.DestinationPath;
               
                // The path is created before it is stored in the options DTO, so later writers can
                // assume the folder exists.
                l_strDestinationPath = GetNewDestPath(l_strDestinationPath);
               
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath = l_strDestinationPath;

                if (m_ObjViewDTO.m_ObjCurrentRecord.IsEmailSelect)
                {
                    SqlLiteDataBase l_ObjDataBase = SqlLiteDataBase.GetInstance();

                
                    // Selects the folders saved for this record by matching its DateTime formatted
                    // to whole seconds. This must run before the update below, which overwrites
                    // that stamp.
                    string l_strSql = "select * from FolderId WHERE DateTime='" + m_ObjViewDTO.m_ObjCurrentRecord.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";


                    List<Folder> lstFolderId = l_ObjDataBase.GetFolderIdFromDB(l_strSql);


                    l_ObjInfra = GetReaderObject(l_strUserName);

                    string l_strUpdate = "update FolderID SET DateTime='" + m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime.ToString("yyyy-MM-dd HH:mm:ss") + "' where ReaderId='" + l_ObjInfra.m_ReaderGuid.ToString() + "'";
                    l_ObjDataBase.UpdateDateTime(l_strUpdate);

                    m_ObjViewDTO.m_ObjCurrentRecord.DateTime = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime;

                    // MD5 calculation is requested only in demo mode, and only demo mode passes
                    // the running mail count to the reader.
                    m_ObjCloudGetParams.IsCalculateMD5 = Constants.IsDemoVersion;

                    if (Constants.IsDemoVersion)
                        l_ObjInfra.SetDemoDownloadCount(Constants.m_MailCount);

                    if (m_ObjViewDTO.m_ObjCurrentRecord.IsEmailSelect && !Constants.IsPause)
                    {
                        // Folders are processed in the order the database returned them. A break
                        // ends the remaining folders, but the post-loop steps still run.
                        foreach (Folder lstitem in lstFolderId)
                        {
                            // A pause between two folders holds the next one.
                            HoldWhilePaused();
                            if (!Constants.IsPause)
                            {
                                // Demo runs stop at 100 mails. When m_bStopExplicitly is set, the
                                // cap does not break the loop here.
                                if (Constants.IsDemoVersion && Constants.m_MailCount >= 100 && !m_bStopExplicitly)
                                {
                                    break;
                                }
                                if (OnCurrentFolder != null) OnCurrentFolder(lstitem.m_strFolderName);
                                l_ObjDataBase = SqlLiteDataBase.GetInstance();

                                // Doubles single quotes so the id fits inside a SQL literal, e.g.
                                // a'b becomes a''b. A null id concatenates as an empty string,
                                // giving FolderId=''.
                                string l_strFolderIdValue = lstitem.m_objFolderID.m_strFolderID == null ? null : lstitem.m_objFolderID.m_strFolderID.Replace("'", "''");
                                // Sets Status to 1 for this folder under the current stamp before
                                // its download starts.
                                string l_strUpdateStatus = "update FolderId SET Status=" + 1 + " WHERE DateTime='" + m_ObjViewDTO.m_ObjCurrentRecord.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND FolderId='" + l_strFolderIdValue + "'";



                                l_ObjDataBase.ExecuteQuery(l_strUpdateStatus, l_ObjDataBase.m_oSQLiteConnection);
                                l_ObjInfra.GetFolderItems(m_ObjCloudGetParams, lstitem.m_objFolderID);
                                // The error code is kept in the field m_iErrorCode, so after the
                                // loop it holds the code of the last folder processed.
                                m_iErrorCode = l_ObjInfra.GetLastErrorCode(out l_strErrorMessage);
                                if (!Constants.IsPause)
                                    ProcessAccErrorCode(m_iErrorCode, l_strUserName, m_ObjCloudGetParams, lstitem.m_objFolderID);
                                // The after-folder callback is skipped when paused, on user abort,
                                // or when the mail download limit was exceeded.
                                if (OnAfterDownloadFolder != null && !Constants.IsPause && m_iErrorCode != (int)Constants.ErrorCode.UserAbort && !(m_iErrorCode == (int)Constants.ErrorCode.MailDownloadLimtExceeded))
                                    OnAfterDownloadFolder();
                            }
                            else
                            {
                                // Reached only when IsPause is still true after HoldWhilePaused
                                // returned, which means a logout ended the wait.
                                break;
                            }
                        }


                        // Each follow-up step is skipped if the run is still paused after the
                        // wait, for example after a logout during a pause.
                        HoldWhilePaused();
                        if (m_ObjViewDTO.m_ObjCurrentRecord.IsDeleteAfterDownload && !Constants.IsPause)
                            DeleteServerMails();

                        if (!Constants.IsPause)
                            GetSkippedMailList();

                        if (!Constants.IsPause)
                            Logout();

                        // Only a TaskCompleted code from the last folder marks the mail part as
                        // COMPLETED.
                        if (m_iErrorCode == (int)Constants.ErrorCode.TaskCompleted)
                            m_ObjViewDTO.m_ObjCurrentRecord.LastEmailID = "COMPLETED";
                    }
                }
              
                // Each extra item type is skipped when its Last...ID already reads "Complete", so
                // a resumed run does not repeat it. It is marked Complete whenever it is selected
                // and not paused, even if its writer reported a problem.
                if (m_ObjViewDTO.m_ObjCurrentRecord.IsCalendarSelect && !m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID.Equals("Complete") && !Constants.IsPause)
                    CreateICSFile(l_strUserName, l_strDestinationPath, IsPst, IsPDF);
                if (m_ObjViewDTO.m_ObjCurrentRecord.IsCalendarSelect && !Constants.IsPause)
                {
                    m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID = "Complete";
                }

                if (m_ObjViewDTO.m_ObjCurrentRecord.IsContactSelect && !m_ObjViewDTO.m_ObjCurrentRecord.LastContactID.Equals("Complete") && !Constants.IsPause)
                    CreateVCard(l_strUserName, l_strDestinationPath, IsPst, IsPDF);
                if (m_ObjViewDTO.m_ObjCurrentRecord.IsContactSelect && !Constants.IsPause)
                {
                    m_ObjViewDTO.m_ObjCurrentRecord.LastContactID = "Complete";
                }
                if (m_ObjViewDTO.m_ObjCurrentRecord.IsDocumentSelect && !m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID.Equals("Complete") && !Constants.IsPause)
                    DownloadDocs(l_strDestinationPath);
                // Documents are not marked Complete when the reader reported no free space, so a
                // later run retries them.
                if (m_ObjViewDTO.m_ObjCurrentRecord.IsDocumentSelect && !Constants.IsPause && !(LastErrorCode == ICloudReader.ErrorCode_Messages.ERR_NO_FREE_SPACE))
                {
                    m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID = "Complete";
                }

                // The completion callback is withheld when the run is stopped for lack of free
                // space; a pause holds it until resumed.
                HoldWhilePaused();
                if (OnDownloadCompleted != null && !Constants.IsPause && !(LastErrorCode == ICloudReader.ErrorCode_Messages.ERR_NO_FREE_SPACE))
                    OnDownloadCompleted();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ScanFolderItems", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ScanFolderItems", ex.StackTrace);
            }

        }
        /// <summary>
        /// Holds the backup thread while the backup is paused (until resumed or logged out), so a
        /// pause between two steps delays the next step instead of skipping it.
        /// </summary>
        internal static void HoldWhilePaused()
        {
            // Polls every 200 ms and returns at once when not paused. A logout ends the wait even
            // while paused, so callers must recheck IsPause afterwards.
            while (Constants.IsPause && !Constants.IsLogOut)
                System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Runs only for licensed runs. It asks the current user's reader for the mails it skipped
        /// and writes one entry per mail through DumpArrayList.
        /// </summary>
        internal void GetSkippedMailList()
        {
            string l_strUserName = string.Empty;
            ICloudReader.ICloudReaderExtended l_ObjInfra = null;
            ArrayList l_arrSkippedMailList = null;

            try
            {
                if (!Constants.IsDemoVersion)
                {
                    l_strUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                    l_ObjInfra = GetReaderObject(l_strUserName);
                    if (l_ObjInfra != null) l_arrSkippedMailList = l_ObjInfra.GetSkippedMailList();
                    if (l_arrSkippedMailList != null && l_arrSkippedMailList.Count > 0)
                        DumpArrayList(l_strUserName, l_arrSkippedMailList);
                }
            }
            catch (Exception e)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "GetSkippedMailList", e.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "GetSkippedMailList", e.StackTrace);
            }
        }
        /// <summary>
        /// Each element is cast to Mail. An element of another type throws, which stops the
        /// remaining entries; the error is logged.
        /// </summary>
        private void DumpArrayList(string p_strUserName, ArrayList p_arrSkippedMailList)
        {
            try
            {
                for (int i = 0; i < p_arrSkippedMailList.Count; i++)
                {
                    Mail objMail_SkippedMail = (Mail)p_arrSkippedMailList[i];
                    // Each entry records the user, subject, folder path and mail id with a fixed
                    // skip reason.
                    writeToFile(p_strUserName, objMail_SkippedMail.Subject, "Due to some error mail is skipped", objMail_SkippedMail.m_strFolderPath, objMail_SkippedMail.m_objMailID.m_strMailID);
                }
            }
            catch (Exception e)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DumpArrayList", e.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DumpArrayList", e.StackTrace);
            }
        }
        /// <summary>
        /// Asks the current user's reader object to delete mails on the server. A null reader or a
        /// failed delete is logged, not rethrown.
        /// </summary>
        internal void DeleteServerMails()
        {
            string l_strUserName = string.Empty;
            ICloudReader.ICloudReaderExtended l_ObjInfra = null;
            try
            {
                l_strUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                l_ObjInfra = GetReaderObject(l_strUserName);
                l_ObjInfra.DeleteServerMails();
            }
            catch (Exception E)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DeleteServerMails", E.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DeleteServerMails", E.StackTrace);
            }
        }
        /// <summary>
        /// Logs the reader out, then requests a garbage collection limited to the generation the
        /// reader object currently sits in.
        /// </summary>
        internal void Logout()
        {
            string l_strUserName = string.Empty;
            ICloudReader.ICloudReaderExtended l_ObjInfra = null;
            try
            {
                l_strUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                l_ObjInfra = GetReaderObject(l_strUserName);
                l_ObjInfra.LOGOUT();
                GC.Collect(GC.GetGeneration(l_ObjInfra));
            }
            catch (Exception E)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "Logout", E.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "Logout", E.StackTrace);
            }
        }
        /// <summary>
        /// Returns the current reader's last error code and discards its message. Any exception is
        /// logged and yields 0.
        /// </summary>
        internal int GetLastErrorCode()
        {
            string l_strFunctionName = "GetLastErrorCode";
            string p_strErrorMessage = null;
            try
            {
                String l_ObjUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                ICloudReader.ICloudReaderExtended l_ObjInfra = GetReaderObject(l_ObjUserName);
                return l_ObjInfra.GetLastErrorCode(out p_strErrorMessage);
            }
            catch (Exception e)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", l_strFunctionName, e.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", l_strFunctionName, e.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// Delegate signatures for the ReadingManager callbacks, such as the folder, item,
        /// completion and invalid-login notifications.
        /// </summary>
        public delegate void Status(string p_StatusVal);
        internal delegate bool OnUpdatePstItem(CreateParams p_CreateParams, Folder p_ObjFolder);
        internal delegate void OnUpdatePstFolder(Folder p_ObjFolder);
        internal delegate void AfterDownloadFolder();
        internal delegate void CurrDownloadFolder(object p_objEntry);
        internal delegate void ItemFound(object p_ItemObj);
        internal delegate void FolderObjectFound(object p_FolderObj);
        internal delegate void DownloadCompleted();
        internal delegate void OtherItemFound(int p_iItemCount, DOWNLOAD_TYPE p_enmDownload_Type);
        internal delegate Dictionary<string, List<string>> GetDownloadedUIDListForFolderPath(string FolderPath);
        public delegate void OnInvalidLogin(string p_uerName);

        /// <summary>
        /// Holds one Google Drive API v2 file object as a single reference value.
        /// </summary>
        internal class DriveThreadData
        {
            public Google.Apis.Drive.v2.Data.File objFile { get; set; }
        }
    }
}
