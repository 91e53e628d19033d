// Part of the stand-in for Google's data servers: reads the vCards of <root>/<email>/contacts/*.vcf,
// from which the People and GData contacts stand-ins serve the account's contacts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Google
{
    internal class VCards
    {
        /// <summary>One content line: upper-case name, upper-case parameters (TYPE=a,b split into a and b), value.</summary>
        internal class Property
        {
            internal string Name;
            internal string[] Params;
            internal string Value;

            internal bool Is(string p_Type)
            {
                return Params.Contains(p_Type);
            }

            /// <summary>The value's parts split at unescaped ';', each unescaped.</summary>
            internal string[] Parts()
            {
                return Regex.Split(Value, @"(?<!\\);").Select(Unescape).ToArray();
            }
        }

        /// <summary>Every card of the account's contacts folder, each with an id (its UID, or file name and index).</summary>
        internal static List<KeyValuePair<string, List<Property>>> Read(string p_AccountFolder)
        {
            List<KeyValuePair<string, List<Property>>> lstCards = new List<KeyValuePair<string, List<Property>>>();
            string strFolder = Path.Combine(p_AccountFolder, "contacts");
            if (!Directory.Exists(strFolder))
                return lstCards;
            foreach (string strFile in Directory.GetFiles(strFolder, "*.vcf").OrderBy(f => f, StringComparer.Ordinal))
            {
                List<Property> lstCard = null;
                int iIndex = 0;
                foreach (Property objProperty in Lines(File.ReadAllLines(strFile)))
                {
                    if (objProperty.Name == "BEGIN" && objProperty.Value.Trim().ToUpperInvariant() == "VCARD")
                        lstCard = new List<Property>();
                    else if (objProperty.Name == "END" && lstCard != null)
                    {
                        Property objUid = lstCard.FirstOrDefault(p => p.Name == "UID");
                        string strId = objUid != null ? objUid.Value : Path.GetFileNameWithoutExtension(strFile) + (iIndex > 0 ? "-" + iIndex : "");
                        lstCards.Add(new KeyValuePair<string, List<Property>>(strId, lstCard));
                        lstCard = null;
                        iIndex++;
                    }
                    else if (lstCard != null)
                        lstCard.Add(objProperty);
                }
            }
            return lstCards;
        }

        internal static string Unescape(string p_Value)
        {
            return Regex.Replace(p_Value, @"\\([\\;,nN])", m => m.Groups[1].Value.ToLowerInvariant() == "n" ? "\n" : m.Groups[1].Value);
        }

        private static IEnumerable<Property> Lines(string[] p_Lines)
        {
            List<string> lstUnfolded = new List<string>();
            foreach (string strLine in p_Lines)
            {
                if (lstUnfolded.Count > 0 && strLine.Length > 0 && (strLine[0] == ' ' || strLine[0] == '\t'))
                    lstUnfolded[lstUnfolded.Count - 1] += strLine.Substring(1);
                else
                    lstUnfolded.Add(strLine);
            }
            foreach (string strLine in lstUnfolded)
            {
                int iColon = strLine.IndexOf(':');
                if (iColon < 0)
                    continue;
                string[] arrHead = strLine.Substring(0, iColon).ToUpperInvariant().Split(';');
                // "item1.EMAIL" groups are dropped; "TYPE=HOME,VOICE" and "HOME" both give HOME.
                yield return new Property
                {
                    Name = arrHead[0].Substring(arrHead[0].IndexOf('.') + 1),
                    Params = arrHead.Skip(1).SelectMany(p => p.StartsWith("TYPE=") ? p.Substring(5).Trim('"').Split(',') : new[] { p }).ToArray(),
                    Value = strLine.Substring(iColon + 1)
                };
            }
        }
    }
}
