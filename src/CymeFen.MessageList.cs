/*
 * Loads message lists for the selected folder and drives the folder tree and message preview.
 * ImportFolderMessages parses the .mbox files in a folder's directory into headers and MIME
 * documents. WorkerGetEmailList, run by background_DoWork off the window's thread, reads one
 * folder of the open PST file into MAPI messages and header rows. Both fill the message list view
 * and hand their lists to the folder entry, and both post label, progress and list updates back
 * through Invoke when called off the window's thread. DisplayMessageDetails uses a header's number
 * to find its MIME document again, writes its attachments and body to temporary files, and shows
 * the body in the browser.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using BrightIdeasSoftware;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Drawing;
using Aspose.Email.Storage.Pst;
using System.ComponentModel;
using Microsoft.Win32;
using Aspose.Email.Mapi;
using MRG.Controls.UI;
using System.Linq;
using System.Security;
using CymeFen.Properties;

namespace CymeFen
{
    public partial class CymeFen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each .mbox file in the directory named by the tree node's full path is parsed into a
        /// Mime document plus a clsMessageHeader row. The pair goes into the form's
        /// filteredMessages and filteredHeaders lists, and the row also goes into the list view. A
        /// file that fails to parse or to build its header is skipped without a message. Any other
        /// exception, such as a missing directory, is shown in a message box.
        /// </summary>
        private void ImportFolderMessages(clsFolderList cFolderInfo)
        {
            try
            {
                // The tree node's FullPath is used directly as a file-system path, so the tree's
                // labels and separator must form a real directory path.
                DirectoryInfo dirinfo = new DirectoryInfo(cFolderInfo.TreeNode.FullPath);
                //default
                if (dirinfo.GetFiles().Count() > 0)
                {
                    int countfile = 0;
                    if (dirinfo.GetFiles().Count() > 0)
                    {
                        countfile = dirinfo.GetFiles().Count();
                    }

                    if (countfile > 0)
                    {
                        // Off the window's thread only the status text is set through Invoke. The
                        // progress maximum, set to the file count plus one, is applied only when
                        // already on that thread. For example, 5 files give a maximum of 6.
                        if (subjectLabel.InvokeRequired)
                        {
                            subjectLabel.Invoke(new MethodInvoker(delegate
                            {
                                statusLabel.Text = Resources.ProcessingMsg + cFolderInfo.TreeNode.FullPath + "...";
                            }));
                        }
                        else
                        {
                            //for progress bar
                            progressBar.Maximum = countfile + 1;
                            statusLabel.Text = Resources.ProcessingMsg + cFolderInfo.TreeNode.FullPath + "...";
                        }

                        if (countfile > 0)
                        {
                            int countj = 0;
                            int counter = countfile;
                            // counter holds the count of every file in the directory, not just
                            // .mbox files, so the status shows progress against all files.
                            foreach (var post in dirinfo.GetFiles())
                            {
                                string postExt = post.Extension;
                                // The extension test is an exact, case-sensitive match, so a file
                                // named "x.MBOX" is not imported.
                                if (postExt == ".mbox")
                                {
                                    try
                                    {
                                        // countj counts only files that parse and are added, so it
                                        // is both the running total and the next header's number.
                                        Mime messageMBOX = Mime.Parse(post.FullName);
                                        //get the header information
                                        clsMessageHeader tempheader = new clsMessageHeader();

                                        string sFrom = "";
                                        string sCC = "";
                                        string sTo = "";
                                        string sSubject = "";
                                        string sCCC = "";
                                        string sReceiveDate = "";

                                        // Addresses from every MIME entity in the document are
                                        // gathered, so the same address may appear more than once
                                        // if several parts carry headers.
                                        if (messageMBOX.MimeEntities != null)
                                        {
                                            foreach (MimeEntity me in messageMBOX.MimeEntities)
                                            {
                                                if (me.From != null)
                                                {
                                                    try
                                                    {
                                                        AddressList addresses = me.From;
                                                        for (int i = 0; i < addresses.Count; i++)
                                                        {
                                                            var value = addresses[i];
                                                            if (value != null)
                                                            {
                                                                MailboxAddress address = value as MailboxAddress;
                                                                if (address != null)
                                                                {
                                                                    // Each mailbox is added with a trailing slash, so
                                                                    // two From addresses a and b produce "a/b/". Entries
                                                                    // that are not a MailboxAddress, such as groups, are
                                                                    // left out.
                                                                    sFrom = sFrom + address.MailboxString + "/";
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception) { }
                                                }
                                                if (me.Cc != null)
                                                {
                                                    try
                                                    {
                                                        AddressList addresses = me.Cc;
                                                        for (int i = 0; i < addresses.Count; i++)
                                                        {
                                                            var value = addresses[i];
                                                            if (value != null)
                                                            {
                                                                MailboxAddress address = value as MailboxAddress;
                                                                if (address != null)
                                                                {
                                                                    sCC = sCC + address.MailboxString + "/";
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception) { }
                                                }
                                                if (me.Bcc != null)
                                                {
                                                    try
                                                    {
                                                        AddressList addresses = me.Bcc;
                                                        for (int i = 0; i < addresses.Count; i++)
                                                        {
                                                            var value = addresses[i];
                                                            if (value != null)
                                                            {
                                                                MailboxAddress address = value as MailboxAddress;
                                                                if (address != null)
                                                                {
                                                                    sCCC = sCCC + address.MailboxString + "/";
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception) { }
                                                }
                                                if (me.To != null)
                                                {
                                                    try
                                                    {
                                                        AddressList addresses = me.To;
                                                        for (int i = 0; i < addresses.Count; i++)
                                                        {
                                                            var value = addresses[i];
                                                            if (value != null)
                                                            {
                                                                MailboxAddress address = value as MailboxAddress;
                                                                if (address != null)
                                                                {
                                                                    sTo = sTo + address.MailboxString + "/";
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception) { }
                                                }

                                                //get content of message:
                                                if (me.Subject != null)
                                                    sSubject = me.Subject;
                                            }
                                            // The subject kept is the last non-null Subject among
                                            // the entities. The received date is the main entity's
                                            // Date in the current culture's default format.
                                            var dateValue = messageMBOX.MainEntity.Date;
                                            sReceiveDate = messageMBOX.MainEntity.Date.ToString();
                                        }

                                        //get the attachments (if any)
                                        tempheader.szATTSTAT = Resources.attachnoatt;
                                        // The status starts as "no attachment" and switches to the
                                        // "has attachment" text if any attachment carries a
                                        // Content-Disposition file name. Attachments named only by
                                        // Content-Type do not count here.
                                        for (int j = 0; j < messageMBOX.Attachments.Length; j++)
                                        {
                                            if (messageMBOX.Attachments[j].ContentDisposition_FileName != null)
                                            {
                                                tempheader.szATTSTAT = Resources.attachfileatt;
                                            }
                                        }

                                        //add to list view
                                        tempheader.no = countj;
                                        // The number stored in tempheader.no is the count of
                                        // messages added so far in this call.
                                        // DisplayMessageDetails later uses it as a list index, so
                                        // it matches only when filteredMessages and
                                        // filteredHeaders were empty before this import.
                                        tempheader.szDate = sReceiveDate.ToString();
                                        tempheader.szFrom = sFrom;
                                        tempheader.szTO = sTo;
                                        tempheader.szCC = sCC;
                                        tempheader.szSubject = sSubject;
                                        //add info
                                        if (messageListView.InvokeRequired)
                                        {
                                            messageListView.Invoke(new MethodInvoker(delegate
                                            {
                                                messageListView.AddObject(tempheader);
                                            }));
                                        }
                                        else
                                        {
                                            progressBar.Value = countj;
                                            messageListView.AddObject(tempheader);
                                        }

                                        //add to class
                                        // The message and its header are added together, so a
                                        // failure in the header work above adds neither.
                                        filteredMessages.Add(messageMBOX);
                                        filteredHeaders.Add(tempheader);
                                        countj = countj + 1;

                                        // After the increment, countj is the 1-based number of
                                        // this message. The third of 10 files shows "…3/10]
                                        // Subject ...".
                                        if (subjectLabel.InvokeRequired)
                                        {
                                            subjectLabel.Invoke(new MethodInvoker(delegate
                                            {
                                                if (sSubject != null)
                                                    statusLabel.Text = Resources.processMsg + countj + "/" + counter + "] " + sSubject.ToString() + " ...";
                                            }));
                                        }
                                        else
                                        {
                                            if (sSubject != null)
                                                statusLabel.Text = Resources.processMsg + countj + "/" + counter + "] " + sSubject.ToString() + " ...";
                                        }
                                    }
                                    catch
                                    {

                                    }

                                }

                            }
                        }
                    }

                    // These assignments run whenever the directory has any files at all, even if
                    // none of them is an .mbox file. They do not run when the directory is empty.
                    cFolderInfo.MBOXMessageList = filteredMessages;
                    cFolderInfo.MBOXMessageHeaderList = filteredHeaders;
                }

            }
            catch (Exception ex)
            {
                // Only the exception's message text is shown, and the folder entry's lists are
                // left as they were.
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Returns the first date-time found in the text that has the form
        /// day-or-month/day-or-month/four-digit year, then hours:minutes, optional seconds and an
        /// optional ±hh:mm offset. If nothing matches, or the match does not parse, the current
        /// local time is returned instead, so callers cannot tell a found date from a fallback.
        /// </summary>
        private DateTime ParseDate(string wholeText)
        {
            string regexDate1 = @"\d{1,2}/\d{1,2}/\d{4} \d{1,2}:[0-5][0-9](:[0-5][0-9])?([+-][0-9][0-9]:[0-9][0-9])?";
            Match matcher = Regex.Match(wholeText, regexDate1, RegexOptions.IgnoreCase);
            if (matcher.Success)
            {
                string data = matcher.Value.ToString();
                DateTime timestamp;
                // DateTime.TryParse reads the matched text with the current culture. So
                // "03/04/2020 10:15" is March 4 under an en-US culture and April 3 under en-GB.
                if (DateTime.TryParse(data, out timestamp))
                {
                    return timestamp;
                }
                else
                    return DateTime.Now;
            }
            else
                return DateTime.Now;
        }

        /// <summary>
        /// Empties the directory but keeps it. Files are deleted first, then each subfolder is
        /// emptied recursively before it is removed, because Directory.Delete without recursion
        /// fails on a non-empty folder. Any error stops the walk silently, leaving the rest in
        /// place.
        /// </summary>
        private void DeleteDirectoryContents(string dir)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(dir);
                foreach (FileInfo file in info.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo childFol in info.GetDirectories())
                {
                    DeleteDirectoryContents(childFol.FullName);
                    childFol.Delete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The value must be null or an object array with at least one element. Null gives the
        /// "None" resource text, and otherwise the first element's ToString is returned.
        /// </summary>
        private static string GetFirstItemText(object value)
        {
            if (value == null)
            {
                return Resources.None;
            }
            object[] arrWayBill = (object[])value;
            return arrWayBill[0].ToString();
        }

        /// <summary>
        /// The input must be valid Base64, or Convert.FromBase64String throws FormatException. The
        /// decoded bytes are read as UTF-8, so "SGk=" gives "Hi".
        /// </summary>
        private string DecodeBase64(string base64String)
        {
            byte[] bytes = System.Convert.FromBase64String(base64String);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
        /// <summary>
        /// Returns an empty string whatever the argument is.
        /// </summary>
        private string EmptyValue(string base64String)
        {
            string Text = "";
            return Text;
        }

        /// <summary>
        /// This runs on the BackgroundWorker's thread, so the tree is normally created on another
        /// thread and the Invoke branches are the ones taken. The navigation bar and tree stay
        /// disabled while the folder loads, so no second folder can be selected mid-load.
        /// </summary>
        private void background_DoWork(object sender, DoWorkEventArgs e)
        {
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(DisableNavigation));
            }
            else
            {
                navigationBar.Enabled = false;
                folderTree.Enabled = false;
                progressBar.Visible = true;
                progressBar.Style = ProgressBarStyle.Blocks;
            }
            //load item to tableView
            Thread.Sleep(500);
            // The selected folder is read from the form's selectedFolder field at this moment, so
            // it must be set before the worker starts.
            WorkerGetEmailList(selectedFolder); //Loading folder

            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(EndBusyState));

            }
            else
            {
                navigationBar.Enabled = true;
                folderTree.Enabled = true;

                // The bar is reset to marquee style and hidden, so the block style is in use only
                // during a load.
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.Visible = false;
            }
        }

        /// <summary>
        /// Opens the PST file at activeRootPath, finds the folder by the entry's EntryId and
        /// extracts each message in order. Each message is appended to mapiMessages and its header
        /// row to tempMessageHeaderList and the list view. The form-level lists are then assigned
        /// to the folder entry. Progress and status are updated per message, and the progress
        /// display is reset at the end even after an error.
        /// </summary>
        private void WorkerGetEmailList(clsFolderList cFolderInfo)
        {
            try
            {
                // stopRequested is cleared at the start, so a stop set before this load does not
                // cancel it. Setting it while the loop runs ends the listing at the next message.
                stopRequested = false;

                // The storage is disposed by the using block when the method leaves it, including
                // on exception. Messages kept in mapiMessages have already been extracted by then.
                personalStorage = PersonalStorage.FromFile(activeRootPath);
                // extract information about folder
                using (personalStorage)
                {
                    // A null folder skips the listing, but the folder entry still receives the
                    // form's lists below.
                    FolderInfo folderInfo = personalStorage.GetFolderById(cFolderInfo.folderInfo.EntryId);
                    if (folderInfo != null)
                    {
                        // enumerate the content of folder in MessageInfo objects
                        List<MessageInfo> messageInfoCollection = folderInfo.GetContents();
                        //for progress bar
                        if (folderTree.InvokeRequired)
                        {
                            folderTree.Invoke(new MethodInvoker(delegate
                            {
                                // The maximum is the message count plus one, so a folder of 250
                                // messages gives 251. The progress value, set to the 0-based i,
                                // stays below it.
                                progressAlert.ProgressMaximumValue = messageInfoCollection.Count + 1;
                                progressBar.Maximum = messageInfoCollection.Count + 1;
                                statusLabel.Text = Resources.ProcessingMsg + folderInfo.RetrieveFullPath().ToString() + "...";
                            }));
                        }
                        else
                        {
                            progressAlert.ProgressMaximumValue = messageInfoCollection.Count + 1;
                            progressBar.Maximum = messageInfoCollection.Count + 1;
                            statusLabel.Text = Resources.ProcessingMsg + folderInfo.RetrieveFullPath().ToString() + "...";
                        }


                        if (messageInfoCollection.Count > 0)
                        {
                            int i = 0;
                            int counter = messageInfoCollection.Count;
                            foreach (MessageInfo messageInfo in messageInfoCollection)
                            {
                                // The stop flag is checked before each message, so a message
                                // already being extracted is finished first.
                                if (stopRequested)
                                    break;
                                // Listing stops after 1000 messages; the notice is written on
                                // the window's thread.
                                if (i >= 1000)
                                {
                                    folderTree.Invoke(new MethodInvoker(delegate { statusLabel.Text = Resources.Listdone; }));
                                    break;
                                }

                                try
                                {
                                    //get message
                                    MapiMessage message = personalStorage.ExtractMessage(messageInfo);

                                    ExMailHeaderClass tempheader = new ExMailHeaderClass();

                                    if (message.Attachments.Count > 0)
                                    {
                                        tempheader.szATTSTAT = Resources.attachfileatt;
                                    }
                                    else
                                    {
                                        tempheader.szATTSTAT = Resources.attachnoatt;
                                    }
                                    // szNo is the count of messages already kept, which is this
                                    // message's index in the rows added by this call.
                                    tempheader.szNo = i;
                                    tempheader.szDate = message.DeliveryTime.ToString();
                                    tempheader.szFrom = message.SenderName;
                                    tempheader.szTYPE = message.MessageClass;

                                    // The sender's address is added in parentheses only when it is
                                    // non-empty and does not contain "/o=" in any letter case.
                                    // Otherwise the display name stands alone, so sender "Ann"
                                    // with an SMTP address becomes "Ann(address)".
                                    if (!("" == message.SenderEmailAddress) && null != message.SenderEmailAddress && !(message.SenderEmailAddress.ToLower().Contains("/o=")))
                                    {
                                        tempheader.szFrom = tempheader.szFrom + "(" + message.SenderEmailAddress + ")";
                                    }
                                    tempheader.szSubject = message.Subject;
                                    // The message is kept once its header is built, so a failure
                                    // while building it keeps neither and szNo stays its index.
                                    mapiMessages.Add(message);

                                    //add info
                                    if (messageListView.InvokeRequired)
                                    {
                                        // Off the window's thread the row is added through Invoke,
                                        // but the progress bar value is set only in the on-thread
                                        // branch.
                                        messageListView.Invoke(new MethodInvoker(delegate
                                        {
                                            messageListView.AddObject(tempheader);
                                        }));
                                    }
                                    else
                                    {
                                        progressBar.Value = i;
                                        messageListView.AddObject(tempheader);
                                    }

                                    // The header row is appended only after the list view accepted
                                    // it, so an exception in AddObject keeps the message in
                                    // mapiMessages without its row.
                                    tempMessageHeaderList.Add(tempheader);
                                    i = i + 1;

                                    if (folderTree.InvokeRequired)
                                    {

                                        // The closure reads i after the increment, so the status
                                        // shows the 1-based position, such as "…1/250]" for the
                                        // first message. Messages with a null subject leave the
                                        // status and progress unchanged.
                                        folderTree.Invoke(new MethodInvoker(delegate
                                        {
                                            if (message.Subject != null)
                                            {
                                                progressAlert.ProgressValue = i;
                                                statusLabel.Text = Resources.processMsg + i + "/" + counter + "] " + message.Subject.ToString() + " ...";
                                                try
                                                {
                                                    progressAlert.prStatus = Resources.processMsg + i + "/" + counter + "] " + message.Subject.ToString() + " ...";
                                                }
                                                catch { }
                                            }
                                        }));

                                    }
                                    else
                                    {
                                        if (message.Subject != null)
                                        {
                                            progressAlert.ProgressValue = i;
                                            statusLabel.Text = Resources.processMsg + i + "/" + counter + "] " + message.Subject.ToString() + " ...";
                                            try
                                            {
                                                progressAlert.prStatus = Resources.processMsg + i + "/" + counter + "] " + message.Subject.ToString() + " ...";
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }
                    }

                    // These run inside the using block whether or not the folder was found. The
                    // entry gets the form's lists, which also hold whatever they contained before
                    // this call.
                    cFolderInfo.MessageList = mapiMessages;
                    cFolderInfo.MessageHeaderList = tempMessageHeaderList;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            // This runs after the try/catch, so the progress bar is zeroed and the strip text
            // cleared even when opening the file failed.
            if (subjectLabel.InvokeRequired)
            {
                subjectLabel.Invoke(new MethodInvoker(ResetProgress));
            }
            else
            {
                progressBar.Value = 0;
                statusStrip.Text = "";
            }
        }

        /// <summary>
        /// Finds the first folderList entry whose node path equals the given node's path, ignoring
        /// case, sets its check state and stops. When the node is not found, nothing changes.
        /// </summary>
        private void SetFolderChecked(TreeNode tnParentNode, bool state)
        {
            foreach (clsFolderList treeNote in folderList)
            {
                if (treeNote.TreeNode.FullPath.ToLower() == tnParentNode.FullPath.ToLower())
                {
                    treeNote.TreeNode.Checked = state;
                    break;
                }
            }
        }

        /// <summary>
        /// Redrawing is suspended while the whole subtree is re-checked, then resumed, so the tree
        /// repaints once.
        /// </summary>
        private void FolderTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            folderTree.BeginUpdate();
            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
                SetFolderChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
                SetFolderChecked(e.Node, false);
            }
            folderTree.EndUpdate();
        }

        /// <summary>
        /// Sets every descendant to the given state, depth first. A node without children returns
        /// false, and no branch ever returns true, so the loop never exits early and the whole
        /// subtree is visited.
        /// </summary>
        private bool SetChildrenChecked(TreeNode treeNode, bool state)
        {
            if (treeNode.Nodes.Count == 0)
                return false;
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = state;
                if (SetChildrenChecked(node, state))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces every match of the pattern without regard to case; an invalid pattern throws
        /// ArgumentException from Regex.Replace.
        /// </summary>
        private string ReplaceRegex(string sSearch, string sRegex, string sReplace)
        {
            sSearch = Regex.Replace(sSearch, sRegex, sReplace, RegexOptions.IgnoreCase);
            return sSearch;
        }

        /// <summary>
        /// Sets up the image lists and icon manager, runs the startup checks and theme, and picks
        /// the default navigation band.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            ResizeListColumns(messageListView);

            // Both lists get 32-bit color and 16×16 images before the icon manager receives them.
            // Changing an ImageList's size or color depth discards any images it already holds.
            attachmentSmallImageList.ColorDepth = ColorDepth.Depth32Bit;
            attachmentLargeImageList.ColorDepth = ColorDepth.Depth32Bit;
            attachmentSmallImageList.ImageSize = new Size(16, 16);
            attachmentLargeImageList.ImageSize = new Size(16, 16);
            iconManager = new IconListManager(attachmentSmallImageList, attachmentLargeImageList);

            attachmentListView.SmallImageList = attachmentSmallImageList;
            attachmentListView.LargeImageList = attachmentLargeImageList;

            StartStartupChecks();

            activeForm = this;

            MaximizeBox = true;
            SetWindowTheme();

            //apply the option
            navigationBar.Bands[0] = DefaultBand;
            // Band slots 0 through 6 are replaced by assigning to the indexer, so
            // navigationBar.Bands must already contain at least seven entries.
            navigationBar.Bands[1] = OtherBand;
            navigationBar.Bands[2] = MailBand;
            navigationBar.Bands[3] = ContactsBand;
            navigationBar.Bands[4] = CalendarBand;
            navigationBar.Bands[5] = TasksBand;
            navigationBar.Bands[6] = AppointmentsBand;
            navigationBar.ActiveBand = DefaultBand;
        }

        /// <summary>
        /// Returns the resource text for the name, or an empty string if the lookup throws.
        /// ResourceManager.GetString returns null for a missing name, so null can also come back.
        /// </summary>
        private string GetResourceString(System.Resources.ResourceManager resourceManager, string name)
        {
            string text = "";
            try
            {
                text = resourceManager.GetString(name);
            }
            catch
            {
            }
            return text;
        }
        private static string GetAttachmentFileName(string name)
        {
            // Only the part after the last backslash or forward slash is kept, so a path-like name
            // cannot place the file outside the temp folder.
            int index = name.LastIndexOfAny(new[] { '\\', '/' });
            if (index >= 0)
            {
                name = name.Substring(index + 1);
            }
            // Each character that Path.GetInvalidFileNameChars lists becomes an underscore. On
            // Windows, "..\\a/re:port.pdf" first becomes "re:port.pdf" and then "re_port.pdf".
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            // A name of "." or ".." would point to a directory, so it becomes "_" or "__". An
            // empty name is returned as empty.
            if (name == "." || name == "..")
            {
                name = name.Replace('.', '_');
            }
            return name;
        }

        /// <summary>
        /// A null byte array throws inside the try, so it also ends in the console message and a
        /// false result.
        /// </summary>
        private bool WriteBytesToFile(string filePath, byte[] fileBytes)
        {
            try
            {
                // FileMode.Create replaces any existing file. On failure the error goes only to
                // the console and false is returned; the stream is closed either way.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    fileStream.Write(fileBytes, 0, fileBytes.Length);
                }
                return true;
            }
            catch (Exception duex)
            {
                Console.WriteLine("Error: {0}", duex.ToString());
            }
            return false;
        }
        private void OnMessageSelected(object sender, EventArgs e)
        {
            object objInfo = messageListView.SelectedObject;
            if (objInfo == null)
            {
                return;
            }
            // Only in these two export modes is the selected row handled, and it is cast to
            // ExMailHeaderClass. The list must therefore hold the rows WorkerGetEmailList adds, or
            // the cast throws.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                ExMailHeaderClass pstMsgHeader = (ExMailHeaderClass)objInfo;
                ShowMessage(pstMsgHeader);
            }
        }

        /// <summary>
        /// Shows one MIME message: header fields into the text boxes, attachments written under
        /// EDBTempPath and listed with their file icons, and the body saved as a temporary file and
        /// loaded in the browser. Any exception ends the display silently, possibly after only some
        /// fields were filled.
        /// </summary>
        private void DisplayMessageDetails(clsMessageHeader mimeMsgHeader)
        {
            if (mimeMsgHeader != null)
            {
                try
                {
                    // The header's number is used as an index into both filteredHeaders and the
                    // selected folder's MBOX list. This requires both lists to hold the same
                    // messages in the order ImportFolderMessages numbered them.
                    int docIndex = mimeMsgHeader.no;

                    clsMessageHeader documentInfo = this.filteredHeaders[docIndex];
                    Mime document = this.selectedFolder.MBOXMessageList[docIndex];

                    fromTextBox.Text = documentInfo.szFrom;
                    subjectTextBox.Text = documentInfo.szSubject;
                    dateTextBox.Text = documentInfo.szDate;
                    toTextBox.Text = documentInfo.szTO;
                    ccTextBox.Text = documentInfo.szCC;
                    attachmentListView.Items.Clear();
                    String bodyFile = "";

                    try
                    {
                        attachmentListView.Items.Clear();
                        for (int j = 0; j < document.Attachments.Length; j++)
                        {
                            // The file name comes from Content-Disposition when it has one and
                            // otherwise from the Content-Type name. Double quotes are removed, and
                            // parts with neither are not listed.
                            if (document.Attachments[j].ContentDisposition_FileName != null || document.Attachments[j].ContentType_Name != null)
                            {
                                string filename = "";
                                if (document.Attachments[j].ContentDisposition_FileName != null)
                                {
                                    filename = document.Attachments[j].ContentDisposition_FileName.ToString();
                                }
                                if (filename == "" && document.Attachments[j].ContentType_Name != null)
                                {
                                    filename = document.Attachments[j].ContentType_Name;
                                }
                                filename = filename.Replace("\"", "");
                                // EDBTempPath is joined by plain concatenation, so it must end
                                // with a directory separator. Two attachments with the same
                                // cleaned name share a path, and the later one overwrites the
                                // earlier.
                                string temPath = EDBTempPath + GetAttachmentFileName(filename);
                                // WriteBytesToFile catches its own errors and returns false, so
                                // the DataEncoded fallback runs only when reading the Data
                                // property itself throws.
                                try
                                {
                                    if (document.Attachments[j].Data != null)
                                    {
                                        WriteBytesToFile(temPath, document.Attachments[j].Data);
                                    }
                                }
                                catch (Exception)
                                {
                                    try
                                    {
                                        if (document.Attachments[j].DataEncoded != null)
                                        {

                                            WriteBytesToFile(temPath, document.Attachments[j].DataEncoded);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                try
                                {
                                    // The attachment is listed even if no file was written, and
                                    // AddFileIcon is given the path either way.
                                    attachmentListView.Items.Add(filename, iconManager.AddFileIcon(temPath));
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        // HTML takes precedence over plain text. Each branch deletes the old body
                        // file first, so a stale file from a previous message cannot be shown.
                        if (document.BodyHtml != null)
                        {
                            bodyFile = EDBTempPath + "log.html";
                            if (File.Exists(bodyFile))
                            {
                                File.Delete(bodyFile);
                            }
                            using (StreamWriter output = new StreamWriter(bodyFile, false, Encoding.UTF8))
                            {
                                output.Write(document.BodyHtml.ToString());
                                output.Close();
                            }
                        }
                        else if (document.BodyText != null)
                        {
                            bodyFile = EDBTempPath + "log.txt";
                            if (File.Exists(bodyFile))
                            {
                                File.Delete(bodyFile);
                            }
                            using (StreamWriter output = new StreamWriter(bodyFile, false, Encoding.UTF8))
                            {
                                output.Write(document.BodyText.ToString());
                                output.Close();
                            }
                        }
                        else
                        {
                            // Without an HTML or text body, each entity's raw data is written to
                            // the same log.txt with FileMode.Create. Every write replaces the
                            // last, so the file ends up holding only the last entity that has
                            // data.
                            bodyFile = EDBTempPath + "log.txt";
                            if (File.Exists(bodyFile))
                            {
                                File.Delete(bodyFile);
                            }
                            int initialLength = document.MimeEntities.Length;
                            if (initialLength > 0)
                            {
                                for (int j = 0; j < document.MimeEntities.Length; j++)
                                {
                                    MimeEntity me = document.MimeEntities[j];
                                    if (me.Data != null)
                                    {
                                        byte[] bytes = me.Data;
                                        WriteBytesToFile(bodyFile, bytes);
                                    }
                                }
                            }
                            else
                            {
                                using (StreamWriter output = new StreamWriter(bodyFile, false, Encoding.UTF8))
                                {
                                    output.Write("");
                                    output.Close();
                                }
                            }
                        }
                        // The browser is navigated only if the file exists. When no entity had
                        // data in the raw branch, nothing was written and the previous page stays.
                        if (bodyFile != "")
                        {
                            if (File.Exists(bodyFile))
                            {
                                OfferBrowser.Url = new Uri(bodyFile);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                catch
                {
                }

            }
        }
    }
    

}
