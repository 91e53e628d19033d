/*
 * Runs the backup job end to end against a local IMAP server that holds the seeded test account.
 * Each test gets a fresh instance, so the constructor logs in again and m_Dest is a new folder
 * every time. Backup fills the shared ViewDTO, registers the chosen folders, sets the demo start
 * flags and runs Manager.ScanFolderList, waiting first for OnDownloadCompleted and then for the
 * scan to return. The tests read back the EML, mbox, PDF, MSG or PST output and the
 * ExportReport.csv beside it; Dispose clears the exporting flag and deletes the folder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MailBackup;
using MailBackup.Common;
using MailBackup.Presenter;
using MailBackup.View;
using MimeKit;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The backup job of MailBackup: the seeded IMAP account's folders saved as EML through Manager.
    /// </summary>
    public class BackupTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder under the temp path per test instance, so runs never see each
        /// other's files.
        /// </summary>
        private readonly string m_Dest = Path.Combine(Path.GetTempPath(), "mbtest-" + Guid.NewGuid().ToString("N"));
        private readonly ViewDTO m_ViewDTO = new ViewDTO();
        /// <summary>
        /// The same Manager is given to the login presenter and used for the backup.
        /// </summary>
        private readonly Manager m_Manager = new Manager();
        private readonly Hashtable m_Folders;

        public BackupTests()
        {
            // The window is created and disposed only for what its constructor runs (settings,
            // initialization, resource reading); it is never shown.
            new SysfrmMainView().Dispose();
            // Runs before the login, so the copied tables and plug-ins are in place when it
            // starts.
            CopyBesideProgram();
            Navigator l_Navigator = new Navigator();
            // The login presenter, its view and the backup all share m_ViewDTO; the returned
            // folders are what Backup picks from.
            m_Folders = LogIn(new SysFrmLoginInfoPresenter(l_Navigator, m_Manager, new SysFrmLoginInfo(l_Navigator, m_ViewDTO, m_Manager), m_ViewDTO), m_ViewDTO);
        }

        /// <summary>The test host runs a shadow copy of the program: its tables and plug-ins go beside it.</summary>
        internal static void CopyBesideProgram()
        {
            // Directory the program assembly was loaded from, which under shadow copying differs
            // from the test's BaseDirectory.
            string l_ProgramDir = Path.GetDirectoryName(typeof(Manager).Assembly.Location);
            Directory.CreateDirectory(Path.Combine(l_ProgramDir, "XML"));
            string[] l_PlugIns = { "WebMailReader.dll", "TORTEZA.MboxWriter.dll", "MSGWriter.dll", "PSTWriter.dll", "PDFWriter.dll" };
            // XML files arrive as full paths and plug-ins as bare names; Path.Combine returns its
            // second argument when that is rooted, so the same Exists and Copy calls serve both.
            // BaseDirectory\XML\a.xml goes to ProgramDir\XML\a.xml, a plug-in to ProgramDir under
            // its own name; absent plug-ins are skipped and existing copies overwritten.
            foreach (string l_File in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XML")).Concat(l_PlugIns))
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, l_File)))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, l_File), Path.Combine(l_ProgramDir, l_File.EndsWith(".xml") ? Path.Combine("XML", Path.GetFileName(l_File)) : l_File), true);
        }

        /// <summary>
        /// Logs in as testuser@gmail.com as the login view's worker does; the folder list arrives when
        /// the reader's scan ends.
        /// </summary>
        internal static Hashtable LogIn(SysFrmLoginInfoPresenter p_Presenter, ViewDTO p_ViewDTO)
        {
            p_Presenter.GetUserNamePass();
            ManualResetEvent l_Listed = new ManualResetEvent(false);
            Hashtable l_Folders = null;
            // Attached before ValidateUser runs so a folder list raised during the call is not
            // missed; it also releases the wait below.
            p_Presenter.OnFolderList += p => { l_Folders = p; l_Listed.Set(); };
            BackgroundWorker l_Worker = new BackgroundWorker { WorkerReportsProgress = true };
            // RunWorkerAsync is never called; the worker only carries ProgressChanged, and each
            // report sets m_Proceed and signals m_ManResetEve on the presenter.
            l_Worker.ProgressChanged += (s, e) => { p_Presenter.m_Proceed = true; p_Presenter.m_ManResetEve.Set(); };
            object l_ObjWorker = l_Worker;
            // The password goes into the DTO as well as into the ValidateUser call.
            p_ViewDTO.m_ObjSysFrmLoginInfoDTO.m_strPassword = "Passw0rd1";
            // ValidateUser runs on a pool thread while the test blocks on its result, which must
            // be true.
            Assert.True(Task.Run(() => p_Presenter.ValidateUser("testuser@gmail.com", "Passw0rd1", false, ref l_ObjWorker)).Result);
            // Up to 60 seconds for the reader's scan to deliver the folders; a timeout fails the
            // test.
            Assert.True(l_Listed.WaitOne(60000));
            return l_Folders;
        }

        public void Dispose()
        {
            // Constants is static, so a backup left marked as exporting would carry into the next
            // test.
            Constants.IsExporting = false;
            // Deletion errors are ignored, for example while a writer still holds a file.
            try { Directory.Delete(m_Dest, true); } catch (Exception) { }
        }

        /// <summary>Fills the options as the screen does (EML, subject naming, mails only) and runs Start's worker.</summary>
        private string Backup(Action<ViewDTO.SysFrmBackupOptionDTO> p_Options, params string[] p_FolderNames)
        {
            ViewDTO.SysFrmBackupOptionDTO l_Options = m_ViewDTO.m_ObjSysFrmBackupOptionDTO;
            // Paths are compared after trimming backslashes at both ends, so a path such as
            // \Projects\2019\ matches Projects\2019.
            l_Options.m_LstSelectedFolders = m_Folders.Values.Cast<Folder>().Where(f => p_FolderNames.Contains(f.m_folderPath.Trim('\\'))).ToList();
            // A misspelled or absent folder fails here as a count mismatch instead of later as
            // missing files.
            Assert.Equal(p_FolderNames.Length, l_Options.m_LstSelectedFolders.Count);
            l_Options.m_bisEmailSelect = true;
            l_Options.m_bisRBEML = true;
            l_Options.m_strDestPath = m_Dest;
            l_Options.m_DtToDate = DateTime.Now;
            l_Options.m_DtStartDownloadTime = DateTime.Now;
            // Convention 0 gives the subject naming the tests expect, such as Plan for 2019.eml.
            MailBackup.Common.Common.Naming_Convention = 0;
            // Runs after the defaults so a test can override any of them, for example the format
            // or a date filter.
            p_Options?.Invoke(l_Options);
            Directory.CreateDirectory(m_Dest);
            // The folder rows are inserted before the scan starts; the presenter is built without
            // a view or navigator.
            new SysFrmBackupOptionPresenter(null, null, m_ViewDTO, m_Manager).InsertFolderIdInDataBase();
            // Start in demo mode (no activation): the flags the Start button sets.
            Constants.IsDemoVersion = true;
            Constants.IsComplete = false;
            Constants.IsLogOut = false;
            Constants.IsExporting = true;
            ManualResetEvent l_Done = new ManualResetEvent(false);
            // Subscribed before ScanFolderList starts so the completion cannot go unheard; Backup
            // runs once per test, so each Manager gets one handler.
            m_Manager.OnDownloadCompleted += () => l_Done.Set();
            Task l_Start = Task.Run(() => m_Manager.ScanFolderList(l_Options.m_LstSelectedFolders, m_ViewDTO));
            // Up to 120 seconds for the whole backup.
            Assert.True(l_Done.WaitOne(120000), "backup did not complete");
            // The reports are written after the completion event.
            Assert.True(l_Start.Wait(30000));
            // Output lands in a folder named after the account under m_Dest.
            return Path.Combine(m_Dest, "testuser@gmail.com");
        }

        /// <summary>The writer thread closes its file once it sees the completion.</summary>
        private static void WaitForRelease(string p_Path)
        {
            // The file is opened only once its length has held still, so the probe does not get in
            // the way of a writer that opens the file to save it (PDF).
            Func<long> l_Length = () => File.Exists(p_Path) ? new FileInfo(p_Path).Length : 0;
            // SpinUntil repeats the probe for up to 10 seconds, and every probe takes at least 300
            // ms.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                long l_Before = l_Length();
                Thread.Sleep(300);
                // A missing or empty file, or a length that changed within the 300 ms, means the
                // writer is still busy.
                if (l_Before == 0 || l_Before != l_Length())
                    return false;
                // An exclusive open throws IOException while any other handle is open, so success
                // means the writer has let go.
                try { using (FileStream l_Stream = File.Open(p_Path, FileMode.Open, FileAccess.Read, FileShare.None)) return true; }
                catch (IOException) { return false; }
            }, 10000), p_Path);
        }

        [Fact]
        public void Backup_ToEml_SavesTheCheckedFoldersMails_AndReportsThem()
        {
            // Two of the account's folders: INBOX with five mails and Projects\2019 with two.
            string l_User = Backup(null, "INBOX", "Projects\\2019");
            string[] l_Inbox = Directory.GetFiles(Path.Combine(l_User, "INBOX"), "*.eml");
            string[] l_2019 = Directory.GetFiles(Path.Combine(l_User, "Projects", "2019"), "*.eml");
            Assert.Equal(5, l_Inbox.Length);
            Assert.Equal(2, l_2019.Length);
            // Only the checked folders are written.
            Assert.Equal(new[] { "INBOX", "Projects" }, Directory.GetDirectories(l_User).Select(Path.GetFileName).OrderBy(n => n));
            // Named by the subject (default naming convention), the mail itself inside.
            Assert.Contains("Subject: Plan for 2019", File.ReadAllText(Path.Combine(l_User, "Projects", "2019", "Plan for 2019.eml")));
            Assert.Contains("Subject: Welcome to the team", File.ReadAllText(Path.Combine(l_User, "INBOX", "Welcome to the team.eml")));
            string l_Report = File.ReadAllText(Path.Combine(l_User, "ExportReport.csv"));
            // Each report row holds the folder path with a trailing backslash, then 5, then 0.
            Assert.Contains("INBOX\\,5,0", l_Report);
            Assert.Contains("Projects\\2019\\,2,0", l_Report);
        }

        [Fact]
        public void Backup_WithTheFiltersDateRange_SavesOnlyTheMailsSentInIt()
        {
            string l_User = Backup(o =>
            {
                // Time-interval filtering needs both flags; only mails dated 1 June 2020 through
                // 31 December 2023 are saved, two of INBOX's five.
                o.m_bIsApplyFilter = o.m_bIsTimeIntervals = true;
                o.m_DtFromDate = new DateTime(2020, 6, 1);
                o.m_DtToDate = new DateTime(2023, 12, 31);
            }, "INBOX");
            Assert.Equal(new[] { "Lunch on Friday?.eml", "Meeting notes with attachment.eml" },
                Directory.GetFiles(Path.Combine(l_User, "INBOX")).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void Backup_WithTheFiltersDateRange_LeavesTheUnreadMailOutsideItUnread()
        {
            string l_User = Backup(o =>
            {
                o.m_bIsApplyFilter = o.m_bIsTimeIntervals = true;
                // With only a start date, m_DtToDate keeps DateTime.Now from Backup, so the range
                // runs from 1 January 2024 to now and one INBOX mail is saved.
                o.m_DtFromDate = new DateTime(2024, 1, 1);
            }, "INBOX");
            Assert.Single(Directory.GetFiles(Path.Combine(l_User, "INBOX")));
            // Lunch on Friday is saved by the 2020 to 2023 test, so it lies outside this range;
            // after the backup the server must still list it as unseen.
            Chilkat.Imap l_Imap = new Chilkat.Imap { Port = 993, Ssl = true };
            Assert.True(l_Imap.Connect("localhost") && l_Imap.Login("testuser@gmail.com", "Passw0rd1") && l_Imap.SelectMailbox("INBOX"));
            // Search with true returns UIDs; exactly one unseen mail with that subject must match.
            Assert.Equal(1, l_Imap.Search("UNSEEN SUBJECT \"Lunch on Friday\"", true).Count);
            l_Imap.Disconnect();
        }

        [Fact]
        public void Backup_InDemoMode_SavesOnlyTheFirst100Mails()
        {
            // Backup sets IsDemoVersion, so the Archive folder yields exactly 100 files.
            string l_User = Backup(null, "Archive");
            Assert.Equal(100, Directory.GetFiles(Path.Combine(l_User, "Archive"), "*.eml").Length);
        }

        [Fact]
        public void Backup_ToMbox_AppendsEveryMailToTheUsersMboxFile()
        {
            string l_User = Backup(o => o.m_bisRBMBOX = true, "INBOX", "Projects\\2019");
            List<MimeMessage> l_Mails = new List<MimeMessage>();
            // The mbox is one file per account beside the folders, read only after the writer has
            // closed it.
            WaitForRelease(Path.Combine(l_User, "testuser@gmail.com.mbox"));
            using (FileStream l_Stream = File.OpenRead(Path.Combine(l_User, "testuser@gmail.com.mbox")))
            {
                // In Mbox format the parser splits the file at its From lines.
                MimeParser l_Parser = new MimeParser(l_Stream, MimeFormat.Mbox);
                while (!l_Parser.IsEndOfStream)
                    l_Mails.Add(l_Parser.ParseMessage());
            }
            // All seven mails of both folders, five plus two, are in that single file.
            Assert.Equal(7, l_Mails.Count);
            MimeMessage l_Plan = l_Mails.Single(m => m.Subject == "Plan for 2019");
            Assert.Contains("Milestones: March, June, October.", l_Plan.TextBody);
            // The date is compared in UTC: 11 February 2019, 09:30.
            Assert.Equal(new DateTimeOffset(2019, 2, 11, 9, 30, 0, TimeSpan.Zero), l_Plan.Date);
            Assert.Contains(l_Mails, m => m.Subject == "Meeting notes with attachment" && m.Attachments.Any());
            Assert.Contains("INBOX\\,5,0", File.ReadAllText(Path.Combine(l_User, "ExportReport.csv")));
        }

        [Fact]
        public void Backup_ToPdf_WritesEveryMailIntoTheUsersPdf()
        {
            string l_User = Backup(o => o.m_bisRBPDF = true, "INBOX", "Projects\\2019");
            string l_Pdf = Path.Combine(l_User, "testuser@gmail.com.pdf");
            // Like the mbox, the PDF is one file per account and is read only once released.
            WaitForRelease(l_Pdf);
            string l_Text;
            using (UglyToad.PdfPig.PdfDocument l_Document = UglyToad.PdfPig.PdfDocument.Open(l_Pdf))
                l_Text = string.Join("\n", l_Document.GetPages().Select(p => p.Text));
            Assert.Contains("Milestones: March, June, October.", l_Text);
            foreach (string l_Subject in new[] { "Plan for 2019", "Welcome to the team", "Lunch on Friday?", "Meeting notes with attachment" })
                Assert.Contains(l_Subject, l_Text);
            // Each written mail is reported by the host and by the writer; the report halves it.
            Assert.Contains("INBOX\\,5,0", File.ReadAllText(Path.Combine(l_User, "ExportReport.csv")));
        }

        [Fact]
        public void Backup_ToMsg_WritesOneMsgPerMailInAFolderPerMailFolder()
        {
            string l_User = Backup(o => o.m_bisRBMSG = true, "INBOX", "Projects\\2019");
            // One .msg per mail, in a folder tree like the EML one.
            Assert.Equal(5, Directory.GetFiles(Path.Combine(l_User, "INBOX"), "*.msg").Length);
            using (MsgReader.Outlook.Storage.Message l_Msg = new MsgReader.Outlook.Storage.Message(Path.Combine(l_User, "Projects", "2019", "Plan for 2019.msg")))
            {
                Assert.Equal("Plan for 2019", l_Msg.Subject);
                Assert.Equal("bob@example.net", l_Msg.Sender.Email);
                Assert.Contains("Milestones: March, June, October.", l_Msg.BodyText);
            }
            using (MsgReader.Outlook.Storage.Message l_Msg = new MsgReader.Outlook.Storage.Message(Path.Combine(l_User, "INBOX", "Meeting notes with attachment.msg")))
                Assert.NotEmpty(l_Msg.Attachments);
            Assert.Contains("Projects\\2019\\,2,0", File.ReadAllText(Path.Combine(l_User, "ExportReport.csv")));
        }

        [Fact]
        public void Backup_ToPst_KeepsTheFoldersAndMailsInTheUsersPst()
        {
            // Contacts come from the reader's thread while the writer thread adds the mails.
            string l_User = Backup(o => o.m_bisRBPST = o.m_bisContactSelect = true, "INBOX", "Projects\\2019");
            Redemption.RDOSession l_Session = new Redemption.RDOSession();
            // The store is opened from the written PST; its root folder holds the account's
            // folders.
            Redemption.RDOFolder l_Root = l_Session.LogonPstStore(Path.Combine(l_User, "testuser@gmail.com.pst")).IPMRootFolder;
            Redemption.RDOFolder l_Inbox = l_Root.Folders.Cast<Redemption.RDOFolder>().Single(f => f.Name == "INBOX");
            Assert.Equal(5, l_Inbox.Items.Count);
            // Projects is kept as a folder whose only child is 2019.
            Redemption.RDOFolder l_2019 = l_Root.Folders.Cast<Redemption.RDOFolder>().Single(f => f.Name == "Projects").Folders.Cast<Redemption.RDOFolder>().Single();
            Redemption.RDOMail l_Plan = l_2019.Items.Cast<Redemption.RDOMail>().Single(m => m.Subject == "Plan for 2019");
            Assert.Equal("bob@example.net", l_Plan.SenderEmailAddress);
            Assert.Contains("Milestones: March, June, October.", l_Plan.Body);
            Assert.Contains(l_Inbox.Items.Cast<Redemption.RDOMail>(), m => m.Subject == "Meeting notes with attachment" && m.Attachments.Count > 0);
            // The Contacts folder holds items whose subjects are the two contact names.
            Assert.Equal(new[] { "Alice Example", "Bob Sample" }, l_Root.Folders.Cast<Redemption.RDOFolder>().Single(f => f.Name == "Contacts").Items.Cast<Redemption.RDOMail>().Select(m => m.Subject).OrderBy(n => n));
            // Logoff releases the PST store.
            l_Session.Logoff();
        }
    }
}
