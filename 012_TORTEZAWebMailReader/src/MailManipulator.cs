using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using MimeKit.Utils;
using TORTEZA.SysMessagingItems;
using Attachment = TORTEZA.SysMessagingItems.Attachment;

namespace TORTEZA.WebMailReader
{
    #region Delegates
    /// <summary>Raised for each attachment found in a mail; the argument is an Attachment.</summary>
    internal delegate void AttachmentFound(object p_objAttachment);

    /// <summary>Raised by MailManipulator for each attachment of the mail it maps.</summary>
    internal delegate void AttachmentFound1(object p_objAttachment);
    #endregion

    /// <summary>
    /// Which attachments MailManipulator keeps; null keeps all of them.
    /// </summary>
    internal class AttachFilterOptions
    {
    }

    /// <summary>
    /// Turns a downloaded .eml file into the fields of a Mail.
    /// </summary>
    internal class MailManipulator
    {
        #region Variables
        private const string CLASS_NAME = "MailManipulator";
        // One char per byte, so the IMAP literal size counts the same in bytes and chars.
        private static readonly Encoding m_objLatin1 = Encoding.GetEncoding(28591);
        private static readonly Regex m_objFetchLiteral = new Regex(@"^\* \d+ FETCH [^\r\n]*\{(\d+)\}\r\n", RegexOptions.Multiline);

        public event AttachmentFound1 eGetAttachment;

        /// <summary>The Mail being filled; the caller sets it before MailHeaderPropertiesMapping.</summary>
        public Mail m_objMail;
        #endregion

        #region Methods
        /// <summary>
        /// Reads the .eml file, first cutting a saved IMAP FETCH reply down to the message it
        /// carries (the file is rewritten as a plain .eml), and fills m_objMail's sender,
        /// recipients, subject, dates, bodies and attachments. Throws when the file is missing.
        /// p_strFolderPath and p_strDestinationPath are not used: the caller sets the folder path.
        /// </summary>
        public void MailHeaderPropertiesMapping(string p_strEmlFileName, string p_strFolderPath, string p_strDestinationPath, AttachFilterOptions p_objFilterOption)
        {
            string strRaw = m_objLatin1.GetString(File.ReadAllBytes(p_strEmlFileName));
            Match objMatch = m_objFetchLiteral.Match(strRaw);
            if (objMatch.Success)
            {
                int iStart = objMatch.Index + objMatch.Length;
                int iSize = Math.Min(int.Parse(objMatch.Groups[1].Value), strRaw.Length - iStart);
                File.WriteAllBytes(p_strEmlFileName, m_objLatin1.GetBytes(strRaw.Substring(iStart, iSize)));
            }

            MimeMessage objMessage;
            using (FileStream objStream = File.OpenRead(p_strEmlFileName))
                objMessage = MimeMessage.Load(objStream);

            MailboxAddress objFrom = objMessage.From.Mailboxes.FirstOrDefault();
            m_objMail.Subject = objMessage.Subject ?? string.Empty;
            m_objMail.SenderName = objFrom == null ? string.Empty : (objFrom.Name ?? string.Empty);
            m_objMail.SenderEmailAddress = objFrom == null ? string.Empty : objFrom.Address;
            m_objMail.To = JoinAddresses(objMessage.To);
            m_objMail.CC = JoinAddresses(objMessage.Cc);
            m_objMail.BCC = JoinAddresses(objMessage.Bcc);
            m_objMail.Body = objMessage.TextBody;
            m_objMail.HTMLBody = objMessage.HtmlBody;

            // Received is the date after the last ';' of the newest Received header.
            DateTimeOffset objReceived = DateTimeOffset.MinValue;
            string strReceived = objMessage.Headers[HeaderId.Received];
            bool bReceived = strReceived != null && DateUtils.TryParse(strReceived.Substring(strReceived.LastIndexOf(';') + 1), out objReceived);
            DateTime dtReceived = bReceived ? objReceived.LocalDateTime : DateTime.Now;
            m_objMail.SentOn = objMessage.Date == DateTimeOffset.MinValue ? dtReceived : objMessage.Date.LocalDateTime;
            m_objMail.ReceivedDateTime = bReceived ? dtReceived : m_objMail.SentOn;
            m_objMail.CreationTime = m_objMail.SentOn;
            m_objMail.LastModificationTime = m_objMail.ReceivedDateTime;

            ArrayList arrAttachments = new ArrayList();
            foreach (MimeEntity objEntity in objMessage.Attachments)
            {
                try
                {
                    arrAttachments.Add(GetAttachment(objEntity));
                    if (eGetAttachment != null)
                        eGetAttachment(arrAttachments[arrAttachments.Count - 1]);
                }
                catch (Exception ex)
                {
                    EmailEngine2.m_objLogFile.LogError(CLASS_NAME, "MailHeaderPropertiesMapping", ex);
                }
            }
            m_objMail.Attachments = arrAttachments.Count > 0 ? arrAttachments : null;
        }

        private static string JoinAddresses(InternetAddressList p_objList)
        {
            return string.Join(";", p_objList.Mailboxes.Select(objBox => objBox.Address));
        }

        /// <summary>
        /// The attachment's name and decoded content; an attached mail becomes "subject.eml".
        /// </summary>
        private static Attachment GetAttachment(MimeEntity p_objEntity)
        {
            Attachment objAttachment = new Attachment();
            using (MemoryStream objStream = new MemoryStream())
            {
                MessagePart objMessagePart = p_objEntity as MessagePart;
                if (objMessagePart != null)
                {
                    objMessagePart.Message.WriteTo(objStream);
                    objAttachment.FileName = (objMessagePart.Message.Subject ?? "message") + ".eml";
                }
                else
                {
                    MimePart objPart = (MimePart)p_objEntity;
                    objPart.Content.DecodeTo(objStream);
                    objAttachment.FileName = objPart.FileName ?? "attachment";
                }
                objAttachment.AsArray = objStream.ToArray();
            }
            objAttachment.DisplayName = objAttachment.FileName;
            return objAttachment;
        }
        #endregion
    }
}
