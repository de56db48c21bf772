using System;
using System.Linq;
using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using Xunit;

namespace CymeFen.Tests
{
    [Collection("ui")]
    public class ImapTests
    {
        /// <summary>
        /// Opens the store, unticks one folder, runs the toolbar's Office 365 export against the local
        /// dovecot (the test's App.config points the server there) and returns the dialog's status
        /// text once the upload is done.
        /// </summary>
        public static string Export(string store, string untick, string password)
        {
            // Stays null if the export dialog never gets back to an enabled Start button, and
            // Export then returns null.
            string status = null;
            // Captured by the callback so the first call (fill in and start) differs from later
            // calls (wait for the end); it is checked again after the click to prove the dialog
            // opened at all.
            bool started = false;
            using (Ui ui = new Ui())
            {
                CymeFen form = MailboxTests.Open(ui, store);
                // Node text is the folder name followed by '#'-separated fields, so the match is
                // on name plus '#'; First throws if no such folder exists.
                if (untick != null)
                    MailboxTests.Folders(((TreeView)Ui.Get(form, "folderTree")).Nodes[0]).First(n => n.Text.StartsWith(untick + "#")).Checked = false;
                ui.Answer = f =>
                {
                    // Every other form, such as a message box, is dismissed with OK or Close; only
                    // the export dialog gets the staged handling below.
                    if (!(f is OSTExportToOffice365))
                        return Ui.Press(f, "OK", "Close");
                    TextBox host = (TextBox)Ui.Get(f, "hostTextBox");
                    if (!started)
                    {
                        started = true;
                        // The host comes preset and read-only, so the test checks it rather than
                        // typing it.
                        Assert.True(host.ReadOnly);
                        Assert.Equal("127.0.0.1", host.Text);
                        ((NumericUpDown)Ui.Get(f, "portUpDown")).Value = 10143;
                        ((CheckBox)Ui.Get(f, "sslCheckBox")).Checked = false;
                        ((TextBox)Ui.Get(f, "userTextBox")).Text = "tester";
                        ((TextBox)Ui.Get(f, "passwordTextBox")).Text = password;
                        // After Start the callback returns false instead of closing the dialog, so
                        // later calls can watch for the upload to finish.
                        Ui.Press(f, "Start");
                        return false;
                    }
                    // A disabled Start button is taken to mean the upload is still running.
                    if (!((Button)Ui.Get(f, "startButton")).Enabled)
                        return false;
                    // The status is read before Cancel is pressed.
                    status = ((Label)Ui.Get(f, "statusLabel")).Text;
                    return Ui.Press(f, "Cancel");
                };
                Ui.Click(form, "office365Button");
                // Fails if clicking office365Button never brought up the export dialog.
                Assert.True(started);
                form.Dispose();
            }
            return status;
        }

        /// <summary>
        /// Connects without TLS using the password the tests treat as correct; the caller disposes
        /// the client.
        /// </summary>
        public static ImapClient Connect()
        {
            ImapClient client = new ImapClient();
            client.Connect("127.0.0.1", 10143, MailKit.Security.SecureSocketOptions.None);
            client.Authenticate("tester", "secret");
            return client;
        }

        private static string[] Subjects(ImapClient client, string folder)
        {
            IMailFolder target = client.GetFolder(client.PersonalNamespaces[0]).GetSubfolder(folder);
            target.Open(FolderAccess.ReadOnly);
            // Fetch(0, -1) asks for every message in the folder, and the subjects come back in the
            // server's order.
            return target.Fetch(0, -1, MessageSummaryItems.Envelope).Select(m => m.Envelope.Subject).ToArray();
        }

        private static bool Exists(ImapClient client, string folder)
        {
            // Compares subfolder names exactly, so a folder's absence can be asserted without
            // opening it.
            return client.GetFolder(client.PersonalNamespaces[0]).GetSubfolders().Any(f => f.Name == folder);
        }

        [Fact]
        public void Office365ExportUploadsTheTickedFoldersAtMost30EachInTrial()
        {
            // Ticks keep folder names unique across runs against the same server.
            string id = "U" + DateTime.Now.Ticks;
            // Three folders hold 2, 31 and 1 messages; the third is unticked below.
            string store = TestStore.Write(id + ".ost", (id + "A", "IPF.Note", 2), (id + "B", "IPF.Note", 31), (id + "C", "IPF.Note", 1));
            // 32 = 2 from A + 30 from B (its 31st message is not sent) + 0 from the unticked C.
            Assert.Equal("32 messages uploaded", Export(store, id + "C", "secret"));
            using (ImapClient client = Connect())
            {
                Assert.Equal(new[] { id + "A 1", id + "A 2" }, Subjects(client, id + "A"));
                // TestStore gives each message the subject "folder index", so B must hold exactly
                // indices 1 to 30, in order.
                Assert.Equal(Enumerable.Range(1, 30).Select(i => id + "B " + i), Subjects(client, id + "B"));
                // An unticked folder must not be created on the server at all.
                Assert.False(Exists(client, id + "C"));
            }
        }

        [Fact]
        public void AWrongPasswordUploadsNothingAndSaysSo()
        {
            string id = "W" + DateTime.Now.Ticks;
            string store = TestStore.Write(id + ".ost", (id + "A", "IPF.Note", 2));
            // The server rejects "wrong", so the status must report the failure and no folder may
            // exist afterwards.
            Assert.Contains("Authentication failed", Export(store, null, "wrong"));
            using (ImapClient client = Connect())
                Assert.False(Exists(client, id + "A"));
        }

        [Fact]
        public void ImapButtonRefusesInTrialWithTheProgramsMessage()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = MailboxTests.Open(ui, MailboxTests.Sample);
                Ui.Click(form, "imapButton");
                // The last form seen must be a message box whose text starts with #40044, and the
                // IMAP export form must never appear.
                Assert.StartsWith("MessageBoxForm:#40044|", ui.Seen.Last());
                Assert.False(ui.Saw("ExportToIMAPSERVER"));
                form.Dispose();
            }
        }
    }
}
