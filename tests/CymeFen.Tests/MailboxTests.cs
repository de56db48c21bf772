using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeFen.Tests
{
    [Collection("ui")]
    public class MailboxTests
    {
        public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.ost");

        /// <summary>Starts the main window and opens the store the way the toolbar's add-OST button does.</summary>
        public static CymeFen Open(Ui ui, string store)
        {
            Func<Form, bool> other = ui.Answer;
            ui.Answer = f =>
            {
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
            Ui.Call(form, "RunSaveFromMenu", null, EventArgs.Empty);
            if (store != null)
                Assert.True(Ui.Pump(() => ui.Seen.Any(s => s.Contains("pst file is loaded successfully"))));
            return form;
        }

        [Fact]
        public void OpeningTheSampleFillsTheTreesTickedAndWithCounts()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Open(ui, Sample);
                TreeView tree = (TreeView)Ui.Get(form, "folderTree");
                Assert.True(Ui.Pump(() => tree.Nodes.Count == 1 && tree.Nodes[0].Nodes.Count > 0));
                TreeNode root = tree.Nodes[0];
                Assert.Equal(Sample, root.Text);
                string[] names = root.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                Assert.Contains("Inbox#112662#11272", names);
                TreeNode inbox = root.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Inbox"));
                Assert.Equal("Projects#112661#11272", inbox.Nodes[0].Text);
                Assert.All(Ui.All(form).OfType<TreeView>().SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(Folders), n => Assert.True(n.Checked));
                TreeView notes = (TreeView)Ui.Get(form, "DraftsTree");
                Assert.Equal(new[] { "Inbox#112662#11272", "Sent Items#112661#11272" }, notes.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeView contacts = (TreeView)Ui.Get(form, "SentTree");
                Assert.Equal("Contacts#112661#11272", contacts.Nodes[0].Nodes[0].Text);
                form.Dispose();
            }
        }

        public static System.Collections.Generic.IEnumerable<TreeNode> Folders(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Folders(n)));
        }

        [Fact]
        public void OkWithoutAFileShowsTheDialogsMessageAndLoadsNothing()
        {
            int presses = 0;
            using (Ui ui = new Ui(f => f is BrowseLoadDialog ? presses++ > 0 & Ui.Press(f, presses == 1 ? "OK" : "Cancel") : Ui.Press(f, "OK", "Close")))
            {
                CymeFen form = Open(ui, null);
                Assert.Contains(ui.Seen, s => s.StartsWith("MessageBoxForm:Select any EDB/NSF/PST file."));
                Assert.Equal(2, presses);
                Assert.Empty(((TreeView)Ui.Get(form, "folderTree")).Nodes);
                form.Dispose();
            }
        }
    }
}
