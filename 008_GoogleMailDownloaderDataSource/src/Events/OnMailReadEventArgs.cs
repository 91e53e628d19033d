/*
 * Event data raised around reading one mail message, naming the user, IMAP host, folder name and
 * path, the Chilkat Email object, a percentage value and an error string. Values are fixed by the
 * constructor and exposed read-only. Unlike the download error event, failure detail here is a
 * single error string with no separate stack trace.
 */
using System;
using Chilkat;

namespace GoogleMailDownloaderDataSource.Events
{
    public class OnMailReadEventArgs : EventArgs
    {
        private string m_userName;
        private string m_IMAPhostName;
        private string m_folderName;
        private string m_folderPath;
        private Email m_emailClass;
        private int m_percentageMail;
        private string m_Error;

        /// <summary>
        /// Each argument is stored unchanged; nothing is validated or defaulted, so any string may
        /// reach handlers as null or empty.
        /// </summary>
        public OnMailReadEventArgs(string userName, string IMAPhostName, string folderName, string folderPath, Email email, int percentageMail, string error)
        {
            m_userName = userName;
            m_IMAPhostName = IMAPhostName;
            m_folderName = folderName;
            m_folderPath = folderPath;
            m_emailClass = email;
            m_percentageMail = percentageMail;
            m_Error = error;
        }

        public string UserName
        {
            get
            {
                return m_userName;
            }
        }

        public string IMAPhostName
        {
            get
            {
                return m_IMAPhostName;
            }
        }

        public string FolderName
        {
            get
            {
                return m_folderName;
            }
        }

        public string FolderPath
        {
            get
            {
                return m_folderPath;
            }
        }

        public Email EmailCLS
        {
            get
            {
                return m_emailClass;
            }
        }

        public int EmailPercent
        {
            get
            {
                return m_percentageMail;
            }
        }

        public string Error
        {
            get
            {
                return m_Error;
            }
        }
        
    }
}
