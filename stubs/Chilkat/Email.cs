// Stand-in for Chilkat.Email, Chilkat's parsed e-mail object, over MimeKit: the members that 012's
// EmailEngine2 (its date filter) and 008's mail download call. A mail fetched by Chilkat.Imap keeps
// its UID and flags.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MailKit;
using MimeKit;

namespace Chilkat
{
    public class Email : IDisposable
    {
        // A header field line: a name of printable characters but ':', then ':'.
        private static readonly Regex m_objHeaderLine = new Regex(@"^[!-9;-~]+:", RegexOptions.Multiline);

        private MimeMessage m_objMessage;
        internal uint m_iUid;
        internal MessageFlags? m_objFlags;
        internal ISet<string> m_setKeywords = new HashSet<string>();

        public Email()
        {
        }

        internal Email(MimeMessage p_objMessage, uint p_iUid, MessageFlags? p_objFlags, ISet<string> p_setKeywords)
        {
            m_objMessage = p_objMessage;
            m_iUid = p_iUid;
            m_objFlags = p_objFlags;
            m_setKeywords = p_setKeywords ?? m_setKeywords;
        }

        /// <summary>
        /// Loads the e-mail from MIME text. Lines before the first header field (such as a
        /// protocol reply line) are passed over. Returns false when the text can't be parsed.
        /// </summary>
        public bool SetFromMimeText(string p_strMimeText)
        {
            try
            {
                Match objMatch = m_objHeaderLine.Match(p_strMimeText ?? string.Empty);
                string strText = objMatch.Success ? p_strMimeText.Substring(objMatch.Index) : string.Empty;
                using (MemoryStream objStream = new MemoryStream(Encoding.UTF8.GetBytes(strText)))
                    m_objMessage = MimeMessage.Load(objStream);
                return true;
            }
            catch (Exception)
            {
                m_objMessage = null;
                return false;
            }
        }

        /// <summary>
        /// The Date header in local time; DateTime.MinValue when there is none.
        /// </summary>
        public DateTime LocalDate
        {
            get
            {
                if (m_objMessage == null || m_objMessage.Date == DateTimeOffset.MinValue)
                    return DateTime.MinValue;
                return m_objMessage.Date.LocalDateTime;
            }
        }

        /// <summary>The Date header in local time, as LocalDate.</summary>
        public DateTime EmailDate { get { return LocalDate; } }

        public string Subject { get { return m_objMessage == null ? string.Empty : m_objMessage.Subject ?? string.Empty; } }

        /// <summary>The From field as written, e.g. "Ann &lt;ann@x.org&gt;".</summary>
        public string From { get { return m_objMessage == null ? string.Empty : m_objMessage.From.ToString(); } }
        public string FromName { get { return First(m => m.From, a => a.Name); } }
        public string FromAddress { get { return First(m => m.From, a => a.Address); } }

        /// <summary>The plain-text body, else the HTML body.</summary>
        public string Body { get { return m_objMessage == null ? string.Empty : m_objMessage.TextBody ?? m_objMessage.HtmlBody ?? string.Empty; } }

        /// <summary>The HTML body (empty when there is none) as it reads in the given charset (e.g. "utf-8").</summary>
        public string GetMbHtmlBody(string p_strCharset)
        {
            Encoding objEncoding = Encoding.GetEncoding(p_strCharset);
            return objEncoding.GetString(objEncoding.GetBytes(m_objMessage == null ? string.Empty : m_objMessage.HtmlBody ?? string.Empty));
        }

        public int NumTo { get { return Addresses(m => m.To).Count; } }
        public int NumCC { get { return Addresses(m => m.Cc).Count; } }
        public int NumBcc { get { return Addresses(m => m.Bcc).Count; } }
        public string GetTo(int p_iIndex) { return Addresses(m => m.To)[p_iIndex].ToString(); }
        public string GetCC(int p_iIndex) { return Addresses(m => m.Cc)[p_iIndex].ToString(); }
        public string GetBcc(int p_iIndex) { return Addresses(m => m.Bcc)[p_iIndex].ToString(); }

        public int NumAttachments { get { return Attachments().Count; } }

        public string GetAttachmentFilename(int p_iIndex)
        {
            return Attachments()[p_iIndex].FileName;
        }

        /// <summary>The attachment's content, decoded.</summary>
        public byte[] GetAttachmentData(int p_iIndex)
        {
            using (MemoryStream objStream = new MemoryStream())
            {
                Attachments()[p_iIndex].Content.DecodeTo(objStream);
                return objStream.ToArray();
            }
        }

        public int GetAttachmentSize(int p_iIndex)
        {
            return GetAttachmentData(p_iIndex).Length;
        }

        /// <summary>The whole mail as MIME text.</summary>
        public string GetMime()
        {
            if (m_objMessage == null)
                return string.Empty;
            using (MemoryStream objStream = new MemoryStream())
            {
                m_objMessage.WriteTo(objStream);
                return Encoding.UTF8.GetString(objStream.ToArray());
            }
        }

        private List<MailboxAddress> Addresses(Func<MimeMessage, InternetAddressList> p_objList)
        {
            return m_objMessage == null ? new List<MailboxAddress>() : p_objList(m_objMessage).Mailboxes.ToList();
        }

        private string First(Func<MimeMessage, InternetAddressList> p_objList, Func<MailboxAddress, string> p_objPart)
        {
            MailboxAddress objAddress = Addresses(p_objList).FirstOrDefault();
            return objAddress == null ? string.Empty : p_objPart(objAddress) ?? string.Empty;
        }

        private List<MimePart> Attachments()
        {
            return m_objMessage == null ? new List<MimePart>() : m_objMessage.Attachments.OfType<MimePart>().ToList();
        }

        public void Dispose()
        {
            m_objMessage = null;
        }
    }
}
