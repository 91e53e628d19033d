// Stand-in for Chilkat.MessageSet: the ids of mails of the selected mailbox, UIDs or (HasUids false)
// sequence numbers, each once, in the order they were put in.
using System.Collections.Generic;

namespace Chilkat
{
    public class MessageSet
    {
        internal readonly List<int> m_lstIds = new List<int>();

        public bool HasUids { get; set; } = true;
        public int Count { get { return m_lstIds.Count; } }

        /// <summary>The id at p_iIndex, or -1 past the end.</summary>
        public int GetId(int p_iIndex)
        {
            return p_iIndex >= 0 && p_iIndex < m_lstIds.Count ? m_lstIds[p_iIndex] : -1;
        }

        public void InsertId(int p_iId)
        {
            if (!m_lstIds.Contains(p_iId))
                m_lstIds.Add(p_iId);
        }

        public void RemoveId(int p_iId)
        {
            m_lstIds.Remove(p_iId);
        }
    }
}
