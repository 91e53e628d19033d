/*
 * Downloads a user's files from the Google Documents List feed into a local folder tree that
 * mirrors the folders they are filed in. DownloadDocs signs in both a documents service and a
 * spreadsheets service, fetches the full listing page by page, and passes each page to
 * ProcessTheFeedForFindingDocuments. For each entry, that method picks an export format, rebuilds
 * the entry's folder paths through FindParentFolders, and writes one file per folder path, or one
 * per revision and folder path when revisions are kept. GetFilePath finds a free file name,
 * writeToFile appends failures to a CSV, and OnDocEvent reports the running file count and a speed
 * after each file. Only DownloadDocs sets the services, so it must run before anything else here
 * queries the feed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Google.GData.Documents;
using Google.GData.Client;
using System.Configuration;
using System.Windows.Forms;
using System.Diagnostics;
using Google.GData.Spreadsheets;
using log4net;
namespace GoogleMailDownloaderDataSource.Classes
{
    /// <summary>
    /// Holds one account's credentials, its target folder and its revision choice. One instance
    /// keeps a single running file count across every page it processes.
    /// </summary>
    class Documents
    {

        /// <summary>
        /// Name of the subfolder created under the chosen destination; every downloaded file is
        /// placed somewhere below it.
        /// </summary>
        const string CLASS_NAME = "Documents";
        #region Variables used

        /// <summary>
        /// Credentials shared by both services. The domain is only appended to user names that are
        /// not already full addresses.
        /// </summary>
        string m_strUsername = null;
        string m_strPassword = null;
        string m_strDomain = null;
        /// <summary>
        /// Filled from Path.GetInvalidFileNameChars. Each of these characters is replaced by '_' in
        /// folder names and file names before any path is built.
        /// </summary>
        char[] m_objInvalidCharArray;
        /// <summary>
        /// Null until DownloadDocs creates it. FindParentFolders and every download query depend on
        /// it.
        /// </summary>
        private DocumentsService m_objDocService;
        /// <summary>
        /// Rebuilt for each non-folder entry. Each item is one folder path ending in a backslash,
        /// or the sentinel "DummyParent" when the entry has no folders.
        /// </summary>
        ArrayList m_objParentFolders;
        /// <summary>
        /// The destination with the "Documents" subfolder already appended by the constructors.
        /// </summary>
        string m_strDownloadFolder;
        /// <summary>
        /// When true, every revision of an entry is downloaded under a date-stamped name instead of
        /// only the current content.
        /// </summary>
        bool m_bMaintainRevisions = false;
        /// <summary>
        /// Files written so far across all pages. It drives the evaluation cap of 25 and the count
        /// passed to OnDocEvent.
        /// </summary>
        int m_objiDocCount = 0;
        /// <summary>
        /// Used only as a fallback channel when the documents service fails to return a download
        /// stream.
        /// </summary>
        SpreadsheetsService m_objSpredSheetService = null;
        #endregion

        /// <summary>
        /// iCount is the running file count. rate is the last finite speed figure, or a fixed 10
        /// when an error is being reported.
        /// </summary>
        public delegate void OnDocEventCreated(int iCount, double rate);
        public event OnDocEventCreated OnDocEvent;
        #region Documents Constructor
        /// <summary>
        /// Builds an instance for a user name that may need the given domain appended. It creates
        /// the download folder at once, so that later path building can assume it exists.
        /// </summary>
        internal Documents(string strUsername, string strPassword, string strDomain, string sDownloadFolder, bool bMaintainRevisions)
        {
            try
            {
                m_strUsername = strUsername;
                m_strPassword = strPassword;
                m_strDomain = strDomain;
                m_objInvalidCharArray = Path.GetInvalidFileNameChars();
                m_strDownloadFolder = sDownloadFolder;
                m_bMaintainRevisions = bMaintainRevisions;

                #region Function Code
                // Path.Combine adds the subfolder, so a destination of C:\Out gives
                // C:\Out\Documents as the root for all files.
                m_strDownloadFolder = Path.Combine(sDownloadFolder, CLASS_NAME);
                if (!Directory.Exists(m_strDownloadFolder))
                    Directory.CreateDirectory(m_strDownloadFolder);
                #endregion
            }
            catch (Exception oEx)
            {
                // Failures are only logged, and the object is still returned, possibly without its
                // download folder.
                MessageClass.m_objLogFile.Error("Documents Class -> FindParentFolders() :: " + oEx.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + oEx.StackTrace);
            }
        }
        #endregion
        #region Documents Constructor
        /// <summary>
        /// Builds an instance from a credentials object. The domain is left empty, so user names
        /// are expected to be full addresses.
        /// </summary>
        internal Documents(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials, bool p_flagRivisionMaintain)
        {
            try
            {
                m_strUsername = p_objSourceCredentials.STR_USER_NAME;
                m_strPassword = p_objSourceCredentials.STR_USER_PASSWORD;
                m_strDomain = "";
                m_objInvalidCharArray = Path.GetInvalidFileNameChars();
                m_strDownloadFolder = p_objSourceCredentials.STR_DESTPATH;
                m_bMaintainRevisions = p_flagRivisionMaintain;

                #region Function Code
                m_strDownloadFolder = Path.Combine(m_strDownloadFolder, CLASS_NAME);
                if (!Directory.Exists(m_strDownloadFolder))
                    Directory.CreateDirectory(m_strDownloadFolder);
                #endregion
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("Documents Class -> FindParentFolders() :: " + oEx.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + oEx.StackTrace);
            }
        }
        #endregion
        #region FindParentFolders
        /// <summary>
        /// Collects every folder route from the entry up to a root folder into m_objParentFolders,
        /// walking parent links through the documents service. For example, a file in folder B,
        /// which sits inside folder A, first builds "B\" and then recurses on B's own entry. B's
        /// parent A has no parents, so "A\B\" is stored. The list must be created before the call,
        /// and m_objDocService must already be set.
        /// </summary>
        internal void FindParentFolders(DocumentEntry oEntry, string sParentFolderPath)
        {
            try
            {
                // Captured once so that each parent of this entry starts from the same child path,
                // rather than from the path built for the previous parent.
                string CurrentParentName = sParentFolderPath;
                for (int i = 0; i < oEntry.ParentFolders.Count; i++)
                {
                    string sFolderName = oEntry.ParentFolders[i].Title;
                    #region Replace Invalid Characters
                    foreach (char oInvalidChar in m_objInvalidCharArray)
                        sFolderName = sFolderName.Replace(oInvalidChar, '_');
                    #endregion
                    // Prepends the folder, so the path grows from the leaf toward the root and
                    // always ends in a backslash.
                    sParentFolderPath = sFolderName + "\\" + CurrentParentName;
                    // Queries the parent folder's own entry through its link, to learn that
                    // folder's parents in turn.
                    DocumentsListQuery oQuery = new DocumentsListQuery(oEntry.ParentFolders[i].HRef.Content);
                    DocumentsFeed oFeed = m_objDocService.Query(oQuery);
                    // Takes the first entry of the returned feed as the folder itself. If the feed
                    // is empty, this throws; the catch logs it, and any paths already stored stay
                    // in the list.
                    DocumentEntry oEntryNew = (DocumentEntry)oFeed.Entries[0];
                    // A folder that still has parents continues the walk; a folder without parents
                    // ends it.
                    if (oEntryNew.ParentFolders.Count > 0)
                    {
                        FindParentFolders(oEntryNew, sParentFolderPath);
                    }
                    else
                    {
                        // Only complete chains are stored, one string per route to a root, so an
                        // entry filed in two folders yields two paths.
                        m_objParentFolders.Add(sParentFolderPath);
                    }
                }
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("Documents Class -> FindParentFolders() :: " + oEx.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + oEx.StackTrace);
            }
        }
        #endregion
        #region Write To Error Log
        /// <summary>
        /// Appends one failure line to DocumentsError.csv in MessageClass.sDestination. The writer
        /// is opened and closed on every call, so lines are on disk before the method returns.
        /// </summary>
        internal void writeToFile(string UserName, string DocumentName, string reason)
        {
            try
            {
                TextWriter writer = null;
                string filename = null;
                filename = MessageClass.sDestination;
                filename = filename + "\\DocumentsError.csv";
                // The header row is written only when the file is new; later calls open the file
                // in append mode.
                if (!File.Exists(filename))
                {
                    writer = new StreamWriter(filename);
                    writer.WriteLine("UserName,Document Name,Reason");

                }
                else
                    writer = new StreamWriter(filename, true);
                // Fields are joined with plain commas in the same order as the header.
                writer.WriteLine(UserName + "," + DocumentName + "," + reason);
                writer.Flush();
                writer.Close();
                writer = null;
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("Function:Documents class -> writeToFile");
                MessageClass.m_objLogFile.Error("Message : " + oEx.Message);
                MessageClass.m_objLogFile.Error("StackTrace : " + oEx.StackTrace);
            }
        }
        #endregion
        #region DownloadDocs
        /// <summary>
        /// Signs in both services, lists every entry with folders included, and feeds each page to
        /// ProcessTheFeedForFindingDocuments. Query failures and other errors are recorded in the
        /// CSV and the log instead of being thrown to the caller.
        /// </summary>
        internal void DownloadDocs()
        {
            try
            {
                #region Function Code
                try
                {
                    MessageClass.m_objAppLogFile.Error("DocumentLog:-  Documents-->DownloadDocs()  Method Started");
                    #region Create service access object

                    // Both services receive the same application name and the same credentials, so
                    // either one can serve a download URL.
                    m_objDocService = new DocumentsService("exampleCo-exampleApp-1");
                    if (m_objDocService == null)
                    {
                        writeToFile(m_strUsername, "", "DocumentsService object could not be retrieved");
                    }
                    // A user name ending in ".com" or holding "@" is taken as a full address.
                    // Otherwise the domain is appended. The second constructor sets an empty
                    // domain, which gives "name@".
                    if (m_strUsername.EndsWith(".com") || m_strUsername.Contains("@"))
                    {
                        m_objDocService.setUserCredentials(m_strUsername, m_strPassword);
                    }
                    else
                    {
                        m_objDocService.setUserCredentials(m_strUsername + "@" + m_strDomain, m_strPassword);
                    }
                    #endregion
                    #region Create service access object For Spread Sheet
                    // The spreadsheets service is signed in here, so that
                    // ProcessTheFeedForFindingDocuments can fall back to it for downloads.
                    m_objSpredSheetService = new SpreadsheetsService("exampleCo-exampleApp-1");
                    if (m_objSpredSheetService == null)
                    {
                        writeToFile(m_strUsername, "", "SpreadsheetsService object could not be retrieved");
                    }
                    if (m_strUsername.EndsWith(".com") || m_strUsername.Contains("@"))
                    {
                        m_objSpredSheetService.setUserCredentials(m_strUsername, m_strPassword);
                    }
                    else
                    {
                        m_objSpredSheetService.setUserCredentials(m_strUsername + "@" + m_strDomain, m_strPassword);
                    }
                    #endregion
                    DocumentsFeed feed = null;
                    try
                    {
                        // Tries the listing query up to five times in a row without waiting
                        // between tries.
                        for (int i_iFalg = 0; i_iFalg < 5; i_iFalg++)
                        {

                            try
                            {
                                DocumentsListQuery oQuery = new DocumentsListQuery();
                                // ShowFolders makes folder entries appear in the listing too;
                                // ProcessTheFeedForFindingDocuments later prints their titles
                                // instead of downloading them.
                                oQuery.ShowFolders = true;
                                Uri oQueryUri = new Uri("https://docs.google.com/feeds/default/private/full");
                                oQuery.Uri = oQueryUri;
                                feed = m_objDocService.Query(oQuery);

                                // A successful query leaves the loop with feed set; a failed one
                                // leaves feed null and moves on to the next try.
                                break;
                            }
                            catch (Exception query_Ex)
                            {
                                MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs()  Query for loop:: " + query_Ex.Message);
                                MessageClass.m_objLogFile.Error("Stack Strace :: " + query_Ex.StackTrace);
                                try
                                {
                                    // Only the fifth failure writes a CSV line; the earlier four
                                    // are only logged.
                                    if (i_iFalg == 4)
                                    {

                                        writeToFile(m_strUsername, "", "Google error Querying documents");
                                    }
                                }
                                catch (Exception writetofile_ex)
                                {
                                    MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() writetofile " + writetofile_ex.Message);
                                    MessageClass.m_objLogFile.Error("Stack Strace :: " + writetofile_ex.StackTrace);
                                }


                            }
                        }
                    }
                    catch (Exception Query_ex)
                    {
                        try
                        {

                            writeToFile(m_strUsername, "", "Google error Querying documents");
                            MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs()  Query:: " + Query_ex.Message);
                            MessageClass.m_objLogFile.Error("Stack Strace :: " + Query_ex.StackTrace);
                        }
                        catch (Exception writefilecatch_ex)
                        {
                            MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() Query catch:: " + writefilecatch_ex.Message);
                            MessageClass.m_objLogFile.Error("Stack Strace :: " + writefilecatch_ex.StackTrace);
                        }
                    }

                    // Null here means all five tries failed, so nothing is processed and the CSV
                    // records it.
                    if (feed == null)
                    {
                        writeToFile(m_strUsername, "", "Documents Feed object could not be retrieved");
                    }
                    else
                    {
                        MessageClass.m_objAppLogFile.Error("DocumentLog:-  Documents-->DownloadDocs()  Total Document=" + feed.Entries.Count);
                        // The first pass always runs because more starts true; later passes run
                        // only while a next page exists. With pages P1, P2 and P3, pass one
                        // processes P1 and fetches P2, which still links onward. Pass two
                        // processes P2 and fetches P3, which has no link, so P3 is processed
                        // inside the pass and the loop ends.
                        for (bool more = true; feed.NextChunk != null || more; more = false)
                        {
                            // If we are are in evalution version it will download only 25
                            if (PrinoVex.Gadgets.Util.IsFullVersion() == false)
                            {
                                // The count is of files written, not entries, and it is checked
                                // here only before each page.
                                if (m_objiDocCount >= 25)
                                    break;
                            }
                            // Processes the page currently held in feed, before the next page
                            // replaces it.
                            ProcessTheFeedForFindingDocuments(feed);
                            if (feed.NextChunk != null)
                            {
                                DocumentsListQuery query = new DocumentsListQuery();
                                // The next page is queried through the link the current page
                                // supplies, both as its URI and as its base address.
                                query.Uri = new System.Uri(feed.NextChunk);
                                query.BaseAddress = feed.NextChunk;
                                feed = m_objDocService.Query(query);
                                // The last page is processed right away, because once NextChunk is
                                // null and more is false, the loop condition fails before the top
                                // of the next pass.
                                if (feed.NextChunk == null)
                                {
                                    ProcessTheFeedForFindingDocuments(feed);
                                }
                            }
                        }
                        MessageClass.m_objAppLogFile.Error("DocumentLog:-  Documents-->DownloadDocs()  All document Downloaded.");
                    }
                }
                catch (Exception exp)
                {

                    // Any error outside the listing retries ends the whole run; it is logged,
                    // written to the CSV with an empty document name, and reported through
                    // OnDocEvent.
                    MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() :: " + exp.Message);
                    MessageClass.m_objLogFile.Error("Stack Strace :: " + exp.StackTrace);
                    try
                    {
                        string strDocName = "";
                        writeToFile(m_strUsername, strDocName, exp.Message);
                        // The event is raised only when a handler is attached, and it passes the
                        // current count with a rate of 10.
                        if (OnDocEvent != null)
                            OnDocEvent(m_objiDocCount, 10);
                    }

                    catch (Exception exp1)
                    {
                        MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() final catch:: " + exp1.Message);
                        MessageClass.m_objLogFile.Error("Stack Strace :: " + exp1.StackTrace);
                    }
                }
                #endregion
            }
            finally
            {
            }
        }
        #endregion
        #region ProcessTheFeedForFindingDocuments
        /// <summary>
        /// Downloads every non-folder entry of one page, stopping early once the evaluation cap is
        /// reached. An exception in one entry is written to the CSV with that entry's title, and
        /// processing continues with the next entry.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1806", Justification = "The try - finally mechanism will ensure the object are disposed")]
        public void ProcessTheFeedForFindingDocuments(DocumentsFeed objFeed)
        {
            // Set per entry: it is the exportFormat value sent to the server and also the
            // extension of the first file written.
            string dnldFileType;
            // Keeps the last finite speed across entries of this page and is reset to zero on each
            // call.
            double elaspedSpeed = 0;
            foreach (DocumentEntry entry in objFeed.Entries)
            {
                try
                {
                    #region Condition
                    // Checked before each entry, so an entry with several folder paths or
                    // revisions can still push the count past 25.
                    if (PrinoVex.Gadgets.Util.IsFullVersion() == false)
                    {
                        if (m_objiDocCount >= 25)
                            break;
                    }
                    #endregion
                    // Folder entries are only printed to the console; their paths come from
                    // FindParentFolders on the files inside them.
                    if (!entry.IsFolder)
                    {
                        // A fresh list is needed because FindParentFolders only appends to it.
                        m_objParentFolders = new ArrayList();
                        FindParentFolders(entry, "");
                        // Used when no kind check below matches, unless the title's extension
                        // later selects another setting.
                        dnldFileType = ConfigurationSettings.AppSettings["DefaultExportFormat"];
                        bool bContinue = false;
                        // Kinds are tested in a fixed order, and the first match sets the format
                        // from its configuration key.
                        if (entry.IsSpreadsheet == true)
                        {
                            dnldFileType = ConfigurationSettings.AppSettings["SpreadsheetFormat"];
                            bContinue = true;
                        }
                        else if (entry.IsPresentation == true)
                        {
                            dnldFileType = ConfigurationSettings.AppSettings["PresentationFormat"];
                            bContinue = true;
                        }
                        else if (entry.IsPDF == true)
                        {
                            dnldFileType = ConfigurationSettings.AppSettings["PDFFormat"];
                            bContinue = true;
                        }
                        else if (entry.IsDrawing == true)
                        {
                            dnldFileType = ConfigurationSettings.AppSettings["DrawingFormat"];
                            bContinue = true;
                        }
                        else if (entry.IsDocument == true)
                        {
                            dnldFileType = ConfigurationSettings.AppSettings["DocumentFormat"];
                            // A document whose title has an extension can override the configured
                            // format. Later tests win, so "plan.docx" yields "doc" and "list.xlsx"
                            // yields "xls"; an extension containing none of the three strings
                            // keeps the setting.
                            if (entry.Title.Text.Contains("."))
                            {
                                string strTmpExt = entry.Title.Text.Substring(entry.Title.Text.LastIndexOf(".") + 1);
                                if (strTmpExt.Contains("doc"))
                                    dnldFileType = "doc";
                                if (strTmpExt.Contains("txt"))
                                    dnldFileType = "txt";
                                if (strTmpExt.Contains("xls"))
                                    dnldFileType = "xls";
                            }
                            bContinue = true;
                        }
                        else if (entry.IsForm == true)
                        {

                            // Forms are exported with the spreadsheet setting.
                            dnldFileType = ConfigurationSettings.AppSettings["SpreadsheetFormat"];
                            bContinue = true;
                        }
                        string strExt = "";
                        // Only entries of no known kind keep the title's extension. After
                        // download, the file is renamed to that extension.
                        if (bContinue == false)
                        {
                            strExt = Path.GetExtension(entry.Title.Text);
                            if (strExt == string.Empty)
                            {
                                strExt = "";
                            }
                            else
                            {
                                strExt = strExt.ToLower();
                                // Image titles get the drawing format. For example, "photo.JPG"
                                // becomes ".jpg" and is later saved as photo.jpg.
                                if (strExt == ".jpg" || strExt == ".png" || strExt == ".bmp" || strExt == ".jpeg" || strExt == ".gif" || strExt == ".tif" || strExt == ".tiff")
                                {
                                    dnldFileType = ConfigurationSettings.AppSettings["DrawingFormat"];
                                }
                                if (strExt == ".ppt" || strExt == ".pps")
                                {
                                    dnldFileType = ConfigurationSettings.AppSettings["PresentationFormat"];
                                }

                            }
                        }
                        // Without revisions, the entry's current content is written once for each
                        // folder path.
                        if (m_bMaintainRevisions == false)
                        {
                            // The sentinel cannot collide with a real path, because real paths
                            // always end in a backslash.
                            if (m_objParentFolders.Count == 0)
                                m_objParentFolders.Add("DummyParent");
                            foreach (object oFolderPath in m_objParentFolders)
                            {


                                // The download URL is the entry's content source with the chosen
                                // exportFormat appended.
                                string sFolderPath = (string)oFolderPath;
                                #region File is not revisioned
                                // Get the URL to download the file from
                                string url = entry.Content.Src.Content + "&exportFormat=" + dnldFileType;

                                // Tell the service object to download this URL
                                var uri = new Uri(url);
                                Stream stream = null;
                                Stopwatch stopWatch = new Stopwatch();
                                stopWatch.Start();
                                // One immediate try, then up to three more, each after a 500 ms
                                // pause; any success leaves the retry loop.
                                try
                                {
                                    stream = null;
                                    stream = m_objDocService.Query(uri);
                                }
                                catch
                                {
                                    for (int j = 0; j < 3; j++)
                                    {
                                        try
                                        {
                                            System.Threading.Thread.Sleep(500);
                                            stream = null;
                                            stream = m_objDocService.Query(uri);
                                            break;


                                        }
                                        catch (Exception exxx)
                                        {
                                            if (stream == null)
                                                continue;

                                        }
                                    }


                                    // Only after all four documents-service tries fail is the same
                                    // URL tried on the spreadsheets service.
                                    if (stream == null)
                                    {
                                        try
                                        {
                                            stream = m_objSpredSheetService.Query(uri);
                                        }
                                        catch (Exception exxx)
                                        {
                                        }
                                    }

                                }
                                // With no stream from either service, the failure goes to the CSV
                                // and only this folder path is skipped; the loop moves to the next
                                // one.
                                if (stream == null)
                                {
                                    writeToFile(m_strUsername, entry.Title.Text, "Rivision Feed Comes Null");
                                    continue;
                                }
                                // Get the filename and remove any invalid characters in it
                                string filename1 = entry.Title.Text;
                                // The title's own extension is dropped here, so the export format
                                // can supply it; "Budget.xlsx" becomes "Budget".
                                if (entry.Title.Text.Contains("."))
                                {
                                    filename1 = Path.GetFileNameWithoutExtension(entry.Title.Text);
                                }

                                // Caps the bare name at 240 characters before any folder is
                                // prefixed.
                                if (filename1.Length > 240)
                                {
                                    filename1 = filename1.Substring(0, 240);
                                }
                                foreach (char oInvalidChar in m_objInvalidCharArray)
                                    filename1 = filename1.Replace(oInvalidChar, '_');

                                string sPath;
                                // An entry with no folders goes directly into the download folder.
                                if (sFolderPath == "DummyParent" && m_objParentFolders.Count == 1)
                                {
                                    sPath = m_strDownloadFolder + "\\" + filename1 + "." + dnldFileType;
                                    // A full path over 240 characters moves the file into the flat
                                    // LongFolderPath subfolder, and the name is shortened if the
                                    // path is still too long there.
                                    if (sPath.Length > 240)
                                    {
                                        if (!Directory.Exists(m_strDownloadFolder + "\\LongFolderPath"))
                                        {
                                            Directory.CreateDirectory(m_strDownloadFolder + "\\LongFolderPath");
                                        }
                                        sPath = m_strDownloadFolder + "\\LongFolderPath\\" + filename1 + "." + dnldFileType;
                                        if (sPath.ToString().Length > 240 && filename1.Length > 50)
                                        {
                                            // Keeps the first 50 characters and marks the name.
                                            // For example, a 200-character title becomes its first
                                            // 50 characters followed by "_LongFileName". A name of
                                            // 50 characters or fewer is kept as it is.
                                            filename1 = filename1.Substring(0, 50) + "_LongFileName";
                                            sPath = m_strDownloadFolder + "\\LongFolderPath\\" + filename1 + "." + dnldFileType;
                                        }
                                        // Rebuilds the same path as either branch above, with
                                        // filename1 in its current form.
                                        sPath = m_strDownloadFolder + "\\LongFolderPath\\" + filename1 + "." + dnldFileType;
                                    }
                                }
                                else
                                {
                                    // A folder path over 240 characters is not recreated; the file
                                    // goes flat into LongFolderPath instead.
                                    if (sFolderPath.Length > 240)
                                    {
                                        if (!Directory.Exists(m_strDownloadFolder + "\\LongFolderPath"))
                                        {
                                            Directory.CreateDirectory(m_strDownloadFolder + "\\LongFolderPath");
                                        }
                                        sPath = m_strDownloadFolder + "\\LongFolderPath\\" + filename1 + "." + dnldFileType;
                                        if (sPath.Length > 240 && filename1.Length > 50)
                                        {
                                            filename1 = filename1.Substring(0, 50) + "_LongFileName";
                                            sPath = m_strDownloadFolder + "\\LongFolderPath\\" + filename1 + "." + dnldFileType;
                                        }
                                    }
                                    else
                                    {
                                        // The folder chain is created on demand. Because
                                        // sFolderPath ends in a backslash, the name is appended
                                        // without another separator.
                                        if (!Directory.Exists(m_strDownloadFolder + "\\" + sFolderPath))
                                        {
                                            Directory.CreateDirectory(m_strDownloadFolder + "\\" + sFolderPath);
                                        }
                                        sPath = m_strDownloadFolder + "\\" + sFolderPath + filename1 + "." + dnldFileType;
                                        if (sPath.Length > 240 && filename1.Length > 50)
                                        {
                                            filename1 = filename1.Substring(0, 50) + "_LongFileName";
                                            sPath = m_strDownloadFolder + "\\" + sFolderPath + filename1 + "." + dnldFileType;
                                        }
                                    }
                                }
                                // Download the output to the file.
                                sPath = GetFilePath(sPath, dnldFileType);
                                // GetFilePath has just chosen a name that does not exist yet, so
                                // FileMode.Create does not replace an earlier file of the same
                                // title.
                                FileStream reader = new FileStream(sPath, FileMode.Create, FileAccess.Write);
                                // Copies the response in 8 KB blocks until Read returns 0.
                                int chunk = 8 * 1024;
                                byte[] buffer = new byte[chunk];
                                int bytesRead = 0;
                                if (stream != null)
                                    bytesRead = stream.Read(buffer, 0, chunk);
                                try
                                {
                                    while (bytesRead > 0)
                                    {
                                        reader.Write(buffer, 0, bytesRead);
                                        bytesRead = stream.Read(buffer, 0, chunk);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    // A failed read keeps no partial file and is not counted; the
                                    // entry-level catch writes it to the CSV.
                                    stream.Close();
                                    reader.Close();
                                    File.Delete(sPath);
                                    throw;
                                }
                                stream.Close();
                                reader.Close();

                                // strExt is non-empty only for entries of no known kind; their
                                // file takes back the title's extension.
                                if (strExt != "")
                                {
                                    // The renamed file gets a free name too, e.g. "notes(1).txt"
                                    // beside an earlier "notes.txt" of the same title.
                                    string strFinalPath = GetFilePath(Path.ChangeExtension(sPath, strExt), strExt.TrimStart('.'));
                                    File.Move(sPath, strFinalPath);
                                    // The file's creation time is set to the entry's last update
                                    // time instead of the download time.
                                    File.SetCreationTime(strFinalPath, entry.Updated);
                                }
                                else
                                {
                                    File.SetCreationTime(sPath, entry.Updated);
                                }
                                stopWatch.Stop();

                                try
                                {
                                    // Divides the entry's quota figure over 1000 by the elapsed
                                    // whole seconds, which come from integer division. With a
                                    // quota of 5000 and 2500 ms, 5 / 2 gives 2.5. Under one
                                    // second, the divisor is 0, the result is infinite or NaN, and
                                    // the previous speed is kept.
                                    double tmpSpeed = ((((Google.GData.Extensions.SimpleElement)(entry.QuotaUsed)).FloatValue) / 1000d) / (stopWatch.ElapsedMilliseconds / 1000);
                                    if (!double.IsNaN(tmpSpeed))
                                    {
                                        if (!(double.IsInfinity(tmpSpeed)))
                                            elaspedSpeed = tmpSpeed;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                                // Counted once per file written, so each folder copy and each
                                // revision adds one.
                                m_objiDocCount = m_objiDocCount + 1;

                                // Reports progress after each saved file, when a handler is
                                // attached.
                                if (OnDocEvent != null)
                                    OnDocEvent(m_objiDocCount, elaspedSpeed);
                                #endregion
                            }
                        }
                        else
                        {
                            // With revisions kept, every revision is written to every folder path,
                            // each file under a date-stamped name.
                            if (m_objParentFolders.Count == 0)
                                m_objParentFolders.Add("DummyParent");

                            // We Have to maintain the revised files
                            DocumentsListQuery oRevQuery = null;
                            try
                            {
                                // The revision feed for this entry is queried through the service;
                                // if that feed is null, the CSV records it.
                                oRevQuery = new DocumentsListQuery(entry.RevisionDocument);
                            }
                            catch (Exception exx)
                            {
                            }
                            DocumentsFeed oRevisionFeed = m_objDocService.Query(oRevQuery);
                            if (oRevisionFeed != null)
                            {
                                // Nested loops: for an entry with 3 revisions in 2 folders, this
                                // writes 6 files.
                                foreach (DocumentEntry oRevEntry in oRevisionFeed.Entries)
                                {
                                    foreach (object oFolderPath in m_objParentFolders)
                                    {
                                        string sFolderPath = (string)oFolderPath;
                                        #region File with revisions
                                        // Get the URL to download the file from
                                        string url = oRevEntry.Content.Src.Content + "&exportFormat=" + dnldFileType;
                                        // Tell the service object to download this URL
                                        var uri = new Uri(url);
                                        Stream stream = null;
                                        Stopwatch stopWatch = new Stopwatch();
                                        stopWatch.Start();
                                        // One try on the documents service, then one on the
                                        // spreadsheets service, with no pause and no further
                                        // retries.
                                        try
                                        {
                                            stream = m_objDocService.Query(uri);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                stream = m_objSpredSheetService.Query(uri);
                                            }
                                            catch (Exception exxx)
                                            {
                                            }
                                        }
                                        // Get the filename and remove any invalid characters in it
                                        string filename1 = entry.Title.Text;
                                        if (entry.Title.Text.Contains("."))
                                        {
                                            filename1 = Path.GetFileNameWithoutExtension(entry.Title.Text);
                                        }
                                        // Appends the revision's update time without zero padding.
                                        // A revision updated on day 5 of month 3 at 14:07 adds
                                        // "_5-3-<year> T 14-7" to the name.
                                        filename1 = filename1 + "_" + oRevEntry.Updated.Day.ToString() + "-" + oRevEntry.Updated.Month.ToString() + "-" + oRevEntry.Updated.Year.ToString() + " T " + oRevEntry.Updated.Hour.ToString() + "-" + oRevEntry.Updated.Minute.ToString();
                                        foreach (char oInvalidChar in m_objInvalidCharArray)
                                            filename1 = filename1.Replace(oInvalidChar, '_');
                                        // A name over 240 characters keeps its first 100
                                        // characters and is marked with "_LongFileName".
                                        if (filename1.Length > 240)
                                            filename1 = filename1.Substring(0, 100) + "_LongFileName";
                                        string sPath;
                                        // An entry with no folders writes its revisions directly
                                        // into the download folder.
                                        if (sFolderPath == "DummyParent" && m_objParentFolders.Count == 1)
                                        {
                                            sPath = m_strDownloadFolder + "\\" + filename1 + "." + dnldFileType;
                                        }
                                        else
                                        {
                                            // Folder paths over 240 characters are replaced by the
                                            // flat LongFolderPath subfolder.
                                            if (sFolderPath.Length > 240)
                                            {
                                                if (!Directory.Exists(m_strDownloadFolder + "\\LongFolderPath"))
                                                {
                                                    Directory.CreateDirectory(m_strDownloadFolder + "\\LongFolderPath");
                                                }
                                                sPath = m_strDownloadFolder + "\\LongFolderPath\\" + filename1 + "." + dnldFileType;
                                            }
                                            else
                                            {
                                                if (!Directory.Exists(m_strDownloadFolder + "\\" + sFolderPath))
                                                {
                                                    Directory.CreateDirectory(m_strDownloadFolder + "\\" + sFolderPath);
                                                }
                                                // The folder chain is created if missing, and the
                                                // revision file is placed inside it.
                                                sPath = m_strDownloadFolder + "\\" + sFolderPath + "\\" + filename1 + "." + dnldFileType;
                                            }
                                        }
                                        // Download the output to the file.
                                        sPath = GetFilePath(sPath, dnldFileType);
                                        // The free name comes from GetFilePath, so two revisions
                                        // stamped in the same minute end up as name and name(1).
                                        FileStream reader = new FileStream(sPath, FileMode.Create, FileAccess.Write);
                                        int chunk = 8 * 1024;
                                        byte[] buffer = new byte[chunk];
                                        int bytesRead = 0;
                                        if (stream != null)
                                            bytesRead = stream.Read(buffer, 0, chunk);
                                        while (bytesRead > 0)
                                        {
                                            reader.Write(buffer, 0, bytesRead);
                                            bytesRead = stream.Read(buffer, 0, chunk);
                                        }
                                        if (stream != null)
                                            stream.Close();
                                        reader.Close();
                                        // Entries of no known kind take back their title's
                                        // extension after download.
                                        if (strExt != "")
                                        {
                                            File.Move(sPath, Path.ChangeExtension(sPath, strExt));
                                            File.SetCreationTime(Path.ChangeExtension(sPath, strExt), oRevEntry.Updated);
                                        }
                                        else
                                        {
                                            // Each revision file's creation time is set to that
                                            // revision's update time.
                                            File.SetCreationTime(sPath, oRevEntry.Updated);
                                        }
                                        stopWatch.Stop();

                                        try
                                        {
                                            double tmpSpeed = ((((Google.GData.Extensions.SimpleElement)(entry.QuotaUsed)).FloatValue) / 1000d) / (stopWatch.ElapsedMilliseconds / 1000);
                                            if (!double.IsNaN(tmpSpeed))
                                            {
                                                if (!(double.IsInfinity(tmpSpeed)))
                                                    elaspedSpeed = tmpSpeed;
                                            }
                                        }
                                        catch (Exception exp)
                                        {
                                        }
                                        // Each revision file counts toward the evaluation cap and
                                        // the progress count.
                                        m_objiDocCount = m_objiDocCount + 1;
                                        if (OnDocEvent != null)
                                            OnDocEvent(m_objiDocCount, elaspedSpeed);
                                        #endregion
                                    }
                                }
                            }
                            else
                            {
                                // Records the entry's title in the CSV when no revision feed came
                                // back.
                                string documentPath = "";
                                if (entry != null)
                                    documentPath = entry.Title.Text;
                                writeToFile(m_strUsername, documentPath, "Rivision Feed Comes Null");
                            }
                        }

                    }
                    else
                    {
                        // Folders produce no file; their titles are only written to the console.
                        Console.Write(entry.Title.Text);
                    }
                }
                catch (Exception exp)
                {
                    // Any failure for this entry is written to the CSV with its title, and
                    // progress is reported with a rate of 10. The loop then moves on to the next
                    // entry.
                    try
                    {

                        string strDocName = "";
                        if (entry != null)
                            strDocName = entry.Title.Text;
                        writeToFile(m_strUsername, strDocName, exp.Message);
                        if (OnDocEvent != null)
                            OnDocEvent(m_objiDocCount, 10);
                    }
                    catch (Exception exxx)
                    {
                        MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() 11:: " + exxx.Message);
                        MessageClass.m_objLogFile.Error("Stack Strace :: " + exxx.StackTrace);
                    }
                    MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() 1:: " + exp.Message);
                    MessageClass.m_objLogFile.Error("Stack Strace :: " + exp.StackTrace);
                }
            }
        }
        #endregion
        #region GetFilePath
        /// <summary>
        /// Returns a path that does not exist yet, by inserting "(n)" before the extension and
        /// replacing the extension with strExt. The input must contain a dot; otherwise Substring
        /// throws, and the catch logs it and moves on to the next number.
        /// </summary>
        string GetFilePath(string sDownloadFilePath, string strExt)
        {
            MessageClass.m_objAppLogFile.Error("DocumentLog:-  Documents-->GetFilePath  Method started.");
            string sWriteFilePath = sDownloadFilePath;
            // Tries numbers 1 to 999. For "a.doc" with "a.doc" and "a(1).doc" present, the first
            // pass builds "a(1).doc", the second builds "a(2).doc", and the third finds it free
            // and stops.
            for (int i = 1; i < 1000; i++)
            {
                try
                {
                    if (File.Exists(sWriteFilePath))
                    {
                        // Always built from the original path, so suffixes replace each other
                        // instead of piling up as "a(1)(2)".
                        sWriteFilePath = sDownloadFilePath.Substring(0, sDownloadFilePath.LastIndexOf('.')) + "(" + i + ")." + strExt;
                    }
                    else
                        break;
                }
                catch (Exception exx)
                {
                    MessageClass.m_objLogFile.Error("Documents Class -> DownloadDocs() Error while cheching file exist or not Due to:-  " + exx.Message);
                    MessageClass.m_objLogFile.Error(Environment.NewLine + "Stack Strace :: " + exx.StackTrace);
                }
            }
            MessageClass.m_objAppLogFile.Error("DocumentLog:-  Documents-->GetFilePath  Sucessfullu Out.");
            // Returns the first free candidate. If every test found a file, it returns the last
            // candidate built, "(999)", which was never tested.
            return sWriteFilePath;
        }

        #endregion
    }
}
