// Stand-in for Aspose.Email.Mapi.MapiContact (a contact read from a vCard), which can't be had here.
using System;
using System.IO;

namespace Aspose.Email.Mapi
{
    public class MapiContact
    {
        /// <summary>Reads the first vCard in the file; throws when the file holds no complete vCard.</summary>
        public static MapiContact FromVCard(string p_FilePath)
        {
            bool bInCard = false;
            foreach (string strLine in File.ReadAllLines(p_FilePath))
            {
                string strLineUpper = strLine.Trim().ToUpperInvariant();
                if (strLineUpper == "BEGIN:VCARD")
                    bInCard = true;
                else if (strLineUpper == "END:VCARD" && bInCard)
                    return new MapiContact();
            }
            throw new FormatException("No complete vCard in " + p_FilePath);
        }
    }
}
