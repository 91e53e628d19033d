/*
 * Carries the result of a connection attempt to an event handler: the host name plus an error code
 * and message, all supplied through the constructor. Host name and message can be replaced by any
 * caller, but the error code can only be reassigned from code inside this assembly, so outside
 * handlers read it as it was raised.
 */
using System;

namespace GoogleMailDownloaderDataSource.Events
{
    public class ConnectionSuccessEventArgs : EventArgs
    {
        private int m_errorCode;
        private string m_errorMessage;
        private string m_hostName;

        public ConnectionSuccessEventArgs(string hostName, int errorCode, string errorMessage)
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
