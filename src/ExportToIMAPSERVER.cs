/*
 * Start copies the form's values into UploadArgs and runs Upload on a BackgroundWorker. Progress
 * and the current folder or message come back through ReportProgress, and the completion handler
 * shows either the count or the error. Cancelling only sets a flag, which Upload checks between
 * folders and between messages, and a close attempt during an upload is deferred until the worker
 * finishes. The caller must fill SourceOSTPath, FolderList and SoftwareAs before Start.
 * OSTExportToOffice365 reuses all of this with a fixed host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;

namespace CymeFen
{
    /// <summary>
    /// Uploads the messages of the ticked folders of the source store to an IMAP server.
    /// </summary>
    public class ExportToIMAPSERVER : Form
    {
        /// <summary>
        /// Upload compares this with a StringTable entry; any other value applies the per-folder
        /// message cap.
        /// </summary>
        public string SoftwareAs;
        public string tempPath;
        public TreeView treeView;
        public Product pd;
        public string SourceOSTPath;
        public string DestinationStoreName;
        /// <summary>
        /// Only entries whose TreeNode is checked are uploaded, in list order, and each entry's
        /// folder is found again by its EntryId.
        /// </summary>
        public List<clsFolderList> FolderList;

        protected TextBox hostTextBox;
        private NumericUpDown portUpDown;
        private CheckBox sslCheckBox;
        private TextBox userTextBox;
        private TextBox passwordTextBox;
        private ProgressBar uploadProgress;
        private Label statusLabel;
        private Button startButton;
        private Button cancelButton;
        private BackgroundWorker uploadWorker;
        /// <summary>
        /// Set on the UI thread and read on the worker thread, hence volatile. It stops the upload
        /// at the next check and does not interrupt an append already under way.
        /// </summary>
        private volatile bool cancelRequested;
        private bool closeWhenDone;

        /// <summary>
        /// Carries the host, port and credentials to the worker, so Upload does not read those text
        /// boxes itself.
        /// </summary>
        private sealed class UploadArgs
        {
            public string Host, User, Password;
            public int Port;
            public bool Ssl;
        }

        public ExportToIMAPSERVER()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.hostTextBox = new TextBox();
            this.portUpDown = new NumericUpDown();
            this.sslCheckBox = new CheckBox();
            this.userTextBox = new TextBox();
            this.passwordTextBox = new TextBox();
            this.uploadProgress = new ProgressBar();
            this.statusLabel = new Label();
            this.startButton = new Button();
            this.cancelButton = new Button();
            this.uploadWorker = new BackgroundWorker();
            this.SuspendLayout();
            string[] captions = { "Server", "Port", "User", "Password" };
            for (int i = 0; i < captions.Length; i++)
            {
                this.Controls.Add(new Label { Text = captions[i], Location = new Point(12, 15 + i * 30), Size = new Size(80, 20) });
            }
            this.hostTextBox.Location = new Point(100, 12);
            this.hostTextBox.Size = new Size(280, 20);
            this.portUpDown.Location = new Point(100, 42);
            this.portUpDown.Size = new Size(80, 20);
            this.portUpDown.Minimum = 1;
            this.portUpDown.Maximum = 65535;
            this.portUpDown.Value = 993;
            this.sslCheckBox.Location = new Point(200, 42);
            this.sslCheckBox.Size = new Size(120, 20);
            this.sslCheckBox.Text = "SSL";
            this.sslCheckBox.Checked = true;
            this.userTextBox.Location = new Point(100, 72);
            this.userTextBox.Size = new Size(280, 20);
            this.passwordTextBox.Location = new Point(100, 102);
            this.passwordTextBox.Size = new Size(280, 20);
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.uploadProgress.Location = new Point(12, 135);
            this.uploadProgress.Size = new Size(368, 20);
            this.statusLabel.Location = new Point(12, 160);
            this.statusLabel.Size = new Size(368, 20);
            this.startButton.Location = new Point(224, 190);
            this.startButton.Size = new Size(75, 25);
            this.startButton.Text = "Start";
            this.startButton.Click += new EventHandler(this.StartButton_Click);
            this.cancelButton.Location = new Point(305, 190);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.uploadWorker.WorkerReportsProgress = true;
            this.uploadWorker.DoWork += new DoWorkEventHandler(this.UploadWorker_DoWork);
            this.uploadWorker.ProgressChanged += new ProgressChangedEventHandler(this.UploadWorker_ProgressChanged);
            this.uploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.UploadWorker_RunWorkerCompleted);
            this.Controls.AddRange(new Control[] { this.hostTextBox, this.portUpDown, this.sslCheckBox, this.userTextBox, this.passwordTextBox, this.uploadProgress, this.statusLabel, this.startButton, this.cancelButton });
            this.ClientSize = new Size(392, 227);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Export to IMAP server";
            this.FormClosing += new FormClosingEventHandler(this.ExportToIMAPSERVER_FormClosing);
            this.ResumeLayout(false);
        }

        private void StartButton_Click(object sender, EventArgs e)
        {
            this.cancelRequested = false;
            this.startButton.Enabled = false;
            this.uploadProgress.Value = 0;
            this.statusLabel.Text = "";
            // Start stays disabled until the completion handler runs, which also keeps
            // RunWorkerAsync from being called while the worker is busy, where it would throw.
            this.uploadWorker.RunWorkerAsync(new UploadArgs { Host = this.hostTextBox.Text.Trim(), Port = (int)this.portUpDown.Value, Ssl = this.sslCheckBox.Checked, User = this.userTextBox.Text, Password = this.passwordTextBox.Text });
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (this.uploadWorker.IsBusy)
            {
                this.cancelRequested = true;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Closing is refused while an upload runs. The two flags make the worker stop soon and
        /// make the completion handler call Close again, which then goes through because the worker
        /// is no longer busy.
        /// </summary>
        private void ExportToIMAPSERVER_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.uploadWorker.IsBusy)
            {
                this.cancelRequested = true;
                this.closeWhenDone = true;
                e.Cancel = true;
            }
        }

        private void UploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            UploadArgs a = (UploadArgs)e.Argument;
            e.Result = this.Upload(a.Host, a.Port, a.Ssl, a.User, a.Password);
        }

        private void UploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.uploadProgress.Value = e.ProgressPercentage;
            this.statusLabel.Text = (string)e.UserState;
        }

        private void UploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.startButton.Enabled = true;
            // An exception thrown anywhere in Upload arrives as e.Error, and its message is shown
            // in place of the count.
            this.statusLabel.Text = e.Error != null ? e.Error.Message : e.Result + " messages uploaded";
            if (this.closeWhenDone)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Signs in, then appends the messages of every ticked folder (FolderList order) to the folder
        /// of the same path on the server, creating it when missing. Returns the number appended.
        /// </summary>
        private int Upload(string host, int port, bool ssl, string user, string password)
        {
            int appended = 0;
            using (ImapClient client = new ImapClient())
            {
                // With SSL ticked, TLS starts at connection time, as the default port 993 expects.
                // Otherwise the client upgrades with STARTTLS only if the server offers it.
                client.Connect(host, port, ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable);
                client.Authenticate(user, password);
                // Folders are opened or created under the first personal namespace.
                IMailFolder root = client.GetFolder(client.PersonalNamespaces[0]);
                using (PersonalStorage pst = PersonalStorage.FromFile(this.SourceOSTPath))
                {
                    foreach (clsFolderList item in this.FolderList)
                    {
                        if (this.cancelRequested)
                        {
                            break;
                        }
                        if (!item.TreeNode.Checked)
                        {
                            continue;
                        }
                        FolderInfo folder = pst.GetFolderById(item.folderInfo.EntryId);
                        string path = folder.RetrieveFullPath();
                        IMailFolder target = OpenFolder(root, path);
                        MessageInfoCollection contents = folder.GetContents();
                        // Reports 0% together with the folder path as each folder starts, which
                        // resets the bar.
                        this.uploadWorker.ReportProgress(0, path);
                        int index = 0;
                        foreach (MessageInfo info in contents)
                        {
                            // index counts from 1, so under the cap messages 1 to 30 are appended
                            // and the loop stops when index reaches 31.
                            index++;
                            // The export engine's trial limit: at most 30 messages per folder.
                            if (this.cancelRequested || (this.SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && index > 30))
                            {
                                break;
                            }
                            MapiMessage message = pst.ExtractMessage(info);
                            MimeMessage mime;
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // Each message is saved as EML into memory and parsed again with
                                // MimeKit. Rewinding the stream is needed, or Load would start
                                // reading at its end.
                                message.Save(ms, Aspose.Email.SaveOptions.DefaultEml);
                                ms.Position = 0;
                                mime = MimeMessage.Load(ms);
                            }
                            AppendRequest request = new AppendRequest(mime, MessageFlags.Seen);
                            // Without a delivery time the server assigns its own internal date.
                            if (message.DeliveryTime != DateTime.MinValue)
                            {
                                request.InternalDate = new DateTimeOffset(message.DeliveryTime);
                            }
                            target.Append(request);
                            appended++;
                            // The percentage is per folder: message 7 of 20 reports 7*100/20 = 35,
                            // and with the cap a folder of 100 messages stops at 30. An empty
                            // folder never enters the loop, so Count is never zero here.
                            this.uploadWorker.ReportProgress(index * 100 / contents.Count, path + " " + index + "/" + contents.Count + " " + message.Subject);
                        }
                    }
                }
                client.Disconnect(true);
            }
            return appended;
        }

        /// <summary>
        /// Walks "\A\B" from the personal root, creating each missing level.
        /// </summary>
        private static IMailFolder OpenFolder(IMailFolder root, string path)
        {
            // A path that is empty or made only of backslashes yields no parts, and the root
            // itself is returned. For example, "\Inbox\Sub" opens or creates Inbox, then Sub
            // inside it.
            IMailFolder current = root;
            foreach (string part in path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A source name that contains the server's separator would otherwise split into
                // extra levels: with '/' as the separator, "A/B" becomes "A_B".
                string name = part.Replace(root.DirectorySeparator, '_');
                try
                {
                    current = current.GetSubfolder(name);
                }
                catch (FolderNotFoundException)
                {
                    current = current.Create(name, true);
                }
            }
            return current;
        }
    }

    /// <summary>
    /// The same upload to the program's own server: the server field shows SERVER and cannot be
    /// edited. The appSettings key Office365Server, when set, points it at another host (a local
    /// test server).
    /// </summary>
    public class OSTExportToOffice365 : ExportToIMAPSERVER
    {
        public OSTExportToOffice365()
        {
            this.Text = "Export to Office 365";
            // Set after the base constructor has built the controls, so the host can only come
            // from SERVER.
            this.hostTextBox.ReadOnly = true;
        }

        public string SERVER
        {
            get { return this.hostTextBox.Text; }
            set
            {
                // A setting that is absent or empty falls back to the value passed in.
                string setting = ConfigurationManager.AppSettings["Office365Server"];
                this.hostTextBox.Text = string.IsNullOrEmpty(setting) ? value : setting;
            }
        }
    }
}
