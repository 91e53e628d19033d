/*
 * Saves Google Drive files into the local backup folder and runs the cloud reader on mail folders.
 * saveDocument picks a local path for each file and renames it if that path is taken. It then
 * either downloads the file's own URL or, for Google-native types, picks an export link. Files
 * above 20,000,000 bytes go through downloadLargeFiles in byte ranges, and smaller ones are
 * fetched in one request. A successful save updates the counters and per-folder tallies and raises
 * OnOtherItemFound, and a failure goes to the skip table and the failed-path collection. The
 * download loops share m_bStopExplicitly (set by StopReader), the pause event and the
 * m_Request/m_Response/m_sourceStream fields, which getSerializePath closes on logout.
 */
#region NameSpaces
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Xml;

using TORTEZA.Reader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

using MailBackup.Common;
using MailBackup.Presenter;

//cloud library
using Google;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Services;
using Google.Apis.Util;
using Google.Apis.PeopleService.v1;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Drive;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Util.Store;
using TORTEZA.Reader.Reader2.ICloudReader;
using System.Data.SQLite;

#endregion

namespace MailBackup.Model
{
    partial class ReadingManager
    {
        #region Storing Documents


        /// <summary>
        /// this is a function which in turn call downloadLargeFiles for downloading larger files 
        /// and direct download for normal files
        /// </summary>
        /// <param name="p_FileItem"></param>
        /// <param name="p_FolderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private void saveDocument(Google.Apis.Drive.v2.Data.File p_FileItem, string p_FolderPath)
        {

            // Declared outside the try so that both catch handlers can record the path that
            // failed; it is still null if the failure comes before the path is built.
            string fileText_FilePath = null;
            try
            {
                string fExtn = null;
                string strFileName = p_FileItem.Title;

                CheckInternetConnection();

                // In the demo build no new document is saved once DocumentCounter reaches 25; the
                // same check is repeated just before each actual download below.
                if (Constants.IsDemoVersion)
                {
                    if (DocumentCounter >= 25)
                        return;
                }

                // A null or empty title skips the cleaning step and reaches Path.Combine as it is.
                if (!string.IsNullOrEmpty(strFileName))
                    strFileName = RemoveInvalidChar(strFileName);

                // The folder part is joined by plain string concatenation rather than
                // Path.Combine, so p_FolderPath must carry any separator needed between it and
                // m_strDownloadFolder.
                fileText_FilePath = Path.Combine(m_strDownloadFolder + p_FolderPath, strFileName);
                //Document name is too long to save at defaut path, Windows allocates 255 letter for file name. so if path is > 255 letters modify file
                if (!(fileText_FilePath.Length < 255))
                    fileText_FilePath = changeFilepath(fileText_FilePath, p_FileItem.FileExtension);

                //check duplicate entries in backup folder, in case duplicte present create document according to new name.
                if (System.IO.File.Exists(fileText_FilePath))
                {
                    string[] sValArray = null;
                    string strOldPath = null;
                    string strNewPath = null;
                    // getFileName returns the first free name with a _1, _2, ... suffix, and the
                    // old and new paths are kept together as a pair in m_ChangeDocPaths.
                    strOldPath = fileText_FilePath;
                    fileText_FilePath = getFileName(fileText_FilePath);
                    strNewPath = fileText_FilePath;
                    sValArray = new string[] { strOldPath, strNewPath };
                    m_ChangeDocPaths.Add(sValArray);
                }

                // The folder is created only after the file name is settled, and before anything
                // is written into it.
                if (!System.IO.Directory.Exists(m_strDownloadFolder + p_FolderPath))
                    System.IO.Directory.CreateDirectory(m_strDownloadFolder + p_FolderPath);

                //Identify the file type for google docs files and determine the extension and mime type accordingly.

                if (p_FileItem.DownloadUrl != null)
                {
                    try
                    {
                        // Files above 20,000,000 bytes go to downloadLargeFiles, which fetches
                        // them in ranged chunks, while smaller ones are read into memory in one
                        // request. FileSize is nullable, so an unknown size compares false and
                        // takes the one-request path.
                        if (p_FileItem.FileSize > 20000000)
                        {
                            // A stop request ends the method with StopProcessExplicit before any
                            // bytes are fetched; a pause blocks this thread on PauseManResetEve
                            // until the event is set again.
                            if (m_bStopExplicitly)
                            {
                                LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                                return;
                            }
                            //set Pause the Execution until click Resume button
                            if (Constants.IsPause)
                            {
                                PauseManResetEve.WaitOne();
                            }
                            downloadLargeFiles(p_FileItem.DownloadUrl, p_FileItem, fileText_FilePath);
                        }
                        else
                        {
                            if (m_bStopExplicitly)
                            {
                                LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                                return;
                            }
                            //set Pause the Execution until click Resume button
                            if (Constants.IsPause)
                            {
                                PauseManResetEve.WaitOne();
                            }

                            checkInternet();

                            if (Constants.IsDemoVersion)
                            {
                                if (DocumentCounter >= 25)
                                    return;
                            }

                            // Waiting on Result blocks this thread until the whole body is in
                            // memory; a failed request surfaces here as an AggregateException and
                            // is handled by the catch below.
                            var x = m_ObjDriveService.HttpClient.GetByteArrayAsync(p_FileItem.DownloadUrl);
                            byte[] fileContents = x.Result;
                            System.IO.File.WriteAllBytes(fileText_FilePath, fileContents);

                            // Only a finished write reaches these updates: the ID list, the
                            // counter, the progress event, m_ArrDocumentEntry (whose last entry
                            // getSerializePath saves as LastDocumentID) and the per-folder tally.
                            m_DocumentIDList.Add(p_FileItem.Id);
                            DocumentCounter++;
                            DocumentEntryFound(DocumentCounter, DataSourceCommon.DOWNLOAD_TYPE.DOCUMENT);

                            m_ArrDocumentEntry.Add(p_FileItem.Id);

                            AddDocumentCountInDictionary(fileText_FilePath);
                            fileContents = null;
                        }
                    }
                    catch (Exception eDocException)
                    {
                        // A failed file is recorded three ways: a row of path and message in
                        // m_SkipDocTable, a log entry, and an entry in the failed-documents
                        // collection.
                        m_SkipDocTable.Rows.Add(new object[] { fileText_FilePath, eDocException.Message });
                        Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "SaveDocument", eDocException);
                        AddFailedDocCountInDictionary(fileText_FilePath);
                    }

                }
                else
                {
                    // Files without a DownloadUrl are exported instead; the switch below picks the
                    // export MIME type, the link and the extension for each Google-native type.
                    fExtn = null;
                    string sDownloadLink = null;
                    string sDocDownloadMimeType = null;
                    System.Threading.Tasks.Task<byte[]> download = null;
                    byte[] fileContents = null;

                    CheckInternetConnection();

                    // ToLower makes the match case-insensitive; a null MimeType throws here and is
                    // handled by the outer catch.
                    switch (p_FileItem.MimeType.ToLower())
                    {
                        case "application/vnd.google-apps.document":
                            // The extension starts from the DocumentFormat app setting and is
                            // replaced only by the fallback below.
                            fExtn = ConfigurationSettings.AppSettings["DocumentFormat"];
                            sDocDownloadMimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document"; //".docx";

                            if (p_FileItem.ExportLinks != null)
                            {
                                foreach (string key in p_FileItem.ExportLinks.Keys)
                                {
                                    try
                                    {
                                        // Keys are compared by exact string. If the Word-format
                                        // key maps to a null link, the code switches to the
                                        // OpenDocument text type with extension "txt" and keeps
                                        // scanning. The fallback key is then picked up only if it
                                        // comes later in the dictionary's order.
                                        if (key == sDocDownloadMimeType)
                                        {
                                            sDownloadLink = p_FileItem.ExportLinks[key];
                                            if (sDownloadLink == null)
                                            {
                                                sDocDownloadMimeType = "application/vnd.oasis.opendocument.text";
                                                fExtn = "txt";
                                            }
                                            else
                                            {
                                                // This break leaves only the foreach; the switch
                                                // case ends at its own break further down.
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception eArgument)
                                    {
                                        Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "saveDocument:: Document Type", eArgument);
                                    }
                                }
                            }
                            break;

                        case "application/vnd.google-apps.drawing":
                            // Drawings follow the same pattern as documents: JPEG is tried first,
                            // and a null JPEG link switches to PNG with extension "png".
                            fExtn = ConfigurationSettings.AppSettings["DrawingFormat"];
                            sDocDownloadMimeType = "image/jpeg";

                            if (p_FileItem.ExportLinks != null)
                            {
                                foreach (string key in p_FileItem.ExportLinks.Keys)
                                {
                                    try
                                    {
                                        if (key == sDocDownloadMimeType)
                                        {
                                            sDownloadLink = p_FileItem.ExportLinks[key];
                                            if (sDownloadLink == null)
                                            {
                                                sDocDownloadMimeType = "image/png";
                                                fExtn = "png";
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception eArgument)
                                    {
                                        Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "saveDocument:: Drawing Type", eArgument);
                                    }
                                }
                            }

                            break;
                        // This type, like the other empty cases and the default, sets neither a
                        // link nor an extension, so both stay null.
                        case "application/vnd.google-apps.fusiontable":
                            break;
                        case "application/vnd.google-apps.photo":
                            break;
                        case "application/vnd.google-apps.presentation":
                            // Once the PowerPoint key is found, its link is taken and the
                            // extension is set to "pptx" whatever the config says. If the key is
                            // absent, the config extension stays and the link stays null.
                            fExtn = ConfigurationSettings.AppSettings["PresentationFormat"];
                            sDocDownloadMimeType = "application/vnd.openxmlformats-officedocument.presentationml.presentation";

                            if (p_FileItem.ExportLinks != null)
                            {
                                foreach (string key in p_FileItem.ExportLinks.Keys)
                                {
                                    try
                                    {
                                        if (key == sDocDownloadMimeType)
                                        {
                                            sDownloadLink = p_FileItem.ExportLinks[key];
                                            fExtn = "pptx";
                                            break;
                                        }
                                    }
                                    catch (Exception eArgument)
                                    {
                                        Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "saveDocument:: Presentation Type", eArgument);
                                    }
                                }
                            }

                            break;
                        case "application/vnd.google-apps.script":
                            break;
                        case "application/vnd.google-apps.sites":
                            break;
                        case "application/vnd.google-apps.spreadsheet":
                            // Spreadsheets do the same with the Excel key and the extension
                            // "xlsx".
                            fExtn = ConfigurationSettings.AppSettings["SpreadsheetFormat"];
                            sDocDownloadMimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

                            if (p_FileItem.ExportLinks != null)
                            {
                                foreach (string key in p_FileItem.ExportLinks.Keys)
                                {
                                    try
                                    {
                                        if (key == sDocDownloadMimeType)
                                        {
                                            sDownloadLink = p_FileItem.ExportLinks[key];
                                            fExtn = "xlsx";
                                            break;
                                        }
                                    }
                                    catch (Exception eArgument)
                                    {
                                        Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "saveDocument:: SpreadSheet Type", eArgument);
                                    }
                                }
                            }

                            break;
                        case "application/vnd.google-apps.unknown":
                            break;
                        case "application/vnd.google-apps.audio":
                            break;
                        case "application/vnd.google-apps.video":
                            break;
                        default:
                            break;
                    }

                    // Concatenating a null string gives an empty one: a spreadsheet titled
                    // "Budget" becomes "Budget.xlsx", but a type left unset above ends in a bare
                    // "Budget.".
                    fileText_FilePath = fileText_FilePath + "." + fExtn;

                    // The earlier duplicate check saw the path without its extension, so it is
                    // repeated now that the full name is known.
                    if (System.IO.File.Exists(fileText_FilePath))
                    {
                        string[] sValArray = null;
                        string strOldPath = fileText_FilePath;
                        fileText_FilePath = getFileName(fileText_FilePath);
                        sValArray = new string[] { strOldPath, fileText_FilePath };
                        m_ChangeDocPaths.Add(sValArray);
                    }

                    // The same 20,000,000-byte split applies here, but the export link found above
                    // is used in place of DownloadUrl.
                    if (p_FileItem.FileSize > 20000000)
                    {
                        checkInternet();

                        if (m_bStopExplicitly)
                        {
                            LastErrorCode = ErrorCode_Messages.StopProcessExplicit;    
                            return;
                        }
                        //set Pause the Execution until click Resume button
                        if (Constants.IsPause)
                        {
                            PauseManResetEve.WaitOne();
                        }

                        // downloadLargeFiles updates the counters and lists itself, so nothing
                        // more is added in this branch.
                        downloadLargeFiles(sDownloadLink, p_FileItem, fileText_FilePath);
                    }
                    else
                    {
                        CheckInternetConnection();

                        if (m_bStopExplicitly)
                        {
                            LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                            return;
                        }
                        //set Pause the Execution until click Resume button
                        if (Constants.IsPause)
                        {
                            PauseManResetEve.WaitOne();
                        }

                        if (Constants.IsDemoVersion)
                        {
                            if (DocumentCounter >= 25)
                                return;
                        }

                        // As in the direct branch, the whole export is buffered in memory and
                        // written in one call.
                        download = m_ObjDriveService.HttpClient.GetByteArrayAsync(sDownloadLink);
                        fileContents = download.Result;
                        System.IO.File.WriteAllBytes(fileText_FilePath, fileContents);
                        // In this branch the count and folder tally are updated here, while
                        // m_ArrDocumentEntry is not touched.
                        m_DocumentIDList.Add(p_FileItem.Id);
                        DocumentCounter++;
                        AddDocumentCountInDictionary(fileText_FilePath);
                    }

                    // Reports the current count whichever size branch ran above.
                    DocumentEntryFound(DocumentCounter, DataSourceCommon.DOWNLOAD_TYPE.DOCUMENT);

                }

            }
            catch (Exception eDocException)
            {
                m_SkipDocTable.Rows.Add(new object[] { fileText_FilePath, eDocException.Message });
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "saveDocument", eDocException);
                AddFailedDocCountInDictionary(fileText_FilePath);
            }

        }
        /// <summary>
        /// Adds the path to m_ExportFailedDocs only if it is not already there, so repeated
        /// failures for one destination count once; errors are logged, not thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void AddFailedDocCountInDictionary(string f_File_Desti_Path)
        {
            try
            {
                if(!m_ExportFailedDocs.Contains(f_File_Desti_Path))
                {
                    m_ExportFailedDocs.Add(f_File_Desti_Path);
                }
            }
            catch (Exception ex)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "AddFailedDocCountInDictionary", ex);
            }
        }
        /// <summary>
        /// Counts saved documents per destination folder in m_DictExportedDocs; for example, two
        /// files saved under C:\Backup\Docs leave that key at 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void AddDocumentCountInDictionary(string f_File_Desti_Path)
        {
            try
            {
                // The count is keyed by directory rather than by file, so files renamed with a
                // suffix still count toward the same folder.
                string strFolderPath = Path.GetDirectoryName(f_File_Desti_Path);

                if(m_DictExportedDocs.ContainsKey(strFolderPath))
                {
                    m_DictExportedDocs[strFolderPath]++;
                }
                else
                {
                    m_DictExportedDocs.Add(strFolderPath, 1);
                }
            }
            catch(Exception ex)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", " AddDocumentCountInDictionary ", ex);
            }
        }
        /// <summary>
        /// Fetches the file as consecutive byte ranges of about 20,000,000 bytes and writes each
        /// one to the destination in order. When the loop ends it updates the same counters and
        /// lists as a direct save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void downloadLargeFiles(string downloadlink, Google.Apis.Drive.v2.Data.File p_FileItem, string f_File_Desti_Path)
        {
            try
            {
                long? fileLength = p_FileItem.FileSize;

                long largeFileSize = 0;
                // largeFileSize and largeFilesLimit are the first and last byte of the next range,
                // both inclusive for AddRange, so the first request asks for bytes 0 to
                // 20,000,000.
                long largeFilesLimit = 20000000;
                ArrayList fileImagesChunks = new ArrayList();
                bool isLoopOver = false;
                // The token is read once here, so every chunk request for this file reuses the
                // same access token.
                TokenResponse localTokenResponse = m_UserCredentials.Token;

                CheckInternetConnection();

                if (m_bStopExplicitly)
                {
                    LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                    return;
                }

                //set Pause the Execution until click Resume button
                if (Constants.IsPause)
                {
                    PauseManResetEve.WaitOne();
                }

                if (Constants.IsDemoVersion)
                {
                    if (DocumentCounter >= 25)
                        return;
                }

                // OpenOrCreate does not truncate, so bytes already at this path are overwritten
                // from the start; each chunk is then written at the stream's current position.
                FileStream localFilestream = new FileStream(f_File_Desti_Path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                bool isL = true;
                // iDocExceptionCount counts failed passes for the whole file, not per chunk, and
                // strException keeps the latest message for the skip table.
                int iDocExceptionCount = 0;
                string strException = null;

                while (!isLoopOver)
                { 
                    try
                    {
                        CheckInternetConnection();

                        if (Constants.IsDemoVersion)
                        {
                            if (DocumentCounter >= 25)
                                return;
                        }

                        if (m_bStopExplicitly)
                        {
                            LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                            return;
                        }

                        //set Pause the Execution until click Resume button
                        if (Constants.IsPause)
                        {
                            PauseManResetEve.WaitOne();
                        }

                        // After four failed passes, the next pass records the path and the last
                        // message in m_SkipDocTable and leaves the loop.
                        if (iDocExceptionCount > 3)
                        {
                            m_SkipDocTable.Rows.Add(new object[] { f_File_Desti_Path, strException });
                            break;
                        }

                        // downloadlink is a Google-native file's export link (its DownloadUrl is
                        // null), or the DownloadUrl of any other file.
                        m_Request = (HttpWebRequest)WebRequest.Create(new Uri(downloadlink));
                        // The header is built from the token type and access token, for example
                        // "Bearer" followed by the token.
                        m_Request.Headers.Add("Authorization", localTokenResponse.TokenType + " " + localTokenResponse.AccessToken);
                        // AddRange sets the HTTP Range header; the server answers a range request
                        // with status 206 Partial Content.
                        m_Request.AddRange(largeFileSize, largeFilesLimit);
                        m_Request.KeepAlive = true;
                        // 2,500,000 milliseconds allows about 41.7 minutes for reading or writing
                        // the stream.
                        m_Request.ReadWriteTimeout = 2500000;
                        m_Response = (HttpWebResponse)m_Request.GetResponse();

                        // Only a 206 reply is written and moves the range forward; any other
                        // status writes nothing, so the next pass asks for the same range again.
                        if (m_Response.StatusCode == HttpStatusCode.PartialContent)
                        {
                            CheckInternetConnection();

                            if (m_bStopExplicitly)
                            {
                                LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                                return;
                            }

                            //set Pause the Execution until click Resume button
                            if (Constants.IsPause)
                            {
                                PauseManResetEve.WaitOne();
                            }

                            m_sourceStream = m_Response.GetResponseStream();

                            byte[] fileContents;
                            // Each chunk is buffered whole in memory before being written to the
                            // file, so memory use per pass is about one range.
                            using (MemoryStream ms = new MemoryStream())
                            {
                                fileContents = null;
                                m_sourceStream.CopyTo(ms);
                                fileContents = ms.ToArray();
                                localFilestream.Write(fileContents, 0, fileContents.Length);
                                fileContents = null;
                                ms.Close();
                                ms.Dispose();
                            }

                            // isL is false once the final range has been requested, so the loop
                            // ends right after that range is written.
                            if (!isL)
                            {
                                break;
                            }
                            else
                            {
                                // For a 30,000,000-byte file, the first pass wrote bytes 0 to
                                // 20,000,000. The next range starts at 20,000,001 and would end at
                                // 40,000,001, but 30,000,000 is smaller. So the end becomes the
                                // file length and isL is cleared, and the second pass writes the
                                // rest and stops.
                                largeFileSize = largeFilesLimit + 1;
                                largeFilesLimit = largeFileSize + 20000000;
                                if (fileLength <= largeFilesLimit)
                                {
                                    // fileLength is nullable, so the comparison above is false
                                    // when the size is unknown.
                                    largeFilesLimit = fileLength.Value;
                                    isL = false;
                                }
                            }
                        }
                    }
                    catch (Exception eDocument)
                    {
                        // A failed pass is logged and counted, and the loop retries the same
                        // range.
                        Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "downloadLargeFiles :: While Loop ", eDocument);
                        iDocExceptionCount++;
                        strException = eDocument.Message;
                    }
                    finally
                    {
                        // The cleanup ignores its own errors because the response or stream is
                        // still null when the request failed before they were set.
                        try
                        {
                            m_Request = null;
                            m_Response.Close();
                            m_Response = null;
                            m_sourceStream.Close();
                            m_sourceStream = null;
                        }
                        catch (Exception) { }
                    }

                }//while loop end

                // The file is closed here once the loop ends, either after the last range or at
                // the retry limit.
                localFilestream.Close();
                localFilestream = null;

                m_DocumentIDList.Add(p_FileItem.Id);

                DocumentCounter++;
                DocumentEntryFound(DocumentCounter, DataSourceCommon.DOWNLOAD_TYPE.DOCUMENT);

                AddDocumentCountInDictionary(f_File_Desti_Path);
                // The ID goes into m_ArrDocumentEntry last, after the progress event and the
                // folder tally.
                m_ArrDocumentEntry.Add(p_FileItem.Id);

            }
            catch (Exception eDocumentLarge)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "downloadLargeFiles", eDocumentLarge);
                AddFailedDocCountInDictionary(f_File_Desti_Path);
            }

        }

        /// <summary>
        /// Returns p_FilePath unchanged if no file exists there. Otherwise it tries suffixes until
        /// one is free: "C:\B\a.docx" becomes "C:\B\a_1.docx", or "a_2.docx" if that is taken too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getFileName(string p_FilePath)
        {
            int iIndex = 1;
            string sPath = p_FilePath;
            try
            {
                string sFileName = null;
                string ext = null;
                string sDirName = null;

                sFileName = System.IO.Path.GetFileNameWithoutExtension(p_FilePath);
                ext = System.IO.Path.GetExtension(p_FilePath);
                sDirName = System.IO.Path.GetDirectoryName(p_FilePath);

                if (System.IO.File.Exists(sPath))
                {
                    string sNewPath = p_FilePath;

                    while (System.IO.File.Exists(sNewPath))
                    {
                        // The parts are joined with a literal backslash, and GetExtension keeps
                        // its leading dot, so a name without an extension gets no dot added.
                        sNewPath = sDirName + "\\" + sFileName + "_" + iIndex.ToString() + ext;
                        iIndex++;
                    }
                    sPath = sNewPath;
                }
            }
            catch (Exception)
            {
            }
            // On any exception the original path is returned.
            return sPath;
        }
        #endregion

        #region DocumentSaveEvent CallBack

        /// <summary>
        /// Passes the running count and item type to OnOtherItemFound subscribers; handler errors
        /// are logged and do not stop the save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DocumentEntryFound(int m_objiDocCount, DataSourceCommon.DOWNLOAD_TYPE p_DownloadType)
        {
            try
            {
                // The event is raised only when at least one handler is attached.
                if (OnOtherItemFound != null)
                    OnOtherItemFound(m_objiDocCount, p_DownloadType);
            }
            catch (Exception ex)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "DocumentEntryFound", ex);
            }
        }

        #endregion

        #region Get the Mails and Folder from the Reader
        /// <summary>
        /// Builds reader parameters from the filter and backup options, marks the folder as started
        /// in the local SQLite table, and runs the user's reader on that folder. The reader's last
        /// error code is then passed to ProcessAccErrorCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetFolderItems(string p_strUserName, FolderID p_ObjCurrFolderID, Filter p_ObjFilter)
        {
            ICloudReaderExtended objReaderInstance = null;
            CloudGetParams objReaderGetParams = null;

            ThrottleOptions[] ThrottleArray = null;
            string StrReaderErrorMsg = string.Empty;

            try
            {
                objReaderGetParams = new CloudGetParams();

                // Whether the reader deletes server mails after download comes straight from the
                // filter.
                objReaderGetParams.IsDeleteTheServerMails = p_ObjFilter.f_bIsDeleteAfterDownload;

                //set date filter
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter
                   && p_ObjFilter.f_DtFromDate != DateTime.MinValue && p_ObjFilter.f_DtToDate != DateTime.MinValue)
                {
                    // Dates are applied only when both option flags are set and neither date
                    // equals DateTime.MinValue.
                    objReaderGetParams.FromFilterDate = getDateString(p_ObjFilter.f_DtFromDate);
                    objReaderGetParams.ToFilterDate = getDateString(p_ObjFilter.f_DtToDate);
                }

                //Set Throttle Values
                if (p_ObjFilter.f_DTThrottleVal != null)
                {
                    // The array has one slot per row. A row whose cast fails is logged, and
                    // iRowCount does not move, so the next row takes its slot and the trailing
                    // slots stay null. With zero rows the array is built, but neither the flag nor
                    // the list is set.
                    ThrottleArray = new ThrottleOptions[p_ObjFilter.f_DTThrottleVal.Rows.Count];
                    if (p_ObjFilter.f_DTThrottleVal.Rows.Count > 0)
                    {
                        int iRowCount = 0;
                        foreach (System.Data.DataRow dtRow in p_ObjFilter.f_DTThrottleVal.Rows)
                        {
                            try
                            {
                                ThrottleArray[iRowCount] = new ThrottleOptions();
                                // These are unboxing casts, so the columns must hold exactly
                                // the DateTime and decimal values of ViewDTO's time-slot table.
                                ThrottleArray[iRowCount].StartTime = (DateTime)dtRow["FromTime"];
                                ThrottleArray[iRowCount].EndTime = (DateTime)dtRow["ToTime"];
                                // ThrottleVal is unboxed as decimal and then truncated to whole
                                // kbps, so 12.9 becomes 12.
                                ThrottleArray[iRowCount].Throttlingkbps = (long)(decimal)dtRow["ThrottleVal"];
                                iRowCount++;
                            }
                            catch (System.Exception exInner)
                            {
                                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "GetFolderList", exInner.Message);
                                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "GetFolderList", exInner.StackTrace);
                            }
                        }
                        objReaderGetParams.IsUseTimeSloatThrottleList = true;
                        objReaderGetParams.ThrottleValueList = ThrottleArray;
                    }
                }

                // If no reader is registered for this user, objReaderInstance stays null and the
                // call to it below throws into the outer catch.
                if (m_HTUserNameNReaderObj.ContainsKey(p_strUserName))
                    objReaderInstance = (ICloudReaderExtended)m_HTUserNameNReaderObj[p_strUserName];

                // The parameters are kept on the instance as well as being passed to the reader.
                m_ObjCloudGetParams = objReaderGetParams;

                SqlLiteDataBase sqlLiteInstance = SqlLiteDataBase.GetInstance();
                // Sets Status to 1 on the row matching this folder ID and the current record's
                // timestamp, written to the second. A null ID becomes empty, and any single quote
                // in it is doubled so it stays inside the SQL string literal.
                string status = "update FolderId SET Status=" + 1 + " WHERE DateTime='" + m_ObjViewDTO.m_ObjCurrentRecord.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND FolderId='" + (p_ObjCurrFolderID.m_strFolderID ?? string.Empty).Replace("'", "''") + "'";
                sqlLiteInstance.ExecuteQuery(status, sqlLiteInstance.m_oSQLiteConnection);

                // DOWNLOAD_STARTED is reported only when the connection check passes, but the
                // reader is started either way.
                if (InternetConnectionCheck())
                {
                    OnStatus(Common.Common.DOWNLOAD_STARTED);

                }
                // MD5 calculation is requested only in the demo build.
                if (Constants.IsDemoVersion)
                    objReaderGetParams.IsCalculateMD5 = true;
                else
                    objReaderGetParams.IsCalculateMD5 = false;

                //Start the extraction of mails
                objReaderInstance.GetFolderItems(objReaderGetParams, p_ObjCurrFolderID);

                // The reader's error code and message are read right after it returns, and the
                // code is kept in m_iErrorCode.
                m_iErrorCode = objReaderInstance.GetLastErrorCode(out StrReaderErrorMsg);
                //check for Gmail account valiadtion
                ProcessAccErrorCode(m_iErrorCode, p_strUserName, objReaderGetParams, p_ObjCurrFolderID);
            }
            catch (System.Exception e)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager->", "GetFolderList :: ", e.Message);

            }
        }
        #endregion

        /// <summary>
        /// This function will load the Reader DLL from XML and store it locally 
        /// so that it can be used to load the reader at the the time of thread 
        /// initiate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LoadTheReaderDLLFromXML()
        {
            string strReaderName = String.Empty;
            XmlDocument objXmlDoc = null;
            string xmlPath = string.Empty;
            object[] objReaderParam = null;
            FileProtection objFileProtect = null;

            try
            {
                // The XML file is looked for in an XML folder beside the running assembly; if it
                // is missing, nothing is loaded and false is returned.
                xmlPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\SYSReaderDLLPaths.xml";
                if (!System.IO.File.Exists(xmlPath))
                {
                    Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "LoadTheReaderDLLFromXML", "--->File Not Present");
                    return false;
                }

                objFileProtect = new FileProtection();
                // The file on disk is encrypted; DecryptXMLFile returns the XML text that is
                // parsed next.
                string strXMLString = objFileProtect.DecryptXMLFile(xmlPath);
                //Load XML file
                objXmlDoc = new XmlDocument();
                objXmlDoc.LoadXml(strXMLString);

                //Get all readen nodes from the file
                XmlNodeList readerNodes = objXmlDoc.SelectNodes("//Reader");

                //loop through the collection
                foreach (XmlNode node in readerNodes)
                {
                    //Get the reader name from the "Name" attribute in the node
                    strReaderName = node.Attributes["Name"].Value;
                    // Each Reader node needs the Name, Dll and ClassName attributes. A missing one
                    // throws, and the catch returns false, while entries from earlier nodes stay
                    // in m_objReaderDLLList.
                    string strDLLPath = node.Attributes["Dll"].Value;
                    string strClassName = node.Attributes["ClassName"].Value;

                    //Set the parameter collection and set the object collection
                    objReaderParam = new object[2];
                    objReaderParam[0] = strDLLPath;
                    objReaderParam[1] = strClassName;

                    // For a repeated Name the first entry is kept; the stored value is an object
                    // array holding the DLL path, then the class name.
                    if (!m_objReaderDLLList.Contains(strReaderName))
                    {
                        m_objReaderDLLList.Add(strReaderName, objReaderParam);
                    }
                }
            }
            catch (Exception oException)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "LoadTheReaderDLLFromXML", oException.Message);
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "LoadTheReaderDLLFromXML", oException.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// this method is used to stop the reader 
        /// </summary>
        /// <returns>string path of the serialisation file</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string getSerializePath(string p_strUserName)
        {
            // Stays empty unless email backup is selected; in that case the reader is stopped and
            // serialized first, and m_StrSerializePath is returned.
            string strSerialPath = String.Empty;
            try
            {
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect)
                {
                    StopReader(p_strUserName);
                    serilizeReader(p_strUserName);
                    strSerialPath = m_StrSerializePath;
                }
                // For each selected item type that made progress, the last ID recorded in this run
                // is saved as the resume point, unless that type is already marked "Complete". For
                // example, after documents A, B and C were saved, LastDocumentID becomes C.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect && m_ArrCalenderEntry.Count > 0 &&
                    !m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID.Equals("Complete"))
                    m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID = (string)m_ArrCalenderEntry[m_ArrCalenderEntry.Count - 1];

                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect && m_ArrContactEntry.Count > 0 &&
                    !m_ObjViewDTO.m_ObjCurrentRecord.LastContactID.Equals("Complete"))
                    m_ObjViewDTO.m_ObjCurrentRecord.LastContactID = (string)m_ArrContactEntry[m_ArrContactEntry.Count - 1];

                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect && m_ArrDocumentEntry.Count > 0 &&
                    !m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID.Equals("Complete"))
                    m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID = (string)m_ArrDocumentEntry[m_ArrDocumentEntry.Count - 1];

                // On logout, the request, response and stream that downloadLargeFiles fills are
                // aborted and closed, which ends its current chunk request.
                if (Constants.IsLogOut)
                {
                    if (m_Request != null)
                    {
                        m_Request.Abort();
                        m_Request = null;
                    }
                    if (m_Response != null)
                    {
                        m_Response.Close();
                        m_Response = null;
                    }
                    if (m_sourceStream != null)
                    {
                        m_sourceStream.Close();
                        m_sourceStream = null;
                    }
                }

            }
            catch (Exception exp)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "getSerializePath", exp);
            }
            return strSerialPath;
        }

        /// <summary>
        /// This is a common function which will be called after after migration of mailbox.
        /// It will call serialize function from Reader to serialize the accounts which are migrated.
        /// It will also stop the reader object.
        /// </summary>
        /// <param name="p_strUserName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void serilizeReader(object p_strUserName)
        {
            try
            {
                ICloudReaderExtended objReaderInstance = GetReaderObject((string)p_strUserName);
                if (objReaderInstance != null)
                {
                    // The reader state is written to m_StrSerializePath before its handlers are
                    // detached and it is removed from m_HTUserNameNReaderObj, so the table no
                    // longer holds this user's reader afterwards.
                    objReaderInstance.Serialize(m_StrSerializePath);

                    //unsubscribe the events
                    objReaderInstance.eGetFolder -= new FolderFound(f_Reader2Obj_eGetFolder);
                    objReaderInstance.eGetMail -= new MailFound(f_Reader2Obj_eGetMail);

                    objReaderInstance.eGetMail -= new MailFound(f_Reader2Obj_eGetMail);
                    objReaderInstance.eFolderItemsCompletion -= new FolderItemsCompletion(f_Reader2Obj_eFolderItemsCompletion);

                    //remove the from the collection
                    objReaderInstance = null;

                    // The key is the object passed in; Hashtable matches keys by Equals, so a
                    // string user name finds its entry.
                    if (m_HTUserNameNReaderObj.ContainsKey(p_strUserName))
                        m_HTUserNameNReaderObj.Remove(p_strUserName);

                }
            }
            catch (Exception ex)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "StopReader", ex);
            }
        }

        /// <summary>
        /// It is used to stop the Reader object explicitely
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopReader(object p_strUserName)
        {
            try
            {
                ICloudReaderExtended objReaderInstance = GetReaderObject((string)p_strUserName);
                if (objReaderInstance != null)
                {
                    // The flag is set before LOGOUT so that the download loops in this class,
                    // which test it at each step, return with StopProcessExplicit; it is set only
                    // when a reader exists for the user.
                    m_bStopExplicitly = true;
                    objReaderInstance.LOGOUT();
                }
            }
            catch (Exception ex)
            {
                Common.MessageConst.m_ExceptionLogger.LogError("ReadingManager", "StopReader", ex);
            }
        }
    }
}
