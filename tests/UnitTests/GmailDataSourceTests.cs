/*
 * Runs the Gmail data source's downloads and checks the files they write and the events they
 * raise. Start builds the credentials and download options, wires OnEntryFound, OnDownloadSuccess
 * and OnLoginFailure into a Run record, and queues ThreadPoolCallback on the thread pool. The test
 * then waits on Run.Finished, reads the output folder through Files and the last reported count of
 * each kind through Count. Other tests call IterateMails, Start or ConnectToImapServer directly on
 * the data source, BackupEmail or BackupEmailProgress, and collect their events into lists. xUnit
 * builds one instance per test, so each test gets its own temporary destination, created in the
 * constructor and deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DataSourceCommon;
using GoogleMailDownloaderDataSource;
using GoogleMailDownloaderDataSource.Classes;
using GoogleMailDownloaderDataSource.Events;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The Gmail data source (008) as GMailBackup's multi-user progress control drives it, against the
    /// local IMAP server and the Google stand-in (GOOGLE_ACCOUNT_ROOT).
    /// </summary>
    public class GmailDataSourceTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format (32 hex digits, no hyphens) keeps each test's destination apart
        /// from every other test's.
        /// </summary>
        private readonly string m_Dest = Path.Combine(Path.GetTempPath(), "gmtest-" + Guid.NewGuid().ToString("N"));

        /// <summary>One user's run: its folder, the last count of each kind, its completion and login failure.</summary>
        private class Run
        {
            /// <summary>
            /// Built with backslashes, as the program writes it; Files turns them into the
            /// platform's separator before touching the disk.
            /// </summary>
            internal string Folder;
            /// <summary>
            /// Holds the latest count per kind, not a sum: each OnEntryFound overwrites the entry.
            /// It is written from pool threads, so every read and write locks on it.
            /// </summary>
            internal readonly Dictionary<DOWNLOAD_TYPE, int> Counts = new Dictionary<DOWNLOAD_TYPE, int>();
            /// <summary>
            /// Set only by OnDownloadSuccess. The wrong-password test waits on it, so it expects
            /// this event even after a failed login.
            /// </summary>
            internal readonly ManualResetEvent Finished = new ManualResetEvent(false);
            /// <summary>
            /// Kept so a test can check the user name and store path the source reports.
            /// </summary>
            internal OnUserCompletionEventArgs Completion;
            /// <summary>
            /// Stays null unless OnLoginFailure fires.
            /// </summary>
            internal string FailedUser;
        }

        /// <summary>
        /// Copies the writer table and plug-ins beside the loaded data source assembly, then makes
        /// the destination.
        /// </summary>
        public GmailDataSourceTests()
        {
            // The test host runs a shadow copy of 008: its writer table and plug-ins go beside it.
            string l_Dir = Path.GetDirectoryName(typeof(GMailDownloaderDataSource).Assembly.Location);
            // Copies only what is missing. File.Copy without overwrite would throw on a file an
            // earlier test already placed.
            foreach (string l_File in new[] { "SYSDLLPaths.xml", "TORTEZA.MboxWriter.dll", "PSTWriter.dll" })
                if (!File.Exists(Path.Combine(l_Dir, l_File)))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, l_File), Path.Combine(l_Dir, l_File));
            // The destination must exist before any run; the long-destination test also builds its
            // account copy under it.
            Directory.CreateDirectory(m_Dest);
        }

        public void Dispose()
        {
            // Errors are swallowed, for example a file still open from a run that timed out, so
            // cleanup never fails the test.
            try { Directory.Delete(m_Dest, true); } catch (Exception) { }
        }

        /// <summary>As MutiUserBackUpControlProgress: the user's folder, factory, events, ThreadPoolCallback on the pool.</summary>
        private Run Start(string p_User, string p_Password, OUTPUT_MAILSTORE_TYPE p_Format, bool p_Others, DateTime p_From, DateTime p_To, bool p_Delete = false, bool p_Revisions = false, string p_Under = null)
        {
            Run l_Run = new Run();
            l_Run.Folder = (p_Under ?? m_Dest) + "\\" + p_User + "_" + DateTime.Now.Hour + "H_" + DateTime.Now.Minute + "M_" + DateTime.Now.Second + "S";
            // Handed both to the credentials and to m_doneEvent; the tests wait on Run.Finished
            // instead.
            ManualResetEvent l_Done = new ManualResetEvent(false);
            ClsSourceCredentials l_Credentials = new ClsSourceCredentials(m_Dest, p_User, p_Password, 0, true, true, l_Run.Folder, l_Done);
            // The factory is reached through its interface, as the app does. The result is cast
            // back to the concrete type to reach its events and m_doneEvent.
            GMailDownloaderDataSource l_Source = (GMailDownloaderDataSource)((DataSource.IDataSourceFactory)new GMailDownloaderDataSourceFactory()).CreateInstance("", l_Credentials);
            // Events arrive on pool threads, hence the lock.
            l_Source.OnEntryFound += (s, e) => { lock (l_Run.Counts) l_Run.Counts[e.DOWNLOAD_TYPE] = e.ENTRY_COUNT; };
            l_Source.OnDownloadSuccess += (s, e) => { l_Run.Completion = e; l_Run.Finished.Set(); };
            l_Source.OnLoginFailure += (u, m) => l_Run.FailedUser = u;
            // p_Others goes into three options at once, so one bool switches the other kinds
            // together. m_getOnlyFirstLevel is set as the app sets it.
            ClsGetFileParam l_Param = new ClsGetFileParam
            {
                m_objSourceCredentials = l_Credentials,
                m_objGMailDownLoadOptions = new ClsGMailDownLoadOptions(true, p_Others, p_Others, p_Others, p_Revisions, p_Format, l_Run.Folder, p_From, p_To, p_Delete, ""),
                m_getOnlyFirstLevel = true
            };
            // Assigned before queuing, because the work item may start at once.
            l_Source.m_doneEvent = l_Done;
            // Control returns at once. The run goes on on a pool thread, and the caller must wait
            // on Finished.
            ThreadPool.QueueUserWorkItem(new WaitCallback(l_Source.ThreadPoolCallback), l_Param);
            return l_Run;
        }

        private static string[] Files(Run p_Run, string p_Kind, string p_Pattern = "*")
        {
            string l_Dir = Path.Combine(p_Run.Folder.Replace('\\', Path.DirectorySeparatorChar), p_Kind);
            // Throws if the kind's folder was never made, so a missing folder fails the test
            // rather than counting as zero.
            return Directory.GetFiles(l_Dir, p_Pattern, SearchOption.AllDirectories);
        }

        private static int Count(Run p_Run, DOWNLOAD_TYPE p_Type)
        {
            // Returns 0 for a kind never reported, so a run that found nothing reads the same as
            // one that reported zero.
            lock (p_Run.Counts)
                return p_Run.Counts.ContainsKey(p_Type) ? p_Run.Counts[p_Type] : 0;
        }

        /// <summary>
        /// The three accounts download at the same time on pool threads, each in its own output
        /// format.
        /// </summary>
        [Fact]
        public void ThreeUsersAtOnceAsEmlWithTheirOtherKindsAsMboxAndAsPst()
        {
            // Contact photos do not pass through a test.jpg in the working folder.
            File.WriteAllText("test.jpg", "mine");
            // The end lies a day past now, so mail dated up to the present is inside the range.
            DateTime l_From = new DateTime(2000, 1, 1), l_To = DateTime.Now.AddDays(1);
            Run l_Eml = Start("testuser@gmail.com", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.EML, true, l_From, l_To);
            Run l_Mbox = Start("user1@example-apps.com", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.MBOX, false, l_From, l_To);
            Run l_Pst = Start("admin@example-apps.com", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.PST, false, l_From, l_To);
            // Waits up to 600000 ms (ten minutes) for all three. WaitAll returns false on timeout
            // and fails the assert.
            Assert.True(WaitHandle.WaitAll(new WaitHandle[] { l_Eml.Finished, l_Mbox.Finished, l_Pst.Finished }, 600000));
            // The file written before the runs must still hold its text.
            Assert.Equal("mine", File.ReadAllText("test.jpg"));
            File.Delete("test.jpg");

            // EML: one file per mail under <destination>\<user>_...\Emails\<folder>, at most 25 a folder.
            Assert.Equal(l_Eml.Folder, l_Eml.Completion.ENTRY_DESTINATION_STORE_PATH);
            Assert.Equal("testuser@gmail.com", l_Eml.Completion.ENTRY_BELONG_USER_NAME);
            // The number of EML files on disk must equal the last EMAIL count the source reported.
            Assert.Equal(Files(l_Eml, "Emails").Length, Count(l_Eml, DOWNLOAD_TYPE.EMAIL));
            Assert.Contains("Notes from today's meeting are attached.", File.ReadAllText(Files(l_Eml, "Emails", "Meeting_notes_with_attachment.eml")[0]));
            Assert.Equal(25, Files(l_Eml, Path.Combine("Emails", "Archive")).Length);
            Assert.Equal(new[] { 2, 2 }, new[] { Files(l_Eml, "Calendars", "*.ics").Length, Count(l_Eml, DOWNLOAD_TYPE.CALENDER) });
            string l_Personal = File.ReadAllText(Files(l_Eml, "Calendars", "Personal.ics")[0]);
            Assert.Contains("DTSTART;TZID=Europe/Berlin:20240115T100000", l_Personal);
            Assert.Contains("RRULE:FREQ=WEEKLY;UNTIL=20240212T090000Z", l_Personal);
            Assert.Contains("DTSTART;VALUE=DATE:20240301", l_Personal);
            Assert.Equal(new[] { 2, 2 }, new[] { Files(l_Eml, "Contacts", "*.vcf").Length, Count(l_Eml, DOWNLOAD_TYPE.CONTACT) });
            Assert.Contains("PHOTO;ENCODING=BASE64;TYPE=JPEG:", File.ReadAllText(Files(l_Eml, "Contacts", "alice@example.com.vcf")[0]));
            // Documents: 9 files (the Apps Script has no export), counted as DOCUMENT.
            string[] l_Documents = Files(l_Eml, "Documents");
            Assert.Equal(new[] { 9, 9 }, new[] { l_Documents.Length, Count(l_Eml, DOWNLOAD_TYPE.DOCUMENT) });
            Assert.Contains(l_Documents, f => f.EndsWith(Path.Combine("Docs", "Meeting notes.docx")));
            Assert.Contains(l_Documents, f => f.EndsWith(Path.Combine("Projects", "notes(1).txt")));
            Assert.Equal(25000000, new FileInfo(l_Documents.Single(f => f.EndsWith("laptop.img"))).Length);

            // MBOX: every mail, with its body and attachment, in Emails\<user>.mbox; no EML left.
            string l_MboxText = File.ReadAllText(Files(l_Mbox, "Emails", "user1@example-apps.com.mbox").Single());
            // Each message in an mbox begins with a "From " line. The count relies on no body line
            // starting that way.
            Assert.Equal(Count(l_Mbox, DOWNLOAD_TYPE.EMAIL), l_MboxText.Split('\n').Count(l => l.StartsWith("From ")));
            Assert.Contains("Notes from today's meeting are attached.", l_MboxText);
            Assert.Contains("filename=notes.txt", l_MboxText);
            // The EML files written on the way to the mbox must not stay behind.
            Assert.Empty(Files(l_Mbox, "Emails", "*.eml"));

            // PST: every mail in Emails\<user>.pst (the Redemption stand-in's store).
            string l_PstText = File.ReadAllText(Files(l_Pst, "Emails", "admin@example-apps.com.pst").Single());
            Assert.True(Count(l_Pst, DOWNLOAD_TYPE.EMAIL) > 25);
            // Splitting on "<Item" gives one piece more than there are items: for example 3 items
            // give 4 pieces, and 4 - 1 = 3.
            Assert.Equal(Count(l_Pst, DOWNLOAD_TYPE.EMAIL), l_PstText.Split(new[] { "<Item" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("Meeting notes with attachment", l_PstText);
        }

        [Fact]
        public void WrongPasswordRaisesOnLoginFailure()
        {
            // Finishing on a wrong password relies on OnDownloadSuccess firing after the failure.
            Run l_Run = Start("admin@example-apps.com", "wrong", OUTPUT_MAILSTORE_TYPE.EML, false, new DateTime(2000, 1, 1), DateTime.Now);
            Assert.True(l_Run.Finished.WaitOne(120000));
            Assert.Equal("admin@example-apps.com", l_Run.FailedUser);
            // No EMAIL count was reported, so Count gives 0.
            Assert.Equal(0, Count(l_Run, DOWNLOAD_TYPE.EMAIL));
        }

        [Fact]
        public void DeleteAfterDownloadEmptiesOnlyItsCopiesFromTrash()
        {
            // One day: the mail with the attachment (INBOX, Starred, Important), not Trash's newsletter.
            DateTime l_Day = DateTimeOffset.Parse("Fri, 20 Nov 2020 11:05:00 -0500").LocalDateTime.Date;
            // From and to are the same day, and the last argument turns on delete after download.
            Run l_Run = Start("user1@example-apps.com", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.EML, false, l_Day, l_Day, true);
            Assert.True(l_Run.Finished.WaitOne(300000));
            Assert.NotEmpty(Files(l_Run, Path.Combine("Emails", "INBOX"), "Meeting_notes_with_attachment.eml"));
            Chilkat.Imap l_Imap = new Chilkat.Imap { Port = 993, Ssl = true };
            // && stops at the first call that fails, so a failed connect skips login and select.
            // The assert shows only the combined result.
            Assert.True(l_Imap.Connect("localhost") && l_Imap.Login("user1@example-apps.com", "Passw0rd1") && l_Imap.SelectMailbox("[Gmail]/Trash"));
            // The newsletter outside the day's range is still in Trash.
            Assert.Equal(1, l_Imap.Search("SUBJECT \"Spring newsletter\"", true).Count);
            // No message in Trash may still carry the keyword.
            Assert.Equal(0, l_Imap.Search("KEYWORD $BackupDeleted", true).Count);
            l_Imap.Disconnect();
        }

        [Fact]
        public void DocumentsOfAnAddressNotEndingInComAreSavedUnderALongDestination()
        {
            // testuser's account under an address of another suffix, in an account root of the test's own.
            string l_Root = Path.Combine(m_Dest, "accounts"), l_Old = Environment.GetEnvironmentVariable("GOOGLE_ACCOUNT_ROOT");
            // Read before the variable is replaced. If it were unset, Path.Combine would throw on
            // null.
            string l_Account = Path.Combine(l_Old, "testuser@gmail.com");
            foreach (string l_File in Directory.GetFiles(l_Account, "*", SearchOption.AllDirectories))
            {
                // The remainder after the account path starts with a separator. Concatenation
                // keeps it, where Path.Combine would treat it as rooted and drop the new root.
                string l_Copy = Path.Combine(l_Root, "testuser@example.org") + l_File.Substring(l_Account.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(l_Copy));
                File.Copy(l_File, l_Copy);
            }
            // The variable is process-wide, so the finally block below restores it even when an
            // assert fails.
            Environment.SetEnvironmentVariable("GOOGLE_ACCOUNT_ROOT", l_Root);
            try
            {
                // Past 240 characters with the folder and the title: short titles keep their names.
                Run l_Run = Start("testuser@example.org", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.EML, true, new DateTime(2000, 1, 1), DateTime.Now, p_Under: Path.Combine(m_Dest, new string('d', 200)));
                // Waits up to 300000 ms (five minutes).
                Assert.True(l_Run.Finished.WaitOne(300000));
                string[] l_Documents = Files(l_Run, "Documents");
                Assert.Equal(new[] { 9, 9 }, new[] { l_Documents.Length, Count(l_Run, DOWNLOAD_TYPE.DOCUMENT) });
                Assert.Contains(l_Documents, f => f.EndsWith(Path.Combine("Docs", "Meeting notes.docx")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GOOGLE_ACCOUNT_ROOT", l_Old);
            }
        }

        [Fact]
        public void ARangeWithinOneDaySavesThatDaysMail()
        {
            // "Lunch on Friday?" is dated 8 May 2023, 12:30 +0100.
            Run l_Run = Start("user1@example-apps.com", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.EML, false, new DateTime(2023, 5, 8, 8, 0, 0), new DateTime(2023, 5, 8, 18, 0, 0));
            Assert.True(l_Run.Finished.WaitOne(300000));
            // Assert.Single fails on none as well as on more than one, so mail outside the hours
            // in range must not be saved.
            Assert.Single(Files(l_Run, Path.Combine("Emails", "INBOX")));
        }

        [Fact]
        public void OneAccountGivingUpLeavesTheOtherDownloadsRunning()
        {
            // A client with no folder selected: every fetch fails, and after its retries the batch is given up.
            GMailDownloaderDataSource l_Stalled = new GMailDownloaderDataSource(new ClsSourceCredentials("", "user1@example-apps.com", "Passw0rd1", 993, true, true, m_Dest, null));
            // A set holding only message id 1 is enough to make one fetch attempt.
            Chilkat.MessageSet l_Set = new Chilkat.MessageSet();
            l_Set.InsertId(1);
            // The Imap object is never connected. IterateMails still returns true after giving the
            // batch up.
            Assert.True(l_Stalled.IterateMails(l_Set, "INBOX", new Chilkat.Imap { Port = 993, Ssl = true }, "user1@example-apps.com", "Passw0rd1", 50));
            List<string> l_Read = new List<string>();
            GMailDownloaderDataSource l_Other = new GMailDownloaderDataSource(new ClsSourceCredentials("", "admin@example-apps.com", "Passw0rd1", 993, true, true, m_Dest, null));
            l_Other.OnMailReadEvent += (s, e) => l_Read.Add(e.FolderName);
            // Runs after the stalled account has given up; an INBOX read event shows this download
            // was not stopped by it.
            Assert.True(l_Other.Start(new DateTime(2000, 1, 1), DateTime.Now, false, "", 50, "ALL"));
            Assert.Contains("INBOX", l_Read);
        }

        [Fact]
        public void KeptRevisionsAreDownloaded()
        {
            Run l_Run = Start("admin@example-apps.com", "Passw0rd1", OUTPUT_MAILSTORE_TYPE.EML, true, new DateTime(2000, 1, 1), DateTime.Now, false, true);
            Assert.True(l_Run.Finished.WaitOne(300000));
            string[] l_Documents = Files(l_Run, "Documents");
            Assert.NotEmpty(l_Documents);
            Assert.Equal(l_Documents.Length, Count(l_Run, DOWNLOAD_TYPE.DOCUMENT));
        }

        [Fact]
        public void ProgressNeverPassesOneHundred()
        {
            // Filled from both sources' progress events.
            List<int> l_Percentages = new List<int>();
            BackupEmailProgress l_Progress = new BackupEmailProgress("user1@example-apps.com", "Passw0rd1", m_Dest, m_Dest);
            l_Progress.OnProgressEvent += (s, e) => l_Percentages.Add(e.Percentage);
            Assert.True(l_Progress.Start(new DateTime(2000, 1, 1), DateTime.Now.AddDays(1), true, OUTPUT_MAILSTORE_TYPE.EML, false));
            GMailDownloaderDataSource l_Source = new GMailDownloaderDataSource(new ClsSourceCredentials("", "user1@example-apps.com", "Passw0rd1", 993, true, true, m_Dest, null));
            l_Source.OnProgressEvent += (s, e) => l_Percentages.Add(e.Percentage);
            Assert.True(l_Source.Start(new DateTime(2000, 1, 1), DateTime.Now, true, "", 50, "ALL"));
            Assert.Contains(100, l_Percentages);
            // InRange is inclusive, so 0 and 100 both pass.
            Assert.All(l_Percentages, p => Assert.InRange(p, 0, 100));
        }

        [Fact]
        public void HeaderOnlyBackupHandsOnEveryHeaderOnce()
        {
            // Archive's 120 mails: one group of 100, then the 20 left.
            List<string> l_Email = new List<string>(), l_Source = new List<string>();
            // As GMailBackup's BackupProgress does before a run: a stop of an earlier run is shared.
            BackupEmail.stopDownloading(false);
            // Runs over the same account as the data source below, so both must report the same
            // headers.
            BackupEmail l_Engine = new BackupEmail("user1@example-apps.com", "Passw0rd1", 993, true, false, m_Dest);
            l_Engine.OnMailReadEvent += (s, e) => { if (e.FolderName == "Archive") l_Email.Add(e.EmailCLS.Subject); };
            // Passes false where the progress tests pass true; the test expects it to hand on
            // every header once.
            Assert.True(l_Engine.Start(new DateTime(2000, 1, 1), DateTime.Now, false, "", 50, "ALL"));
            GMailDownloaderDataSource l_DataSource = new GMailDownloaderDataSource(new ClsSourceCredentials("", "user1@example-apps.com", "Passw0rd1", 993, true, true, m_Dest, null));
            l_DataSource.OnMailReadEvent += (s, e) => { if (e.FolderName == "Archive") l_Source.Add(e.EmailCLS.Subject); };
            Assert.True(l_DataSource.Start(new DateTime(2000, 1, 1), DateTime.Now, false, "", 50, "ALL"));
            // Three-digit padding ("Archived message 001" to "120") makes string order match
            // number order.
            string[] l_Archive = Enumerable.Range(1, 120).Select(i => "Archived message " + i.ToString("000")).ToArray();
            // Sorting ignores the order of arrival. Equal still compares item by item, so a
            // duplicate or missing header fails.
            Assert.Equal(l_Archive, l_Email.OrderBy(s => s));
            Assert.Equal(l_Archive, l_Source.OrderBy(s => s));
        }

        [Fact]
        public void FailedFetchEndsInNetworkInterrupt()
        {
            // A client with no folder selected: every fetch fails (null), as on a dropped connection.
            BackupEmailProgress l_Progress = new BackupEmailProgress("user1@example-apps.com", "Passw0rd1", m_Dest, m_Dest);
            List<string> l_Paths = new List<string>();
            l_Progress.OnMailReadEvent += (s, e) => l_Paths.Add(e.FolderPath);
            Chilkat.MessageSet l_Set = new Chilkat.MessageSet();
            l_Set.InsertId(1);
            // A background thread cannot keep the test host alive if IterateMails never returns.
            Thread l_Run = new Thread(() => l_Progress.IterateMails(l_Set, "INBOX", new Chilkat.Imap { Port = 993, Ssl = true }, "user1@example-apps.com", "Passw0rd1")) { IsBackground = true };
            l_Run.Start();
            // Join returns false if the run is still going after 60000 ms.
            Assert.True(l_Run.Join(60000));
            // FolderPath carries the "NetworkInterrupt" marker when the failed fetches end the
            // run.
            Assert.Contains("NetworkInterrupt", l_Paths);
        }

        [Fact]
        public void ConnectionFailureSaysWhatItIs()
        {
            GMailDownloaderDataSource l_Source = new GMailDownloaderDataSource(new ClsSourceCredentials("", "user1@example-apps.com", "Passw0rd1", 993, true, true, m_Dest, null));
            // Nothing listens on port 1: both connection failure events say so.
            List<string> l_Messages = new List<string>();
            // Each failure event adds its message, in the order the events come.
            l_Source.ConnectionFailureEvent += (s, e) => l_Messages.Add(e.ErrorMessage);
            // Nothing listens on port 1, so Connect fails before any login.
            Chilkat.Imap l_Imap = new Chilkat.Imap { Port = 1 };
            Assert.False(l_Source.ConnectToImapServer(ref l_Imap, "user1@example-apps.com", "Passw0rd1"));
            // Another constructor of the progress engine, tried against the same unreachable port.
            BackupEmailProgress l_Progress = new BackupEmailProgress("user1@example-apps.com", "Passw0rd1", 993, true, true);
            l_Progress.ConnectionFailureEvent += (s, e) => l_Messages.Add(e.ErrorMessage);
            l_Imap = new Chilkat.Imap { Port = 1 };
            Assert.False(l_Progress.ConnectToImapServer(ref l_Imap, "user1@example-apps.com", "Passw0rd1"));
            // Exactly two messages, one from each source, both with the same text.
            Assert.Equal(new[] { "CONNECTION TO THE IMAP SERVER FAILED.", "CONNECTION TO THE IMAP SERVER FAILED." }, l_Messages);
        }
    }
}
