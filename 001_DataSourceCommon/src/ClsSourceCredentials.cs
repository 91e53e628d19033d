/*
 * Holds the connection details for a source account: URL, user name, password, port, SSL and
 * header-and-body flags, a destination folder, and a ManualResetEvent. The event is kept by
 * reference, so the code that passes it in and any reader of DONE_EVENT set, reset and wait on the
 * same event object.
 */
using System;
using System.Threading;


namespace DataSourceCommon
{
    public class ClsSourceCredentials
    {
        private string m_strSrcSourceURL;
        private string m_strSrcUserName;
        private string m_strSrcPassword;
        private string m_strDestinationFolder;

        private int m_intPORT;
        private Boolean m_boolSecureSocketLayer;
        private Boolean m_boolHeaderAndBody;
        private ManualResetEvent m_DoneEvent;

        public ClsSourceCredentials(string p_strSrcSourceURL, string p_strSrcUserName, string p_strSrcPassword
                                        , int p_intPORT, Boolean p_boolSecureSocketLayer, Boolean p_boolHeaderAndBody
                                            , string p_strDestinationFolder, ManualResetEvent p_DoneEvent)
        {
            // These empty defaults are overwritten straight away by the arguments, so a null
            // argument leaves its field null, not empty.
            m_strSrcSourceURL = string.Empty;
            m_strSrcUserName = string.Empty;
            m_strSrcPassword = string.Empty;
            m_strDestinationFolder = string.Empty;

            m_strSrcSourceURL = p_strSrcSourceURL;
            m_strSrcUserName = p_strSrcUserName;
            m_strSrcPassword = p_strSrcPassword;
            m_intPORT = p_intPORT;
            m_boolSecureSocketLayer = p_boolSecureSocketLayer;
            m_boolHeaderAndBody = p_boolHeaderAndBody;
            m_strDestinationFolder = p_strDestinationFolder;
            m_DoneEvent = p_DoneEvent;
        }

        /// <summary>
        /// With no arguments the strings are empty, the port is 0, both flags are false and
        /// DONE_EVENT is null, so callers must set the event before anyone waits on or signals it.
        /// </summary>
        public ClsSourceCredentials()
        {
            m_strSrcSourceURL = string.Empty;
            m_strSrcUserName = string.Empty;
            m_strSrcPassword = string.Empty;
            m_strDestinationFolder = string.Empty;
        }

        public ManualResetEvent DONE_EVENT
        {
            get { return m_DoneEvent; }
            set { m_DoneEvent = value; }
        }

        public string STR_SOURCE_URL
        {
            get { return m_strSrcSourceURL; }
            set { m_strSrcSourceURL = value; }
        }

        public string STR_USER_NAME
        {
            get { return m_strSrcUserName; }
            set { m_strSrcUserName = value; }
        }


        public string STR_USER_PASSWORD
        {
            get { return m_strSrcPassword; }
            set { m_strSrcPassword = value; }
        }

        /// <summary>
        /// Any int is accepted, including 0 and negatives; no port range is enforced here.
        /// </summary>
        public int INT_PORT
        {
            get { return m_intPORT; }
            set { m_intPORT = value; }
        }


        public Boolean BOOL_SSL
        {
            get { return m_boolSecureSocketLayer; }
            set { m_boolSecureSocketLayer = value; }
        }


        public Boolean BOOL_HAB
        {
            get { return m_boolHeaderAndBody; }
            set { m_boolHeaderAndBody = value; }
        }


        public string STR_DESTPATH
        {
            get { return m_strDestinationFolder; }
            set { m_strDestinationFolder = value; }
        }
    }
}
