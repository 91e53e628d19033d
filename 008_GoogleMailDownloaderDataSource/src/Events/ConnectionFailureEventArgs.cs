/*
 * Carries the host name, numeric error code and error message of a failed connection to event
 * handlers as an EventArgs payload. The constructor stores all three values exactly as given, with
 * no checks, so null strings pass through unchanged.
 */
using System;
namespace GoogleMailDownloaderDataSource.Events
{
    public class ConnectionFailureEventArgs : EventArgs
    {
        private int m_errorCode;

        private string m_errorMessage;

        private string m_hostName;

        public ConnectionFailureEventArgs(string hostName, int errorCode, string errorMessage)
        {
            m_hostName = hostName;
            m_errorCode = errorCode;
            m_errorMessage = errorMessage;
        }

        public string HostName
        {
            get
            {
                return m_hostName;
            }
            set
            {
                m_hostName = value;
            }
        }

        public int ErrorCode
        {
            get
            {
                return m_errorCode;
            }
            // Only code in the same assembly can change the error code after construction, while
            // the two string properties can be replaced by any caller.
            internal set
            {
                m_errorCode = value;
            }
        }

        public string ErrorMessage
        {
            get {
                return m_errorMessage;
            }
            set
            {
                m_errorMessage = value;
            }
        }
    }
}
