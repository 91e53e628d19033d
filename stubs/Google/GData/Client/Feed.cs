// Stand-in for Google.GData.Client.Feed<T>: the entries of a GData feed (all of them, in one piece).
using System.Collections.Generic;

namespace Google.GData.Client
{
    public class Feed<T>
    {
        internal Feed(IList<T> p_Entries)
        {
            Entries = p_Entries;
        }

        public bool AutoPaging { get; set; }
        public IEnumerable<T> Entries { get; private set; }
        /// <summary>The feed itself: all entries come in this one piece, so it has no next chunk.</summary>
        public AtomFeed AtomFeed { get; } = new AtomFeed();
    }
}
