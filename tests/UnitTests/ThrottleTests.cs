using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailBackup;
using MailBackup.Common;
using MailBackup.Presenter;
using MailBackup.View;
using TORTEZA.SysMessagingItems;
using Xunit;
using Xunit.Abstractions;

namespace UnitTests
{
    /// <summary>
    /// Throttling (toolbar Preferences): the time-slot rules of the dialog, and the reader pacing a
    /// backup inside a slot to the slot's kbps.
    /// </summary>
    public class ThrottleTests : IDisposable
    {
        private readonly ITestOutputHelper m_Output;
        private readonly List<string> m_Dests = new List<string>();
        private readonly List<string> m_Alerts = new List<string>();
        private readonly System.Windows.Forms.Timer m_AlertTimer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>What the next alert is answered with.</summary>
        private DialogResult m_Answer = DialogResult.OK;

        public ThrottleTests(ITestOutputHelper p_Output)
        {
            m_Output = p_Output;
            new SysfrmMainView().Dispose();
            // The alerts are modal: their loop runs this timer, which answers them as a user would.
            m_AlertTimer.Tick += (s, e) =>
            {
                AlertMessage l_Alert = Application.OpenForms.OfType<AlertMessage>().FirstOrDefault();
                if (l_Alert == null)
                    return;
                m_Alerts.Add(l_Alert.Controls.Find("lblMessage", true)[0].Text);
                l_Alert.DialogResult = m_Answer;
            };
            m_AlertTimer.Start();
        }

        public void Dispose()
        {
            m_AlertTimer.Dispose();
            Constants.IsExporting = false;
            foreach (string l_Dest in m_Dests)
                try { Directory.Delete(l_Dest, true); } catch (Exception) { }
        }

        #region The dialog
        /// <summary>Types a slot into the dialog (on p_Day) and presses Add, answering a question with p_Answer.</summary>
        private void Add(SysFrmThrottlingOption p_View, string p_From, string p_To, int p_Kbps, DialogResult p_Answer = DialogResult.OK, DateTime? p_Day = null)
        {
            DateTime l_Day = p_Day ?? DateTime.Today;
            ((DateTimePicker)p_View.Controls.Find("dtpFrom", true)[0]).Value = l_Day + TimeSpan.Parse(p_From);
            ((DateTimePicker)p_View.Controls.Find("dtpTo", true)[0]).Value = l_Day + TimeSpan.Parse(p_To);
            ((NumericUpDown)p_View.Controls.Find("nudThrottleVal", true)[0]).Value = p_Kbps;
            m_Answer = p_Answer;
            Click(p_View, "btnAdd");
        }

        private static void Click(SysFrmThrottlingOption p_View, string p_Button)
        {
            ((Button)p_View.Controls.Find(p_Button, true)[0]).PerformClick();
        }

        /// <summary>The slots as the grid shows them, and checks that the DTO's table holds the same.</summary>
        private static string[] Slots(SysFrmThrottlingOption p_View, ViewDTO p_ViewDTO)
        {
            string[] l_Grid = p_View.dgvSummary.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.Cells[0].Value + "-" + r.Cells[1].Value + " " + r.Cells[2].Value).ToArray();
            string[] l_Table = p_ViewDTO.m_ObjSysFrmThrottlingDTO.m_DTObjTimeSlot.Rows.Cast<DataRow>()
                .Select(r => ((DateTime)r["FromTime"]).ToString("HH:mm:ss") + "-" + ((DateTime)r["ToTime"]).ToString("HH:mm:ss") + " " + r["ThrottleVal"]).ToArray();
            Assert.Equal(l_Table, l_Grid);
            return l_Grid;
        }

        [Fact]
        public void Slots_AddOverlapReplaceDelete_AsTheDialogJoinsThem()
        {
            ViewDTO l_ViewDTO = new ViewDTO();
            using (SysFrmThrottlingOption l_View = new SysFrmThrottlingOption(new Navigator(), l_ViewDTO, new Manager()))
            {
                l_View.Show();
                Add(l_View, "09:00", "12:00", 50);
                // A slot that starts where another ends does not overlap it.
                Add(l_View, "12:00", "13:00", 20);
                Assert.Empty(m_Alerts);
                Assert.Equal(new[] { "09:00:00-12:00:00 50", "12:00:00-13:00:00 20" }, Slots(l_View, l_ViewDTO));

                // An overlap asks whether to replace; No keeps the old slot and drops the new one.
                Add(l_View, "11:00", "12:30", 10, DialogResult.No);
                Assert.Equal(Common.m_ResourcesManager.GetString("THROTTLING_OCCUPIED_TIME_SLOT", AppSettings.AppLanguage), Assert.Single(m_Alerts));
                Assert.Equal(new[] { "09:00:00-12:00:00 50", "12:00:00-13:00:00 20" }, Slots(l_View, l_ViewDTO));

                // Yes replaces the overlapped slot with the new one.
                Add(l_View, "08:00", "10:00", 30, DialogResult.Yes);
                Assert.Equal(2, m_Alerts.Count);
                Assert.Equal(new[] { "12:00:00-13:00:00 20", "08:00:00-10:00:00 30" }, Slots(l_View, l_ViewDTO));

                // From must come before To.
                Add(l_View, "15:00", "14:00", 40);
                Assert.StartsWith("Please select valid time interval", m_Alerts[2]);
                Assert.Equal(2, Slots(l_View, l_ViewDTO).Length);

                // Delete removes the selected slot from the grid and the table.
                l_View.dgvSummary.CurrentCell = l_View.dgvSummary.Rows[0].Cells[0];
                Click(l_View, "btnDelete");
                Assert.Equal(new[] { "08:00:00-10:00:00 30" }, Slots(l_View, l_ViewDTO));

                // Yes to a slot over two others replaces both, after one question.
                Add(l_View, "10:00", "11:00", 25);
                Add(l_View, "09:00", "10:30", 15, DialogResult.Yes);
                Assert.Equal(4, m_Alerts.Count);
                Assert.Equal(new[] { "09:00:00-10:30:00 15" }, Slots(l_View, l_ViewDTO));

                ((NumericUpDown)l_View.Controls.Find("nudInternalBW", true)[0]).Value = 512;
                Click(l_View, "btnOk");
                Assert.Equal(DialogResult.OK, l_View.DialogResult);
                Assert.Equal(512, l_ViewDTO.m_ObjSysFrmThrottlingDTO.m_decInternalBW);
            }
        }

        [Fact]
        public void Slots_AreTimesOfDay_SoAnOverlapWithASlotAddedOnAnotherDayIsSeen()
        {
            ViewDTO l_ViewDTO = new ViewDTO();
            using (SysFrmThrottlingOption l_View = new SysFrmThrottlingOption(new Navigator(), l_ViewDTO, new Manager()))
            {
                l_View.Show();
                Add(l_View, "10:00", "11:00", 50, p_Day: DateTime.Today.AddDays(-1));
                Add(l_View, "10:30", "11:30", 20, DialogResult.No);
                Assert.Single(m_Alerts);
                // And one on another day that does not overlap in the day is kept.
                Add(l_View, "11:00", "12:00", 20, p_Day: DateTime.Today.AddDays(-3));
                Assert.Single(m_Alerts);
                Assert.Equal(new[] { "10:00:00-11:00:00 50", "11:00:00-12:00:00 20" }, Slots(l_View, l_ViewDTO));
            }
        }
        #endregion

        #region The download
        /// <summary>
        /// Logs in as BackupTests does, sets the one slot through the dialog, backs up INBOX as EML
        /// and returns how long the backup took (its mails checked on disk).
        /// </summary>
        private TimeSpan TimedBackup(string p_From, string p_To, int p_Kbps)
        {
            string l_Dest = Path.Combine(Path.GetTempPath(), "mbthrottle-" + Guid.NewGuid().ToString("N"));
            m_Dests.Add(l_Dest);
            ViewDTO l_ViewDTO = new ViewDTO();
            Manager l_Manager = new Manager();
            BackupTests.CopyBesideProgram();
            Navigator l_Navigator = new Navigator();
            SysFrmLoginInfoPresenter l_Presenter = new SysFrmLoginInfoPresenter(l_Navigator, l_Manager, new SysFrmLoginInfo(l_Navigator, l_ViewDTO, l_Manager), l_ViewDTO);
            Hashtable l_Folders = BackupTests.LogIn(l_Presenter, l_ViewDTO);

            using (SysFrmThrottlingOption l_View = new SysFrmThrottlingOption(l_Navigator, l_ViewDTO, l_Manager))
            {
                l_View.Show();
                Add(l_View, p_From, p_To, p_Kbps);
                Click(l_View, "btnOk");
            }
            Assert.Single(l_ViewDTO.m_ObjSysFrmThrottlingDTO.m_DTObjTimeSlot.Rows.Cast<DataRow>());

            ViewDTO.SysFrmBackupOptionDTO l_Options = l_ViewDTO.m_ObjSysFrmBackupOptionDTO;
            l_Options.m_LstSelectedFolders = l_Folders.Values.Cast<Folder>().Where(f => f.m_folderPath.Trim('\\') == "INBOX").ToList();
            l_Options.m_bisEmailSelect = true;
            l_Options.m_bisRBEML = true;
            l_Options.m_strDestPath = l_Dest;
            l_Options.m_DtToDate = DateTime.Now;
            l_Options.m_DtStartDownloadTime = DateTime.Now;
            MailBackup.Common.Common.Naming_Convention = 0;
            Directory.CreateDirectory(l_Dest);
            new SysFrmBackupOptionPresenter(null, null, l_ViewDTO, l_Manager).InsertFolderIdInDataBase();
            Constants.IsDemoVersion = true;
            Constants.IsComplete = false;
            Constants.IsLogOut = false;
            Constants.IsExporting = true;
            ManualResetEvent l_Done = new ManualResetEvent(false);
            l_Manager.OnDownloadCompleted += () => l_Done.Set();
            Stopwatch l_Watch = Stopwatch.StartNew();
            Task l_Start = Task.Run(() => l_Manager.ScanFolderList(l_Options.m_LstSelectedFolders, l_ViewDTO));
            Assert.True(l_Done.WaitOne(120000), "backup did not complete");
            l_Watch.Stop();
            Assert.True(l_Start.Wait(30000));
            Assert.Equal(5, Directory.GetFiles(Path.Combine(l_Dest, "testuser@gmail.com", "INBOX"), "*.eml").Length);
            return l_Watch.Elapsed;
        }

        [Fact]
        public void Backup_InsideASlowSlot_TakesMeasurablyLongerThanOutsideIt()
        {
            // Outside: a slot in the other half of the day; inside: a slot over the whole day.
            bool l_Morning = DateTime.Now.TimeOfDay < TimeSpan.FromHours(12);
            TimeSpan l_Outside = TimedBackup(l_Morning ? "12:00" : "00:00", l_Morning ? "23:59:59" : "11:59:59", 16);
            TimeSpan l_Inside = TimedBackup("00:00", "23:59:59", 16);
            m_Output.WriteLine("INBOX (5 mails) outside the slot {0:F2} s, inside the 16 kbps slot {1:F2} s, ratio {2:F1}",
                l_Outside.TotalSeconds, l_Inside.TotalSeconds, l_Inside.TotalSeconds / l_Outside.TotalSeconds);
            Assert.True(l_Inside.TotalSeconds > 1.0 && l_Inside.TotalSeconds > 2 * l_Outside.TotalSeconds,
                "outside " + l_Outside + ", inside " + l_Inside);
        }
        #endregion
    }
}
