// Stands in for the COM library CHILKATMAILLib2 (Chilkat Mail ActiveX, interop types ChilkatEmail2 /
// ChilkatEmail2Class), which can't be had. Holds only the members that 009_MBoxLibrary calls,
// written from those callers, and does the work over MimeKit.
using System;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace CHILKATMAILLib2
{
    /// <summary>
    /// One e-mail, as the COM interop interface exposes it.
    /// </summary>
    public interface ChilkatEmail2
    {
        /// <summary>Loads an .eml file; returns 1 on success, 0 on failure (see LastErrorText).</summary>
        int LoadEml(string filename);

        /// <summary>Text of the last error; empty after a successful load.</summary>
        string LastErrorText { get; }

        /// <summary>The sender's e-mail address.</summary>
        string FromAddress { get; }

        /// <summary>The message date in local time.</summary>
        DateTime LocalDate { get; }

        /// <summary>The whole message as MIME text, CRLF line endings, ending with CRLF.</summary>
        string GetMime();
    }

    /// <summary>
    /// The class implementing <see cref="ChilkatEmail2"/>.
    /// </summary>
    public class ChilkatEmail2Class : ChilkatEmail2
    {
        #region Private Members
        private MimeMessage m_Message = null;
        private string m_LastErrorText = string.Empty;
        private DateTime m_LocalDate = DateTime.Now;
        #endregion

        public int LoadEml(string p_Filename)
        {
            m_LastErrorText = string.Empty;
            try
            {
                MimeMessage l_Message = MimeMessage.Load(p_Filename);
                m_Message = l_Message;
                // A message without a Date header takes the time of loading, fixed once here.
                m_LocalDate = l_Message.Headers.Contains(HeaderId.Date)
                    ? l_Message.Date.LocalDateTime
                    : DateTime.Now;
                return 1;
            }
            catch (Exception ex)
            {
                m_Message = null;
                m_LastErrorText = "LoadEml: " + p_Filename + ": " + ex.Message;
                return 0;
            }
        }

        public string LastErrorText
        {
            get { return m_LastErrorText; }
        }

        public string FromAddress
        {
            get
            {
                if (m_Message == null)
                    return string.Empty;
                MailboxAddress l_From = m_Message.From.Mailboxes.FirstOrDefault();
                return l_From == null ? string.Empty : l_From.Address;
            }
        }

        public DateTime LocalDate
        {
            get { return m_LocalDate; }
        }

        public string GetMime()
        {
            if (m_Message == null)
                return string.Empty;
            FormatOptions l_Options = FormatOptions.Default.Clone();
            l_Options.NewLineFormat = NewLineFormat.Dos;
            using (MemoryStream l_Stream = new MemoryStream())
            {
                m_Message.WriteTo(l_Options, l_Stream);
                string l_Mime = Encoding.UTF8.GetString(l_Stream.ToArray());
                if (!l_Mime.EndsWith("\r\n", StringComparison.Ordinal))
                    l_Mime += "\r\n";
                return l_Mime;
            }
        }
    }
}
