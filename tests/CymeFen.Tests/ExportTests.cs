using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace CymeFen.Tests
{
    [Collection("ui")]
    public class ExportTests
    {
        /// <summary>
        /// Opens the store, unticks Drafts, chooses the band (if any), clicks the export button or menu
        /// item and, in the dialog, sets
        /// the destination (as Browse does), checks the format's radio button and presses OK. Without
        /// cancel it waits for the final message and closes the dialog; with cancel it presses the action button
        /// once the first folder row shows, and the engine closes the dialog. Returns the dialog; out
        /// gives the destination folder.
        /// </summary>
        private static SaveostpstOptions Export(Ui ui, string store, string radio, bool cancel, out string destination, bool split = false, string item = "saveButton", string band = null)
        {
            // Each format and cancel case gets its own folder, emptied first, so files from an
            // earlier run are never counted.
            string root = Path.Combine(Path.GetTempPath(), "cymefen-tests", "export-" + radio + (cancel ? "-cancel" : ""));
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            string target = destination = Directory.CreateDirectory(Path.Combine(root, "out")).FullName;
            SaveostpstOptions dialog = null;
            ui.Answer = f =>
            {
                if (!(f is SaveostpstOptions options))
                    return Ui.Press(f, "OK", "Close");
                // The first options dialog seen is the one filled in; every later call for it only
                // waits for the end.
                if (dialog == null)
                {
                    dialog = options;
                    Ui.Set(f, "destinationPath", target);
                    ((RadioButton)Ui.Get(f, radio)).Checked = true;
                    ((CheckBox)Ui.Get(f, "splitCheckBox")).Checked = split;
                    Ui.Press(f, "OK");
                    // Without cancel, nothing is pressed yet; later calls close the dialog once
                    // the export has finished.
                    if (!cancel)
                        return false;
                    ListView rows = (ListView)Ui.Get(f, "fileListView");
                    // The first folder row shows that the export is running, so the cancel stops a
                    // live export rather than one not yet started.
                    Assert.True(Ui.Pump(() => rows.Items.Count > 0));
                    // During the export the action button reads "Exporting.."; pressing it stops the export.
                    return Ui.Press(f, "Exporting..");
                }
                // Closing waits for both the final message and an idle worker, so rows and files
                // are complete when Export returns.
                return Finished(ui) && !((System.ComponentModel.BackgroundWorker)Ui.Get(f, "exportWorker")).IsBusy && Ui.Press(f, "Start Export");
            };
            CymeFen form = MailboxTests.Open(ui, store);
            TreeView tree = (TreeView)Ui.Get(form, "folderTree");
            // Drafts is unticked in every export, so each test can expect 0 messages written for
            // it. The "#" suffix is matched because node text carries counts after the name.
            tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Drafts#")).Checked = false;
            if (band != null)
                ((Guifreaks.NavigationBar.NaviBar)Ui.Get(form, "navigationBar")).ActiveBand = (Guifreaks.NavigationBar.NaviBand)Ui.Get(form, band);
            Ui.Click(form, item);
            // The click returns only with the dialog hidden, closed either by Start Export or by
            // the engine after a cancel.
            Assert.False(dialog.Visible);
            form.Dispose();
            return dialog;
        }

        private static bool Finished(Ui ui)
        {
            // The lock keeps Any from walking the list while another holder of the same lock
            // changes it.
            lock (ui.Seen)
                return ui.Seen.Any(s => s.StartsWith("MessageBoxForm:#11532"));
        }

        private static string[] Rows(SaveostpstOptions dialog)
        {
            // Each row is its cells joined by '|', e.g. "\Inbox|30|31" for 30 written out of 31.
            return ((ListView)Ui.Get(dialog, "fileListView")).Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        /// <summary>Messages written per folder: in the PST's folder, or one file each (MBOX: one entry each in the folder's file).</summary>
        private static int Count(string format, string destination, string folder)
        {
            if (format == "PST")
            {
                using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(destination, "export.pst")))
                {
                    FolderInfo found = pst.RootFolder.GetSubFolder("export").GetSubFolder(folder);
                    // A folder that was not written gives 0 instead of failing.
                    return found == null ? 0 : found.GetContents().Count;
                }
            }
            // The engine joins with the hidden separator token #7040, so every file lands beside the
            // destination folder, named after it.
            string prefix = destination + "#7040\\" + folder + "#7040";
            string[] files = Directory.GetFiles(Path.GetDirectoryName(destination)).Where(f => f.StartsWith(prefix)).ToArray();
            // Outside MBOX every message is its own file, so the file count is the message count.
            if (format != "MBOX" || files.Length == 0)
                return files.Length;
            // MBOX writes exactly one file per folder and counts its entries inside it.
            Assert.Equal(new[] { prefix + folder + "#11464" }, files);
            return Regex.Matches(File.ReadAllText(files[0]), "#11478").Count;
        }

        [Theory]
        [InlineData("PST", "unlimitedRadioButton", "<subject>Inbox 30</subject>", "saveButton")]
        [InlineData("MSG", "separateRadioButton", "D0-CF-11-E0", "exportMenuItem")]
        [InlineData("EML", "splitBySizeRadioButton", "Subject: Inbox 1", "saveButton")]
        [InlineData("MBOX", "splitByFolderRadioButton", "Subject: Inbox 30", "exportMenuItem")]
        public void ExportWritesTheTickedFoldersAndStopsAt30MessagesInTrial(string format, string radio, string content, string item)
        {
            // Inbox has 31 messages, one over the trial limit of 30; Drafts is unticked by Export.
            string store = TestStore.Write("export.ost", ("Inbox", "IPF.Note", 31), ("Sent", "IPF.Note", 2), ("Drafts", "IPF.Note", 3));
            using (Ui ui = new Ui())
            {
                SaveostpstOptions dialog = Export(ui, store, radio, false, out string destination, false, item);
                Assert.Equal(new[] { "\\Inbox|30|31", "\\Sent|2|2" }, Rows(dialog));
                // 30 of Inbox's 31, both of Sent and none of unticked Drafts.
                Assert.Equal(new[] { 30, 2, 0 }, new[] { "Inbox", "Sent", "Drafts" }.Select(f => Count(format, destination, f)));
                string[] files = Directory.GetFiles(Path.GetDirectoryName(destination), "*", SearchOption.AllDirectories);
                // MSG files are binary, so only their first four bytes are compared, as hex joined
                // by dashes.
                Assert.Contains(files, f => (format == "MSG" ? BitConverter.ToString(File.ReadAllBytes(f), 0, 4) : File.ReadAllText(f)).Contains(content));
            }
        }

        [Fact]
        public void ALongTargetPathKeepsEachMessagesIndexInItsFileName()
        {
            // A 200-character folder name makes every target path long.
            string folder = new string('L', 200);
            string store = TestStore.Write("names.ost", (folder, "IPF.Note", 3), ("Drafts", "IPF.Note", 1));
            // Subjects 2 and 3 differ only at their end, so cutting long names short would make
            // them clash; all 3 files must still exist.
            File.WriteAllText(store, File.ReadAllText(store).Replace(">" + folder + " 1<", ">Hi<")
                .Replace(">" + folder + " 2<", ">Minutes of the quarterly planning meeting<").Replace(">" + folder + " 3<", ">Minutes of the quarterly planning call<"));
            using (Ui ui = new Ui())
            {
                SaveostpstOptions dialog = Export(ui, store, "separateRadioButton", false, out string destination);
                Assert.Equal(new[] { "\\" + folder + "|3|3" }, Rows(dialog));
                Assert.Equal(3, Count("MSG", destination, folder));
            }
        }

        [Fact]
        public void CancelStopsARunningExportAndClosesTheDialog()
        {
            // Four folders of 30 make the export run long enough to be stopped after its first
            // folder.
            string store = TestStore.Write("export.ost", ("Inbox", "IPF.Note", 30), ("Sent", "IPF.Note", 30), ("Drafts", "IPF.Note", 30), ("Notes", "IPF.Note", 30));
            using (Ui ui = new Ui())
            {
                SaveostpstOptions dialog = Export(ui, store, "separateRadioButton", true, out string destination);
                Assert.False(Finished(ui));
                // The cancel comes once the first row shows, so at most one more folder has
                // started.
                Assert.InRange(Rows(dialog).Length, 1, 2);
                // Notes is last and must never be reached.
                Assert.Equal(0, Count("MSG", destination, "Notes"));
            }
        }

        [Fact]
        public void ExportDoesNotOpenWithoutAMailbox()
        {
            using (Ui ui = new Ui(f => Ui.Press(f, "Cancel", "Close")))
            {
                CymeFen form = new CymeFen();
                form.Show();
                Assert.True(Ui.Pump(() => ui.Saw("EvaluationsDlg")));
                Ui.Click(form, "saveButton");
                // With no mailbox open, the save button must not open the options dialog.
                Assert.False(ui.Saw("SaveostpstOptions"));
                form.Dispose();
            }
        }
        [Fact]
        public void APstIsSplitOnceItReachesTheChosenSize()
        {
            string store = TestStore.Write("split.ost", ("Big", "IPF.Note", 1), ("Sent", "IPF.Note", 1), ("Later", "IPF.Note", 1), ("Drafts", "IPF.Note", 1));
            // Only the first "Body 1" is replaced, making that message 65 × 1024 × 1024 =
            // 68,157,440 characters long.
            File.WriteAllText(store, new Regex("<body>Body 1</body>").Replace(File.ReadAllText(store), "<body>" + new string('x', 65 * 1024 * 1024) + "</body>", 1));
            using (Ui ui = new Ui())
            {
                Export(ui, store, "unlimitedRadioButton", false, out string destination, true);
                // The second part must hold Later alone.
                using (PersonalStorage second = PersonalStorage.FromFile(Path.Combine(destination, "split_1.pst")))
                    Assert.Equal(new[] { "Later" }, second.RootFolder.GetSubFolder("split").GetSubFolders().Select(f => f.DisplayName));
            }
        }

        [Fact]
        public void ExportFromABandTakesTheFoldersTickedInThatBandsTree()
        {
            string store = TestStore.Write("export.ost", ("Inbox", "IPF.Note", 2), ("People", "IPF.Contact", 1), ("Drafts", "IPF.Note", 1));
            using (Ui ui = new Ui())
            {
                Export(ui, store, "unlimitedRadioButton", false, out string destination, band: "ContactsBand");
                // From the contacts band only that tree's ticks count: People is written and Inbox
                // is not.
                Assert.Equal(new[] { 0, 1 }, new[] { "Inbox", "People" }.Select(f => Count("PST", destination, f)));
            }
        }
    }
}
