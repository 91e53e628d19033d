/*
 * Carries the state of one Gmail download: the date window, a header-and-body flag, the start time
 * as text, a group count, a backup-type string, and the Chilkat IMAP connection and mailbox list
 * in use. The properties read and write their fields with no checks. The enums beside it name what
 * can be downloaded and which mail-store format the output takes.
 */
using System;

using Chilkat;


namespace DataSourceCommon
{
    public enum DOWNLOAD_TYPE { NONE, EMAIL, CALENDER, CONTACT, DOCUMENT, DRIVE, ALL_FROM_GMAIL };
    /// <summary>
    /// OUTPUT_AS_* name the same formats as EML, MBOX and PST (the download asks for them by those
    /// names), so ToString of those values may give either name.
    /// </summary>
    public enum OUTPUT_MAILSTORE_TYPE { NONE, EML, PST, MBOX, OST, SUPPORT_FORMATS,
        /// <summary>
        /// Because the aliases share values, OUTPUT_AS_EML == EML compares true, and a switch
        /// cannot hold case labels for both names of one value, since they would be duplicates.
        /// </summary>
        OUTPUT_AS_EML = EML, OUTPUT_AS_MBOX = MBOX, OUTPUT_AS_UNICODE_PST = PST };

    public class ClsGMailDownLoadInfo
    {
        private DateTime m_DateTimeFrom;
        private DateTime m_DateTimeTo;
        private bool m_boolHeaderAndBody;
        /// <summary>
        /// The start time is kept as text; nothing here parses or checks its format.
        /// </summary>
        private string m_strDownLoadStartTime;
        private Int32 m_intDownLoadGroupCount;
        private string m_strBackUpType;
        /// <summary>
        /// Chilkat.Imap is a class, so storing it keeps a reference: whoever sets
        /// SERVER_IMAP_OBJECT and whoever reads it work on the same connection object.
        /// </summary>
        private Chilkat.Imap m_IMAPServerConnectionObject;
        private Chilkat.Mailboxes m_objMailBoxCollection;


        public DateTime DATETIME_FROM
        {
            get { return m_DateTimeFrom; }
            set { m_DateTimeFrom = value; }
        }


        public DateTime DATETIME_TO
        {
            get { return m_DateTimeTo; }
            set { m_DateTimeTo = value; }
        }


        public bool HAB
        {
            get { return m_boolHeaderAndBody; }
            set { m_boolHeaderAndBody = value; }
        }


        public string DOWNLOAD_START_TIME
        {
            get { return m_strDownLoadStartTime; }
            set { m_strDownLoadStartTime = value; }
        }


        public int DOWNLOAD_GROUP_COUNT
        {
            get { return m_intDownLoadGroupCount; }
            set { m_intDownLoadGroupCount = value; }
        }


        public string BACKUP_TYPE
        {
            get { return m_strBackUpType; }
            set { m_strBackUpType = value; }
        }


        public Chilkat.Imap SERVER_IMAP_OBJECT
        {
            get { return m_IMAPServerConnectionObject; }
            set { m_IMAPServerConnectionObject = value; }
        }


        public Chilkat.Mailboxes MAIL_BOX_COLLECTION
        {
            get { return m_objMailBoxCollection; }
            set { m_objMailBoxCollection = value; }
        }
    }
}
