/*
 * Carries the outcome of a login for one user name to an event handler, paired with an error code
 * and message supplied at construction. User name and message have public setters, while the error
 * code can only be reassigned from inside this assembly, so outside handlers see the code as it
 * was raised.
 */
using System;

namespace GoogleMailDownloaderDataSource.Events
{
    public class OnLoginSuccessEventArgs : EventArgs
    {
        private int m_errorCode;
        private string m_errorMessage;
        private string m_userName;

        public OnLoginSuccessEventArgs(string userName, int errorCode, string errorMessage)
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
