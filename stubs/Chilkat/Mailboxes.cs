// Stand-in for Chilkat.Mailboxes, the list of mailbox names that Chilkat.Imap hands back.
using System.Collections.Generic;

namespace Chilkat
{
    public class Mailboxes
    {
        internal readonly List<string> m_lstNames = new List<string>();

        public int Count { get { return m_lstNames.Count; } }

        /// <summary>The full name of the mailbox at p_iIndex, e.g. "[Gmail]/Sent Mail".</summary>
        public string GetName(int p_iIndex)
        {
            return p_iIndex >= 0 && p_iIndex < m_lstNames.Count ? m_lstNames[p_iIndex] : null;
        }
    }
}
