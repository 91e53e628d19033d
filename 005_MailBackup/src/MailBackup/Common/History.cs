/*
 * Carries one backup run's record: the account and destination, the time, a progress percentage,
 * item counts per type, which item types were chosen, and the last item ID reached for each type.
 * The class is a plain holder of private fields behind get/set properties with no checks, so any
 * value can be stored and nothing keeps the counts and the percentage consistent with each other.
 * Every field starts at a neutral default (null, zero, false, empty string or DateTime.MinValue)
 * until a caller fills it.
 */
using System;
namespace MailBackup.Common
{
    class History
    {
        #region Properties
        private string m_UserName = null;
        private string m_DestinationPath = null;
        /// <summary>
        /// Starts at DateTime.MinValue until a caller sets it.
        /// </summary>
        private DateTime m_DateTime = DateTime.MinValue;
        private int m_Percentage = 0;
        private int m_EmailCount = 0;
        private int m_ContactCount = 0;
        private int m_CalendarCount = 0;
        private int m_DocumentCount = 0;
        private int m_ExportType = 0;
        /// <summary>
        /// The four last-ID fields start as empty strings rather than null, so string methods can
        /// be called on them before any item has been recorded.
        /// </summary>
        private string m_LastCalenderID = string.Empty;
        private string m_LastContactID = string.Empty;
        private string m_LastDocumentID = string.Empty;
        private string m_LastEMailID = string.Empty;
        private bool m_IsEmailSelect = false;
        private bool m_IsCalenderSelect = false;
        private bool m_IsContactSelect = false;
        private bool m_IsDocumentSelect = false;
        /// <summary>
        /// A float, unlike the int counts and percentage, so fractional increments are kept as they
        /// are.
        /// </summary>
        private float m_IncrementVal = 0;
        private bool m_IsDeleteAfterDownload = false;
        private bool m_IsIncremental = false;
        #endregion

        #region Accessors

        internal float IncrementVal
        {
            get { return m_IncrementVal;  }
            set { m_IncrementVal = value; }
        }

        /// <summary>
        /// A plain int that defaults to 0; this class attaches no meaning to its values and does
        /// not check them.
        /// </summary>
        internal int ExportType
        {
            get { return m_ExportType; }
            set { m_ExportType = value;}
        }
        
        /// <summary>
        /// The property is spelled Calendar while its backing field is spelled m_LastCalenderID;
        /// both refer to the same value.
        /// </summary>
        internal string LastCalendarID
        {
            get { return m_LastCalenderID; }
            set { m_LastCalenderID = value; }
        }

        internal string LastContactID
        {
            get { return m_LastContactID; }
            set { m_LastContactID = value; }
        }

        internal string LastDocumentID
        {
            get { return m_LastDocumentID; }
            set { m_LastDocumentID = value; }
        }

        internal string LastEmailID
        {
            get { return m_LastEMailID; }
            set { m_LastEMailID = value; }
        }

        internal bool IsEmailSelect
        {
            get { return m_IsEmailSelect; }
            set { m_IsEmailSelect = value; }
        }

        /// <summary>
        /// Backed by m_IsCalenderSelect, which uses the other spelling.
        /// </summary>
        internal bool IsCalendarSelect
        {
            get { return m_IsCalenderSelect; }
            set { m_IsCalenderSelect = value; }
        }

        internal bool IsContactSelect
        {
            get { return m_IsContactSelect; }
            set { m_IsContactSelect = value; }
        }

        internal bool IsDocumentSelect
        {
            get { return m_IsDocumentSelect; }
            set { m_IsDocumentSelect = value; }
        }


        internal string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        internal string DestinationPath
        {
            get { return m_DestinationPath; }
            set { m_DestinationPath = value; }
        }

        internal DateTime DateTime
        {
            get { return m_DateTime; }
            set { m_DateTime = value; }
        }

        /// <summary>
        /// Stored exactly as given; nothing here limits it to the range 0 to 100.
        /// </summary>
        internal int Percentage
        {
            get { return m_Percentage; }
            set { m_Percentage = value; }
        }

        internal int EmailCount
        {
            get { return m_EmailCount; }
            set { m_EmailCount = value; }
        }

        internal int ContactCount
        {
            get { return m_ContactCount; }
            set { m_ContactCount = value; }
        }

        internal int CalendarCount
        {
            get { return m_CalendarCount; }
            set { m_CalendarCount = value; }
        }

        internal int DocumentCount
        {
            get { return m_DocumentCount; }
            set { m_DocumentCount = value; }
        }

        /// <summary>
        /// Like the other flags, it only records the choice and does not act on it.
        /// </summary>
        internal bool IsDeleteAfterDownload
        {
            get { return m_IsDeleteAfterDownload; }
            set { m_IsDeleteAfterDownload = value; }
        }

        internal bool IsIncremental
        {
            get { return m_IsIncremental; }
            set { m_IsIncremental = value; }
        }
        #endregion
    }
}
