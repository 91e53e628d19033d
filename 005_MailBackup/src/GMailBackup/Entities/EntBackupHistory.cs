/*
 * Carries one backup record as settable properties: profile id, m_activeDir, status, mail count,
 * start and end times, backup type, output format, and a from/to date range. Each property reads
 * and writes its own private field without checks. Unset strings therefore stay null, the count
 * stays 0 and dates stay DateTime.MinValue.
 */
using System;

namespace GMailBackup.Entities
{
    class EntBackupHistory
    {
        /// <summary>
        /// The profile id is held as a string here, unlike the int id that the profile grid reads.
        /// </summary>
        private string _m_profileID;

        public string m_profileID
        {
            get { return _m_profileID; }
            set { _m_profileID = value; }
        }
        private string _m_activeDir;

        public string m_activeDir
        {
            get { return _m_activeDir; }
            set { _m_activeDir = value; }
        }
        private string _m_status;

        public string m_status
        {
            get { return _m_status; }
            set { _m_status = value; }
        }
        /// <summary>
        /// Nothing here checks the count against a range, so negative values are stored as given.
        /// </summary>
        private int _m_mailCount;

        public int m_mailCount
        {
            get { return _m_mailCount; }
            set { _m_mailCount = value; }
        }
        private DateTime _m_startDate;

        public DateTime m_startDate
        {
            get { return _m_startDate; }
            set { _m_startDate = value; }
        }
        private DateTime _m_endDate;

        public DateTime m_endDate
        {
            get { return _m_endDate; }
            set { _m_endDate = value; }
        }
        private string _m_backupType;

        public string m_backupType
        {
            get { return _m_backupType; }
            set { _m_backupType = value; }
        }
        private string _m_outputFormat;

        public string m_outputFormat
        {
            get { return _m_outputFormat; }
            set { _m_outputFormat = value; }
        }
        private DateTime _m_fromDate;

        public DateTime m_fromDate
        {
            get { return _m_fromDate; }
            set { _m_fromDate = value; }
        }
        private DateTime _m_toDate;

        public DateTime m_toDate
        {
            get { return _m_toDate; }
            set { _m_toDate = value; }
        }
    }
}
