/*
 * Drives the program's main window through a real login and EML backups into a per-test temporary
 * folder, reaching its private Manager and Navigator by reflection so that the window's own logout
 * acts on the same backup the test started. A polling task on a pool thread answers every modal
 * alert with OK and records its text, which lets a test assert the exact alerts shown. Each test
 * logs in first, then Start fills the shared backup options and runs ScanFolderList on another
 * thread, leaving the test thread free to log out, pause, resume or wait. The static Constants
 * flags are shared by all tests and reset in Dispose, so the tests depend on running one at a
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailBackup;
using MailBackup.Common;
using MailBackup.Model;
using MailBackup.Presenter;
using MailBackup.View;
using MimeKit;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// Pause and resume of a running backup, logout in the middle of one, and its resume from the
    /// history at the next login, through Manager and the main window's own logout.
    /// </summary>
    public class ResumeTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form (32 hex digits, no hyphens) gives each test instance its own folder;
        /// Dispose deletes it.
        /// </summary>
        private readonly string m_Dest = Path.Combine(Path.GetTempPath(), "mbresume-" + Guid.NewGuid().ToString("N"));
        private readonly SysfrmMainView m_Main;
        private readonly Manager m_Manager;
        private readonly Navigator m_Navigator;
        /// <summary>The texts of the alerts shown (each answered OK at once, as a user would).</summary>
        private readonly List<string> m_Alerts = new List<string>();
        /// <summary>
        /// Volatile so the alert loop on the pool thread sees Dispose's write and stops.
        /// </summary>
        private volatile bool m_bDisposed;

        public ResumeTests()
        {
            // The main window with its own Manager and Navigator, as the program starts.
            m_Main = new SysfrmMainView();
            // These are the window's own objects, so the Navigator screens and Manager events the
            // tests touch are the ones the window's Logout uses.
            m_Manager = (Manager)Private(m_Main, "m_ObjManager");
            m_Navigator = (Navigator)Private(m_Main, "m_ObjNavigator");
            BackupTests.CopyBesideProgram();
            Directory.CreateDirectory(m_Dest);
            // Alerts are modal on the thread that shows them; they are answered on that thread.
            Task.Run(() =>
            {
                // Each alert is handled once; without this set every 100 ms tick would queue
                // another BeginInvoke for a form still open and record its text again.
                HashSet<Form> l_Seen = new HashSet<Form>();
                while (!m_bDisposed)
                {
                    try
                    {
                        // ToList takes a snapshot because forms open and close on other threads
                        // meanwhile; a failure from that race lands in the empty catch and the
                        // next tick retries. BeginInvoke needs a created handle, hence the check.
                        foreach (AlertMessage l_Alert in Application.OpenForms.OfType<AlertMessage>().ToList())
                            if (l_Alert.IsHandleCreated && l_Seen.Add(l_Alert))
                                l_Alert.BeginInvoke((MethodInvoker)delegate
                                {
                                    // Locked because the test thread reads the list while this
                                    // runs on the alert's UI thread.
                                    lock (m_Alerts)
                                        m_Alerts.Add(l_Alert.Controls.Find("lblMessage", true)[0].Text);
                                    // Setting DialogResult on a modal form closes it and returns
                                    // OK to the code that showed it.
                                    l_Alert.DialogResult = DialogResult.OK;
                                });
                    }
                    catch (Exception) { }
                    Thread.Sleep(100);
                }
            });
        }

        public void Dispose()
        {
            // Ends the alert loop, then clears the static flags so the next test does not start
            // while exporting or paused.
            m_bDisposed = true;
            Constants.IsExporting = false;
            Constants.IsPause = false;
            m_Main.Dispose();
            // Deletion can fail if a file is still open; the leftover folder is ignored.
            try { Directory.Delete(m_Dest, true); } catch (Exception) { }
        }

        private static object Private(object p_Object, string p_strField)
        {
            // Finds only fields declared on the runtime type; a wrong name makes GetField return
            // null and GetValue throw NullReferenceException.
            return p_Object.GetType().GetField(p_strField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_Object);
        }

        /// <summary>The screens' shared ViewDTO of the Navigator (a new one after each logout).</summary>
        private ViewDTO ScreensDTO()
        {
            // Read on every call rather than cached, since a cached reference would outlive the
            // logout.
            return (ViewDTO)Private(m_Navigator, "m_ObjViewDTO");
        }

        /// <summary>
        /// Logs in as the login screen does (up to its history check); returns the folders that the
        /// reader listed.
        /// </summary>
        private Dictionary<string, Folder> Login(out SysFrmLoginInfoPresenter p_Presenter)
        {
            ViewDTO l_ViewDTO = ScreensDTO();
            SysFrmLoginInfo l_View = (SysFrmLoginInfo)m_Navigator.LookUpInHashTable(ViewNames.SysFrmLoginInfo);
            // The login screen's own presenter, so the login lands in the Navigator's shared DTO
            // rather than a new one.
            SysFrmLoginInfoPresenter l_Presenter = (SysFrmLoginInfoPresenter)Private(l_View, "m_ObjLoginPresenter");
            Hashtable l_Folders = BackupTests.LogIn(l_Presenter, l_ViewDTO);
            // History rows are looked up by the current record's user name, which
            // CheckRecentHistory is then given.
            l_ViewDTO.m_ObjCurrentRecord.UserName = l_ViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
            l_Presenter.CheckRecentHistory(l_ViewDTO.m_ObjCurrentRecord.UserName, l_ViewDTO);
            p_Presenter = l_Presenter;
            // Keys drop leading and trailing backslashes only, so a nested folder keeps its inner
            // one, e.g. "Projects\\2019"; two folders trimming to the same key would make
            // ToDictionary throw.
            return l_Folders.Values.Cast<Folder>().ToDictionary(f => f.m_folderPath.Trim('\\'));
        }

        /// <summary>
        /// Starts an EML backup of the folders (in this order) as Start does, with the progress
        /// screen; p_OnMail sees the count of each mail written.
        /// </summary>
        private Task Start(Dictionary<string, Folder> p_Folders, Action<int> p_OnMail, params string[] p_FolderNames)
        {
            ViewDTO l_ViewDTO = ScreensDTO();
            ViewDTO.SysFrmBackupOptionDTO l_Options = l_ViewDTO.m_ObjSysFrmBackupOptionDTO;
            // The scan follows the order of p_FolderNames; a name missing from p_Folders throws
            // KeyNotFoundException.
            l_Options.m_LstSelectedFolders = p_FolderNames.Select(n => p_Folders[n]).ToList();
            l_Options.m_bisEmailSelect = l_Options.m_bisRBEML = true;
            l_Options.m_strDestPath = m_Dest;
            l_Options.m_DtToDate = DateTime.Now;
            l_Options.m_DtStartDownloadTime = DateTime.Now;
            MailBackup.Common.Common.Naming_Convention = 0;
            // Per the pause test, the demo version saves at most the first 100 mails of a folder.
            Constants.IsDemoVersion = true;
            // Flags left over from an earlier backup or logout are cleared before this one starts.
            Constants.IsComplete = false;
            Constants.IsLogOut = false;
            Constants.IsExporting = true;
            // The progress screen is made before the scan so the pause test can find its Pause
            // button.
            m_Navigator.NavigateToView(ViewNames.SysFrmBackupProgress, m_Manager);
            new SysFrmBackupOptionPresenter(null, null, l_ViewDTO, m_Manager).InsertFolderIdInDataBase();
            // Subscriptions add up on this Manager; each test has its own window and so its own
            // Manager.
            m_Manager.OnItemFound += p => { if (p is EntryFound) p_OnMail(((EntryFound)p).m_iEntryCnt); };
            return Task.Run(() => m_Manager.ScanFolderList(l_Options.m_LstSelectedFolders, l_ViewDTO));
        }

        /// <summary>The Message-IDs of the .eml files saved, by the folder they are in.</summary>
        private ILookup<string, string> MailsOnDisk()
        {
            string l_User = Path.Combine(m_Dest, "testuser@gmail.com");
            return Directory.GetFiles(l_User, "*.eml", SearchOption.AllDirectories)
                .ToLookup(f => Path.GetDirectoryName(f).Substring(l_User.Length + 1), f => MimeMessage.Load(f).MessageId);
        }

        [Fact]
        public void Resume_AfterLogoutFromTheToolbar_FinishesTheFoldersWithEveryMailOnDiskOnce()
        {
            SysFrmLoginInfoPresenter l_Login;
            Dictionary<string, Folder> l_Folders = Login(out l_Login);

            // Back up part: the user logs out while the reader hands on the third mail (it waits
            // there until the logout has stopped it).
            int l_iHanded = 0;
            // This handler runs on the reader's thread, so blocking it holds the backup at the
            // third mail until the logout below sets IsLogOut, then gives it 500 ms more to stop.
            ManualResetEvent l_Third = new ManualResetEvent(false);
            ((ReadingManager)Private(m_Manager, "m_ObjReaderMang")).OnItemFound += p =>
            {
                if (++l_iHanded != 3)
                    return;
                l_Third.Set();
                SpinWait.SpinUntil(() => Constants.IsLogOut, 30000);
                Thread.Sleep(500);
            };
            Task l_Backup = Start(l_Folders, n => { }, "[Gmail]\\All Mail", "INBOX", "Projects\\2019");
            Assert.True(l_Third.WaitOne(60000));
            // The window's private Logout, as the toolbar button calls it.
            typeof(SysfrmMainView).GetMethod("Logout", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_Main, null);
            Assert.True(l_Backup.Wait(30000));
            int l_iSaved = MailsOnDisk().SelectMany(f => f).Count();
            // The saved count is kept and must match the history row's email count after the next
            // login.
            Assert.InRange(l_iSaved, 3, 4);
            // After logout the content panel shows the login screen.
            Assert.IsType<SysFrmLoginInfo>(m_Main.Controls.Find("pnlContent", true)[0].Controls[0]);

            // The next login lists the unfinished backup with the mails it saved.
            Login(out l_Login);
            ViewDTO l_ViewDTO = ScreensDTO();
            // The history screen is registered only when the login found an unfinished backup.
            Assert.IsType<SysFrmBackupHistory>(m_Navigator.LookUpInHashTable(ViewNames.SysFrmBackupHistory));
            // New Backup's options screen, made after the login listed the folders, shows them.
            SysFrmBackupOption l_Options = (SysFrmBackupOption)m_Navigator.LookUpInHashTable(ViewNames.SysFrmBackupOption);
            // The form is never shown, so its Load handler is invoked directly to fill the
            // selected folders.
            typeof(SysFrmBackupOption).GetMethod("SysFrmBackupOption_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_Options, new object[] { l_Options, EventArgs.Empty });
            // With ?. a null list gives null and the check fails instead of throwing.
            Assert.Equal(l_Folders.Count, l_ViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders?.Count);
            // Single fails on zero rows or several rows for this destination.
            History l_Row = l_ViewDTO.m_HistoryDto.Single(h => h.DestinationPath == m_Dest + "\\testuser@gmail.com");
            Assert.Equal("testuser@gmail.com", l_Row.UserName);
            Assert.Equal(l_iSaved, l_Row.EmailCount);
            Assert.True(l_Row.Percentage < 100);

            // Resume from the row: the rest of the folders, no mail twice.
            ManualResetEvent l_Done = new ManualResetEvent(false);
            // Subscribed before resuming so the completion cannot be missed.
            m_Manager.OnDownloadCompleted += () => l_Done.Set();
            Assert.True(new SysFrmBackupHistoryPresenter(m_Navigator, l_ViewDTO, m_Manager).ResumeBackup(l_Row));
            Assert.True(l_Done.WaitOne(120000), "resumed backup did not complete");
            Assert.True(SpinWait.SpinUntil(() => { lock (m_Alerts) return m_Alerts.Count > 0; }, 10000));
            // A further second lets any second alert arrive before the list must hold exactly one.
            Thread.Sleep(1000);
            lock (m_Alerts)
                Assert.Equal(new[] { "Backup completed." }, m_Alerts);
            ILookup<string, string> l_All = MailsOnDisk();
            Assert.Equal(new[] { 12, 5, 2 }, new[] { "All Mail", "INBOX", Path.Combine("Projects", "2019") }.Select(f => l_All[f].Distinct().Count()));
            // The three distinct counts add to 19, so an equal raw count means no Message-ID was
            // saved twice.
            Assert.Equal(19, l_All.SelectMany(f => f).Count());
            Assert.Equal(19, l_ViewDTO.m_ObjCurrentRecord.EmailCount);
            string l_Report = File.ReadAllText(Path.Combine(m_Dest, "testuser@gmail.com", "ExportReport.csv"));
            Assert.Contains("INBOX\\,5,0", l_Report);
            // The row is gone: a resumed backup is not listed again.
            SqlLiteDataBase l_DataBase = SqlLiteDataBase.GetInstance();
            // A resumed backup's row is removed; it is matched by its DateTime.
            Assert.DoesNotContain(l_DataBase.GetRecentHistory("select * from History where Username='testuser@gmail.com'"), h => h.DateTime == l_Row.DateTime);
        }

        [Fact]
        public void Pause_HoldsTheCountsUntilResume_ThenTheFolderGoesOnWithNoMailLostOrTwice()
        {
            SysFrmLoginInfoPresenter l_Login;
            Dictionary<string, Folder> l_Folders = Login(out l_Login);
            ManualResetEvent l_Five = new ManualResetEvent(false);
            ManualResetEvent l_Done = new ManualResetEvent(false);
            m_Manager.OnDownloadCompleted += () => l_Done.Set();
            // The event sets l_Five once five mails are written in the 120-mail Archive folder.
            Task l_Backup = Start(l_Folders, n => { if (n >= 5) l_Five.Set(); }, "Archive");
            Assert.True(l_Five.WaitOne(60000));
            // The Pause button of the progress screen.
            SysFrmBackupProgress l_Progress = (SysFrmBackupProgress)m_Navigator.LookUpInHashTable(ViewNames.SysFrmBackupProgress);
            Button l_Pause = (Button)l_Progress.Controls.Find("btnPause", true)[0];
            // The private click handler is invoked directly; each call toggles pause and resume.
            Action l_Click = () => typeof(SysFrmBackupProgress).GetMethod("btnPause_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_Progress, new object[] { l_Pause, EventArgs.Empty });
            l_Click();
            Assert.Equal("Resume", l_Pause.Text);
            // A mail in flight when the pause lands may still be written; after 1.5 s the count
            // must stay the same for 2.5 s more.
            Thread.Sleep(1500);
            int l_iPaused = Constants.m_MailCount;
            Thread.Sleep(2500);
            Assert.Equal(l_iPaused, Constants.m_MailCount);
            // Below 100 proves the pause came before the demo limit ended the folder.
            Assert.InRange(l_iPaused, 5, 99);
            l_Click();
            Assert.True(l_Done.WaitOne(120000), "backup did not complete after resume");
            Assert.True(l_Backup.Wait(30000));
            // The demo version saves the first 100 of the folder's 120 mails, each once.
            List<string> l_Archive = MailsOnDisk()["Archive"].ToList();
            Assert.Equal(100, l_Archive.Count);
            // Zero padding to three digits makes string order match numeric order, so sorted IDs
            // 001 to 100 show none lost or doubled.
            Assert.Equal(Enumerable.Range(1, 100).Select(i => string.Format("seed-archive-{0:000}@example.net", i)), l_Archive.OrderBy(m => m));
        }

        [Fact]
        public void Pause_AsTheLastFolderEnds_HoldsTheCompletionUntilResume()
        {
            SysFrmLoginInfoPresenter l_Login;
            Dictionary<string, Folder> l_Folders = Login(out l_Login);
            ManualResetEvent l_Done = new ManualResetEvent(false);
            m_Manager.OnDownloadCompleted += () => l_Done.Set();
            // Paused as Pause does, on the backup thread as the folder is reported done.
            m_Manager.OnDownloadFolder += () => m_Manager.PauseDownlodProcess(true);
            Task l_Backup = Start(l_Folders, n => { }, "INBOX");
            Assert.True(SpinWait.SpinUntil(() => Constants.IsPause, 60000));
            // No completion for three seconds while paused.
            Assert.False(l_Done.WaitOne(3000));
            Assert.True(Constants.IsPause);
            m_Manager.PauseDownlodProcess(false);
            Assert.True(l_Done.WaitOne(60000), "backup did not complete after resume");
            Assert.True(l_Backup.Wait(30000));
            Assert.Equal(5, MailsOnDisk()["INBOX"].Distinct().Count());
        }

        [Fact]
        public void HistoryRow_IsSavedAndReadBack_UnderACommaDecimalCulture()
        {
            CultureInfo l_Culture = Thread.CurrentThread.CurrentCulture;
            SysFrmLoginInfoPresenter l_Login;
            Login(out l_Login);
            ViewDTO l_ViewDTO = ScreensDTO();
            l_ViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime = new DateTime(2020, 1, 2, 3, 4, 5);
            l_ViewDTO.m_ObjCurrentRecord.UserName = "culture.check@gmail.com";
            l_ViewDTO.m_ObjCurrentRecord.DestinationPath = m_Dest;
            l_ViewDTO.m_ObjCurrentRecord.Percentage = 40;
            // Under fr-FR 12.5 is written "12,5", so this value checks the decimal separator
            // survives a save and read back.
            l_ViewDTO.m_ObjCurrentRecord.IncrementVal = 12.5f;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                // Saved on the test thread so the changed culture applies to it.
                new SysFrmMainViewPresenter(m_Main, m_Navigator, m_Manager).SaveRecentHisoryDetails();
            }
            finally
            {
                // Restored in finally so later tests on this thread keep the old culture even if
                // saving throws.
                Thread.CurrentThread.CurrentCulture = l_Culture;
            }
            SqlLiteDataBase l_DataBase = SqlLiteDataBase.GetInstance();
            History l_Row = l_DataBase.GetRecentHistory("select * from History where Username='culture.check@gmail.com'").Single();
            // Deleted before the asserts so a failing assert does not leave the row behind.
            l_DataBase.ExecuteQuery("delete from History where Username='culture.check@gmail.com'", l_DataBase.m_oSQLiteConnection);
            Assert.Equal(12.5f, l_Row.IncrementVal);
            Assert.Equal(40, l_Row.Percentage);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), l_Row.DateTime);
        }
    }
}
