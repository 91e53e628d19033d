// Stands in for the maker's PDF writer plug-in: writes every mail, contact (.vcf) and calendar
// item (.ics) it is given into the one PDF file at CreateWriterParams.p_strPath, over PDFsharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Logger;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace PDFWriter
{
    /// <summary>
    /// Each item starts a new page: a bold title (subject, contact name or event summary), its
    /// fields as "Label: value" lines, then for a mail its body as wrapped text; long text goes on
    /// over the following pages. Paper size
    /// and orientation come from CreateParams.pdfPageDetails, its margins are in centimetres.
    /// Release saves the file; APPEND adds pages to the file that is there.
    /// </summary>
    public class PDFFileWriter : IWriter
    {
        #region Private Member(s)
        private static ExceptionLogger m_objLogFile = new ExceptionLogger("PDFFileWriter");
        private static readonly Dictionary<string, string> m_dictLabels = new Dictionary<string, string>
        {
            { "FN", "Name" }, { "N", "Full name" }, { "TEL", "Phone" }, { "EMAIL", "E-mail" }, { "ADR", "Address" },
            { "ORG", "Company" }, { "TITLE", "Job title" }, { "NOTE", "Notes" }, { "BDAY", "Birthday" }, { "URL", "Web page" },
            { "SUMMARY", "Subject" }, { "DTSTART", "Start" }, { "DTEND", "End" }, { "LOCATION", "Location" },
            { "DESCRIPTION", "Description" }, { "ORGANIZER", "Organizer" }, { "ATTENDEE", "Attendee" }, { "RRULE", "Repeats" }
        };
        private static readonly string[] m_arrSkipped = { "VERSION", "PRODID", "PHOTO", "UID", "DTSTAMP" };
        private readonly object m_objLock = new object();
        private readonly string m_strPath;
        private Mode m_objMode;
        private PdfDocument m_objDocument;
        private PdfPage m_objPage;
        private XGraphics m_objGraphics;
        private PDFSettings m_objSettings;
        private double m_dblY;
        private XFont m_objFont;
        private XFont m_objBoldFont;
        private XFont m_objTitleFont;
        #endregion

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;

        public bool DiskFullContinue { get; set; }

        public PDFFileWriter(CreateWriterParams p_objCreateParam)
        {
            m_strPath = Local(p_objCreateParam.p_strPath);
            m_objMode = p_objCreateParam.objMode;
            try
            {
                if (!(GlobalFontSettings.FontResolver is DejaVuFontResolver))
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
                m_objFont = new XFont("DejaVu Sans", 10, XFontStyleEx.Regular);
                m_objBoldFont = new XFont("DejaVu Sans", 10, XFontStyleEx.Bold);
                m_objTitleFont = new XFont("DejaVu Sans", 14, XFontStyleEx.Bold);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("PDFFileWriter", "PDFFileWriter", ex);
            }
        }

        /// <summary>
        /// A PDF has no folders: a folder needs nothing written.
        /// </summary>
        public void AddFolder(Folder p_objFolder)
        {
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams)
        {
            GenericMessageItem objItem = p_objCreateParams.objGenericMsgItem;
            Mail objMail = objItem as Mail;
            string strFolder = objMail != null && !string.IsNullOrEmpty(objMail.m_strFolderPath) ? objMail.m_strFolderPath : p_objFolder?.m_folderPath;
            bool bSuccess = false;
            try
            {
                lock (m_objLock)
                {
                    if (m_objDocument == null)
                        Open();
                    m_objSettings = p_objCreateParams.pdfPageDetails;
                    if (objMail != null)
                        WriteMail(objMail, strFolder);
                    else if (objItem is ContactItem)
                        WriteCards(((ContactItem)objItem).VCardPath, "VCARD", objItem.Subject);
                    else if (objItem is AppointmentItem)
                        WriteCards(((AppointmentItem)objItem).ICSPath, "VEVENT", objItem.Subject);
                    else
                        throw new NotSupportedException("Not a mail, contact or calendar item");
                }
                bSuccess = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("PDFFileWriter", "AddItem", ex);
            }
            // The host counts a written mail itself and halves its PDF counts: a mail is also
            // reported here.
            if (bSuccess ? objMail != null && OnExportSuccess != null : OnExportFailure != null)
            {
                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.Type = ItemType.MAIL;
                objItemInfo.Subject = objItem?.Subject;
                objItemInfo.FolderPath = strFolder;
                objItemInfo.EmlPath = m_strPath;
                objItemInfo.ReaderID = objMail?.m_objMailID?.m_objFolderID?.m_objMailboxId?.m_strReaderID;
                objItemInfo.ExportedEntryID = objMail?.m_objMailID?.GetUniqueID();
                if (bSuccess)
                    OnExportSuccess(objItemInfo);
                else
                    OnExportFailure(objItemInfo);
            }
            return bSuccess;
        }

        public void Release()
        {
            lock (m_objLock)
            {
                try
                {
                    if (m_objGraphics != null)
                        m_objGraphics.Dispose();
                    if (m_objDocument != null && m_objDocument.PageCount > 0)
                        m_objDocument.Save(m_strPath);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("PDFFileWriter", "Release", ex);
                }
                finally
                {
                    m_objGraphics = null;
                    m_objPage = null;
                    m_objDocument = null;
                }
            }
        }

        #region Private Method(s)
        /// <summary>
        /// Starts the document; in APPEND mode (and after a Release) from the file that is there.
        /// </summary>
        private void Open()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_strPath)));
            m_objDocument = m_objMode == Mode.APPEND && File.Exists(m_strPath)
                ? PdfReader.Open(new MemoryStream(File.ReadAllBytes(m_strPath)), PdfDocumentOpenMode.Modify)
                : new PdfDocument();
            m_objMode = Mode.APPEND;
        }

        private void WriteMail(Mail p_objMail, string p_strFolder)
        {
            StartItem(string.IsNullOrEmpty(p_objMail.Subject) ? "(no subject)" : p_objMail.Subject);
            WriteField("From", string.IsNullOrEmpty(p_objMail.SenderName) || p_objMail.SenderName == p_objMail.SenderEmailAddress
                ? p_objMail.SenderEmailAddress : p_objMail.SenderName + " <" + p_objMail.SenderEmailAddress + ">");
            WriteField("To", p_objMail.To);
            WriteField("Cc", p_objMail.CC);
            WriteField("Bcc", p_objMail.BCC);
            WriteField("Date", (p_objMail.SentOn != DateTime.MinValue ? p_objMail.SentOn : p_objMail.ReceivedDateTime).ToString("yyyy-MM-dd HH:mm:ss"));
            WriteField("Subject", p_objMail.Subject);
            WriteField("Folder", p_strFolder);
            if (p_objMail.Attachments != null)
            {
                List<string> lstNames = new List<string>();
                foreach (Attachment objAttachment in p_objMail.Attachments)
                    lstNames.Add(objAttachment.FileName ?? objAttachment.DisplayName);
                WriteField("Attachments", string.Join("; ", lstNames));
            }
            m_dblY += m_objFont.GetHeight();
            WriteText(string.IsNullOrEmpty(p_objMail.Body) ? HtmlToText(p_objMail.HTMLBody) : p_objMail.Body, m_objFont, 0);
        }

        /// <summary>
        /// Writes each p_strComponent (VCARD or VEVENT) of a vCard or iCalendar file as an item:
        /// its name (FN) or summary as title, then each of its properties.
        /// </summary>
        private void WriteCards(string p_strPath, string p_strComponent, string p_strTitle)
        {
            string strText = Regex.Replace(File.ReadAllText(Local(p_strPath)), @"\r?\n[ \t]", "");
            List<List<string[]>> lstCards = new List<List<string[]>>();
            Stack<string> stkComponents = new Stack<string>();
            foreach (string strLine in strText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int intColon = 0;
                for (bool bQuoted = false; intColon < strLine.Length && (bQuoted || strLine[intColon] != ':'); intColon++)
                    bQuoted ^= strLine[intColon] == '"';
                if (intColon == strLine.Length)
                    continue;
                string strName = strLine.Substring(0, intColon), strValue = strLine.Substring(intColon + 1);
                string strKey = strName.Split(';')[0].Trim().ToUpperInvariant();
                if (strKey == "BEGIN")
                {
                    stkComponents.Push(strValue.Trim().ToUpperInvariant());
                    if (stkComponents.Peek() == p_strComponent)
                        lstCards.Add(new List<string[]>());
                }
                else if (strKey == "END" && stkComponents.Count > 0)
                    stkComponents.Pop();
                else if (stkComponents.Count > 0 && stkComponents.Peek() == p_strComponent && Array.IndexOf(m_arrSkipped, strKey) < 0)
                    lstCards[lstCards.Count - 1].Add(new[] { strKey, strName, strValue });
            }
            if (lstCards.Count == 0)
                throw new InvalidDataException("No " + p_strComponent + " in " + p_strPath);
            foreach (List<string[]> lstCard in lstCards)
            {
                string[] arrTitle = lstCard.Find(p => p[0] == "FN" || p[0] == "SUMMARY");
                string strTitle = arrTitle != null ? Value(arrTitle[2]) : p_strTitle;
                StartItem(string.IsNullOrEmpty(strTitle) ? "(no name)" : strTitle);
                foreach (string[] arrProperty in lstCard)
                    WriteField(Label(arrProperty[0], arrProperty[1]), Value(arrProperty[2]));
            }
        }

        /// <summary>
        /// The label of a property: its name in words, with its kind (TYPE), time zone or
        /// common name, e.g. "Phone (CELL)".
        /// </summary>
        private static string Label(string p_strKey, string p_strName)
        {
            string strLabel;
            if (!m_dictLabels.TryGetValue(p_strKey, out strLabel))
                strLabel = p_strKey;
            List<string> lstKinds = new List<string>();
            string[] arrParams = p_strName.Split(';');
            for (int i = 1; i < arrParams.Length; i++)
            {
                int intEquals = arrParams[i].IndexOf('=');
                string strParam = intEquals < 0 ? "TYPE" : arrParams[i].Substring(0, intEquals).Trim().ToUpperInvariant();
                if (strParam == "TYPE" || strParam == "TZID" || strParam == "CN")
                    lstKinds.Add(arrParams[i].Substring(intEquals + 1).Trim('"'));
            }
            return lstKinds.Count == 0 ? strLabel : strLabel + " (" + string.Join(", ", lstKinds) + ")";
        }

        /// <summary>
        /// A property value as text: escapes undone, parts (split at ';') joined by ", ",
        /// "mailto:" dropped and dates written out.
        /// </summary>
        private static string Value(string p_strValue)
        {
            List<string> lstParts = new List<string>();
            foreach (string strPart in p_strValue.Replace("\\\\", "\u0001").Replace("\\;", "\u0002").Split(';'))
            {
                string strText = strPart.Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\,", ",").Replace('\u0002', ';').Replace('\u0001', '\\').Trim();
                if (strText.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                    strText = strText.Substring(7);
                strText = Regex.Replace(strText, @"^(\d{4})-?(\d{2})-?(\d{2})(T(\d{2}):?(\d{2}):?\d{2}(Z?))?$", m => m.Groups[1] + "-" + m.Groups[2] + "-" + m.Groups[3]
                    + (m.Groups[4].Success ? " " + m.Groups[5] + ":" + m.Groups[6] + (m.Groups[7].Length > 0 ? " UTC" : "") : ""));
                if (strText.Length > 0)
                    lstParts.Add(strText);
            }
            return string.Join(", ", lstParts);
        }

        private static string HtmlToText(string p_strHtml)
        {
            if (string.IsNullOrEmpty(p_strHtml))
                return string.Empty;
            string strText = Regex.Replace(p_strHtml, @"<(script|style|head)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            strText = Regex.Replace(strText, @"\s+", " ");
            strText = Regex.Replace(strText, @"<br\b[^>]*>|</(p|div|tr|li|h\d|table)\s*>", "\n", RegexOptions.IgnoreCase);
            strText = WebUtility.HtmlDecode(Regex.Replace(strText, @"<[^>]*>", ""));
            return Regex.Replace(Regex.Replace(strText, @" *\n *", "\n"), @"\n{3,}", "\n\n").Trim();
        }

        /// <summary>
        /// Starts an item on a new page with its title.
        /// </summary>
        private void StartItem(string p_strTitle)
        {
            NewPage();
            WriteText(p_strTitle, m_objTitleFont, 0);
            m_dblY += m_objFont.GetHeight() / 2;
        }

        private void NewPage()
        {
            if (m_objGraphics != null)
                m_objGraphics.Dispose();
            PageSize enmSize;
            XSize objSize = PageSizeConverter.ToSize(m_objSettings != null && Enum.TryParse(m_objSettings.Paper_Size, true, out enmSize)
                && Enum.IsDefined(typeof(PageSize), enmSize) && enmSize != PageSize.Undefined ? enmSize : PageSize.Letter);
            bool bLandscape = m_objSettings != null && "Landscape".Equals(m_objSettings.Paper_Orientation, StringComparison.OrdinalIgnoreCase);
            m_objPage = m_objDocument.AddPage();
            m_objPage.Width = XUnit.FromPoint(bLandscape ? Math.Max(objSize.Width, objSize.Height) : Math.Min(objSize.Width, objSize.Height));
            m_objPage.Height = XUnit.FromPoint(bLandscape ? Math.Min(objSize.Width, objSize.Height) : Math.Max(objSize.Width, objSize.Height));
            m_objGraphics = XGraphics.FromPdfPage(m_objPage);
            m_dblY = Margin(m_objSettings?.Top_Margin);
        }

        private void WriteField(string p_strLabel, string p_strValue)
        {
            if (string.IsNullOrEmpty(p_strValue))
                return;
            if (m_dblY + m_objBoldFont.GetHeight() > m_objPage.Height.Point - Margin(m_objSettings?.Bottom_Margin))
                NewPage();
            m_objGraphics.DrawString(p_strLabel + ": ", m_objBoldFont, XBrushes.Black, Margin(m_objSettings?.Left_Margin), m_dblY, XStringFormats.TopLeft);
            WriteText(p_strValue, m_objFont, m_objGraphics.MeasureString(p_strLabel + ": ", m_objBoldFont).Width);
        }

        /// <summary>
        /// Writes p_strText from the current line, p_dblIndent points in from the left margin,
        /// wrapped at spaces (inside a word where it does not fit a line); a full page goes on
        /// on a new one.
        /// </summary>
        private void WriteText(string p_strText, XFont p_objFont, double p_dblIndent)
        {
            double dblLeft = Margin(m_objSettings?.Left_Margin) + p_dblIndent;
            double dblLine = p_objFont.GetHeight();
            foreach (string strParagraph in (p_strText ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Replace("\t", "    ").Split('\n'))
            {
                string strRest = strParagraph.TrimEnd();
                do
                {
                    if (m_dblY + dblLine > m_objPage.Height.Point - Margin(m_objSettings?.Bottom_Margin))
                        NewPage();
                    int intFit = Fit(strRest, p_objFont, m_objPage.Width.Point - Margin(m_objSettings?.Right_Margin) - dblLeft);
                    if (intFit > 0)
                        m_objGraphics.DrawString(strRest.Substring(0, intFit), p_objFont, XBrushes.Black, dblLeft, m_dblY, XStringFormats.TopLeft);
                    m_dblY += dblLine;
                    strRest = strRest.Substring(intFit).TrimStart();
                } while (strRest.Length > 0);
            }
        }

        /// <summary>
        /// How many leading characters of p_strText fit in p_dblWidth, ending before a space
        /// where there is one.
        /// </summary>
        private int Fit(string p_strText, XFont p_objFont, double p_dblWidth)
        {
            if (m_objGraphics.MeasureString(p_strText, p_objFont).Width <= p_dblWidth)
                return p_strText.Length;
            int intLow = 1, intHigh = p_strText.Length - 1;
            while (intLow < intHigh)
            {
                int intMiddle = (intLow + intHigh + 1) / 2;
                if (m_objGraphics.MeasureString(p_strText.Substring(0, intMiddle), p_objFont).Width <= p_dblWidth)
                    intLow = intMiddle;
                else
                    intHigh = intMiddle - 1;
            }
            int intSpace = p_strText.LastIndexOf(' ', Math.Min(intLow, p_strText.Length - 1));
            return intSpace > 0 ? intSpace : intLow;
        }

        /// <summary>
        /// A margin in points from its text in centimetres; 2 cm when it is not given.
        /// </summary>
        private static double Margin(string p_strCentimetres)
        {
            double dblMargin;
            return XUnit.FromCentimeter(double.TryParse(p_strCentimetres, NumberStyles.Float, CultureInfo.InvariantCulture, out dblMargin) ? dblMargin : 2.0).Point;
        }

        /// <summary>
        /// The host's paths are joined with '\': on Linux they name '/' folders.
        /// </summary>
        private static string Local(string p_strPath)
        {
            return Path.DirectorySeparatorChar == '/' && p_strPath != null ? p_strPath.Replace('\\', '/') : p_strPath;
        }
        #endregion
    }
}
