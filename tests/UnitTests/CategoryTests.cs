/*
 * Runs whole backups of the seeded Google account and checks the files they leave on disk. The
 * constructor logs in through the BackupTests helpers. Each test calls Backup with a format index
 * and, if it needs one, a change to the options. Backup fills the shared ViewDTO, starts
 * Manager.ScanFolderList on a worker task and waits for OnDownloadCompleted. The test then reads
 * the files under the account's folder, and Dispose deletes the temporary destination. The static
 * Constants flags are shared across tests, so Backup sets them and Dispose clears IsExporting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailBackup;
using MailBackup.Common;
using MailBackup.Presenter;
using MailBackup.View;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The Documents, Calendar and Contacts categories of MailBackup: the Google stand-in's seeded account
    /// (GOOGLE_ACCOUNT_ROOT) saved through Manager and ReadingManager, with no mail folder ticked.
    /// </summary>
    public class CategoryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own destination folder
        /// under the temp path.
        /// </summary>
        private readonly string m_Dest = Path.Combine(Path.GetTempPath(), "mbcat-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// When GOOGLE_ACCOUNT_ROOT is unset, Path.Combine with "" leaves a path relative to the
        /// working directory.
        /// </summary>
        private readonly string m_Seed = Path.Combine(Environment.GetEnvironmentVariable("GOOGLE_ACCOUNT_ROOT") ?? "", "testuser@gmail.com");
        /// <summary>
        /// The login presenter, the options view, the options presenter and ScanFolderList all read
        /// this one ViewDTO.
        /// </summary>
        private readonly ViewDTO m_ViewDTO = new ViewDTO();
        private readonly Manager m_Manager = new Manager();
        private readonly Navigator m_Navigator = new Navigator();

        public CategoryTests()
        {
            // Logs in as BackupTests does: the reader plug-in beside the program, then the view's worker.
            new SysfrmMainView().Dispose();
            BackupTests.CopyBesideProgram();
            BackupTests.LogIn(new SysFrmLoginInfoPresenter(m_Navigator, m_Manager, new SysFrmLoginInfo(m_Navigator, m_ViewDTO, m_Manager), m_ViewDTO), m_ViewDTO);
        }

        public void Dispose()
        {
            // Backup sets this static flag, so it is cleared here before the next test runs.
            // Errors from deleting the folder are swallowed so that cleanup cannot fail a test.
            Constants.IsExporting = false;
            try { Directory.Delete(m_Dest, true); } catch (Exception) { }
        }

        /// <summary>
        /// Picks a format in the screen's format list (3 EML, 5 VCF (Contacts), 6 ICS (Calendar)) through its
        /// handler, ticks no mail folder, then runs Start's worker; gives the user's backup folder.
        /// </summary>
        private string Backup(int p_Format, Action<ViewDTO.SysFrmBackupOptionDTO> p_Options = null)
        {
            // This is the ViewDTO's own options object, so whatever is set on it here is what the
            // presenter and Manager read.
            ViewDTO.SysFrmBackupOptionDTO l_Options = m_ViewDTO.m_ObjSysFrmBackupOptionDTO;
            // An empty list means no mail folder is selected, so only the ticked categories
            // produce output.
            l_Options.m_LstSelectedFolders = new List<Folder>();
            // The screen's defaults: mails and all categories.
            l_Options.m_bisEmailSelect = l_Options.m_bisCalendarSelect = l_Options.m_bisContactSelect = l_Options.m_bisDocSelect = true;
            // The view has to exist before its private format combo box can be reached.
            SysFrmBackupOption l_View = new SysFrmBackupOption(m_Navigator, m_ViewDTO, m_Manager);
            ((ComboBox)typeof(SysFrmBackupOption).GetField("cmbSelect_EmailFormat", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l_View)).SelectedIndex = p_Format;
            // The defaults are set before p_Options runs, so a test's callback can override them
            // (the long-path test replaces m_strDestPath). The destination is then read back from
            // the options.
            l_Options.m_strDestPath = m_Dest;
            p_Options?.Invoke(l_Options);
            string l_Dest = l_Options.m_strDestPath;
            // Both dates are set to the current time.
            l_Options.m_DtToDate = l_Options.m_DtStartDownloadTime = DateTime.Now;
            // The destination may be new and long (m_Dest plus 200 'd's), so it is created before
            // the scan.
            Directory.CreateDirectory(l_Dest);
            // Only the ViewDTO and Manager are passed in; the view and navigator are null.
            new SysFrmBackupOptionPresenter(null, null, m_ViewDTO, m_Manager).InsertFolderIdInDataBase();
            Constants.IsDemoVersion = true;
            Constants.IsComplete = Constants.IsLogOut = false;
            Constants.IsExporting = true;
            ManualResetEvent l_Done = new ManualResetEvent(false);
            // The handler is attached before the scan starts, so a fast completion is not missed.
            // A ManualResetEvent stays set after Set.
            m_Manager.OnDownloadCompleted += () => l_Done.Set();
            // The scan runs on a worker task so that this thread can wait with a timeout.
            Task l_Start = Task.Run(() => m_Manager.ScanFolderList(l_Options.m_LstSelectedFolders, m_ViewDTO));
            // 240000 ms is four minutes for the whole backup. After that, the task gets up to 30
            // seconds more to return.
            Assert.True(l_Done.WaitOne(240000), "backup did not complete");
            Assert.True(l_Start.Wait(30000));
            // Output goes into a folder named after the account, under the chosen destination.
            return Path.Combine(l_Dest, "testuser@gmail.com");
        }

        /// <summary>A file the stand-in makes at run time: byte i is i mod 251.</summary>
        private static void AssertMade(string p_Path, long p_Size)
        {
            // The size is checked first, so a short file fails here rather than in the byte scan.
            byte[] l_Bytes = File.ReadAllBytes(p_Path);
            Assert.Equal(p_Size, l_Bytes.LongLength);
            // FirstOrDefault gives 0 both when every byte matches and when byte 0 is wrong, which
            // is why the next line also checks l_Bytes[0]. For example, byte 251 must be 0 and
            // byte 252 must be 1.
            int l_Wrong = Enumerable.Range(0, l_Bytes.Length).FirstOrDefault(i => l_Bytes[i] != (byte)(i % 251));
            Assert.True(l_Wrong == 0 && l_Bytes[0] == 0, p_Path + " differs at byte " + l_Wrong);
        }

        [Fact]
        public void Documents_SavesNativeExportsWithTheSettingsExtensions_TheLargeFilesWhole_AndTheReports()
        {
            // EML format with mails, calendars and contacts unticked, leaving Documents alone.
            string l_User = Backup(3, o => o.m_bisEmailSelect = o.m_bisCalendarSelect = o.m_bisContactSelect = false);
            string l_Docs = Path.Combine(l_User, "Documents", "Docs"), l_Drive = Path.Combine(m_Seed, "drive", "Docs");
            // What Google's export hands back, with the extension of DocumentFormat, SpreadsheetFormat, ...
            foreach (string[] l_Pair in new[] { new[] { "Meeting notes.docx", "Meeting notes.gdoc.docx" }, new[] { "Budget 2024.xlsx", "Budget 2024.gsheet.xlsx" },
                new[] { "Kick-off.pptx", "Kick-off.gslides.pptx" }, new[] { "Floor plan.jpg", "Floor plan.gdraw.jpg" } })
                Assert.Equal(File.ReadAllBytes(Path.Combine(l_Drive, l_Pair[1])), File.ReadAllBytes(Path.Combine(l_Docs, l_Pair[0])));
            // Above 20,000,000 bytes: the ranged download, a native export and a plain file.
            AssertMade(Path.Combine(l_Docs, "Site photos.docx"), 24000000);
            // A file of 25,000,000 bytes in the Backups folder is checked the same way.
            AssertMade(Path.Combine(l_User, "Documents", "Backups", "laptop.img"), 25000000);
            // Two files titled notes.txt in Projects: the second is renamed, and the rename reported.
            string[] l_Notes = { "notes.txt", "notes_1.txt" };
            // The default string ordering gives budget.csv, notes.txt, notes_1.txt.
            Assert.Equal(new[] { "budget.csv" }.Concat(l_Notes), Directory.GetFiles(Path.Combine(l_User, "Documents", "Projects")).Select(Path.GetFileName).OrderBy(n => n));
            // The test only requires that one of the two files holds this text, not which one.
            Assert.Contains(l_Notes, n => File.ReadAllText(Path.Combine(l_User, "Documents", "Projects", n)).Contains("Budget review in February."));
            // Single() demands exactly one rename report; the wildcard covers the rest of its
            // name.
            Assert.Contains("notes_1.txt", File.ReadAllText(Directory.GetFiles(l_User, "PrinoVex_Document_Name_Change_Report*.csv").Single()));
            // The Apps Script has no export that the code takes: skipped and reported.
            Assert.Contains("Mail merge", File.ReadAllText(Directory.GetFiles(l_User, "PrinoVex_Skip_Documents_Report*.csv").Single()));
            Assert.Contains("Total Docs,9", File.ReadAllText(Path.Combine(l_User, "Documents", "DocumentExportReport.csv")));
            // Only a Documents folder exists: no mail, calendar or contact output.
            Assert.Equal(new[] { "Documents" }, Directory.GetDirectories(l_User).Select(Path.GetFileName));
        }

        [Fact]
        public void IcsFormat_SavesOnlyTheCalendars_WithRecurrenceEnd_AllDayEvent_BothReminders_AndPeople()
        {
            // ICS format with every category still ticked, yet only calendars are written.
            string l_User = Backup(6);
            Assert.Equal(new[] { "Calendars" }, Directory.GetDirectories(l_User).Select(Path.GetFileName));
            string l_Ics = File.ReadAllText(Path.Combine(l_User, "Calendars", "Personal.ics"));
            // The recurrence end is checked as a UTC time.
            Assert.Contains("RRULE:FREQ=WEEKLY;UNTIL=20240212T090000Z", l_Ics);
            // The event's own zone and its clock time, whatever the machine's zone.
            Assert.Contains("DTSTART;TZID=Europe/Berlin:20240115T100000", l_Ics);
            // The all-day event's start is checked as a date value, with no time.
            Assert.Contains("DTSTART;VALUE=DATE:20240301", l_Ics);
            // The code writes each reminder's minutes as a trigger before the start.
            Assert.Contains("BEGIN:VALARM\r\nACTION:DISPLAY\r\nTRIGGER:-PT15M\r\nEND:VALARM\r\nBEGIN:VALARM\r\nACTION:EMAIL\r\nTRIGGER:-PT1H\r\nEND:VALARM", l_Ics);
            // The ORGANIZER line is expected as "MailTo:", while attendees use lowercase
            // "mailto:".
            foreach (string l_Line in new[] { "ORGANIZER:MailTo:testuser@gmail.com", "ATTENDEE:mailto:alice@example.com", "ATTENDEE:mailto:bob@example.org", "LOCATION:Room 1" })
                Assert.Contains(l_Line, l_Ics);
            Assert.Contains("SUMMARY:Project review", File.ReadAllText(Path.Combine(l_User, "Calendars", "Work.ics")));
        }

        [Fact]
        public void IcsFormat_UnderADestinationTooLongForTheTitles_SavesEachCalendarUnderANumberedFixedName()
        {
            // The destination gets a 200-character folder name, so the calendar titles no longer
            // fit under it.
            string l_User = Backup(6, o => o.m_strDestPath = Path.Combine(m_Dest, new string('d', 200)));
            string[] l_Files = Directory.GetFiles(Path.Combine(l_User, "Calendars"), "*.ics").Select(Path.GetFileName).OrderBy(n => n).ToArray();
            // Both calendars share the fixed name; the second gets "_1".
            Assert.Equal(new[] { "cal_Big_path.ics", "cal_Big_path_1.ics" }, l_Files);
        }

        [Fact]
        public void VcfFormat_SavesOnlyTheContacts_WithEmails_Im_Phones_Address_Birthday_AndPhoto()
        {
            string l_User = Backup(5);
            Assert.Equal(new[] { "Contacts" }, Directory.GetDirectories(l_User).Select(Path.GetFileName));
            // Named by the primary e-mail address.
            string l_Vcf = File.ReadAllText(Path.Combine(l_User, "Contacts", "alice@example.com.vcf"));
            foreach (string l_Line in new[] { "EMAIL;PREF;INTERNET;ENCODING=QUOTED-PRINTABLE:alice@example.com", "EMAIL;INTERNET;ENCODING=QUOTED-PRINTABLE:alice.example@example-ltd.com",
                "X-MS-IMADDRESS:alice.example@gmail.com", "TEL;CELL;VOICE;ENCODING=QUOTED-PRINTABLE:+49 170 1234567", "TEL;WORK;VOICE;ENCODING=QUOTED-PRINTABLE:+49 30 1112223",
                "TEL;WORK;FAX;ENCODING=QUOTED-PRINTABLE:+49 30 1112229", "TEL;VOICE;ENCODING=QUOTED-PRINTABLE:+1 415 5550123",
                "ADR;WORK;PREF;ENCODING=QUOTED-PRINTABLE:;;Main Street 1;Berlin;;10115;Germany", "BDAY:1985-04-12" })
                Assert.Contains(l_Line + Environment.NewLine, l_Vcf);
            // Each address once.
            Assert.Equal(2, l_Vcf.Split('\n').Count(l => l.StartsWith("EMAIL;")));
            // Removing CRLF followed by a space unfolds the seed's PHOTO line. Trim drops the
            // trailing \r, and the part after ':' is the base64 data.
            string l_Photo = File.ReadAllText(Path.Combine(m_Seed, "contacts", "alice.vcf")).Replace("\r\n ", "").Split('\n').Single(l => l.StartsWith("PHOTO")).Trim().Split(':')[1];
            // The written vCard must carry the whole photo on one line, ending with
            // Environment.NewLine.
            Assert.Contains("PHOTO;ENCODING=BASE64;TYPE=JPEG:" + l_Photo + Environment.NewLine, l_Vcf);
            Assert.Contains("FN;ENCODING=QUOTED-PRINTABLE:Bob Sample", File.ReadAllText(Path.Combine(l_User, "Contacts", "bob@example.org.vcf")));
        }
    }
}
