using System;
using System.Windows.Forms;

namespace MailBackup
{
    static class Program
    {
        /// <summary>
        /// Entry point of Mail Backup: opens the main window, which starts on the login view.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SysfrmMainView());
        }
    }
}
