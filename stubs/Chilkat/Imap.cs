// Stand-in for the Chilkat IMAP component (Chilkat.Imap), which can't be had here, over MailKit's
// ImapClient: connect, login, list, select, search (the criteria go to the server as given), fetch,
// flags, copy and expunge. A failed call returns false (or null) and leaves its reason in LastErrorText.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;

namespace Chilkat
{
    public class Imap
    {
        private ImapClient m_objClient;
        private ImapFolder m_objFolder;

        /// <summary>0 means the IMAP port: 993 with Ssl, else 143.</summary>
        public int Port { get; set; } = 143;
        public bool Ssl { get; set; }
        /// <summary>Fetch without setting \Seen (off: a fetched mail is marked seen).</summary>
        public bool PeekMode { get; set; }
        public string LastErrorText { get; private set; } = string.Empty;

        /// <summary>The stand-in needs no licence.</summary>
        public bool UnlockComponent(string p_strUnlockCode)
        {
            return true;
        }

        public bool Connect(string p_strHost)
        {
            return Run(() =>
            {
                Disconnect();
                m_objClient = new ImapClient();
                m_objClient.Connect(p_strHost, Port == 0 ? (Ssl ? 993 : 143) : Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable);
            });
        }

        public bool Login(string p_strLogin, string p_strPassword)
        {
            return Run(() => m_objClient.Authenticate(p_strLogin, p_strPassword));
        }

        public bool Disconnect()
        {
            return Run(() =>
            {
                if (m_objClient != null && m_objClient.IsConnected)
                    m_objClient.Disconnect(true);
                m_objFolder = null;
            });
        }

        /// <summary>
        /// The mailboxes under p_strReference (all of them when empty) that p_strWildcard matches:
        /// "*" any depth, "%" one level.
        /// </summary>
        public Mailboxes ListMailboxes(string p_strReference, string p_strWildcard)
        {
            Mailboxes objBoxes = new Mailboxes();
            return Run(() =>
            {
                foreach (IMailFolder objFolder in m_objClient.GetFolders(m_objClient.PersonalNamespaces[0], false))
                {
                    string strPrefix = string.IsNullOrEmpty(p_strReference) ? "" : p_strReference + objFolder.DirectorySeparator;
                    string strRest = objFolder.FullName.StartsWith(strPrefix) ? objFolder.FullName.Substring(strPrefix.Length) : null;
                    if (!string.IsNullOrEmpty(strRest) && (p_strWildcard != "%" || strRest.IndexOf(objFolder.DirectorySeparator) < 0))
                        objBoxes.m_lstNames.Add(objFolder.FullName);
                }
            }) ? objBoxes : null;
        }

        public bool SelectMailbox(string p_strMailbox)
        {
            return Run(() =>
            {
                m_objFolder = (ImapFolder)m_objClient.GetFolder(p_strMailbox);
                m_objFolder.Open(FolderAccess.ReadWrite);
            });
        }

        /// <summary>Searches the selected mailbox with IMAP search criteria, e.g. "SINCE 1-JAN-2020".</summary>
        public MessageSet Search(string p_strCriteria, bool p_bUid)
        {
            MessageSet objSet = new MessageSet { HasUids = p_bUid };
            return Run(() =>
            {
                IList<UniqueId> lstUids = m_objFolder.Search(p_strCriteria).UniqueIds;
                objSet.m_lstIds.AddRange(p_bUid ? lstUids.Select(u => (int)u.Id)
                    : m_objFolder.Fetch(lstUids, new FetchRequest(MessageSummaryItems.UniqueId)).Select(s => s.Index + 1));
            }) ? objSet : null;
        }

        /// <summary>The header fields (and flags) of the set's mails.</summary>
        public EmailBundle FetchHeaders(MessageSet p_objSet)
        {
            return Fetch(p_objSet, true);
        }

        public EmailBundle FetchBundle(MessageSet p_objSet)
        {
            return Fetch(p_objSet, false);
        }

        public Email FetchSingle(int p_iId, bool p_bUid)
        {
            MessageSet objSet = new MessageSet { HasUids = p_bUid };
            objSet.InsertId(p_iId);
            EmailBundle objBundle = FetchBundle(objSet);
            return objBundle == null ? null : objBundle.GetEmail(0);
        }

        /// <summary>1 when the mail had the flag (e.g. "\Seen", "Seen" or a keyword) as fetched, else 0.</summary>
        public int GetMailFlag(Email p_objEmail, string p_strFlag)
        {
            MessageFlags enmFlag = SystemFlag(p_strFlag);
            return p_objEmail.m_objFlags.HasValue && (enmFlag != MessageFlags.None ? p_objEmail.m_objFlags.Value.HasFlag(enmFlag)
                : p_objEmail.m_setKeywords.Contains(p_strFlag)) ? 1 : 0;
        }

        public bool SetMailFlag(Email p_objEmail, string p_strFlag, int p_iValue)
        {
            MessageSet objSet = new MessageSet();
            objSet.InsertId((int)p_objEmail.m_iUid);
            return SetFlags(objSet, p_strFlag, p_iValue);
        }

        /// <summary>Sets (1) or clears (0) a flag ("Deleted", "\Seen", ...) or keyword on the set's mails.</summary>
        public bool SetFlags(MessageSet p_objSet, string p_strFlag, int p_iValue)
        {
            MessageFlags enmFlag = SystemFlag(p_strFlag);
            StoreFlagsRequest objRequest = new StoreFlagsRequest(p_iValue != 0 ? StoreAction.Add : StoreAction.Remove, enmFlag) { Silent = true };
            if (enmFlag == MessageFlags.None)
                objRequest.Keywords.Add(p_strFlag);
            return Run(() =>
            {
                if (p_objSet.HasUids)
                    m_objFolder.Store(Uids(p_objSet), objRequest);
                else
                    m_objFolder.Store(Indexes(p_objSet), objRequest);
            });
        }

        public bool CopyMultiple(MessageSet p_objSet, string p_strMailbox)
        {
            return Run(() =>
            {
                IMailFolder objTarget = m_objClient.GetFolder(p_strMailbox);
                if (p_objSet.HasUids)
                    m_objFolder.CopyTo(Uids(p_objSet), objTarget);
                else
                    m_objFolder.CopyTo(Indexes(p_objSet), objTarget);
            });
        }

        /// <summary>Removes the mails flagged \Deleted from the selected mailbox.</summary>
        public bool Expunge()
        {
            return Run(() => m_objFolder.Expunge());
        }

        private EmailBundle Fetch(MessageSet p_objSet, bool p_bHeadersOnly)
        {
            EmailBundle objBundle = new EmailBundle();
            return Run(() =>
            {
                FetchRequest objRequest = new FetchRequest(MessageSummaryItems.UniqueId | MessageSummaryItems.Flags | (p_bHeadersOnly ? MessageSummaryItems.Headers : 0));
                foreach (IMessageSummary objSummary in p_objSet.HasUids ? m_objFolder.Fetch(Uids(p_objSet), objRequest) : m_objFolder.Fetch(Indexes(p_objSet), objRequest))
                {
                    MimeMessage objMessage = p_bHeadersOnly ? new MimeMessage(objSummary.Headers) : m_objFolder.GetMessage(objSummary.UniqueId);
                    objBundle.m_lstEmails.Add(new Email(objMessage, objSummary.UniqueId.Id, objSummary.Flags, objSummary.Keywords));
                }
                if (!PeekMode && !p_bHeadersOnly)
                    m_objFolder.Store(objBundle.m_lstEmails.Select(e => new UniqueId(e.m_iUid)).ToList(), new StoreFlagsRequest(StoreAction.Add, MessageFlags.Seen) { Silent = true });
            }) ? objBundle : null;
        }

        private static IList<UniqueId> Uids(MessageSet p_objSet)
        {
            return p_objSet.m_lstIds.Select(i => new UniqueId((uint)i)).ToList();
        }

        private static IList<int> Indexes(MessageSet p_objSet)
        {
            return p_objSet.m_lstIds.Select(i => i - 1).ToList();
        }

        /// <summary>The system flag of a name such as "Seen" or "\Deleted"; None for a keyword.</summary>
        private static MessageFlags SystemFlag(string p_strFlag)
        {
            MessageFlags enmFlag;
            return Enum.TryParse(p_strFlag.TrimStart('\\'), true, out enmFlag) && enmFlag != MessageFlags.UserDefined ? enmFlag : MessageFlags.None;
        }

        private bool Run(Action p_objCall)
        {
            try
            {
                p_objCall();
                LastErrorText = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
                return false;
            }
        }
    }
}
