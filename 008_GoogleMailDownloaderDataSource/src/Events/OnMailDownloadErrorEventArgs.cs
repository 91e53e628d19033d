/*
 * Event data describing a failure while downloading one mail message: the user, IMAP host, folder
 * name and path it came from, the Chilkat Email object involved, a percentage value, and the
 * failure's message and stack trace. All eight values are taken in the constructor and exposed
 * only through get-only properties, so handlers cannot reassign them.
 */
using System;
using Chilkat;

namespace GoogleMailDownloaderDataSource.Events
{
    public class OnMailDownloadErrorEventArgs : EventArgs
    {
        private string m_userName;
        private string m_IMAPhostName;
        private string m_folderName;
        private string m_folderPath;
        private Email m_emailClass;
        private int m_percentageMail;
        private string m_message;
        private string m_stackTrace;

        /// <summary>
        /// Arguments are stored exactly as passed with no checks, so any of them, the Email object
        /// included, is null whenever the caller passes null.
        /// </summary>
        public OnMailDownloadErrorEventArgs(string userName, string IMAPhostName, string folderName, string folderPath, Email email, int percentageMail, string message, string stackTrace)
        {
            m_userName = userName;
            m_IMAPhostName = IMAPhostName;
            m_folderName = folderName;
            m_folderPath = folderPath;
            m_emailClass = email;
            m_percentageMail = percentageMail;
            m_message = message;
            m_stackTrace = stackTrace;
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

        /// <summary>
        /// Returns the same Email reference handed to the constructor, so changes a handler makes
        /// through it affect the object the raiser holds.
        /// </summary>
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

        public string Message
        {
            get
            {
                return m_message;
            }

        }

        /// <summary>
        /// The stack trace arrives as plain text from the raiser, not as an exception object, so
        /// handlers can log it but not rethrow it.
        /// </summary>
        public string StackTrace
        {
            get
            {
                return m_stackTrace;
            }

        }
    }
}
