/*
 * Tests MBoxWriter on temporary folders of small hand-written EML files. WriteEml builds one
 * message with CRLF line ends and a Message-ID made from the file name, and SplitMBox cuts the
 * written mbox back into entries. The tests cover the separator line of each entry, the escaping
 * of a body line that starts with From, and how a failed add reports its error without spoiling
 * the next one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MBoxLibrary;
using Xunit;

namespace UnitTests
{
    public class MBoxWriterTests
    {
        private static string WriteEml(string p_Folder, string p_Name, string p_From, string p_Date, string p_Subject)
        {
            string l_Path = Path.Combine(p_Folder, p_Name);
            File.WriteAllText(l_Path,
                "From: " + p_From + "\r\nTo: bob@example.com\r\nDate: " + p_Date + "\r\nSubject: " + p_Subject +
                "\r\nMessage-ID: <" + p_Name + "@example.com>\r\n\r\nBody of " + p_Subject + ".\r\n");
            return l_Path;
        }

        private static string[] SplitMBox(string p_MBoxPath)
        {
            // An mbox entry begins at every line that starts with "From ".
            return Regex.Split(File.ReadAllText(p_MBoxPath), "(?m)^(?=From )").Where(e => e.Length > 0).ToArray();
        }

        private static string NewFolder()
        {
            // A GUID name per test keeps tests apart; each test deletes its folder at the end.
            string l_Folder = Path.Combine(Path.GetTempPath(), "mboxtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_Folder);
            return l_Folder;
        }

        [Fact]
        public void TwoEmlFiles_BecomeTwoMBoxEntries_EachWithItsFromLine()
        {
            string l_Folder = NewFolder();
            string l_Date1 = "Mon, 05 Feb 2024 10:20:30 +0000";
            string l_Eml1 = WriteEml(l_Folder, "one.eml", "Alice <alice@example.com>", l_Date1, "First");
            string l_Eml2 = WriteEml(l_Folder, "two.eml", "carol@example.org", "Tue, 12 Mar 2024 23:05:09 +0100", "Second");
            string l_MBox = Path.Combine(l_Folder, "out.mbox");

            MBoxWriter l_Writer = new MBoxWriter(l_MBox, MBoxMode.Create);
            // An empty string from AddMailFromPath means the mail was added.
            Assert.Equal(string.Empty, l_Writer.AddMailFromPath(l_Eml1));
            Assert.Equal(string.Empty, l_Writer.AddMailFromPath(l_Eml2));
            // The file is read only after SaveMBox.
            l_Writer.SaveMBox();

            string[] l_Entries = SplitMBox(l_MBox);
            Assert.Equal(2, l_Entries.Length);

            // mbox "From " line: sender, then the date in asctime form (English names), local time.
            DateTime l_Local = DateTimeOffset.Parse("2024-02-05T10:20:30+00:00", CultureInfo.InvariantCulture).LocalDateTime;
            // Built through local time as the writer does, so the test holds in any time zone; at
            // UTC+1 the line is From, the bare address without the display name, then Mon Feb 5
            // 11:20:30 2024.
            string l_Expected = "From alice@example.com " + l_Local.ToString("ddd MMM d HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\r\n";
            Assert.StartsWith(l_Expected, l_Entries[0]);
            Assert.Contains("Subject: First\r\n", l_Entries[0]);
            // Each entry ends with its last body line plus an empty line before the next From
            // line.
            Assert.EndsWith("Body of First.\r\n\r\n", l_Entries[0]);

            // Only the prefix is checked for the second entry, since its date depends on the local
            // zone.
            Assert.StartsWith("From carol@example.org ", l_Entries[1]);
            Assert.Contains("Subject: Second\r\n", l_Entries[1]);
            Assert.EndsWith("Body of Second.\r\n\r\n", l_Entries[1]);

            Directory.Delete(l_Folder, true);
        }

        [Fact]
        public void ABodyLineStartingWithFrom_StaysInItsEntry()
        {
            string l_Folder = NewFolder();
            string l_Eml = WriteEml(l_Folder, "one.eml", "erin@example.com", "Thu, 06 Jun 2024 09:00:00 +0000", "Quote");
            // Appended as the last body line; unescaped, it would start a new entry when SplitMBox
            // cuts the file.
            File.AppendAllText(l_Eml, "From now on, meetings start at nine.\r\n");
            string l_MBox = Path.Combine(l_Folder, "out.mbox");

            MBoxWriter l_Writer = new MBoxWriter(l_MBox, MBoxMode.Create);
            Assert.Equal(string.Empty, l_Writer.AddMailFromPath(l_Eml));
            l_Writer.SaveMBox();

            // The writer prefixes the line with >, so the file still splits into exactly one
            // entry.
            Assert.Contains("\r\n>From now on, meetings start at nine.\r\n", Assert.Single(SplitMBox(l_MBox)));
            Directory.Delete(l_Folder, true);
        }

        [Fact]
        public void MissingEml_ReportsError_AndNextMailIsStillWritten()
        {
            string l_Folder = NewFolder();
            string l_Eml = WriteEml(l_Folder, "ok.eml", "dave@example.net", "Wed, 01 May 2024 08:00:00 +0000", "Ok");
            string l_MBox = Path.Combine(l_Folder, "out.mbox");

            MBoxWriter l_Writer = new MBoxWriter(l_MBox, MBoxMode.Create);
            // The file does not exist, so the call returns a non-empty message, which ErrorMessage
            // also holds.
            string l_Error = l_Writer.AddMailFromPath(Path.Combine(l_Folder, "missing.eml"));
            Assert.NotEqual(string.Empty, l_Error);
            Assert.Equal(l_Error, l_Writer.ErrorMessage);

            // A successful add resets ErrorMessage to empty.
            Assert.Equal(string.Empty, l_Writer.AddMailFromPath(l_Eml));
            Assert.Equal(string.Empty, l_Writer.ErrorMessage);
            l_Writer.SaveMBox();

            string[] l_Entries = SplitMBox(l_MBox);
            // The failed mail left no entry; only the good one is in the file.
            Assert.Single(l_Entries);
            Assert.StartsWith("From dave@example.net ", l_Entries[0]);

            Directory.Delete(l_Folder, true);
        }
    }
}
