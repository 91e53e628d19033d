    /*
     * Plain data holders with defaults: a user name and password pair, an export user, destination
     * path, format and resume flag, and an entry count with its download type and user name, set
     * through a constructor.
     */
    using MailBackup.Common;
    using DataSourceCommon;
    using System;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Reading Thread Data Structure
    /// </summary>
    class ReadThreadData
    {
        internal string m_strUserName = string.Empty;
        internal string m_strPassWord = string.Empty;
    }

    /// <summary>
    /// Writing Thread Data Structure
    /// </summary>
    class WriteThreadData
    {
        internal string m_strUserName = string.Empty;
        internal string m_strDestPath = string.Empty;
        /// <summary>
        /// The export format stays EML unless it is assigned.
        /// </summary>
        internal ExportType m_enmExportType = ExportType.EML;
        internal bool isResume { get; set; }

    }
     
    public  class EntryFound
    {
        internal int m_iEntryCnt = 0;
        internal DOWNLOAD_TYPE m_enmDownloadType;
        internal string m_strUserName = string.Empty;

        /// <summary>
        /// Copies the three arguments into the fields with no checks on the count or the name.
        /// </summary>
        public EntryFound(Int32 p_iEntryCnt,DOWNLOAD_TYPE p_enmDownloadType,string p_strUserName)
        {
            m_iEntryCnt = p_iEntryCnt;
            m_enmDownloadType = p_enmDownloadType;
            m_strUserName = p_strUserName;
        }
    }
    
}
