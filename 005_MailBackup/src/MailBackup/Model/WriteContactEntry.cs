using DDay.iCal;

using System.Data;
using System.Linq;

namespace MailBackup.Model
{
    /// <summary>
    /// This class hold all the argument 
    /// from ReadingManager for pass to parameterized constructor of Thread
    /// </summary>
    internal class WriteContactEntry
    {
        /// <summary>
        /// Everything here is set once by the constructor and then read by the worker thread.
        /// </summary>
        internal string m_strDestPath;
        internal DataTable m_ObjDTContact;
        internal bool m_bIsPST;
        internal bool m_bIsPDF;
        /// <summary>
        /// parameterized constructor of calss
        /// </summary>
        /// <param name="p_strDestPath"></param>
        /// <param name="p_ObjDTContact"></param>
        /// <param name="p_bIsPST"></param>
        /// <param name="p_bIsPDF"></param>
        internal WriteContactEntry(string p_strDestPath, DataTable p_ObjDTContact, bool p_bIsPST, bool p_bIsPDF)
        {
            m_strDestPath = p_strDestPath;
            m_ObjDTContact = p_ObjDTContact;
            m_bIsPST = p_bIsPST;
            m_bIsPDF = p_bIsPDF;
        }
    }
}
