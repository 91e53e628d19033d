/*
 * Carries the user name, numeric error code and error message of a failed login to event handlers
 * as an EventArgs payload. It has the same shape as the connection-failure arguments, naming the
 * user instead of the host, and stores its values unchecked.
 */
using System;
namespace GoogleMailDownloaderDataSource.Events
{
    public class OnLoginFailureEventArgs : EventArgs
    {
        private int m_errorCode;

        private string m_errorMessage;

        private string m_userName;

        public OnLoginFailureEventArgs(string userName, int errorCode, string errorMessage)
        {
            m_userName = userName;
            m_errorCode = errorCode;
            m_errorMessage = errorMessage;
        }

        public string UserName
        {
            get
            {
                return m_userName;
            }
            set
            {
                m_userName = value;
            }
        }

        public int ErrorCode
        {
            get
            {
                return m_errorCode;
            }
            // Settable only inside this assembly, so handlers elsewhere can read the reported code
            // but cannot alter it.
            internal set
            {
                m_errorCode = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_errorMessage;
            }
            set
            {
                m_errorMessage = value;
            }
        }
    }
}
