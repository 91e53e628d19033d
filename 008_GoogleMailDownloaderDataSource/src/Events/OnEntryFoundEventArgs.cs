/*
 * Event data reporting how many entries were found for one user and which download type they
 * belong to; every property stays publicly writable after construction.
 */
using System;
using DataSourceCommon;

namespace GoogleMailDownloaderDataSource.Events
{
    public class OnEntryFoundEventArgs : EventArgs
    {
        private int m_iEntryCount;
        private DOWNLOAD_TYPE m_objDownLoadType;
        private string m_strEntryBelongingUser;

        /// <summary>
        /// With no arguments the entry count is zero, the user name is empty and the download type
        /// falls back to ALL_FROM_GMAIL.
        /// </summary>
        public OnEntryFoundEventArgs()
        {
            m_strEntryBelongingUser = string.Empty;
            m_iEntryCount = 0;
            m_objDownLoadType = DOWNLOAD_TYPE.ALL_FROM_GMAIL;
        }

        /// <summary>
        /// Stores the three arguments as given, so a null user name stays null rather than becoming
        /// an empty string.
        /// </summary>
        public OnEntryFoundEventArgs(int p_iEntryCount, DOWNLOAD_TYPE p_objDownLoadType, string p_strEntryBelongingUser)
        {
            m_strEntryBelongingUser = string.Empty;
            m_iEntryCount = p_iEntryCount;
            m_objDownLoadType = p_objDownLoadType;
            m_strEntryBelongingUser = p_strEntryBelongingUser;
        }

        public int ENTRY_COUNT
        {
            get { return m_iEntryCount; }
            set { m_iEntryCount = value; }
        }

        public DOWNLOAD_TYPE DOWNLOAD_TYPE
        {
            get { return m_objDownLoadType; }
            set { m_objDownLoadType = value; }
        }

        public string ENTRY_BELONG_USER_NAME
        {
            get { return m_strEntryBelongingUser; }
            set { m_strEntryBelongingUser = value; }
        }
    }
}
