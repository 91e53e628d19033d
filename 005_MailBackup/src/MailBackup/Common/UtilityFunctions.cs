/*
 * Static helpers used around the backup: a DNS lookup used as an online check, opening a link with
 * the desktop's handler, choosing a file name that does not clash with an existing file, replacing
 * characters not allowed in file names, and appending failed documents to a CSV error log. Each
 * helper catches its own exceptions, and most log them through MessageConst.m_ExceptionLogger.
 * Callers therefore get false, null, the unchanged path or simply no effect instead of an
 * exception.
 */
using MailBackup.Common;
using System;
using System.IO;
using System.Net;

namespace MailBackup.Common
{
    public class UtilityFunctions
    {
        #region Internet Connection Check
        public static bool InternetConnectionCheck()
        {
            try
            {
                // Resolving the configured host counts as being online; any failure, such as no
                // network or an unknown host, counts as offline. The returned entry itself is not
                // used.
                IPHostEntry objHostEntry = Dns.GetHostEntry(AppSettings.ConnectionCheckHost);
                return true;
            }
            catch (Exception Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("UtilityFunctions", "InternetConnectionCheck()", Exception);
                return false;
            }
        }
        #endregion

        #region Open Link
        /// <summary>
        /// Opens a web or mail address in the desktop's program for it.
        /// </summary>
        public static void OpenLink(string p_strLink)
        {
            try
            {
                // Null or empty links are ignored without logging.
                if (!string.IsNullOrEmpty(p_strLink))
                {
                    try { System.Diagnostics.Process.Start(p_strLink); }
                    // Mono 6.8 finds the desktop opener for an address but does not start it.
                    catch (System.ComponentModel.Win32Exception) when (Type.GetType("Mono.Runtime") != null) { System.Diagnostics.Process.Start("xdg-open", "\"" + p_strLink + "\""); }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("UtilityFunctions", "OpenLink", ex);
            }
        }
        #endregion

        #region FileName
        /// <summary>
        /// Returns the given path when no file exists there. Otherwise it tries name_1, name_2 and
        /// so on in the same folder until a name is free: if report.pdf and report_1.pdf both
        /// exist, it checks report_1.pdf, then report_2.pdf, and returns report_2.pdf.
        /// </summary>
        public static string getFileName(string p_FilePath)
        {
            int FileCount = 1;
            string FilePath = p_FilePath;
            try
            {
                string FileName = null;
                string FileExtension = null;
                string SourceDir = null;
                FileName = System.IO.Path.GetFileNameWithoutExtension(p_FilePath);
                FileExtension = System.IO.Path.GetExtension(p_FilePath);
                SourceDir = System.IO.Path.GetDirectoryName(p_FilePath);
                if (System.IO.File.Exists(FilePath))
                {
                    string IncFileName = p_FilePath;
                    while (System.IO.File.Exists(IncFileName))
                    {
                        // The suffix counts up from 1 on every call, regardless of any number
                        // already in the name.
                        IncFileName = SourceDir + "\\" + FileName + "_" + FileCount.ToString() + FileExtension;
                        FileCount++;
                    }
                    FilePath = IncFileName;
                }
            }
            catch (Exception )
            {
            }
            // On any error the original path is returned unchanged, and the error is not logged.
            return FilePath;
        }

        #region
        /// <summary>
        /// Replaces each character the platform disallows in file names with an underscore, so
        /// a/b:c becomes a_b_c on Windows. A null input throws inside the loop; the error is logged
        /// and null is returned.
        /// </summary>
        public static string RemoveInvalidChar(string strString)
        {
            string strReturn = null;
            try
            {
                foreach (char invalidChar in System.IO.Path.GetInvalidFileNameChars())
                {
                    strString = strString.Replace(invalidChar, '_');
                }
                strReturn = strString;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError(" DocumentDownloadManager ", " RemoveInvalidChar ", ex);
            }
            return strReturn;
        }
        #endregion

        #region
        /// <summary>
        /// Appends one row to DocumentsError.csv in the destination folder and writes a header row
        /// first when the file does not yet exist.
        /// </summary>
        public static void writeToFile(string UserName, string DocumentName, string reason, string p_FolerName, string Uid, string DestinationPath)
        {   
            TextWriter objTextWriter = null;
            try
            {
                DestinationPath = DestinationPath + "\\DocumentsError.csv";
                if (!File.Exists(DestinationPath))
                {
                    objTextWriter = new StreamWriter(DestinationPath);
                    objTextWriter.WriteLine("UserName,Document Name,Reason");
                }
                else
                    objTextWriter = new StreamWriter(DestinationPath, true);

                // Values are quoted, so a comma in a field stays within its column;
                // each row also has five fields against a three-column header.
                objTextWriter.WriteLine(CsvField(UserName) + "," + CsvField(DocumentName) + "," + CsvField(reason) + "," + CsvField(p_FolerName) + "," + CsvField(Uid));
                // Closing flushes the row and releases the file, so the next call can open it
                // again for appending.
                objTextWriter.Close();
                objTextWriter = null;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("UtilityFunctions", "writeToFile", ex);
            }
        }
        #endregion 

        /// <summary>
        /// Wraps a value in double quotes and doubles any quotes inside it, while null becomes an
        /// empty quoted field; He said "no" becomes "He said ""no""".
        /// </summary>
        private static string CsvField(string value)
        {
            return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}
