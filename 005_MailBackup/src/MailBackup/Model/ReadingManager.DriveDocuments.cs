/*
 * Backs up the documents of a Google Drive account into a local folder and writes CSV reports
 * about the run. DownloadDocs is the entry point. It prepares the destination folder,
 * authenticates, waits for a network connection and builds the Drive client in m_ObjDriveService.
 * It then calls readDriveDocuments, which pages through the file list, skips IDs already in
 * m_DocumentIDList and non-downloadable types, and hands each file with its rebuilt folder path to
 * saveDocument. After the listing it writes an export summary, a skipped-files report built from
 * m_SkipDocTable, and a renamed-files report from the pairs that changeFilepath adds to
 * m_ChangeDocPaths. Pausing is cooperative: the loops block on PauseManResetEve whenever
 * Constants.IsPause is set.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Google.Apis.Drive.v2;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Drive.v2.Data;

using MailBackup.Common;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using Google.Apis.Util.Store;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.Text;
using MailBackup.Common;

namespace MailBackup.Model
{
    internal partial class ReadingManager
    {
        #region Internal Methods
        /// <summary>
        /// Runs one document backup for a user into p_strDestpathWithUser. Exceptions are logged,
        /// not rethrown. OnAfterDownloadFolder is raised in the finally block, so it fires after
        /// success, after failure and when authentication is refused, as long as no pause is
        /// active.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DownloadDocs(string p_strDestpathWithUser)
        {
            String p_strUsername = string.Empty;
            String p_strPassword = string.Empty;

            try
            {

                // Reports the document folder name to any listener before work starts.
                if (OnCurrentFolder != null)
                    OnCurrentFolder(MailBackup.Common.Constants.DocumentFolderName);

                // m_strDownloadFolder is shared with readDriveDocuments and the report writers,
                // which later derive the report location from its parent directory.
                m_strDownloadFolder = p_strDestpathWithUser + "\\" + MailBackup.Common.Constants.DocumentFolderName;
                try
                {

                    // Any error while creating the folder is swallowed, so a missing folder only
                    // shows up later when files are written.
                    if (Directory.Exists(m_strDownloadFolder) == false)
                        Directory.CreateDirectory(m_strDownloadFolder);
                }
                catch (Exception)
                {
                }



                p_strUsername = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                p_strPassword = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strPassword;
                bool p_isUserAuthenticated = false;
                // The second argument selects the service scope passed to authenticateUser;
                // nothing below runs unless it returns true.
                p_isUserAuthenticated = authenticateUser(p_strUsername, "DOCUMENTS");

                if (p_isUserAuthenticated)
                {
                    // A fresh unsignaled event is created for each run, so no signal is carried
                    // over from an earlier download.
                    m_DriveManReset = new ManualResetEvent(false);
                    // Blocks here, possibly for minutes, until the connectivity check succeeds.
                    checkInternet();

                    // The Drive client is built from the credentials held in m_UserCredentials,
                    // and every later Drive call in this class goes through it.
                    m_ObjDriveService = new DriveService(new BaseClientService.Initializer()
                    {
                        HttpClientInitializer = m_UserCredentials,
                        ApplicationName = GoogleAccountCredentials.ApplicationName,
                    });

                    if (m_ObjDriveService == null)
                    {
                        writeToFile(p_strUsername, "", "DriveService object could not be retrieved", "", "");
                    }
                    else
                        readDriveDocuments();
                }
            }
            catch (Exception ex)
            {
                // The message and the stack trace are logged as two separate entries under the
                // same method name.
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DownloadDocs", ex.Message);
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DownloadDocs", ex.StackTrace);
                try
                {
                    String p_strExportStatus = "";
                    // The export status is always empty here, so this entry reads as the user
                    // name, then "=>" twice, then the exception message.
                    MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DownloadDocs", (p_strUsername + "=>" + p_strExportStatus + "=>" + ex.Message));
                }
                catch (Exception exx)
                {
                    MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DownloadDocs", exx.Message);
                    MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DownloadDocs", exx.StackTrace);
                }
            }
            finally
            {
                // A pause suppresses the completion callback, so listeners are not told the folder
                // is done while the run is only suspended.
                if (OnAfterDownloadFolder != null && Constants.IsPause == false)
                    OnAfterDownloadFolder();
            }
        }

        #endregion Internal Methods

        #region
        /// <summary>
        /// Getting a new Sequence For Files
        /// </summary>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getNewFileSequence(string f_strSrcFilepath)
        {
            // Returns the given path if nothing exists there; otherwise it returns the first free
            // "name(n).ext" in the same directory.
            int f_FileCount = 1;
            string f_strDirectoryPath = System.IO.Path.GetDirectoryName(f_strSrcFilepath);
            string f_strNewFileName = f_strSrcFilepath;
            string f_strFileName = System.IO.Path.GetFileName(f_strSrcFilepath);
            string f_strExtenstion = System.IO.Path.GetExtension(f_strSrcFilepath);
            try
            {

                // Checks both files and directories, so a folder with the same name also forces a
                // new sequence number.
                while (System.IO.File.Exists(f_strNewFileName) || System.IO.Directory.Exists(f_strNewFileName))
                {
                    // Each candidate is rebuilt from the original name rather than from the last
                    // candidate, so counters never stack. For example, if "doc.txt" and
                    // "doc(1).txt" exist, the candidates are "doc(1).txt" and then "doc(2).txt",
                    // which is returned.
                    f_strNewFileName = System.IO.Path.GetFileNameWithoutExtension(f_strSrcFilepath);
                    f_strNewFileName = f_strNewFileName + "(" + f_FileCount.ToString() + ")";
                    f_strNewFileName = f_strDirectoryPath + "\\" + f_strNewFileName + f_strExtenstion;
                    f_FileCount++;
                }
            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "getNewFileSequence", ex);
            }
            finally
            {
                f_strSrcFilepath = null;
                f_strExtenstion = null;
                f_strFileName = null;
            }
            return f_strNewFileName;
        }

        /// <summary>
        /// Returns at once if the host lookup succeeds. Otherwise it keeps the calling thread in a
        /// loop that retries every 60 seconds with no upper limit until the lookup works again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void checkInternet()
        {
            try
            {
                // The first check happens before any error code is reported, so an online caller
                // never sees code 1 or code 0.
                if (InternetConnectionCheck() == false)
                {
                    int f_connectivityFlag = 1;
                    bool f_connectivityCheckFlag = false;
                    Object lockThis = new Object();

                    while (f_connectivityCheckFlag == false)
                    {
                        // Reports code 1 before each wait. Code 0 is reported once, when the
                        // connection is back.
                        f_Reader2Obj_eveSetLastErrorCode(f_connectivityFlag);
                        // One minute between retries; Constants.IsPause is not consulted during
                        // this wait.
                        Thread.Sleep(60000);
                        f_connectivityCheckFlag = InternetConnectionCheck();

                        if (f_connectivityCheckFlag == true)
                        {
                            f_connectivityFlag = 0;

                            f_Reader2Obj_eveSetLastErrorCode(f_connectivityFlag);
                            break;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "checkInternet", ex);
            }
        }


        /// <summary>
        /// Treats a successful DNS resolution of AppSettings.ConnectionCheckHost as "online". Any
        /// exception, including a failed lookup, is logged and reported as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InternetConnectionCheck()
        {
            try
            {
                System.Net.IPHostEntry f_ObjIPhostEntry = System.Net.Dns.GetHostEntry(AppSettings.ConnectionCheckHost);
                return true;
            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "InternetConnectionCheck()", ex);
                return false;
            }
        }


        #endregion

        #region Serialization and Deserialization
        /// <summary>
        /// Saves the list of exported document IDs to a file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void serilization()
        {
            // Writes m_DocumentIDList to m_StrSerializePath with BinaryFormatter. Entry and exit
            // are logged through the error logger as trace markers. Any failure is logged and not
            // rethrown.
            MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", " Serialization() :: ", "IN Serialize Method.");
            Stream f_objStream = null;
            BinaryFormatter f_objFormatter = null;

            try
            {
                f_objFormatter = new BinaryFormatter();
                // With no path configured, the method does nothing beyond the two log entries.
                if (m_StrSerializePath != null && m_StrSerializePath != "")
                {
                    // An existing file is opened rather than recreated, and the stream starts
                    // writing at its beginning.
                    if (!System.IO.File.Exists(m_StrSerializePath))
                        f_objStream = System.IO.File.Open(m_StrSerializePath, FileMode.Create);
                    else
                        f_objStream = System.IO.File.Open(m_StrSerializePath, FileMode.Open);

                    // A null list leaves the file as it is; the stream is still opened and closed.
                    if (m_DocumentIDList != null)
                        f_objFormatter.Serialize(f_objStream, m_DocumentIDList);
                }
            }
            catch (System.Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", " Serialization() :: ", ex);
            }
            finally
            {
                if (f_objStream != null)
                    f_objStream.Close();

                f_objFormatter = null;
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", " Serialization() :: ", "Out Serialize Method.");
            }
        }

        /// <summary>
        /// Loads the serialized document IDs from their file when it exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deserilization()
        {
            // Replaces m_DocumentIDList with the list stored at m_StrSerializePath. If the file
            // does not exist, the current list is kept unchanged.
            FileStream objStream = null;
            BinaryFormatter f_objBinaryFormatter = null;
            try
            {
                if (!System.IO.File.Exists(m_StrSerializePath)) return;
                f_objBinaryFormatter = new BinaryFormatter();
                objStream = System.IO.File.Open(m_StrSerializePath, FileMode.Open);
                // The cast requires the stored object to be a List<string>; any other content
                // throws InvalidCastException.
                m_DocumentIDList = (List<string>)f_objBinaryFormatter.Deserialize(objStream);
            }
            catch (Exception)
            {
                // Unlike the writer, this rethrows, so read or cast errors reach the caller; the
                // finally block still closes the stream.
                throw;
            }
            finally
            {
                if (objStream != null)
                    objStream.Close();
            }
        }
        #endregion

        /// <summary>
        /// Lists every file in the Drive account page by page and saves each eligible one. It then
        /// writes the summary, skipped-file and renamed-file reports, and finally clears
        /// IsPrevReading whatever happened.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void readDriveDocuments()
        {
            List<Google.Apis.Drive.v2.Data.File> f_DocList = new List<Google.Apis.Drive.v2.Data.File>();
            FilesResource.ListRequest request = null;
            try
            {
                if (m_ObjDriveService != null && m_ObjDriveService.Files != null)
                {
                    CheckInternetConnection();
                    Google.Apis.Drive.v2.Data.FileList f_filelist = null;
                    request = m_ObjDriveService.Files.List();

                    // Asks for up to 1000 entries per page; the same request object is reused for
                    // later pages by setting its PageToken.
                    request.MaxResults = 1000;
                    if (request != null)
                        f_filelist = request.Execute();

                    // Makes sure the two columns that createSkipFileReport reads by position (0 =
                    // file path, 1 = error) exist before any document is saved.
                    if (m_SkipDocTable != null)
                    {
                        if (!m_SkipDocTable.Columns.Contains("File Path"))
                            m_SkipDocTable.Columns.Add("File Path");
                        if (!m_SkipDocTable.Columns.Contains("Error"))
                            m_SkipDocTable.Columns.Add("Error");
                    }

                    // Runs once per page. The loop ends when a page has no Items, when
                    // NextPageToken is null, or on the first page-level exception.
                    while (f_filelist != null && f_filelist.Items != null)
                    {
                        try
                        {
                            // Before each page the thread may block here until connectivity
                            // returns, and then block again on PauseManResetEve while a pause is
                            // set.
                            checkInternet();
                            if (Constants.IsPause)
                            {
                                PauseManResetEve.WaitOne();
                            }
                            // Holds the number of items on the current page only, so with 2500
                            // files it becomes 1000, 1000 and then 500.
                            m_TotalDocsCount = f_filelist.Items.Count;
                            foreach (Google.Apis.Drive.v2.Data.File f_DriveFile in f_filelist.Items)
                            {
                                try
                                {
                                    if (Constants.IsPause)
                                    {
                                        PauseManResetEve.WaitOne();
                                    }

                                    // In demo mode, once DocumentCounter reaches 25 the rest of
                                    // the current page is skipped; paging itself continues.
                                    if (Constants.IsDemoVersion)
                                    {
                                        if (DocumentCounter >= 25)
                                        {
                                            break;
                                        }
                                    }

                                    // IDs recorded in m_DocumentIDList are treated as already
                                    // exported and skipped.
                                    if (m_DocumentIDList != null && m_DocumentIDList.Contains(f_DriveFile.Id))
                                    {
                                        continue;
                                    }

                                    // Folders, forms and maps are skipped because they are not
                                    // exported as files.
                                    if (f_DriveFile.MimeType == "application/vnd.google-apps.folder" || f_DriveFile.MimeType == "application/vnd.google-apps.form" || f_DriveFile.MimeType == "application/vnd.google-apps.map")
                                    {
                                        continue;
                                    }

                                    CheckInternetConnection();
                                    string f_getExactFileLoc = null;

                                    if (f_DriveFile != null)
                                    {
                                        // When a file has several parents, only the path from the
                                        // last parent is kept. A file without parents gets a null
                                        // location.
                                        IList<ParentReference> f_parents = f_DriveFile.Parents;

                                        if (f_parents != null)
                                        {
                                            foreach (ParentReference p_ObjParentReference in f_parents)
                                            {
                                                f_getExactFileLoc = @"\" + getDirectoryPath(p_ObjParentReference);
                                            }
                                        }
                                        // saveDocument receives the Drive file and its folder
                                        // path, either starting with a backslash or null.
                                        saveDocument(f_DriveFile, f_getExactFileLoc);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An error on one file is logged and the loop moves on to the
                                    // next file on the same page.
                                    MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "readDriveDocuments() : Foreach Loop ::  ", ex);
                                    MailBackup.Common.MessageConst.m_ExceptionLogger.LogError(null, "Stack Trace : ", ex.StackTrace);
                                }
                            }

                            // A null token marks the last page.
                            if (f_filelist.NextPageToken == null)
                            {
                                break;
                            }

                            // The next page is fetched with the same filter and page size; an
                            // error here is caught below and ends paging.
                            request.PageToken = f_filelist.NextPageToken;
                            f_filelist = request.Execute();
                        }
                        catch (Exception ex)
                        {
                            // A page-level failure stops paging, but the reports below are still
                            // written for the files already processed.
                            MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "readDriveDocuments() : While Loop ::  ", ex);
                            MailBackup.Common.MessageConst.m_ExceptionLogger.LogError(null, "Stack Trace : ", ex.StackTrace);
                            break;
                        }
                    }
                    // The summary is written only when a Drive client exists, while the two
                    // reports below run regardless.
                    CreateExportedDocsCSVReport(m_strDownloadFolder);
                }

                // The skipped-file report is created only when at least one row was recorded
                // during saving.
                if (m_SkipDocTable.Rows != null && m_SkipDocTable.Rows.Count > 0)
                {
                    createSkipFileReport();
                }

                //Creating csv file for changed documents   
                if (m_ChangeDocPaths != null && m_ChangeDocPaths.Count > 0)
                {
                    // Writes the original and changed names collected by changeFilepath.
                    createCSVReport();
                }
            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "readDriveDocuments", ex);
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError(null, "Stack Trace : ", ex.StackTrace);
            }
            finally
            {
                IsPrevReading = false;
            }
        }

        /// <summary>
        /// Appends to DocumentExportReport.csv in p_DirectoryPath: a header, one "folder,count" row
        /// per entry of m_DictExportedDocs, then a "Total Docs" row with DocumentCounter. Because
        /// it appends, repeated runs into the same folder add further blocks to the same file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateExportedDocsCSVReport(string p_DirectoryPath)
        {
            try
            {
                // Each AppendAllText call opens and closes the file, so every row is a separate
                // write.
                System.IO.File.AppendAllText(p_DirectoryPath + "\\DocumentExportReport.csv", "FolderPath,Success Count," + Environment.NewLine);
                if (m_DictExportedDocs != null && m_DictExportedDocs.Count > 0)
                {
                    foreach (string f_Key in m_DictExportedDocs.Keys)
                    {
                        System.IO.File.AppendAllText(p_DirectoryPath + "\\DocumentExportReport.csv", f_Key + "," + m_DictExportedDocs[f_Key].ToString() + Environment.NewLine);
                    }
                }
                System.IO.File.AppendAllText(p_DirectoryPath + "\\DocumentExportReport.csv", "Total Docs," + DocumentCounter.ToString() + Environment.NewLine);

                // DocExportFailedReport.csv is written only when there were failures, as one
                // directory and file name pair per failed path.
                if (m_ExportFailedDocs != null && m_ExportFailedDocs.Count > 0)
                {
                    System.IO.File.AppendAllText(p_DirectoryPath + "\\DocExportFailedReport.csv", "FolderPath,File Name" + Environment.NewLine);
                    foreach (string f_FilePath in m_ExportFailedDocs)
                    {
                        System.IO.File.AppendAllText(p_DirectoryPath + "\\DocExportFailedReport.csv", Path.GetDirectoryName(f_FilePath) + "," + Path.GetFileName(f_FilePath) + Environment.NewLine);
                    }
                }
            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "readDriveDocuments", ex);
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError(null, "Stack Trace : ", ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes every row of m_SkipDocTable as a quoted "name,error" CSV line into a new
        /// time-stamped file in the parent of the download folder, which is the user's destination
        /// directory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void createSkipFileReport()
        {
            string f_SkipDocFilePath = null;
            string f_Date = null;
            StreamWriter objStreamWriter = null;
            string f_DocPath = string.Empty;
            try
            {
                m_strDownloadFolder = m_strDownloadFolder.TrimEnd('\\');
                string f_ParentPath = m_strDownloadFolder.Substring(0, m_strDownloadFolder.LastIndexOf("\\"));

                if (!Directory.Exists(f_ParentPath))
                {
                    Directory.CreateDirectory(f_ParentPath);
                }

                int f_count = 0;
                string f_FileName = null;
                string f_ErrorMessage = null;
                string Sep = "_";
                DateTime f_CurTime = DateTime.Now;
                // Builds a stamp from unpadded fields with a double underscore before the seconds.
                // For example, day 5, month 3, hour 14, minute 7 and second 9 give
                // "5_3_<year>_14_7__9".
                f_Date = f_CurTime.Day.ToString() + Sep + f_CurTime.Month.ToString() + Sep + f_CurTime.Year.ToString() + Sep
                        + f_CurTime.Hour.ToString() + Sep + f_CurTime.Minute.ToString() + Sep + Sep +
                         f_CurTime.Second.ToString();
                string curTime = f_CurTime.ToString();
                // Appends "_" plus the last two characters of DateTime.ToString(), whose content
                // depends on the current culture's format.
                f_Date = f_Date + Sep + curTime.Substring(curTime.Length - 2);
                if (m_SkipDocTable != null && m_SkipDocTable.Rows != null && m_SkipDocTable.Rows.Count > 0)
                {
                    try
                    {
                        // The stamp follows the fixed prefix directly, with no separator.
                        f_SkipDocFilePath = f_ParentPath.TrimEnd('\\') + @"\PrinoVex_Skip_Documents_Report" + f_Date + @".csv";

                        // Adds a growing counter while a file with that name already exists;
                        // f_count starts at 0.
                        while (System.IO.File.Exists(f_SkipDocFilePath))
                        {
                            f_SkipDocFilePath = System.IO.Path.GetFileNameWithoutExtension(f_SkipDocFilePath);
                            f_SkipDocFilePath = f_SkipDocFilePath + f_count++ + ".csv";
                        }

                        // false means overwrite, and the writer emits UTF-8.
                        objStreamWriter = new StreamWriter(f_SkipDocFilePath, false,
                                           System.Text.Encoding.UTF8);

                        f_FileName = null;
                        f_ErrorMessage = null;

                        objStreamWriter.WriteLine("File Name ,Error");
                        // Columns are read by position, so this relies on the order set up in
                        // readDriveDocuments.
                        foreach (DataRow item in m_SkipDocTable.Rows)
                        {
                            f_FileName = UpdateValueForCSV(item[0].ToString());
                            f_ErrorMessage = UpdateValueForCSV(item[1].ToString());

                            objStreamWriter.WriteLine(f_FileName + "," + f_ErrorMessage);
                        }
                        if (objStreamWriter != null)
                        {
                            objStreamWriter.Close();
                            objStreamWriter = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ExportReport", "createSkipFileReport", ex.Message);
                    }
                    finally
                    {
                        objStreamWriter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "createSkipFileReport", ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Writes each pair in m_ChangeDocPaths as an "original,updated" quoted CSV line into a new
        /// time-stamped file next to the download folder. The path and stamp are built the same way
        /// as in createSkipFileReport.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void createCSVReport()
        {
            string f_CSVFilePath = null;
            string f_Date = null;
            StreamWriter objStreamWriter = null;
            string f_DocPath = string.Empty;
            try
            {
                // Same parent-folder rule as the skipped-file report: the report sits one level
                // above the document folder.
                m_strDownloadFolder = m_strDownloadFolder.TrimEnd('\\');
                string f_ParentPath = m_strDownloadFolder.Substring(0, m_strDownloadFolder.LastIndexOf("\\"));

                if (!Directory.Exists(f_ParentPath))
                {
                    Directory.CreateDirectory(f_ParentPath);
                }

                int f_count = 0;
                string Path1 = null;
                string Path2 = null;
                string Sep = "_";
                DateTime f_CurTime = DateTime.Now;
                // Same timestamp format as the skipped-file report, so both reports from one run
                // carry matching stamps when written in the same second.
                f_Date = f_CurTime.Day.ToString() + Sep + f_CurTime.Month.ToString() + Sep + f_CurTime.Year.ToString() + Sep
                        + f_CurTime.Hour.ToString() + Sep + f_CurTime.Minute.ToString() + Sep + Sep +
                         f_CurTime.Second.ToString();
                string curTime = f_CurTime.ToString();
                f_Date = f_Date + Sep + curTime.Substring(curTime.Length - 2);
                if (m_ChangeDocPaths != null && m_ChangeDocPaths.Count > 0)
                {
                    try
                    {
                        // The report name is the fixed prefix followed directly by the stamp.
                        f_CSVFilePath = f_ParentPath.TrimEnd('\\') + @"\PrinoVex_Document_Name_Change_Report" + f_Date + @".csv";

                        while (System.IO.File.Exists(f_CSVFilePath))
                        {
                            f_CSVFilePath = System.IO.Path.GetFileNameWithoutExtension(f_CSVFilePath);
                            f_CSVFilePath = f_CSVFilePath + f_count++ + ".csv";
                        }

                        objStreamWriter = new StreamWriter(f_CSVFilePath, false,
                                           System.Text.Encoding.UTF8);

                        Path1 = null;
                        Path2 = null;

                        objStreamWriter.WriteLine("Original File Name ,Updated File Name");
                        // Each entry is a two-element array from changeFilepath: index 0 is the
                        // path before the change, index 1 the path used.
                        foreach (string[] f_arrPath in m_ChangeDocPaths)
                        {
                            Path1 = UpdateValueForCSV(f_arrPath[0]);
                            Path2 = UpdateValueForCSV(f_arrPath[1].ToString());

                            objStreamWriter.WriteLine(Path1 + "," + Path2);
                        }
                        if (objStreamWriter != null)
                        {
                            objStreamWriter.Close();
                            objStreamWriter = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ExportReport", "createCSVReport", ex.Message);
                    }
                    finally
                    {
                        objStreamWriter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MailBackup.Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "createCSVReport", ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// To create accepted format of CSV Value.
        /// </summary>
        /// <param name="p_Value">
        /// Raw input value
        /// </param>
        /// <returns>
        /// Formatted input query
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string UpdateValueForCSV(string p_Value)
        {
            // Doubles every double quote and wraps the value in quotes, so a comma or quote inside
            // a name cannot split the column. For example, ab"c becomes "ab""c". A null input
            // throws inside the try and is returned as null.
            string Quote = "\"";
            try
            {
                // replacing quotes is from KB
                // http://support.microsoft.com/?scid=kb%3Ben-us%3B269530&x=5&y=14
                p_Value = p_Value.Replace(Quote, Quote + Quote);
                p_Value = Quote + p_Value + Quote;
            }
            catch (Exception)
            {
            }
            return p_Value;
        }

        /// <summary>
        /// Rebuilds the local folder path of a Drive parent by fetching it, cleaning its title with
        /// RemoveInvalidChar and prefixing the paths of its non-root parents recursively. For
        /// example, folder B inside A inside the root gives "A\B". Each level costs one Drive
        /// request. Any error returns whatever was built so far, or null if the first fetch fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getDirectoryPath(ParentReference objParentFolder)
        {
            string f_ReturnPath = null;
            try
            {
                // A network call per ancestor; deep folder trees mean one request per level for
                // every file.
                FilesResource.GetRequest request = m_ObjDriveService.Files.Get(objParentFolder.Id);
                Google.Apis.Drive.v2.Data.File f_ObjParentFile = request.Execute();
                f_ReturnPath = f_ObjParentFile.Title;

                // A parent list that is absent or empty means the folder sits at the top, so only
                // its own cleaned title is returned.
                if (f_ObjParentFile.Parents != null && f_ObjParentFile.Parents.Count > 0)
                {
                    foreach (ParentReference objParentRef in f_ObjParentFile.Parents)
                    {
                        f_ReturnPath = RemoveInvalidChar(f_ReturnPath);
                        // The root is not added to the path, so top-level folders start the path
                        // directly.
                        if (objParentRef.IsRoot == false)
                            f_ReturnPath = getDirectoryPath(objParentRef) + "\\" + f_ReturnPath;
                    }
                }
                else
                {
                    f_ReturnPath = RemoveInvalidChar(f_ReturnPath);
                }
            }
            catch (Exception)
            {
            }

            return f_ReturnPath;
        }

        /// <summary>
        /// Shortens a destination path to its first 250 characters and adds "." plus the extension.
        /// If that name is taken, it tries "name_1.ext", "name_2.ext" and so on in the same
        /// directory. The old and new paths are recorded in m_ChangeDocPaths for the renamed-files
        /// report.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string changeFilepath(string f_File_Desti_Path, string f_FileExtenstion)
        {
            try
            {
                string f_strOldFilePath = f_File_Desti_Path;
                string f_strNewFilePath = null;
                int f_FileCount = 1;

                // For example, a 300-character path with extension "pdf" becomes its first 250
                // characters followed by ".pdf".
                f_strNewFilePath = f_File_Desti_Path.Substring(0, 250);

                int f_FileExtlength = f_FileExtenstion.Length;
                if (f_FileExtenstion != null)
                    f_strNewFilePath = f_strNewFilePath + "." + f_FileExtenstion;

                string f_Path = null;

                // The numbered variants reuse the shortened base name, so each candidate is
                // slightly longer than 250 characters plus the extension.
                if (System.IO.File.Exists(f_strNewFilePath))
                {
                    string f_strDirectoryPath = Path.GetDirectoryName(f_strNewFilePath);
                    string f_strFileName = Path.GetFileNameWithoutExtension(f_strNewFilePath);
                    f_Path = f_strNewFilePath;

                    while (System.IO.File.Exists(f_Path))
                    {
                        f_Path = f_strDirectoryPath + "\\" + f_strFileName + "_" + f_FileCount.ToString() + "." + f_FileExtenstion;
                        f_FileCount++;
                    }
                    f_File_Desti_Path = f_Path;
                }
                else
                {
                    f_File_Desti_Path = f_strNewFilePath;
                }
                // Every call records a pair, whether or not the name had to be numbered.
                string[] f_arrPath = new string[] { f_strOldFilePath, f_File_Desti_Path };
                m_ChangeDocPaths.Add(f_arrPath);
            }
            catch (Exception)
            {
            }
            // If an exception happens before any reassignment, the original path is returned
            // unchanged.
            return f_File_Desti_Path;
        }

    }
}
