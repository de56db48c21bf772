/*
 * Builds and drives the form's folder trees. It fills folderTree from directories on disk and
 * records each node it adds in folderList, and it passes checkbox changes in six category trees on
 * to SetChildrenChecked. Directory listing and file probing run on the calling thread, but tree
 * changes go through Invoke whenever folderTree reports InvokeRequired, so tree building can run
 * off the UI thread. Reload methods clear the tree, rebuild it from a root path chosen by
 * ExportMode (or mboxFolderPath), then expand the root and reset progressBar. Selecting a calendar
 * folder finds its folderList entry by full path and starts a BackgroundWorker that loads the
 * folder's messages, with an AlertForm for progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace CymeFen
{
    public partial class CymeFen : Form
    {

        /// <summary>
        /// Starts a message load for the selected calendar folder, but only in the two export modes
        /// compared below; in any other mode a selection does nothing.
        /// </summary>
        private void CalendarTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (loadWorker != null && loadWorker.IsBusy)
                return;
            if ((ExportMode == StringTable.LocalizedStrings.GetString(5388)) || (ExportMode == StringTable.LocalizedStrings.GetString(5536)))
            {
                try
                {
                    // The first of the two modes roots paths at PrimaryOstPath; the other uses
                    // alternateRootPath.
                    if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        activeRootPath = PrimaryOstPath;
                    }
                    else
                    {
                        activeRootPath = alternateRootPath;
                    }

                    // The folder comes from CalendarTree's selection, not from e.Node. Its full
                    // path must equal a stored FullPath exactly, and the first match wins.
                    TreeNode Node = CalendarTree.SelectedNode;
                    string s = "";
                    // Clears any pending path left over from an earlier selection.
                    pendingPath = "";

                    // With no selected node, Node is null and this throws NullReferenceException,
                    // which the catch at the end reports in a message box.
                    s = Node.FullPath;
                    // Removes every occurrence of the root path, not just a leading one; e.g.
                    // "C:\Data\Inbox" with root "C:\Data" gives "\Inbox".
                    selectedRelativePath = s.Replace(activeRootPath, "");

                    // Reset before the search, so a node with no matching entry leaves
                    // selectedFolder null and starts no load.
                    selectedFolder = null;

                    foreach (clsFolderList temp in folderList)
                    {
                        if (temp.FullPath == Node.FullPath)
                        {
                            selectedFolder = temp;
                            break;
                        }
                    }

                    if (selectedFolder != null)
                    {
                        // The list view is emptied before loading, so headers from the previous
                        // folder never mix with the new ones.
                        messageListView.ClearObjects();
                        // Remembers the folder's container class for the code that runs after the
                        // load.
                        selectedContainerClass = selectedFolder.folderInfo.ContainerClass;

                        // Fresh header and message lists are created, so the worker fills them
                        // starting from empty.
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        mapiMessages = new List<MapiMessage>();
                        selectedFolder.MessageHeaderList = null;

                        if (selectedFolder.MessageHeaderList == null)
                        {
                            // A new worker is built for each load. DoWork runs background_DoWork,
                            // completion goes to OnExportCompleted and progress to
                            // ReportExportProgress; WorkerSupportsCancellation lets the worker
                            // accept CancelAsync.
                            loadWorker = new BackgroundWorker();
                            loadWorker.WorkerReportsProgress = true;
                            loadWorker.WorkerSupportsCancellation = true;
                            loadWorker.DoWork += new DoWorkEventHandler(background_DoWork);
                            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExportCompleted);
                            loadWorker.ProgressChanged += new ProgressChangedEventHandler(ReportExportProgress);

                            if (!loadWorker.IsBusy)
                            {
                                // The alert shows which root is being exported and passes its
                                // Canceled event to OnAlertCanceled.
                                progressAlert = new AlertForm();
                                progressAlert.prSourcePath = "Exporting OST File: " + activeRootPath;

                                progressAlert.StartPosition = FormStartPosition.CenterScreen;
                                progressAlert.Canceled += new System.EventHandler<System.EventArgs>(OnAlertCanceled);
                                // Show returns at once, so RunWorkerAsync starts while the alert
                                // is on screen.
                                progressAlert.Show();
                                loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // The tree is disabled while cached headers are added, so no new
                            // selection can start during the add.
                            folderTree.Enabled = false;
                            messageListView.AddObjects(selectedFolder.MessageHeaderList);
                            folderTree.Enabled = true;
                        }
                    }
                }
                catch (Exception c)
                {
                    // Any exception in the steps above is shown here. Fields assigned before the
                    // failure keep their new values.
                    MessageBox.Show(c.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Passes the node's new Checked value to SetChildrenChecked. BeginUpdate holds off
        /// repainting until EndUpdate, so many checkbox changes are redrawn once.
        /// </summary>
        private void ContactsTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            ContactsTree.BeginUpdate();

            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
            }

            ContactsTree.EndUpdate();
        }

        /// <summary>
        /// Same handling as ContactsTreeAfterCheck, applied to MailTree.
        /// </summary>
        private void MailTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            MailTree.BeginUpdate();

            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
            }

            MailTree.EndUpdate();
        }

        /// <summary>
        /// Same handling as ContactsTreeAfterCheck, applied to AppointmentsTree.
        /// </summary>
        private void AppointmentsTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            AppointmentsTree.BeginUpdate();

            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
            }

            AppointmentsTree.EndUpdate();
        }

        /// <summary>
        /// Same handling as ContactsTreeAfterCheck, applied to OtherTree.
        /// </summary>
        private void OtherTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            OtherTree.BeginUpdate();

            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
            }

            OtherTree.EndUpdate();
        }

        /// <summary>
        /// Same handling as ContactsTreeAfterCheck, applied to TasksTree.
        /// </summary>
        private void TasksTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            TasksTree.BeginUpdate();

            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
            }

            TasksTree.EndUpdate();
        }

        /// <summary>
        /// Same handling as ContactsTreeAfterCheck, applied to CalendarTree.
        /// </summary>
        private void CalendarTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            CalendarTree.BeginUpdate();

            if (e.Node.Checked)
            {
                SetChildrenChecked(e.Node, true);
            }
            else
            {
                SetChildrenChecked(e.Node, false);
            }

            CalendarTree.EndUpdate();
        }
        
        /// <summary>
        /// Empties folderTree and rebuilds it through PopulateRootFolder. Off the UI thread, the
        /// clearing is done by ClearFolderTree through Invoke; on the UI thread it clears and
        /// re-enables the tree directly.
        /// </summary>
        private void ReloadFolderTree(string e)
        {
            try
            {
                if (folderTree.InvokeRequired)
                    folderTree.Invoke(new MethodInvoker(ClearFolderTree));
                else
                {
                    folderTree.Nodes.Clear();
                    folderTree.Enabled = true;
                }
                // Runs on the calling thread. PopulateRootFolder marshals each of its own tree
                // changes separately.
                PopulateRootFolder();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds a root node for the mode's directory, fills the tree beneath it, then resets
        /// progressBar and expands the root.
        /// </summary>
        private void PopulateRootFolder()
        {
            TreeNode rootNode = null;

            // rootNode is captured by this delegate, so it sees the node assigned later. If the
            // directory is missing, rootNode stays null and only the progress bar is reset.
            MethodInvoker resetProgressAndExpandRoot = () =>
            {
                progressBar.Value = 0;
                if (rootNode != null)
                    rootNode.Expand();
            };

            // OST mode builds the tree from emlFolderPath. Other modes use msgFolderPath.
            if (ExportMode == "OST")
            {
                if (Directory.Exists(emlFolderPath))
                {
                    // Off the UI thread the root is added with image index 0. On the UI thread it
                    // is added below without setting image indexes, so it keeps the tree's
                    // defaults.
                    MethodInvoker addRootNode = () =>
                    {
                        var myNodeName = emlFolderPath;

                        rootNode = folderTree.Nodes.Add(myNodeName);
                        rootNode.ImageIndex = 0;
                        rootNode.SelectedImageIndex = 0;
                    };

                    if (folderTree.InvokeRequired)
                        folderTree.Invoke(addRootNode);
                    else
                    {
                        rootNode = folderTree.Nodes.Add(emlFolderPath);
                    }

                    try
                    {
                        // ApplyLicense runs before the tree is filled. An exception from either
                        // call is shown here, and the nodes added so far stay in the tree.
                        ApplyLicense();
                        PopulateFolderNode(emlFolderPath, rootNode);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                // Runs whether or not the directory existed, so the progress bar is reset every
                // time.
                if (folderTree.InvokeRequired)
                    folderTree.Invoke(resetProgressAndExpandRoot);
                else
                    resetProgressAndExpandRoot();
            }
            else
            {
                // Same steps as the OST branch, rooted at msgFolderPath.
                if (Directory.Exists(msgFolderPath))
                {
                    MethodInvoker addRootNode = () =>
                    {
                        var myNodeName = msgFolderPath;

                        rootNode = folderTree.Nodes.Add(myNodeName);
                        rootNode.ImageIndex = 0;
                        rootNode.SelectedImageIndex = 0;
                    };

                    if (folderTree.InvokeRequired)
                        folderTree.Invoke(addRootNode);
                    else
                    {
                        rootNode = folderTree.Nodes.Add(msgFolderPath);
                    }

                    try
                    {
                        ApplyLicense();
                        PopulateFolderNode(msgFolderPath, rootNode);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                if (folderTree.InvokeRequired)
                    folderTree.Invoke(resetProgressAndExpandRoot);
                else
                    resetProgressAndExpandRoot();
            }
        }

        /// <summary>
        /// Adds the root to folderList before its subfolders, so folderList ends up in pre-order:
        /// each folder comes before everything beneath it. Any exception here is shown, and the
        /// tree keeps what was built.
        /// </summary>
        private void PopulateFolderNode(string directoryValue, TreeNode parentNode)
        {
            try
            {
                // The root's entry has only its TreeNode set.
                clsFolderList item = new clsFolderList();
                item.TreeNode = parentNode;
                folderList.Add(item);

                EMLPopulateFolderTreeView(directoryValue, parentNode);

                // Runs after the whole subtree is built. It expands the root and selects it, and
                // setting SelectedNode raises folderTree's selection events.
                MethodInvoker selectParentNode = () =>
                {
                    if (parentNode != null)
                    {
                        parentNode.Expand();
                        folderTree.SelectedNode = parentNode;
                    }
                };

                if (folderTree.InvokeRequired)
                    folderTree.Invoke(selectParentNode);
                else
                    selectParentNode();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Walks subdirectories depth-first. For each one it creates a node named by the last path
        /// segment, adds a folderList entry, attaches the node to its parent on the UI thread, then
        /// recurses. Files are not added.
        /// </summary>
        public void EMLPopulateFolderTreeView(string directoryValue, TreeNode parentNode)
        {
            try
            {
                // A directory that cannot be listed throws UnauthorizedAccessException. The outer
                // catch handles it by adding a placeholder child node on the window's thread.
                string[] directoryArray = Directory.GetDirectories(directoryValue);
                clsFolderList item = null;
                
                if (directoryArray.Length != 0)
                {
                    foreach (string directory in directoryArray)
                    {
                        try
                        {
                            TreeNode myNode;

                            // Takes the text after the last backslash; e.g. "C:\Mail\Inbox" gives
                            // "Inbox". With no backslash, LastIndexOf is -1, so the start is 0 and
                            // the whole string is kept.
                            var myNodeName = directory.Substring(directory.LastIndexOf('\\') + 1, directory.Length - directory.LastIndexOf('\\') - 1);

                            myNode = new TreeNode(myNodeName);
                            myNode.ImageIndex = 0;
                            myNode.StateImageIndex = 0;
                            myNode.SelectedImageIndex = 0;

                            // The entry is added before recursing, so parents come before their
                            // subfolders in folderList.
                            item = new clsFolderList();
                            item.TreeNode = myNode;
                            folderList.Add(item);

                            MethodInvoker addNodeToParent = () =>
                            {
                                parentNode.Nodes.Add(myNode);
                            };

                            if (folderTree.InvokeRequired)
                                folderTree.Invoke(addNodeToParent);
                            else
                            {
                                addNodeToParent();
                            }

                            // An exception from a subtree is swallowed here. That subtree keeps
                            // the nodes it already added, and its siblings are still processed.
                            try
                            {
                                EMLPopulateFolderTreeView(directory, myNode);
                            }
                            catch
                            {
                            }
                        }
                        catch (UnauthorizedAccessException)
                        {
                            folderTree.Invoke(new MethodInvoker(delegate { parentNode.Nodes.Add("Unable to Access This Directory"); }));
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                folderTree.Invoke(new MethodInvoker(delegate { parentNode.Nodes.Add("Unable to Access This Directory"); }));
            }
        }

        /// <summary>
        /// Works like ReloadFolderTree, but clears through ClearFolderTreeAndEnable and rebuilds
        /// from mboxFolderPath through PopulateRootPath.
        /// </summary>
        private void ReloadPathTree(string e)
        {
            try
            {
                if (folderTree.InvokeRequired)
                    folderTree.Invoke(new MethodInvoker(ClearFolderTreeAndEnable));
                else
                {
                    folderTree.Nodes.Clear();
                    folderTree.Enabled = true;
                }
                PopulateRootPath();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as PopulateRootFolder, but rooted at mboxFolderPath, and it fills the tree
        /// with both folders and mail files.
        /// </summary>
        private void PopulateRootPath()
        {
            TreeNode rootNode = null;

            if (Directory.Exists(mboxFolderPath))
            {
                MethodInvoker addRootNode = () =>
                {
                    var myNodeName = mboxFolderPath;

                    rootNode = folderTree.Nodes.Add(myNodeName);
                    rootNode.ImageIndex = 0;
                    rootNode.SelectedImageIndex = 0;
                };

                if (folderTree.InvokeRequired)
                    folderTree.Invoke(addRootNode);
                else
                {
                    rootNode = folderTree.Nodes.Add(mboxFolderPath);
                }

                try
                {
                    ApplyLicense();
                    // The tree under the root is filled by PopulateRootNode, which adds mail files
                    // as well as folders.
                    PopulateRootNode(mboxFolderPath, rootNode);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            // Runs even when mboxFolderPath does not exist. In that case rootNode is null, so only
            // the progress bar is reset.
            MethodInvoker resetProgressAndExpandRoot = () =>
            {
                progressBar.Value = 0;
                if (rootNode != null)
                    rootNode.Expand();
            };

            if (folderTree.InvokeRequired)
                folderTree.Invoke(resetProgressAndExpandRoot);
            else
                resetProgressAndExpandRoot();
        }

        /// <summary>
        /// Works like PopulateFolderNode, but fills through PopulateFolderTreeView. The root's
        /// entry gets no type, unlike the "Folder" and "File" entries below it.
        /// </summary>
        private void PopulateRootNode(string directoryValue, TreeNode parentNode)
        {
            try
            {
                clsFolderList item = new clsFolderList();
                item.TreeNode = parentNode;
                folderList.Add(item);

                PopulateFolderTreeView(directoryValue, parentNode);

                MethodInvoker selectParentNode = () =>
                {
                    if (parentNode != null)
                    {
                        parentNode.Expand();
                        folderTree.SelectedNode = parentNode;
                    }
                };

                if (folderTree.InvokeRequired)
                    folderTree.Invoke(selectParentNode);
                else
                    selectParentNode();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //Populate each Sub-Folder
        public void PopulateFolderTreeView(string directoryValue, TreeNode parentNode)
        {
            // Depth-first walk. For each subdirectory it adds a "Folder" node, then child nodes
            // for its files that IsMailFile accepts, then recurses. Only files inside
            // subdirectories are examined; files directly in the starting directory are never
            // listed.
            try
            {
                string[] directoryArray = Directory.GetDirectories(directoryValue);

                if (directoryArray.Length != 0)
                {
                    foreach (string directory in directoryArray)
                    {
                        try
                        {
                            TreeNode myNode;
                            // Find the last '\' in the string, add 1 to go past it, then continue to the end of the string
                            var myNodeName = directory.Substring(directory.LastIndexOf('\\') + 1, directory.Length - directory.LastIndexOf('\\') - 1);

                            myNode = new TreeNode(myNodeName);
                            myNode.ImageIndex = 0;
                            myNode.StateImageIndex = 0;
                            myNode.SelectedImageIndex = 0;

                            // Marked "Folder" so folder entries in folderList can be told apart
                            // from the "File" entries added below.
                            clsFolderList temp = new clsFolderList();
                            temp.TreeNode = myNode;
                            temp.type = "Folder";
                            folderList.Add(temp);

                            MethodInvoker addNodeToParent = () =>
                            {
                                parentNode.Nodes.Add(myNode);
                            };

                            if (folderTree.InvokeRequired)
                                folderTree.Invoke(addNodeToParent);
                            else
                            {
                                addNodeToParent();
                            }

                            // Files are listed after the folder node is attached and before
                            // recursing. Under each folder, its mail-file nodes therefore come
                            // before its subfolder nodes.
                            DirectoryInfo directoryInfo = new DirectoryInfo(directory);

                            foreach (FileInfo theFile in directoryInfo.GetFiles())
                            {
                                if (IsMailFile(theFile.FullName))
                                {
                                    // The file node and its folderList entry are both created
                                    // inside this delegate, so on a worker thread the list entry
                                    // is added on the UI thread.
                                    MethodInvoker addFileNode = () =>
                                    {
                                        // The node's key and text are both the file name, and it
                                        // uses image index 14 for the normal and selected states.
                                        TreeNode fileNode = myNode.Nodes.Add(theFile.Name, theFile.Name, 14, 14);
                                        temp = new clsFolderList();
                                        temp.TreeNode = fileNode;
                                        temp.type = "File";
                                        folderList.Add(temp);
                                    };

                                    if (folderTree.InvokeRequired)
                                        folderTree.Invoke(addFileNode);
                                    else
                                        addFileNode();
                                }
                            }

                            try
                            {
                                // Unlike EMLPopulateFolderTreeView, a failing subtree here is
                                // reported in a message box, and the walk then continues with the
                                // next sibling.
                                PopulateFolderTreeView(directory, myNode);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        catch (UnauthorizedAccessException)
                        {
                            folderTree.Invoke(new MethodInvoker(delegate { parentNode.Nodes.Add("Unable to Access This Directory"); }));
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                folderTree.Invoke(new MethodInvoker(delegate { parentNode.Nodes.Add("Unable to Access This Directory"); }));
            }
        }

        /// <summary>
        /// Returns true once any line, not just the first, is longer than four characters and
        /// starts with "From"; e.g. "From x" matches and "From" alone does not. Files with no such
        /// line are read to the end.
        /// </summary>
        private bool IsMailFile(string path)
        {
            try
            {

                // Every file is opened as text, binary ones included. A failure to open or read
                // lands in the catch and returns false.
                StreamReader file = File.OpenText(path);

                if (file != null)
                {
                    while (!file.EndOfStream)
                    {
                        string temp = file.ReadLine();

                        if ((temp.Length > 4) && (temp.Substring(0, 4) == "From"))
                        {
                            // The reader is closed before returning, on both the match path and
                            // the end-of-file path.
                            file.Close();
                            return true;
                        }
                    }

                    file.Close();
                    return false;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
            
        /// <summary>
        /// Adds each segment of a path as a chain of nodes in source, reusing nodes whose key
        /// already exists and creating only the missing ones.
        /// </summary>
        private void AddPathNodes(TreeView source, string path, char seperator)
        {
            TreeNode[] tempNodes;
            TreeNode lastNode = null;
            int imgIndex = 0;
            string subPathAgg;
            subPathAgg = string.Empty;

            // Each node's key is the whole path up to and including that segment, with a trailing
            // separator. For "GalnoRo\Inbox" with '\' the keys are "GalnoRo\" and then "GalnoRo\Inbox\".
            string[] subPaths = path.Split(seperator);
            for (int i = 0; i < subPaths.Length; i++)
            {
                string subPath = subPaths[i];
                subPathAgg += subPath + seperator;
                // The search covers the whole tree, not just the current level, and the first node
                // with a matching key is reused as the parent for the next segment.
                tempNodes = source.Nodes.Find(subPathAgg, true);
                // An icon is chosen only when a node is created, by exact segment name, and the
                // first matching name wins; e.g. "Inbox" gets 5, "Sent Items" 8, and unlisted
                // names get 0.
                if (tempNodes.Length == 0)
                {
                    if (subPath == "GalnoRo")
                        imgIndex = 0;
                    else if (subPath == "Inbox")
                        imgIndex = 5;
                    else if (subPath == "Drafts")
                        imgIndex = 12;
                    else if (subPath == "Deleted Items")
                        imgIndex = 3;
                    else if (subPath == "Sent Items")
                        imgIndex = 8;
                    else if (subPath == "Contacts")
                        imgIndex = 2;
                    else if (subPath == "Tasks")
                        imgIndex = 10;
                    else if (subPath == "Calendar")
                        imgIndex = 6;
                    else if (subPath == "Journal")
                        imgIndex = 4;
                    else if (subPath == "Notes")
                        imgIndex = 3;
                    else if (subPath == "Local Failures")
                        imgIndex = 0;
                    else if (subPath == "Sent Items")
                        imgIndex = 3;
                    else if (subPath == "Sent Items")
                        imgIndex = 3;
                    else if (subPath == "Junk E-mail")
                        imgIndex = 0;
                    else if (subPath == "Inbox")
                        imgIndex = 0;
                    else if (subPath == "Sent Items")
                        imgIndex = 0;
                    else if (subPath == "Inbox" || subPath.Contains("Sent Itemsasdasdasd") || subPath.Contains("Sent ItemsRRRR"))
                        imgIndex = 7;
                    else
                        imgIndex = 0;

                    // lastNode is null only until the first segment has a node. So a new first
                    // segment goes at the top level, and later segments go under the previous
                    // segment's node. E.g. for "A\B" with "A\" already present, "A\B\" is added
                    // under that existing node.
                    MethodInvoker addPathNode = () =>
                    {
                        if (lastNode == null)
                        {
                            lastNode = source.Nodes.Add(subPathAgg, subPath, imgIndex, imgIndex);
                        }
                        else
                        {
                            lastNode = lastNode.Nodes.Add(subPathAgg, subPath, imgIndex, imgIndex);
                        }
                    };

                    if (folderTree.InvokeRequired)
                        folderTree.Invoke(addPathNode);
                    else
                        addPathNode();
                }
                else
                    lastNode = tempNodes[0];
            }
            lastNode = null;
        }
    }
}
