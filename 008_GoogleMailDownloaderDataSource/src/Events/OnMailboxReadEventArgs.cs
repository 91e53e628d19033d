/*
 * Wraps a Chilkat Mailboxes list for handlers of a mailbox-read event; the list is set once in the
 * constructor and exposed read-only.
 */
using System;
using Chilkat;

namespace GoogleMailDownloaderDataSource.Events
{
    public class OnMailboxReadEventArgs : EventArgs
    {
        private Mailboxes objMailboxes;

        /// <summary>
        /// The mailbox list reported after the read.
        /// </summary>
        public Mailboxes MailboxList
        {
            get { return this.objMailboxes; }
        }

        public OnMailboxReadEventArgs(Mailboxes objMailboxes)
        {
            this.objMailboxes = null;
            this.objMailboxes = objMailboxes;

        }

    }
}
