using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GMailBackup;
using GMailBackup.Common;
using GMailBackup.Controlls;
using GMailBackup.Dialog;
using GoogleMailDownloaderDataSource;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// GMailBackup driven from its screens: Backup, the credentials dialog (answered by a timer while
    /// it is shown), the download options and the progress grid, against the local IMAP server and
    /// the Google stand-in (GOOGLE_ACCOUNT_ROOT).
    /// </summary>
    public class GMailBackupTests : IDisposable
    {
        private readonly string m_Dest = Path.Combine(Path.GetTempPath(), "gmbtest-" + Guid.NewGuid().ToString("N"));
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer { Interval = 100 };
        private Action<Form> m_Answer;
        private FrmMain m_Main;
        private bool m_PopUpBeforeFinal;

        public GMailBackupTests()
        {
            // FrmMain's constructor starts regsvr32: the stand-in is put on the path.
            string l_Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(l_Root, "stubs", "regsvr32")))
                l_Root = Path.GetDirectoryName(l_Root.TrimEnd('/'));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(l_Root, "stubs", "regsvr32") + ":" + Environment.GetEnvironmentVariable("PATH"));
            // The test host runs a shadow copy of 008: its writer table and plug-ins go beside it.
            string l_Dir = Path.GetDirectoryName(typeof(GMailDownloaderDataSource).Assembly.Location);
            foreach (string l_File in new[] { "SYSDLLPaths.xml", "TORTEZA.MboxWriter.dll", "PSTWriter.dll" })
                if (!File.Exists(Path.Combine(l_Dir, l_File)))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, l_File), Path.Combine(l_Dir, l_File));
            // Dialogs and message boxes are answered while they are shown: the test's answer, else OK.
            m_Timer.Tick += (s, e) =>
            {
                foreach (Form l_Form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != m_Main).ToList())
                {
                    if (m_Answer != null && (l_Form is SinleUserCredentials || l_Form is AdminCredentials))
                        m_Answer(l_Form);
                    else
                    {
                        // A pop-up during a run comes only once every row is final.
                        m_PopUpBeforeFinal |= m_Main != null && Find<DataGridView>(m_Main.panelforUserControl).Any(g => g.Rows.Cast<DataGridViewRow>().Any(r => "In Progress".Equals(r.Cells[5].Value)));
                        Find<Button>(l_Form).FirstOrDefault(b => b.Text == "OK" || b.Text == "Yes")?.PerformClick();
                    }
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Main?.Dispose();
            m_Timer.Dispose();
            try { Directory.Delete(m_Dest, true); } catch (Exception) { }
        }

        internal static IEnumerable<T> Find<T>(Control p_Parent) where T : Control
        {
            foreach (Control l_Child in p_Parent.Controls)
            {
                if (l_Child is T l_Found)
                    yield return l_Found;
                foreach (T l_Inner in Find<T>(l_Child))
                    yield return l_Inner;
            }
        }

        /// <summary>
        /// Backup, the dialog answered by p_Answer (and the users' list), then the download options: all categories, the
        /// format, the destination and Start; waits until the grid's rows are finished and Backup is
        /// on again. Gives the grid's rows as text.
        /// </summary>
        private List<string[]> Backup(BACKUP_TYPE p_Type, Action<Form> p_Answer, Action<DownloadOptions> p_Format)
        {
            if (m_Main == null)
            {
                // As Program.Main does it, short of Application.Run.
                ObjectHolder.m_objBackUpTypeHolder = p_Type;
                m_Main = new FrmMain();
                m_Main.Show();
            }
            m_Answer = p_Answer;
            m_Main.toolStripBtn_Backup.PerformClick();
            // The Google Apps edition lists the users first; Next goes on to the download options.
            Find<CreateMultiUserProfie>(m_Main.panelforUserControl).SingleOrDefault()?.btnNext.PerformClick();
            DownloadOptions l_Options = Find<DownloadOptions>(m_Main.panelforUserControl).Single();
            l_Options.chkContacts.Checked = l_Options.chkCalendar.Checked = l_Options.chkDocuments.Checked = true;
            p_Format(l_Options);
            l_Options.txtDestination.Text = m_Dest;
            // The data source's events come from pool threads: the grid must change on the UI thread only.
            bool l_OffThread = false;
            ControlEventHandler l_Added = (s, e) => Find<DataGridView>(e.Control).ToList().ForEach(g => g.CellValueChanged += (gs, ge) => l_OffThread |= g.InvokeRequired);
            m_Main.panelforUserControl.ControlAdded += l_Added;
            l_Options.btnStart.PerformClick();
            m_Main.panelforUserControl.ControlAdded -= l_Added;
            // Start caps the pool at 5 threads; the test host holds some, and Mono's requests to the
            // Google stand-in need pool threads too: the cap is lifted again.
            ThreadPool.SetMaxThreads(100, 100);
            DataGridView l_Grid = Find<GalneVan.Tools.SysDataGridView.SysDataGridView>(m_Main.panelforUserControl).Single();
            DateTime l_Until = DateTime.Now.AddMinutes(10);
            while (!m_Main.toolStripBtn_Backup.Enabled || l_Grid.Rows.Cast<DataGridViewRow>().Any(r => "In Progress".Equals(r.Cells[5].Value)))
            {
                Assert.True(DateTime.Now < l_Until, "the backup did not finish");
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.False(l_OffThread, "the grid was changed from a worker thread");
            Assert.False(m_PopUpBeforeFinal, "the pop-up came while a row was in progress");
            return l_Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).Concat(new[] { Convert.ToString(r.Cells[5].Tag) }).ToArray()).ToList();
        }

        private static Action<Form> SingleUser(string p_Password)
        {
            return f =>
            {
                SinleUserCredentials l_Dialog = (SinleUserCredentials)f;
                l_Dialog.txtUserName.Text = "testuser@gmail.com";
                l_Dialog.txtPassword.Text = p_Password;
                l_Dialog.btnOk.PerformClick();
            };
        }

        /// <summary>The files of a kind in a user's folder (the grid's Tag, with the program's backslashes).</summary>
        private static int Files(string p_Folder, string p_Kind, string p_Pattern = "*")
        {
            string l_Dir = Path.Combine(p_Folder.Replace('\\', Path.DirectorySeparatorChar), p_Kind);
            return Directory.Exists(l_Dir) ? Directory.GetFiles(l_Dir, p_Pattern, SearchOption.AllDirectories).Length : 0;
        }

        [Fact]
        public void GmailEdition_BacksUpOneAccountAsEml_AndReportsAWrongPassword()
        {
            // Columns: user, Email, Calendar, Contact, Document, Status, and the status cell's folder.
            string[] l_Row = Backup(BACKUP_TYPE.SINGLE_USER, SingleUser("Passw0rd1"), o => o.rbtnEML.Checked = true).Single();
            Assert.EndsWith(" - Demo Version", m_Main.Text);
            Assert.Equal(new[] { "testuser@gmail.com", "Downloading Completed(Click Here...)" }, new[] { l_Row[0], l_Row[5] });
            Assert.StartsWith(m_Dest + "\\testuser@gmail.com_", l_Row[6]);
            Assert.Equal(Files(l_Row[6], "Emails", "*.eml").ToString(), l_Row[1]);
            Assert.True(int.Parse(l_Row[1]) > 25);
            Assert.Equal(new[] { "2", "2", "9" }, new[] { l_Row[2], l_Row[3], l_Row[4] });
            Assert.Equal(new[] { 2, 2, 9 }, new[] { Files(l_Row[6], "Calendars", "*.ics"), Files(l_Row[6], "Contacts", "*.vcf"), Files(l_Row[6], "Documents") });

            l_Row = Backup(BACKUP_TYPE.SINGLE_USER, SingleUser("wrong"), o => o.rbtnEML.Checked = true).Single();
            Assert.Equal(new[] { "testuser@gmail.com", "Wrong Credentials" }, new[] { l_Row[0], l_Row[5] });
        }

        [Fact]
        public void GoogleAppsEdition_BacksUpTheDomainsUsersAtOnceAsMbox_EachCountInItsColumn()
        {
            List<string[]> l_Rows = Backup(BACKUP_TYPE.MULTI_USER, f =>
            {
                AdminCredentials l_Dialog = (AdminCredentials)f;
                l_Dialog.rbtnAllUsers.Checked = true;
                l_Dialog.btnOk.PerformClick();
            }, o => o.rbtnMBOX.Checked = true);
            Assert.Equal(new[] { "admin@example-apps.com", "user1@example-apps.com" }, l_Rows.Select(r => r[0]));
            // admin: 1 calendar, 2 contacts, 1 document; user1: 2 calendars, 1 contact, 2 documents.
            Assert.Equal(new[] { "1", "2", "1" }, l_Rows[0].Skip(2).Take(3));
            Assert.Equal(new[] { "2", "1", "2" }, l_Rows[1].Skip(2).Take(3));
            foreach (string[] l_Row in l_Rows)
            {
                Assert.Equal("Downloading Completed(Click Here...)", l_Row[5]);
                Assert.StartsWith(m_Dest + "\\" + l_Row[0] + "_", l_Row[6]);
                string l_Mbox = File.ReadAllText(Path.Combine(l_Row[6].Replace('\\', '/'), "Emails", l_Row[0] + ".mbox"));
                Assert.Equal(l_Row[1], l_Mbox.Split('\n').Count(l => l.StartsWith("From ")).ToString());
                Assert.Equal(new[] { l_Row[2], l_Row[3], l_Row[4] }, new[] { Files(l_Row[6], "Calendars", "*.ics"), Files(l_Row[6], "Contacts", "*.vcf"), Files(l_Row[6], "Documents") }.Select(n => n.ToString()));
            }
        }
    }
}
