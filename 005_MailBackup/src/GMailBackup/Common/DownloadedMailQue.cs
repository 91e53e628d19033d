/*
 * Keeps mail-read event arguments in first-in, first-out order in an untyped Queue that the
 * constructor creates. Callers add entries, count them, take them back one at a time or clear them
 * all.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GoogleMailDownloaderDataSource.Events;

namespace GMailBackup.Common
{
    class DownloadedMailQue
    {
        Queue que;
        public int getMailCount()
        {
            int i = 0;
            try
            {
                i = que.Count;
            }
            catch (Exception)
            {
            }
            return i;
        }
        public void addMailToQue(OnMailReadEventArgs e)
        {
            try
            {
                que.Enqueue(e);
            }
            catch (Exception)
            {
            }
        }
        public OnMailReadEventArgs getMailFromQue()
        {
            OnMailReadEventArgs mail = null;
            try
            {
                // On an empty queue Dequeue throws, and the catch leaves mail as null, so a null
                // return means nothing was waiting.
                mail = (OnMailReadEventArgs)que.Dequeue();
            }
            catch (Exception)
            {
            }
            return mail;
        }
        public void ClearAllQue()
        {
            que.Clear();
        }
        public DownloadedMailQue()
        {
            que = new Queue();
        }
    }
}
