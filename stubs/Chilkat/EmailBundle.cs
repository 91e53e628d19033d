// Stand-in for Chilkat.EmailBundle: the mails one fetch handed back, in the order of its message set.
using System.Collections.Generic;

namespace Chilkat
{
    public class EmailBundle
    {
        internal readonly List<Email> m_lstEmails = new List<Email>();

        public int MessageCount { get { return m_lstEmails.Count; } }

        /// <summary>The mail at p_iIndex, or null past the end.</summary>
        public Email GetEmail(int p_iIndex)
        {
            return p_iIndex >= 0 && p_iIndex < m_lstEmails.Count ? m_lstEmails[p_iIndex] : null;
        }
    }
}
