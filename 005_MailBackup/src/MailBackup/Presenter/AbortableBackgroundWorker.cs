/*
 * Extends BackgroundWorker so running work can be stopped by aborting its thread. OnDoWork records
 * the thread running the DoWork handlers, and Abort raises a ThreadAbortException on that thread.
 * The catch turns the abort into a cancelled result.
 */
using System.ComponentModel;
using System.Threading;

namespace MailBackup.Presenter
{
    [DesignerCategory("")]
    public class AbortableBackgroundWorker : BackgroundWorker
    {
        private Thread workerThread;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            this.workerThread = Thread.CurrentThread;
            try
            {
                base.OnDoWork(e);
            }
            catch (ThreadAbortException)
            {
                e.Cancel = true;
                // Without ResetAbort the abort exception would be raised again at the end of this
                // catch and would keep propagating.
                Thread.ResetAbort();
            }
            finally
            {
                this.workerThread = null;
            }
        }

        public void Abort()
        {
            // Returns without action when no work is running or the worker was already aborted.
            if (this.workerThread == null)
                return;
            this.workerThread.Abort();
            this.workerThread = null;
        }
    }
}
