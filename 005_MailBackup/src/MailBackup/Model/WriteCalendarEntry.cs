using DDay.iCal;

using System.Linq;

namespace MailBackup.Model
{
    /// <summary>
    /// This class hold all the argument 
    /// from ReadingManager for pass to parameterized constructor of Thread
    /// </summary>
    internal class WriteCalendarEntry
    {
        internal string m_strFileName;
        internal string m_strDestinationPath;
        internal iCalendar m_objCalenderEntry;
        internal bool m_IsPst;
        internal bool m_IsPDF;
        /// <summary>
        /// parameterized constructor of calss
        /// </summary>
        /// <param name="p_strFileName"></param>
        /// <param name="p_strDestinationPath"></param>
        /// <param name="p_objcalenderEntry"></param>
        /// <param name="p_IsPst"></param>
        /// <param name="p_IsPDF"></param>
        internal WriteCalendarEntry(string p_strFileName, string p_strDestinationPath, iCalendar p_objcalenderEntry, bool p_IsPst, bool p_IsPDF)
        {
            // The defaults are overwritten straight away by the arguments, so the fields end up
            // exactly as passed in, including any nulls.
            m_strFileName = string.Empty;
            m_strDestinationPath = string.Empty;
            m_objCalenderEntry = null;
            m_IsPst = false;
            m_IsPDF = false;

            // The file name and destination path are stored separately and are not combined here.
            m_strFileName = p_strFileName;
            m_strDestinationPath = p_strDestinationPath;
            m_objCalenderEntry = p_objcalenderEntry;
            m_IsPst = p_IsPst;
            m_IsPDF = p_IsPDF;
        }
    }
}
