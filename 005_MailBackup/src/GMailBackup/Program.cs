using System;
using System.Windows.Forms;
using GMailBackup.Common;
using PrinoVex.Gadgets;

namespace GMailBackup
{
    /// <summary>
    /// The edition the program runs as: MULTI_USER is the Google Apps edition (many users of a
    /// domain), SINGLE_USER the Gmail edition; NONE until Main reads the BackupType setting.
    /// </summary>
    public enum BACKUP_TYPE { NONE, SINGLE_USER, MULTI_USER }

    static class Program
    {
        /// <summary>
        /// Entry point of GMailBackup: the edition comes from the BackupType setting (read as the
        /// About handler reads it) before FrmMain's constructor picks its artwork from it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string strBackUpType = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["BackupType"], true);
            ObjectHolder.m_objBackUpTypeHolder = "MultiUser".Equals(strBackUpType, StringComparison.CurrentCultureIgnoreCase) ? BACKUP_TYPE.MULTI_USER : BACKUP_TYPE.SINGLE_USER;
            Application.Run(new FrmMain());
        }
    }
}
