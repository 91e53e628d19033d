// Part of the stand-in for Google's data servers: the result pages of its listings, where a page token is
// the index of the page's first item and the last page has no next token.
using System.Collections.Generic;
using System.Linq;

namespace Google
{
    internal static class Paging
    {
        internal static List<T> Page<T>(IList<T> p_Items, string p_Token, int p_Size, out string p_NextToken)
        {
            int iStart = string.IsNullOrEmpty(p_Token) ? 0 : int.Parse(p_Token);
            p_NextToken = iStart + p_Size < p_Items.Count ? (iStart + p_Size).ToString() : null;
            return p_Items.Skip(iStart).Take(p_Size).ToList();
        }
    }
}
