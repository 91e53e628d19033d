using System;
using System.IO;
using MailBackup.Common;

namespace MailBackup.Model
{
    /// <summary>
    /// Reads the program's XML tables (reader and writer lists). The tables ship as plain XML,
    /// so their text is handed back as it is; nothing is decoded.
    /// </summary>
    internal class FileProtection
    {
        #region Methods
        internal string DecryptXMLFile(string p_strFilePath)
        {
            string strXml = string.Empty;
            try
            {
                strXml = File.ReadAllText(p_strFilePath);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("FileProtection", "DecryptXMLFile", ex);
            }
            return strXml;
        }
        #endregion
    }
}
