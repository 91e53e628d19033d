// Stand-in for Aspose.Email.Mapi.MapiContact (a contact read from a vCard), which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Email.Mapi
{
    public class MapiContact
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();

        /// <summary>Reads the first vCard (2.1, 3.0 or 4.0) in the file: its N and FN.</summary>
        public static MapiContact FromVCard(string p_FilePath)
        {
            MapiContact objContact = new MapiContact();
            bool bInCard = false;
            foreach (string strLine in Unfold(File.ReadAllLines(p_FilePath)))
            {
                int iColon = strLine.IndexOf(':');
                if (iColon < 0)
                    continue;
                string[] arrHead = strLine.Substring(0, iColon).Split(';');
                string strName = arrHead[0].ToUpperInvariant();
                string strValue = strLine.Substring(iColon + 1);
                if (Array.Exists(arrHead, p => p.ToUpperInvariant() == "ENCODING=QUOTED-PRINTABLE"))
                    strValue = DecodeQuotedPrintable(strValue);
                if (strName == "BEGIN" && strValue.Trim().ToUpperInvariant() == "VCARD")
                    bInCard = true;
                else if (strName == "END" && bInCard)
                    return objContact;
                else if (strName == "FN" && bInCard)
                    objContact.NameInfo.DisplayName = Unescape(strValue);
                else if (strName == "N" && bInCard)
                {
                    // Family;Given;Additional;Prefix;Suffix
                    string[] arrParts = Regex.Split(strValue, @"(?<!\\);");
                    objContact.NameInfo.Surname = Unescape(arrParts[0]);
                    objContact.NameInfo.GivenName = arrParts.Length > 1 ? Unescape(arrParts[1]) : null;
                    objContact.NameInfo.MiddleName = arrParts.Length > 2 ? Unescape(arrParts[2]) : null;
                }
            }
            throw new FormatException("No complete vCard in " + p_FilePath);
        }

        private static IEnumerable<string> Unfold(string[] p_Lines)
        {
            string strCurrent = null;
            foreach (string strLine in p_Lines)
            {
                if (strCurrent != null && strLine.Length > 0 && (strLine[0] == ' ' || strLine[0] == '\t'))
                {
                    strCurrent += strLine.Substring(1);
                    continue;
                }
                if (strCurrent != null)
                    yield return strCurrent;
                strCurrent = strLine;
            }
            if (strCurrent != null)
                yield return strCurrent;
        }

        private static string Unescape(string p_Value)
        {
            return Regex.Replace(p_Value, @"\\([\\;,nN])", m => m.Groups[1].Value.ToLowerInvariant() == "n" ? "\n" : m.Groups[1].Value).Trim('\0');
        }

        /// <summary>"=XX" becomes the byte XX (text read as UTF-8); anything else stays.</summary>
        private static string DecodeQuotedPrintable(string p_Value)
        {
            List<byte> lstBytes = new List<byte>();
            for (int i = 0; i < p_Value.Length; i++)
            {
                if (p_Value[i] == '=' && i + 2 < p_Value.Length && Uri.IsHexDigit(p_Value[i + 1]) && Uri.IsHexDigit(p_Value[i + 2]))
                {
                    lstBytes.Add(Convert.ToByte(p_Value.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    int iLen = char.IsHighSurrogate(p_Value[i]) && i + 1 < p_Value.Length ? 2 : 1;
                    lstBytes.AddRange(Encoding.UTF8.GetBytes(p_Value.Substring(i, iLen)));
                    i += iLen - 1;
                }
            }
            return Encoding.UTF8.GetString(lstBytes.ToArray());
        }
    }
}
