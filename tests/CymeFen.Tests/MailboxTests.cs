/*
 * Holds shared helpers for opening a store and walking the folder trees, plus tests of loading,
 * listing, previewing and ticking folders. Open wraps the current answer callback so the load
 * dialog gets the store path and OK, then waits for the success message and for loadWorker to
 * finish. Other test classes build on Open, Folders and Node. Folder node text is the name
 * followed by '#'-separated fields, so the helpers match by prefix. Previews are checked through
 * HTML files the program writes in the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace CymeFen.Tests
{
    [Collection("ui")]
    public class MailboxTests
    {
        /// <summary>
        /// sample.ost must sit next to the test assembly.
        /// </summary>
        public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.ost");

        /// <summary>Starts the main window and opens the store the way the toolbar's add-OST button does.</summary>
        public static CymeFen Open(Ui ui, string store)
        {
            // Keeps the earlier callback so forms other than the load dialog are still answered as
            // before; Open can therefore be layered on a custom Ui callback.
            Func<Form, bool> other = ui.Answer;
            ui.Answer = f =>
            {
                // With a null store the load dialog falls through to the earlier callback, which
                // is how the no-file test drives its own presses.
                if (f is BrowseLoadDialog dialog && store != null)
                {
                    dialog.OSTFilePath = store;
                    return Ui.Press(f, "OK");
                }
                return other(f);
            };
            CymeFen form = new CymeFen();
            form.Show();
            Assert.True(Ui.Pump(() => ui.Saw("EvaluationsDlg")));
            Ui.Click(form, "openButton");
            // Both conditions must hold: the success message has been shown and loadWorker is no
            // longer busy.
            if (store != null)
                Assert.True(Ui.Pump(() => ui.Seen.Any(s => s.Contains("pst file is loaded successfully")) && !((System.ComponentModel.BackgroundWorker)Ui.Get(form, "loadWorker")).IsBusy));
            return form;
        }

        [Fact]
        public void OpeningTheSampleFillsTheTreesTickedAndWithCounts()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, Sample);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                // Waits until the tree has its single root and that root has children.
                Assert.True(Ui.Pump(() => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count > 0));
                TreeNode root = tree.Nodes[0];
                Assert.Equal(Sample, root.Text);
                string[] names = root.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                Assert.Contains("Inbox#112662#11272", names);
                TreeNode inbox = root.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Inbox"));
                Assert.Equal("Projects#112661#11272", inbox.Nodes[0].Text);
                // After loading, every folder node in every TreeView on the form is ticked.
                Assert.All(Ui.All(form).OfType<TreeView>().SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(Folders), n => Assert.True(n.Checked));
                TreeView notes = (TreeView)Ui.Get(form, "MailTree");
                Assert.Equal(new[] { "Inbox#112662#11272", "Sent Items#112661#11272" }, notes.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeView contacts = (TreeView)Ui.Get(form, "ContactsTree");
                Assert.Equal("Contacts#112661#11272", contacts.Nodes[0].Nodes[0].Text);
                form.Dispose();
            }
        }

        /// <summary>
        /// Pre-order walk that yields each child and then its descendants, leaving out the node
        /// itself; a root holding Inbox, which holds Projects, yields Inbox and then Projects.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<TreeNode> Folders(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Folders(n)));
        }

        /// <summary>Selects a folder node and waits until its listing has ended (the progress window is closed).</summary>
        public static ObjectListView Select(CymeFen form, TreeView tree, TreeNode node)
        {
            ObjectListView list = (ObjectListView)Ui.Get(form, "messageListView");
            tree.SelectedNode = node;
            // Pumps until progressAlert is an AlertForm that has been disposed, so a field that is
            // still null, or an alert that is still open, keeps it waiting.
            Assert.True(Ui.Pump(() => Ui.Get(form, "progressAlert") is AlertForm alert && alert.IsDisposed));
            return list;
        }

        public static TreeNode Node(TreeView tree, string name)
        {
            // Searches below every top-level node, not the top nodes themselves, and accepts
            // either the exact text or the name followed by '#'; First throws if nothing matches.
            return tree.Nodes.Cast<TreeNode>().SelectMany(Folders).First(n => n.Text.StartsWith(name + "#") || n.Text == name);
        }

        private static string Row(ObjectListView list, int index)
        {
            // Empty cells are dropped before joining, so columns with no value do not leave "||"
            // in the row.
            return string.Join("|", list.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).Where(t => t != ""));
        }

        [Fact]
        public void SelectingAFolderInTheMainTreeOrABandTreeListsItsMessages()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, Sample);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                ObjectListView list = Select(form, tree, Node(tree, "Inbox"));
                Assert.Equal(2, list.GetItemCount());
                Assert.Equal("Maria Lopez(maria.lopez@example.com)|Quarterly report|" + new DateTime(2024, 3, 4, 9, 15, 0), Row(list, 0));
                ((Guifreaks.NavigationBar.NaviBar)Ui.Get(form, "navigationBar")).ActiveBand = (Guifreaks.NavigationBar.NaviBand)Ui.Get(form, "MailBand");
                TreeView band = (TreeView)Ui.Get(form, "MailTree");
                // Band trees are separate TreeViews, and selecting in one fills the same
                // messageListView.
                list = Select(form, band, Node(band, "Sent Items"));
                Assert.Equal(1, list.GetItemCount());
                Assert.Contains("Re: Quarterly report", Row(list, 0));
                form.Dispose();
            }
        }

        [Fact]
        public void SelectingAnotherFolderWhileOneIsLoadingKeepsTheRunningLoad()
        {
            // First has 40 messages, so its listing is still running when Second is selected.
            string store = TestStore.Write("two.ost", ("First", "IPF.Note", 40), ("Second", "IPF.Note", 3));
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, store);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                // Set directly with no waiting, so Select below picks Second while First is still
                // loading.
                tree.SelectedNode = Node(tree, "First");
                ObjectListView list = Select(form, tree, Node(tree, "Second"));
                // The list holds First's 40 messages rather than Second's 3: the running load is
                // kept and the later selection is not listed.
                Assert.Equal(40, list.GetItemCount());
                Assert.All(Enumerable.Range(0, 40), i => Assert.Contains("|First ", Row(list, i)));
                form.Dispose();
            }
        }

        [Fact]
        public void CancelStopsTheListing()
        {
            // 900 messages keep the listing running long enough to cancel it part way through.
            string store = TestStore.Write("many.ost", ("Inbox", "IPF.Note", 900));
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, store);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                ObjectListView list = (ObjectListView)Ui.Get(form, "messageListView");
                AlertForm alert = null;
                ((ToolStripStatusLabel)Ui.Get(form, "statusLabel")).TextChanged += (s, e) =>
                {
                    // The status label changes while rows are added; when the list reaches 6 rows,
                    // Cancel is pressed on the progress alert and the alert is kept for the wait
                    // below.
                    if (list.GetItemCount() == 6)
                        Ui.Press(alert = (AlertForm)Ui.Get(form, "progressAlert"), "Cancel");
                };
                tree.SelectedNode = Node(tree, "Inbox");
                Assert.True(Ui.Pump(() => alert != null && alert.IsDisposed && tree.Enabled));
                int listed = list.GetItemCount();
                // 6 to 8 allows for a couple of rows already on their way when Cancel is pressed.
                Assert.InRange(listed, 6, 8);
                // With a condition that never holds, Pump just runs messages for 500 ms; an
                // unchanged count afterwards shows the listing stopped and did not merely pause.
                Ui.Pump(() => false, 500);
                Assert.Equal(listed, list.GetItemCount());
                form.Dispose();
            }
        }

        [Fact]
        public void SelectingAMessageFillsTheHeaderBodyAndAttachments()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, Sample);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                ObjectListView list = Select(form, tree, Node(tree, "Inbox"));
                // The asserts follow with no pump, so the preview must be filled during the
                // selection change itself.
                list.Items[0].Selected = true;
                Assert.Equal("Maria Lopez(maria.lopez@example.com)", ((TextBox)Ui.Get(form, "fromTextBox")).Text);
                Assert.Equal("Quarterly report", ((TextBox)Ui.Get(form, "subjectTextBox")).Text);
                Assert.Equal(new DateTime(2024, 3, 4, 9, 15, 0).ToString(), ((TextBox)Ui.Get(form, "dateTextBox")).Text);
                Assert.Equal("Tom Baker[tom.baker@example.com];", ((TextBox)Ui.Get(form, "toTextBox")).Text);
                Assert.Equal("report-notes.txt", ((ListView)Ui.Get(form, "attachmentListView")).Items[0].Text);
                // The body preview is written to bodytemp.html in the temp folder, and each
                // selected message overwrites it.
                string body = Path.Combine(Path.GetTempPath(), "bodytemp.html");
                Assert.Contains("the notes for the quarterly report are attached", File.ReadAllText(body));
                // Deselecting first leaves only the second row selected.
                list.Items[0].Selected = false;
                list.Items[1].Selected = true;
                Assert.Equal("Ken Sato[ken.sato@example.com];", ((TextBox)Ui.Get(form, "ccTextBox")).Text);
                // The second message has no attachments, so the list must be cleared rather than
                // keep the first message's.
                Assert.Empty(((ListView)Ui.Get(form, "attachmentListView")).Items);
                Assert.Contains("<b>lunch on Friday at 12:30</b>", File.ReadAllText(body));
                form.Dispose();
            }
        }

        [Theory]
        [InlineData("Contacts", "Anna Berg &lt;anna.berg@example.com&gt;")]
        [InlineData("Calendar", "Design review &lt;draft&gt;")]
        [InlineData("Tasks", "Prepare pilot checklist")]
        public void ContactsAppointmentsAndTasksShowTheirFieldsAsText(string folder, string field)
        {
            // Copies the sample with two fields changed to hold markup characters; the expected
            // text is the escaped form, showing these values reach the HTML as text.
            string store = Path.Combine(Path.GetTempPath(), "cymefen-tests", "fields.ost");
            Directory.CreateDirectory(Path.GetDirectoryName(store));
            // The replacements need these exact strings in the sample; if they are missing, the
            // file is copied unchanged and the Contacts and Calendar cases fail.
            File.WriteAllText(store, File.ReadAllText(Sample).Replace("Email1.DisplayName\">Anna Berg<", "Email1.DisplayName\">Anna Berg &lt;anna.berg@example.com&gt;<").Replace(">Design review<", ">Design review &lt;draft&gt;<"));
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, store);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                // Built with a literal backslash after GetTempPath; the check on wrap.htm below
                // needs the program to produce exactly this path string.
                string fields = Path.GetTempPath() + "\\bodyhtmltemptemp.html";
                string wrap = Path.GetTempPath() + "\\wrap.htm";
                // Deleting both files first makes sure what is read comes from this selection.
                File.Delete(fields);
                File.Delete(wrap);
                Select(form, tree, Node(tree, folder)).Items[0].Selected = true;
                Assert.Contains(field, File.ReadAllText(fields));
                // The wrapper page must refer to the fields file by this path.
                Assert.Contains(fields, File.ReadAllText(wrap));
                form.Dispose();
            }
        }

        [Fact]
        public void TickingAFolderTicksItsSubfoldersInEveryTree()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, Sample);
                foreach (string name in new[] { "folderTree", "MailTree" })
                {
                    TreeView tree = (TreeView)Ui.Get(form, name);
                    TreeNode inbox = Node(tree, "Inbox");
                    inbox.Checked = false;
                    Assert.False(inbox.Nodes[0].Checked);
                    inbox.Checked = true;
                    Assert.True(inbox.Nodes[0].Checked);
                }
                form.Dispose();
            }
        }

        [Fact]
        public void OkWithoutAFileShowsTheDialogsMessageAndLoadsNothingAndTheMenuOpensTheSameDialog()
        {
            int presses = 0;
            // The load dialog callback: the first call finds presses 0, so 0 > 0 is false, and the
            // non-short-circuit & still presses OK with presses now 1. The second and third calls
            // find presses above 0 and press Cancel.
            using (Ui ui = new Ui(f => f is BrowseLoadDialog ? presses++ > 0 & Ui.Press(f, presses == 1 ? "OK" : "Cancel") : Ui.Press(f, "OK", "Close")))
            {
                CymeFen form = Open(ui, null);
                Assert.Contains(ui.Seen, s => s.StartsWith("MessageBoxForm:Select any EDB/NSF/PST file."));
                // Two presses: OK with no file, then Cancel.
                Assert.Equal(2, presses);
                Assert.Empty(((TreeView)Ui.Get(form, "folderTree")).Nodes);
                Ui.Click(form, "openMenuItem");
                // The menu item opened the same dialog a third time, and it was cancelled.
                Assert.Equal(3, presses);
                form.Dispose();
            }
        }
    }
}
