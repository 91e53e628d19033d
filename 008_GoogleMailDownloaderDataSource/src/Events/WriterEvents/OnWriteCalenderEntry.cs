/*
 * Carries one calendar's output target, the file name without extension, the destination folder
 * and the iCalendar built for it, from Calendar.CreateICSFile to handlers of its
 * OnCalEntryFoundForWrite event. Calendar creates it with the cleaned calendar title and its
 * Calendars folder. After the handler returns, Calendar looks for DESTINATION_PATH\FILE_NAME.ics
 * to decide whether the calendar counts as saved, so the public setters let a handler change where
 * that check looks.
 */
using DDay.iCal;

namespace GoogleMailDownloaderDataSource.Events.WriterEvents
{
    public class OnWriteCalenderEntry
    {
        string m_strFileName;
        string m_strDestinationPath;
        iCalendar m_objCalenderEntry ;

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
        public iCalendar CAL_ENTRY_WRITE
        {
            get { return m_objCalenderEntry; }
            set { m_objCalenderEntry = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_strFileName"></param>
        /// <param name="p_strDestinationPath"></param>
        /// <param name="p_objcalenderEntry"></param>
        public OnWriteCalenderEntry(string p_strFileName, string p_strDestinationPath, iCalendar p_objcalenderEntry)
        {
            m_strFileName = string.Empty;
            m_strDestinationPath = string.Empty;
            m_objCalenderEntry = null;

            m_strFileName = p_strFileName;
            m_strDestinationPath = p_strDestinationPath;
            m_objCalenderEntry = p_objcalenderEntry;
        }
    }
}
