/*
 * Bundles the choices for one Gmail download: which kinds of item to fetch (mail, contacts,
 * documents, calendar, revisions), the output format, the per-user destination folder, a date
 * window, whether to delete after download, and a file size limit kept as text. The only
 * constructor takes every value, so each instance is fully specified when created; the properties
 * then let any value be changed without checks.
 */
using System;

namespace DataSourceCommon
{
    public class ClsGMailDownLoadOptions
    {
        private const string CLASSNAME = "MutiUserBackUpControlProgress";

        private bool m_boolISEmail;
        private bool m_boolISContact;
        private bool m_boolISDocument;
        private bool m_boolISCalender;
        private bool m_boolRevisions;
        /// <summary>
        /// The output format; NONE means that no output format is selected.
        /// </summary>
        private OUTPUT_MAILSTORE_TYPE m_enmOutputFormat;
        private string m_strDestinationFolderPathWithUser;
        private bool m_bDeleteAfterDownLoad;
        private DateTime m_dtStartDateTime;
        private DateTime m_dtEndDateTime;
        private string m_strFileSize;


        public bool ISEMAIL
        {
            get { return m_boolISEmail; }
            set { m_boolISEmail = value; }
        }

        public bool ISCONTACT
        {
            get { return m_boolISContact; }
            set { m_boolISContact = value; }
        }


        public bool ISDOCUMENT
        {
            get { return m_boolISDocument; }
            set { m_boolISDocument = value; }
        }

        public bool ISCALENDER
        {
            get { return m_boolISCalender; }
            set { m_boolISCalender = value; }
        }




        /// <summary>
        /// Takes and returns any OUTPUT_MAILSTORE_TYPE value, such as PST or MBOX, not only EML.
        /// </summary>
        public OUTPUT_MAILSTORE_TYPE EMLFORMAT
        {
            get { return m_enmOutputFormat; }
            set { m_enmOutputFormat = value; }
        }


        /// <summary>
        /// Backed by m_boolRevisions, which the constructor fills from p_boolISRivision.
        /// </summary>
        public bool ISRIVISIONS
        {
            get { return m_boolRevisions; }
            set { m_boolRevisions = value; }
        }


        /// <summary>
        /// The path is stored exactly as given; nothing here appends the user or checks that the
        /// folder exists.
        /// </summary>
        public string DESTINATION_FOLDER_WITH_USER
        {
            get { return m_strDestinationFolderPathWithUser; }
            set { m_strDestinationFolderPathWithUser = value; }
        }

        public DateTime DOWN_LOAD_START_DATE_TIME
        {
            get { return m_dtStartDateTime; }
            set { m_dtStartDateTime = value; }
        }

        public DateTime DOWN_LOAD_END_DATE_TIME
        {
            get { return m_dtEndDateTime; }
            set { m_dtEndDateTime = value; }
        }

        public bool DELETE_AFTER_DOWNLOAD
        {
            get { return m_bDeleteAfterDownLoad; }
            set { m_bDeleteAfterDownLoad = value; }
        }

        /// <summary>
        /// The limit is a string; no parsing or unit handling happens here, so any conversion is
        /// left to the reader.
        /// </summary>
        public string FILE_SIZE_LIMIT
        {
            get { return m_strFileSize; }
            set { m_strFileSize = value; }
        }




        public ClsGMailDownLoadOptions(bool p_boolISEmail, bool p_boolISContact
                                        , bool p_boolISDocument, bool p_boolISCalender
                                        , bool p_boolISRivision, OUTPUT_MAILSTORE_TYPE p_strEMLFormat
                                        , string p_strDestinationFolderPathWithUser
                                        , DateTime p_dtDownLoadStartDateTime, DateTime p_dtDownLoadEndDateTime
                                        , bool p_bDeleteAfterDownLoad
                                        , string p_strFileSizeLimit)
        {


            // Every field is reset first and then overwritten by the arguments below, so the final
            // values are always the arguments; a null string argument stays null rather than
            // becoming string.Empty.
            m_boolISEmail = false;
            m_boolISContact = false;
            m_boolISDocument = false;
            m_boolISCalender = false;
            m_boolRevisions = false;
            m_enmOutputFormat = OUTPUT_MAILSTORE_TYPE.NONE;
            m_strDestinationFolderPathWithUser = string.Empty;
            m_bDeleteAfterDownLoad = false;
            // DateTime.Now is read here only to be replaced by the arguments below; nothing checks
            // that the start date comes before the end date, so a reversed window is kept as
            // passed.
            m_dtStartDateTime = DateTime.Now;
            m_dtEndDateTime = DateTime.Now;
            m_strFileSize = string.Empty;

            m_boolISEmail = p_boolISEmail;
            m_boolISContact = p_boolISContact;
            m_boolISDocument = p_boolISDocument;
            m_boolISCalender = p_boolISCalender;
            m_boolRevisions = p_boolISRivision;
            // Despite its p_str prefix, this parameter is the format enum and is stored unchanged.
            m_enmOutputFormat = p_strEMLFormat;
            m_strDestinationFolderPathWithUser = p_strDestinationFolderPathWithUser;
            m_dtStartDateTime = p_dtDownLoadStartDateTime;
            m_dtEndDateTime = p_dtDownLoadEndDateTime;
            m_bDeleteAfterDownLoad = p_bDeleteAfterDownLoad;
            m_strFileSize = p_strFileSizeLimit;
        }

    }
}
