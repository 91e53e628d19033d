// Stand-in for Chilkat.Email, Chilkat's parsed e-mail object, over MimeKit. It holds only the
// members that 012's EmailEngine2 calls (its date filter).
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Chilkat
{
    public class Email : IDisposable
    {
        // A header field line: a name of printable characters but ':', then ':'.
        private static readonly Regex m_objHeaderLine = new Regex(@"^[!-9;-~]+:", RegexOptions.Multiline);

        private MimeMessage m_objMessage;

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

        public void Dispose()
        {
            m_objMessage = null;
        }
    }
}
