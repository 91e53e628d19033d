// Stands in for Methods of the maker's TORTEZA.MessagingHelper library: the helpers that write an
// item's properties as an HTML table (the body of an appointment's .msg file) and read the property
// table. RTF is turned into HTML by RtfPipe.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using TORTEZA.Properties;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    public partial class Methods
    {
        /// <summary>RTF destinations whose text is not part of the document's text.</summary>
        private static readonly string[] m_arrRtfSkippedGroups = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable", "generator" };

        /// <summary>A control word with its number, a hex character (\'e9) or a control symbol.</summary>
        private static readonly Regex m_objRtfControl = new Regex(@"\\([a-zA-Z]+)(-?\d+)? ?|\\'([0-9a-fA-F]{2})|\\(.)", RegexOptions.Singleline);

        #region Property table

        /// <summary>
        /// Reads the property table, an XML file of &lt;Property Name="..." DisplayName="..."
        /// ShowInMSG="true|false" /&gt; elements, into a dictionary keyed by Name (any case), in the
        /// file's order. DisplayName defaults to Name, ShowInMSG to true.
        /// </summary>
        public Dictionary<string, PropertyDetails> GetPropertyDetailsFromXMLFile(string p_strXmlFilePath)
        {
            Dictionary<string, PropertyDetails> dictProperties = new Dictionary<string, PropertyDetails>(StringComparer.OrdinalIgnoreCase);
            XmlDocument objDocument = new XmlDocument();
            using (FileStream objStream = File.OpenRead(p_strXmlFilePath))
                objDocument.Load(objStream);
            foreach (XmlElement objElement in objDocument.SelectNodes("//Property"))
            {
                PropertyDetails objDetails = new PropertyDetails();
                objDetails.Name = objElement.GetAttribute("Name");
                objDetails.DisplayName = objElement.HasAttribute("DisplayName") ? objElement.GetAttribute("DisplayName") : objDetails.Name;
                objDetails.ShowInMSG = !objElement.GetAttribute("ShowInMSG").Equals("false", StringComparison.OrdinalIgnoreCase);
                dictProperties[objDetails.Name] = objDetails;
            }
            return dictProperties;
        }

        /// <summary>
        /// The value of the item's field or property p_strName (any case); null when there is none
        /// or it is an unset date.
        /// </summary>
        public object GetFieldValue(object p_objItem, string p_strName)
        {
            const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            FieldInfo objField = p_objItem.GetType().GetField(p_strName, FLAGS);
            PropertyInfo objProperty = objField == null ? p_objItem.GetType().GetProperty(p_strName, FLAGS) : null;
            object objValue = objField != null ? objField.GetValue(p_objItem) : objProperty != null ? objProperty.GetValue(p_objItem, null) : null;
            return objValue is DateTime && (DateTime)objValue == DateTime.MinValue ? null : objValue;
        }

        #endregion

        #region HTML

        /// <summary>Opens the HTML page; the style sheet's text goes into its head when the file exists.</summary>
        public void AddHtmlHeaderDetails(string p_strCssFilePath, ref StringBuilder p_sb)
        {
            p_sb.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">");
            if (!string.IsNullOrEmpty(p_strCssFilePath) && File.Exists(p_strCssFilePath))
                p_sb.Append("<style type=\"text/css\">" + File.ReadAllText(p_strCssFilePath) + "</style>");
            p_sb.Append("</head><body>");
        }

        /// <summary>Closes the property table and the page.</summary>
        public void AddHtmlFooterDetails(ref StringBuilder p_sb)
        {
            p_sb.Append("</table></body></html>");
        }

        /// <summary>
        /// Appends a table row: the name and the value. A value that starts with '&lt;' is taken as
        /// HTML (a converted RTF body); any other is written as text.
        /// </summary>
        public void AppendPropertyNameAndValue(string p_strName, object p_objValue, ref StringBuilder p_sb)
        {
            string strValue = Convert.ToString(p_objValue) ?? string.Empty;
            if (!strValue.TrimStart().StartsWith("<"))
                strValue = WebUtility.HtmlEncode(strValue).Replace("\r\n", "\n").Replace("\n", "<br>");
            p_sb.Append("<tr><td><b>" + WebUtility.HtmlEncode(p_strName) + "</b></td><td>" + strValue + "</td></tr>");
        }

        /// <summary>
        /// Appends a row for each set field of the recurrence, named by its DisplayName in the
        /// property table (or its field name when the table has no row for it).
        /// </summary>
        public void AppendRecurrenceProperties(AppointmentRecurrence p_objRecurrence, ref StringBuilder p_sb, Dictionary<string, PropertyDetails> p_dictPropertyDetails)
        {
            if (p_objRecurrence == null)
                return;
            foreach (FieldInfo objField in p_objRecurrence.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object objValue = objField.GetValue(p_objRecurrence);
                if (objValue == null || (objField.FieldType.IsValueType && objValue.Equals(Activator.CreateInstance(objField.FieldType))))
                    continue;
                PropertyDetails objDetails;
                string strName = p_dictPropertyDetails != null && p_dictPropertyDetails.TryGetValue(objField.Name, out objDetails) ? objDetails.DisplayName : objField.Name;
                AppendPropertyNameAndValue(strName, objValue, ref p_sb);
            }
        }

        #endregion

        #region Value texts

        public string GetAppointmentString(AppointmentType p_enmType)
        {
            return SplitWords(p_enmType);
        }

        public string GetBusyString(BusyStatusType p_enmBusyStatus)
        {
            return SplitWords(p_enmBusyStatus);
        }

        public string GetImportanceString(ImportanceType p_enmImportance)
        {
            return SplitWords(p_enmImportance);
        }

        public string GetRecurrenceTypeString(RecurrencePatternType p_enmRecurrenceType)
        {
            return SplitWords(p_enmRecurrenceType);
        }

        /// <summary>The Outlook message class of the item kind, e.g. "IPM.Appointment".</summary>
        public string GetIPMClassString(IPMClassType p_enmClass)
        {
            switch (p_enmClass)
            {
                case IPMClassType.eMail: return "IPM.Note";
                case IPMClassType.Mcontact: return "IPM.Contact";
                default: return "IPM.Appointment";
            }
        }

        /// <summary>The attachments' names, separated by "; ".</summary>
        public string GetAttachmentNames(ArrayList p_arrAttachments)
        {
            if (p_arrAttachments == null)
                return string.Empty;
            return string.Join("; ", p_arrAttachments.OfType<Attachment>().Select(a => a.DisplayName ?? a.FileName));
        }

        /// <summary>"OutOfOffice" -> "Out Of Office".</summary>
        private static string SplitWords(Enum p_enmValue)
        {
            return Regex.Replace(p_enmValue.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        #endregion

        #region RTF

        /// <summary>The RTF as HTML; null when there is none or it can't be read.</summary>
        public string ConvertRtfToHtml(string p_strRtf)
        {
            if (string.IsNullOrEmpty(p_strRtf))
                return null;
            try
            {
                return RtfPipe.Rtf.ToHtml(p_strRtf);
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->ConvertRtfToHtml :: ", ex);
            }
            return null;
        }

        /// <summary>
        /// The text of the RTF: control words dropped, \par and \line as line breaks, \'hh as the
        /// character, and the font, colour and style tables and other non-text groups left out.
        /// </summary>
        public string GetPlainTextFromRtfScript(string p_strRtf)
        {
            if (string.IsNullOrEmpty(p_strRtf))
                return p_strRtf;
            StringBuilder sbText = new StringBuilder();
            Stack<bool> stkSkip = new Stack<bool>();
            bool blnSkip = false;
            for (int intIndex = 0; intIndex < p_strRtf.Length; intIndex++)
            {
                char chr = p_strRtf[intIndex];
                if (chr == '{')
                    stkSkip.Push(blnSkip);
                else if (chr == '}')
                    blnSkip = stkSkip.Count > 0 && stkSkip.Pop();
                else if (chr == '\\')
                {
                    Match objMatch = m_objRtfControl.Match(p_strRtf, intIndex);
                    intIndex += Math.Max(objMatch.Length, 1) - 1;
                    string strWord = objMatch.Groups[1].Value;
                    string strSymbol = objMatch.Groups[4].Value;
                    if (strSymbol == "*" || m_arrRtfSkippedGroups.Contains(strWord))
                        blnSkip = true;
                    else if (blnSkip)
                        continue;
                    else if (strWord == "par" || strWord == "line")
                        sbText.Append(Environment.NewLine);
                    else if (strWord == "tab")
                        sbText.Append('\t');
                    else if (objMatch.Groups[3].Success)
                        sbText.Append(Encoding.GetEncoding(1252).GetString(new byte[] { Convert.ToByte(objMatch.Groups[3].Value, 16) }));
                    else if (strSymbol == "\\" || strSymbol == "{" || strSymbol == "}")
                        sbText.Append(strSymbol);
                }
                else if (!blnSkip && chr != '\r' && chr != '\n')
                    sbText.Append(chr);
            }
            return sbText.ToString().Trim();
        }

        #endregion
    }
}
