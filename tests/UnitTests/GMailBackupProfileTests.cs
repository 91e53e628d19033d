/*
 * Drives FrmMain's older single-user profile screens through their buttons and grid cells, then
 * checks the results in the database through BusinessAccessLayer and in the ObjectHolder statics.
 * The constructor sets up PATH, removes the database file, starts a timer that answers message
 * boxes, switches to the older flow and shows the main window. Tests then go through Create,
 * StartBackup and Until, and read the current run's log row with Run. Message box texts are
 * gathered in m_Alerts, so a test can compare the alerts one action gave. Dispose closes the main
 * window, the timer and any error-details windows, and clears RUN_OLDER_CODE again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GMailBackup;
using GMailBackup.Common;
using GMailBackup.Controlls;
using GMailBackup.Dialog;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// GMailBackup's older profile flow (RUN_OLDER_CODE "Single User BackUp") driven through
    /// FrmMain: profiles, a backup by profile against the local IMAP server, its report and error
    /// details, history and exit. Each test starts on a new database.
    /// </summary>
    public class GMailBackupProfileTests : IDisposable
    {
        /// <summary>
        /// A new folder under the temp path for each test instance, so backups of different tests
        /// never share files; every profile made by Create points here, and Dispose deletes it.
        /// </summary>
        private readonly string m_Dest = Path.Combine(Path.GetTempPath(), "gmbprofile-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A WinForms timer ticks on the UI thread only while that thread pumps messages, in
        /// Until's DoEvents or inside a modal message box's own loop. That is how it can click a
        /// box that a button handler is still waiting on.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Texts of the message boxes the timer answered, in the order shown; Create clears it
        /// first, and tests clear it themselves before other actions.
        /// </summary>
        private readonly List<string> m_Alerts = new List<string>();
        /// <summary>
        /// Made right after GMailBackup.db is deleted; the tests read profiles, decrypted passwords
        /// and run logs back through it.
        /// </summary>
        private readonly BusinessAccessLayer m_BAL;
        private readonly FrmMain m_Main;

        public GMailBackupProfileTests()
        {
            // Walks up from the output folder until a folder holding stubs/regsvr32 is found;
            // TrimEnd('/') makes GetDirectoryName drop the last folder rather than only a trailing
            // slash.
            string l_Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(l_Root, "stubs", "regsvr32")))
                l_Root = Path.GetDirectoryName(l_Root.TrimEnd('/'));
            // The folder is put first on PATH, joined with ':' as on Unix-like systems, so its
            // regsvr32 is found before any other.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(l_Root, "stubs", "regsvr32") + ":" + Environment.GetEnvironmentVariable("PATH"));
            // Without this, profiles and runs of an earlier test would remain, and counts such as
            // Profiles().Single() or DEMOPROFILECOUNT - 1 would fail.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GMailBackup.db"));
            m_BAL = new BusinessAccessLayer();
            // Message boxes are answered OK or Yes, their text kept; other windows are left open.
            m_Timer.Tick += (s, e) =>
            {
                // Boxes are picked by the type name MessageBoxForm and only once visible; ToList
                // copies the list because a click closes the box and changes OpenForms during the
                // loop.
                foreach (Form l_Form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // The text is read by reflection from the form's non-public field msgbox_text,
                    // before the click closes the box.
                    m_Alerts.Add((string)l_Form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l_Form));
                    // First, unlike FirstOrDefault in GMailBackupTests, throws if a box has
                    // neither OK nor Yes; Yes answers the delete question.
                    GMailBackupTests.Find<Button>(l_Form).First(b => b.Text == "OK" || b.Text == "Yes").PerformClick();
                }
            };
            m_Timer.Start();
            // Both statics are set before the main window is made, so it starts in the older
            // single-user flow.
            ConfigurationManager.RUN_OLDER_CODE = "Single User BackUp";
            ObjectHolder.m_objBackUpTypeHolder = BACKUP_TYPE.SINGLE_USER;
            m_Main = new FrmMain();
            // Shown without Application.Run: handlers run only through PerformClick, the reflected
            // cell clicks and the DoEvents in Until.
            m_Main.Show();
        }

        public void Dispose()
        {
            m_Main.Dispose();
            m_Timer.Dispose();
            // Error-details windows are separate top-level forms, so disposing FrmMain leaves them
            // open; ToList is needed because Close changes OpenForms.
            foreach (Form l_Form in Application.OpenForms.OfType<FrmErrorDetails>().ToList())
                l_Form.Close();
            // The setting is static, so it is cleared for whatever test runs next.
            ConfigurationManager.RUN_OLDER_CODE = null;
            // A folder that cannot be removed does not fail the test.
            try { Directory.Delete(m_Dest, true); } catch (Exception) { }
        }

        private T Shown<T>() where T : Control
        {
            // Single throws on none or more than one, so this also checks that the expected screen
            // is the one now in the panel.
            return GMailBackupTests.Find<T>(m_Main.panelforUserControl).Single();
        }

        private static void Until(Func<bool> p_Done)
        {
            // Polls the condition, pumping messages so the timer answers boxes and queued
            // UI-thread work runs; after five minutes it fails with "timed out".
            DateTime l_Until = DateTime.Now.AddMinutes(5);
            while (!p_Done())
            {
                Assert.True(DateTime.Now < l_Until, "timed out");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private static void ClickCell(DataGridView p_Grid, string p_Column, int p_Row)
        {
            // Calls DataGridView's protected OnCellContentClick, which raises CellContentClick as
            // a click on that cell's content would; the column is found by name, so an unknown
            // name gives a null column and throws.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(p_Grid, new object[] { new DataGridViewCellEventArgs(p_Grid.Columns[p_Column].Index, p_Row) });
        }

        /// <summary>Backup (the older flow opens CreateProfile), the fields, Create: the alerts it gave.</summary>
        private List<string> Create(string p_Name, string p_User, string p_Password)
        {
            // Cleared first so the returned list holds only this action's alerts.
            m_Alerts.Clear();
            m_Main.toolStripBtn_Backup.PerformClick();
            CreateProfile l_Form = Shown<CreateProfile>();
            l_Form.txtProfileName.Text = p_Name;
            l_Form.txtMailId.Text = p_User;
            l_Form.txtPassword.Text = p_Password;
            l_Form.txtBackupFolder.Text = m_Dest;
            // Validation, success or limit messages appear during this click and are answered by
            // the timer before it returns.
            l_Form.btnCreateProfile.PerformClick();
            // A copy, so later clears of m_Alerts do not empty the caller's list.
            return m_Alerts.ToList();
        }

        private DataRow[] Profiles()
        {
            // Select() with no filter returns every row of the first table as an array.
            return m_BAL.allProfileDetail().Tables[0].Select();
        }

        /// <summary>A profile of the seeded account, backed up from the backup screen (Start).</summary>
        private void StartBackup(string p_Name = "Mine", string p_Password = "Passw0rd1")
        {
            Create(p_Name, "testuser@gmail.com", p_Password);
            // After a successful Create the backup screen is shown with the new profile; Start
            // begins its download.
            Shown<Backup>().btnStart.PerformClick();
        }

        private DataRow Run()
        {
            // The log row of the run whose id is in ObjectHolder.BACKUPID; Rows[0] throws if that
            // run has no row.
            return m_BAL.getCurrentBackupLogDetail(ObjectHolder.BACKUPID.ToString()).Rows[0];
        }

        [Fact]
        public void Profiles_AreCreatedWithinTheDemoLimit_EditedAndDeleted()
        {
            // A missing password, then a missing user name, each give a single alert and store
            // nothing.
            Assert.Equal(new[] { Constants.MSGENTERPWD }, Create("Mine", "testuser@gmail.com", ""));
            Assert.Equal(new[] { Constants.MSGENTERUNAME }, Create("Mine", "", "Passw0rd1"));
            Assert.Empty(Profiles());
            Assert.Equal(new[] { Constants.MSGPROFILECREATEDSUCCESSFULLY }, Create("Mine", "testuser@gmail.com", "Passw0rd1"));
            // The backup screen shows the new profile as "name (user)".
            Assert.Equal("Mine (testuser@gmail.com)", Shown<Backup>().cmbProfile.Text);
            DataRow l_Profile = Profiles().Single();
            // The stored password is not the typed text but decrypts back to it.
            Assert.NotEqual("Passw0rd1", l_Profile["PASSWORD"]);
            Assert.Equal("Passw0rd1", m_BAL.decryptPassword((string)l_Profile["PASSWORD"]));
            // The duplicate check ignores case, as "mine" matches "Mine", and fires even though
            // every other field differs.
            Assert.Equal(new[] { Constants.MSGALREADYEXIST }, Create("mine", "user1@example-apps.com", "x"));
            // Starts at 2 because "Mine" is the first profile, so the loop fills exactly
            // DEMOPROFILECOUNT profiles.
            for (int i = 2; i <= Constants.DEMOPROFILECOUNT; i++)
                Create("Mine " + i, "user1@example-apps.com", "x");
            // One more is refused with the demo message and the limit number appended, and the
            // count stays at the limit.
            Assert.Equal(new[] { Constants.MSGDEMOPROFILE + Constants.DEMOPROFILECOUNT + " profiles." }, Create("One more", "user1@example-apps.com", "x"));
            Assert.Equal(Constants.DEMOPROFILECOUNT, Profiles().Length);

            // Edit: the profile in CreateProfile's update mode, its password read back; a click on a name does nothing.
            m_Main.LoadControllViewProfile();
            DataGridView l_Grid = GMailBackupTests.Find<DataGridView>(Shown<ViewProfile>()).Single();
            m_Alerts.Clear();
            // A click on the name column must give no message box.
            ClickCell(l_Grid, "PROFILENAME", 0);
            Assert.Empty(m_Alerts);
            ClickCell(l_Grid, "btnEdit", 0);
            CreateProfile l_Edit = Shown<CreateProfile>();
            // The edit form is in update mode and shows the stored user and the decrypted
            // password.
            Assert.True(l_Edit.btnUpdateProfile.Visible);
            Assert.Equal(new[] { "testuser@gmail.com", "Passw0rd1" }, new[] { l_Edit.txtMailId.Text, l_Edit.txtPassword.Text });
            l_Edit.txtBackupFolder.Text = m_Dest + "2";
            l_Edit.btnUpdateProfile.PerformClick();
            Assert.Equal(new[] { Constants.MSGPROFILEUPDATESUCCESSFULLY }, m_Alerts);
            // The first row is the profile that was edited.
            Assert.Equal(m_Dest + "2", Profiles()[0]["DESTINATIONFOLDER"]);

            // Delete, after its question (answered Yes).
            ClickCell(GMailBackupTests.Find<DataGridView>(Shown<ViewProfile>()).Single(), "btnDelete", 0);
            // The timer answers the delete question with Yes, so one profile is gone.
            Assert.Equal(Constants.DEMOPROFILECOUNT - 1, Profiles().Length);
            Assert.DoesNotContain(Profiles(), p => "Mine".Equals(p["PROFILENAME"]));
            // The view's grid is refreshed to the new count.
            Assert.Equal(Constants.DEMOPROFILECOUNT - 1, GMailBackupTests.Find<DataGridView>(Shown<ViewProfile>()).Single().Rows.Count);
        }

        [Fact]
        public void BackupByProfile_SavesEmlWithinTheDemoLimit_ThenItsReportAndErrorDetails()
        {
            // Visits hook the static events once: one start, one progress screen and one report.
            m_Main.LoadControllHistoryReport();
            m_Main.LoadControllProfile();
            int l_Screens = 0;
            // Counts only progress and report screens added to the panel; handlers hooked twice
            // would show up as a higher count.
            m_Main.panelforUserControl.ControlAdded += (s, e) => l_Screens += e.Control is BackupProgress || e.Control is Report ? 1 : 0;
            StartBackup();
            Until(() => GMailBackupTests.Find<Report>(m_Main.panelforUserControl).Any());
            // Exactly one progress screen and one report.
            Assert.Equal(2, l_Screens);

            DataRow l_Run = Run();
            string l_Dir = ObjectHolder.ACTIVEDIR;
            // The run's folder is the destination, the user name and "_", then the start-time
            // folder name.
            Assert.Equal(Path.Combine(m_Dest, "testuser@gmail.com_" + ObjectHolder.DOWNLOADSTARTTIME_FOLDERNAME), l_Dir);
            // 100 mails saved, status "Demo Limit", and one error: the demo-limit message itself.
            Assert.Equal(new[] { "100", "Demo Limit", "1" }, new[] { l_Run["MAILCOUNT"], l_Run["STATUS"], l_Run["ERRORCOUNT"] }.Select(Convert.ToString));
            // The .eml files in all subfolders match the demo limit and the saved counter.
            Assert.Equal(Constants.DEMOMAILCOUNT, Directory.GetFiles(l_Dir, "*.eml", SearchOption.AllDirectories).Length);
            Assert.Equal(Constants.DEMOMAILCOUNT, ObjectHolder.MAILSAVEDCOUNT);
            // A sent message lands under [Gmail]/Sent Mail, and the ':' of its subject "Re:
            // Holiday plans" becomes '_' in the file name.
            Assert.Contains("Subject: Re: Holiday plans", File.ReadAllText(Path.Combine(l_Dir, "[Gmail]", "Sent Mail", "Re_ Holiday plans.eml")));
            Assert.Contains(Constants.MSGDEMOMAIL + Constants.DEMOMAILCOUNT + " mails.", m_Alerts);

            // The report: user, saved count; Error Count opens the run's errors, one window at a time.
            DataGridView l_Report = GMailBackupTests.Find<DataGridView>(Shown<Report>()).Single();
            // Report columns 1, 4 and 8 hold the user, the saved count and the error count.
            Assert.Equal(new[] { "testuser@gmail.com", "100", "1" }, new[] { 1, 4, 8 }.Select(c => Convert.ToString(l_Report.Rows[0].Cells[c].Value)));
            ClickCell(l_Report, "Error Count", 0);
            FrmErrorDetails l_Errors = Application.OpenForms.OfType<FrmErrorDetails>().Single();
            DataGridViewRow l_Error = GMailBackupTests.Find<DataGridView>(l_Errors).Single().Rows.Cast<DataGridViewRow>().Single();
            // The single error row is the demo-limit message.
            Assert.Equal(Constants.MSGDEMOMAIL + Constants.DEMOMAILCOUNT + " mails.", l_Error.Cells["ERRORMESSAGE"].Value);
            m_Alerts.Clear();
            // A second click while the window is open gives the already-open alert instead of
            // another window.
            ClickCell(l_Report, "Error Count", 0);
            Until(() => m_Alerts.Count > 0);
            Assert.Equal(new[] { Constants.INSTANCEALREADYOPEN }, m_Alerts);
            Assert.Single(Application.OpenForms.OfType<FrmErrorDetails>());
            l_Errors.Close();
            // Closing the window clears ERRORFORMLOADED, the flag behind the already-open alert.
            Assert.False(ObjectHolder.ERRORFORMLOADED);
        }

        [Fact]
        public void History_ResumesACancelledRun_AndOpensTheReportOfAFailedLogin()
        {
            StartBackup();
            // Cancel right after Start interrupts the run before the demo limit.
            Shown<BackupProgress>().btnCancel.PerformClick();
            Until(() => GMailBackupTests.Find<Report>(m_Main.panelforUserControl).Any());
            int l_Id = ObjectHolder.BACKUPID;
            Assert.Equal("Interrupted", Run()["STATUS"]);
            Assert.True(Convert.ToInt32(Run()["MAILCOUNT"]) < Constants.DEMOMAILCOUNT);

            // Resumed, the run goes on in its folder from the mails saved, up to the demo limit.
            m_Main.LoadControllHistoryReport();
            // Resume acts on the history grid's current row, here the cancelled run.
            Shown<History>().btnResume.PerformClick();
            Until(() => GMailBackupTests.Find<Report>(m_Main.panelforUserControl).Any());
            // Resuming keeps the same run id rather than starting a new run.
            Assert.Equal(l_Id, ObjectHolder.BACKUPID);
            Assert.Equal(new[] { "Demo Limit", "100" }, new[] { Run()["STATUS"], Run()["MAILCOUNT"] }.Select(Convert.ToString));
            // Together with the files from before the cancel, the folder ends up with exactly the
            // demo limit.
            Assert.Equal(Constants.DEMOMAILCOUNT, Directory.GetFiles(ObjectHolder.ACTIVEDIR, "*.eml", SearchOption.AllDirectories).Length);

            // A wrong password: the run's error is the failed login; History opens that run's report.
            m_Alerts.Clear();
            // A profile named "Wrong" with a bad password.
            StartBackup("Wrong", "wrong");
            Until(() => GMailBackupTests.Find<Report>(m_Main.panelforUserControl).Any());
            Assert.Contains("LOGIN FAILED BECAUSE OF INCORRECT USER NAME AND PASSWORD.", m_Alerts);
            m_Main.LoadControllHistoryReport();
            DataGridView l_History = GMailBackupTests.Find<DataGridView>(Shown<History>()).Single();
            // Two runs, newest first: the failed login is row 0 and the resumed run is row 1.
            Assert.Equal(2, l_History.Rows.Count);
            Assert.Equal("Login Failed", l_History.Rows[0].Cells["STATUS"].Value);
            // Selecting row 1 and pressing Report sets BACKUPID back to the resumed run and shows
            // its 100 saved mails.
            l_History.CurrentCell = l_History.Rows[1].Cells[1];
            Shown<History>().btnReport.PerformClick();
            Assert.Equal(l_Id, ObjectHolder.BACKUPID);
            Assert.Equal("100", Convert.ToString(GMailBackupTests.Find<DataGridView>(Shown<Report>()).Single().Rows[0].Cells[4].Value));
        }

        [Fact]
        public void Exit_WritesTheEndTimeAndSavedCountOfTheRunningBackup()
        {
            StartBackup();
            // Exit closes the main window while the download is still running.
            m_Main.toolStripBtn_Exit.PerformClick();
            Assert.True(m_Main.IsDisposed);
            // The download stops with the window; the saved count it reached is in the log.
            int l_Saved;
            // Waits until the saved counter stays the same over one second, meaning the download
            // has stopped.
            do
            {
                l_Saved = ObjectHolder.MAILSAVEDCOUNT;
                Thread.Sleep(1000);
            } while (l_Saved != ObjectHolder.MAILSAVEDCOUNT);
            DataRow l_Run = Run();
            Assert.Equal("Interrupted", l_Run["STATUS"]);
            Assert.NotEqual(DBNull.Value, l_Run["ENDTIME"]);
            // The log's count matches the final counter, which stays below the demo limit.
            Assert.Equal(ObjectHolder.MAILSAVEDCOUNT, Convert.ToInt32(l_Run["MAILCOUNT"]));
            Assert.True(ObjectHolder.MAILSAVEDCOUNT < Constants.DEMOMAILCOUNT);
        }
    }
}
