/*
 * Carries a file name, a destination folder and a DataTable to whatever code writes them out, in
 * the same shape as OnWriteCalenderEntry but with a table in place of an iCalendar. The
 * constructor's third argument, p_objcalenderEntry, is the DataTable exposed as
 * CONTACT_ENTRY_DATA. No argument is checked, so nulls are kept as given, and the public setters
 * let a handler replace any of the three values.
 */
using System.Data;

namespace GoogleMailDownloaderDataSource.Events.WriterEvents
{
    public class OnWriteContactEntry
    {
        string m_strFileName;
        string m_strDestinationPath;
        DataTable m_objAllContactDataTable;

        //Get/Set Methods
        public string FILE_NAME
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }
        public string DESTINATION_PATH
        {
            get { return m_strDestinationPath; }
            set { m_strDestinationPath = value; }
        }
        public DataTable CONTACT_ENTRY_DATA
        {
            get { return m_objAllContactDataTable; }
            set { m_objAllContactDataTable = value; }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_strFileName"></param>
        /// <param name="p_strDestinationPath"></param>
        /// <param name="p_objcalenderEntry"></param>
        public OnWriteContactEntry(string p_strFileName, string p_strDestinationPath, DataTable p_objcalenderEntry)
        {
            m_strFileName = string.Empty;
            m_strDestinationPath = string.Empty;
            m_objAllContactDataTable = null;

            m_strFileName = p_strFileName;
            m_strDestinationPath = p_strDestinationPath;
            m_objAllContactDataTable = p_objcalenderEntry;
        }
    }
}
