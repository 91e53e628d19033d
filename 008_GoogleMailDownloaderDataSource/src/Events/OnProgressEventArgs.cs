/*
 * Event data reporting progress for one user as a message and a percentage; the user name is fixed
 * at construction, while message and percentage can be changed afterwards.
 */
using System;

namespace GoogleMailDownloaderDataSource.Events
{
    public class OnProgressEventArgs : EventArgs
    {
        private string m_userName;
        private int m_percentage;
        private string m_Message;

        /// <summary>
        /// The message argument comes before the percentage, the reverse of the field order, and
        /// the percentage is stored without any range check.
        /// </summary>
        public OnProgressEventArgs(string userName,  string Message, int Percentage)
        {
            m_Message = Message;
            m_userName = userName;
            m_percentage = Percentage;
        }

        public string UserName
        {
            get
            {
                return m_userName;
            }
        }

        /// <summary>
        /// Property return the complete percentage .
        /// </summary>
        public int Percentage
        {
            get
            {
                return m_percentage;
            }
            set
            {
                m_percentage = value;
            }
        }

       
        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
            }
        }
    }
}
