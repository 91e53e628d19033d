// Stands in for the identifiers of the maker's TORTEZA.SysMessagingItems library: a mailbox, a
// folder in it and a mail in that folder, as a reader hands them to the writers.
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class MailboxID
    {
        public string m_strMailboxID;
        public string m_strReaderID;
    }

    [Serializable]
    public class FolderID
    {
        public string m_strFolderID;
        public MailboxID m_objMailboxId;
    }

    [Serializable]
    public class MailID
    {
        private const char SEPARATOR = '|';

        public FolderID m_objFolderID;
        public string m_strMailID;

        public MailID()
        {
        }

        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strMailID)
        {
            m_objFolderID = new FolderID();
            m_objFolderID.m_strFolderID = p_strFolderID;
            m_objFolderID.m_objMailboxId = new MailboxID();
            m_objFolderID.m_objMailboxId.m_strReaderID = p_strReaderID;
            m_objFolderID.m_objMailboxId.m_strMailboxID = p_strMailboxID;
            m_strMailID = p_strMailID;
        }

        /// <summary>
        /// One string that names this mail: reader, mailbox, folder and mail ID joined by '|'
        /// (a '|' or '%' inside a part is escaped). GetMailIDObject reads it back.
        /// </summary>
        public string GetUniqueID()
        {
            MailboxID objMailbox = m_objFolderID == null ? null : m_objFolderID.m_objMailboxId;
            return Escape(objMailbox == null ? null : objMailbox.m_strReaderID) + SEPARATOR
                + Escape(objMailbox == null ? null : objMailbox.m_strMailboxID) + SEPARATOR
                + Escape(m_objFolderID == null ? null : m_objFolderID.m_strFolderID) + SEPARATOR
                + Escape(m_strMailID);
        }

        public static MailID GetMailIDObject(string p_strUniqueID)
        {
            string[] arrParts = p_strUniqueID.Split(SEPARATOR);
            if (arrParts.Length != 4)
                throw new FormatException("Not a mail unique ID: " + p_strUniqueID);
            return new MailID(Unescape(arrParts[0]), Unescape(arrParts[1]), Unescape(arrParts[2]), Unescape(arrParts[3]));
        }

        private static string Escape(string p_strValue)
        {
            return (p_strValue ?? string.Empty).Replace("%", "%25").Replace("|", "%7C");
        }

        private static string Unescape(string p_strValue)
        {
            return p_strValue.Replace("%7C", "|").Replace("%25", "%");
        }
    }
}
