/*
 * Builds the per-category folder trees from folderList and loads a folder's messages when a tree
 * node is selected. PopulateTree keeps the folderList entries whose container class fits the
 * requested FoldersType and rebuilds the given TreeView under one root node whose text is
 * PrimaryOstPath. It adds one node per path segment, keyed by the relative path so far, and
 * appends each kept entry to the matching per-category list. The five AfterSelect handlers share
 * one flow: pick the root path from ExportMode, map the selected node's FullPath back to a
 * folderList entry, and reset the shared message state. They then start a new BackgroundWorker
 * wired to background_DoWork, ReportExportProgress and OnExportCompleted, behind an AlertForm
 * progress window. A selection only finds a folder once PopulateTree has built nodes whose
 * FullPath equals the entries' FullPath, and the shared fields are set before RunWorkerAsync
 * because the worker starts at once.
 */
using MRG.Controls.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Management;
using Aspose.Email.Mapi;
using IOPath = System.IO.Path;
using System.Security.Cryptography.X509Certificates;
using Guifreaks.NavigationBar;
using Aspose.Email;
using BrightIdeasSoftware;
using NaviBar = Guifreaks.NavigationBar.NaviBar;




namespace CymeFen
{
    public partial class CymeFen : Form
    {
        #region Push My Folder List in the Tree Structure
        /// <summary>
        /// FoldersType is compared in turn with six localized strings, and only the first match
        /// runs; a value matching none adds nothing beyond the root node. Each branch filters on a
        /// lower-cased substring of the entry's container class, walks the entry's relative path
        /// segment by segment, reuses or creates a node for each segment, and then appends the
        /// entry to one per-category list.
        /// </summary>
        private void PopulateTree(string FoldersType, TreeView tvPFList)
        {
            // With an empty folderList the method returns before Clear, so a tree built earlier
            // stays on screen unchanged.
            if (folderList.Count == 0)
                return;

            if (tvPFList.Nodes != null)
                tvPFList.Nodes.Clear();

            // The root is added with text only and no key, so the key lookups below never return
            // it. Every node's FullPath therefore begins with PrimaryOstPath, the separator, then
            // the segment texts.
            tvPFList.Nodes.Add(PrimaryOstPath);

            TreeNode node = null;
            // Holds the key of the current segment: the relative path up to and including it, each
            // part followed by a backslash.
            string rootwithslass = "";
            foreach (clsFolderList itm in folderList)
            {
                // Reset for each entry so its walk starts again from the root.
                rootwithslass = "";
                // A null node means the next new segment is attached straight under the root node.
                node = null;

                string[] arr;
                char delimeter = '\\';

                // This branch keeps what the other branches take: an entry is kept only when its
                // lower-cased container class contains none of the five substrings used below. In
                // every branch an entry with a null FullPath is skipped.
                if (FoldersType == StringTable.LocalizedStrings.GetString(27960))
                {
                    if (itm.FullPath != null && !itm.folderInfo.ContainerClass.ToLower().Contains("ipf.note") && !itm.folderInfo.ContainerClass.ToLower().Contains("contact") && !itm.folderInfo.ContainerClass.ToLower().Contains("tasks")
                        && !itm.folderInfo.ContainerClass.ToLower().Contains("calendar") && !itm.folderInfo.ContainerClass.ToLower().Contains("appointment"))
                    {
                        // fl is the entry itself, so the TreeNode set below and the entry added to
                        // the list are this folderList item.
                        clsFolderList fl = itm;
                        fl.FullPath = itm.FullPath;
                        string Str = itm.FullPath;
                        // Strips the root path to leave the relative part. For example, with
                        // PrimaryOstPath "Root" and FullPath "Root\Inbox\Sub", Str becomes
                        // "\Inbox\Sub".
                        Str = Str.Replace(PrimaryOstPath, "");

                        // "\Inbox\Sub" splits into "", "Inbox" and "Sub". The leading empty part
                        // comes from the separator left after the root was removed.
                        foreach (string StrChild in Str.Split(delimeter))
                        {
                            // Empty parts, from a leading or doubled separator, add no node and
                            // leave the key unchanged.
                            if (StrChild != "")
                            {
                                // For "\Inbox\Sub" the key grows to "Inbox\" and then
                                // "Inbox\Sub\". Because the key is the whole relative path, two
                                // folders named "Sub" under different parents get different keys
                                // and stay apart.
                                rootwithslass += StrChild + delimeter;

                                // The icon is chosen from the segment name and the entry's own
                                // container class. A parent segment created while walking a
                                // child's path gets its icon from the child's class, and an
                                // existing node keeps the icon it was created with.
                                int ImageNumber = GetFolderImageIndex(StrChild, itm.folderInfo.ContainerClass);

                                // Find with searchAllChildren set to true searches the whole tree
                                // by key, so a parent created by an earlier entry is found and
                                // reused.
                                TreeNode[] tn = tvPFList.Nodes.Find(rootwithslass, true);

                                // No node has this key yet, so one is created under the current
                                // parent.
                                if (tn.Length == 0)
                                {
                                    // The first new segment of an entry, whose key has no parent
                                    // in the tree, goes under the root node.
                                    if (node == null)
                                    {
                                        // Add takes the key for later Find calls, the segment as
                                        // display text, and the same index for the normal and
                                        // selected images.
                                        node = tvPFList.Nodes[0].Nodes.Add(rootwithslass, StrChild, ImageNumber, ImageNumber);

                                        // Every node this method creates starts checked.
                                        node.Checked = true;
                                        // The entry's TreeNode is pointed at the new node only
                                        // when the FullPath of the node it already holds equals
                                        // the new node's path. A node found through Find, rather
                                        // than created, is never assigned here.
                                        if (fl.TreeNode.FullPath == node.FullPath)
                                        {
                                            fl.TreeNode = node;
                                        }
                                    }
                                    else
                                    {
                                        // Later segments nest under the node for the previous
                                        // segment, so "Sub" ends up under "Inbox".
                                        node = node.Nodes.Add(rootwithslass, StrChild, ImageNumber, ImageNumber);

                                        node.Checked = true;
                                        if (fl.TreeNode.FullPath == node.FullPath)
                                        {
                                            fl.TreeNode = node;
                                        }
                                    }
                                }

                                else
                                    node = tn[0];
                                // The node for each segment is expanded as it is reached, whether
                                // it was just created or found through Find.
                                node.Expand();
                            }
                        }

                        // The list is not cleared here, so each call appends again to what earlier
                        // calls left in it.
                        OtherFolderList.Add(fl);

                    }

                }
                else if (FoldersType == StringTable.LocalizedStrings.GetString(4348))
                {
                    // Declared inside the branch, so each entry starts with an empty key and no
                    // parent node. The same holds for the numbered locals in the branches below.
                    string rootwithslass1 = "";
                    TreeNode node1 = null;
                    // This branch takes folders whose container class contains "ipf.note" in any
                    // case and appends them to MailFolderList.
                    if (itm.FullPath != null && itm.folderInfo.ContainerClass.ToLower().Contains("ipf.note"))
                    {
                        clsFolderList fl = itm;
                        fl.FullPath = itm.FullPath;
                        string Str = itm.FullPath;
                        // Same root stripping as in the first branch, so the keys here use the
                        // same relative form.
                        Str = Str.Replace(PrimaryOstPath, "");

                        foreach (string StrChild in Str.Split(delimeter))
                        {
                            if (StrChild != "")
                            {
                                // The key grows by one segment and a backslash on each pass, as in
                                // the first branch.
                                rootwithslass1 += StrChild + delimeter;

                                int ImageNumber = GetFolderImageIndex(StrChild, itm.folderInfo.ContainerClass);

                                // The lookup covers the whole tree, including nodes created by
                                // earlier mail entries in the same call.
                                TreeNode[] tn = tvPFList.Nodes.Find(rootwithslass1, true);

                                if (tn.Length == 0)
                                {
                                    if (node1 == null)
                                    {
                                        // The first new segment of this entry is attached under
                                        // the root node.
                                        node1 = tvPFList.Nodes[0].Nodes.Add(rootwithslass1, StrChild, ImageNumber, ImageNumber);
                                        node1.Checked = true;
                                        // The same FullPath test as in the first branch decides
                                        // whether the entry's TreeNode moves to this new node.
                                        if (fl.TreeNode.FullPath == node1.FullPath)
                                        {
                                            fl.TreeNode = node1;
                                        }
                                    }
                                    else
                                    {
                                        node1 = node1.Nodes.Add(rootwithslass1, StrChild, ImageNumber, ImageNumber);
                                        node1.Checked = true;
                                        if (fl.TreeNode.FullPath == node1.FullPath)
                                        {
                                            fl.TreeNode = node1;
                                        }
                                    }
                                }

                                else
                                    node1 = tn[0];
                                // Expanded on each segment, whether the node was found or just
                                // created.
                                node1.Expand();
                            }
                        }

                        // Each kept mail entry is appended once per call, with no check for one
                        // already in the list.
                        MailFolderList.Add(fl);
                    }


                }
                else if (FoldersType == StringTable.LocalizedStrings.GetString(4108))
                {
                    // Key and parent node for the contact branch, reset for every entry.
                    string rootwithslass2 = "";
                    TreeNode node2 = null;
                    // Under FoldersType "IPM.Task", this branch takes folders whose container
                    // class contains "contact" and appends them to ContactsFolderList.
                    if (itm.FullPath != null && itm.folderInfo.ContainerClass.ToLower().Contains("contact"))
                    {
                        clsFolderList fl = itm;
                        fl.FullPath = itm.FullPath;
                        string Str = itm.FullPath;
                        Str = Str.Replace(PrimaryOstPath, "");

                        foreach (string StrChild in Str.Split(delimeter))
                        {
                            if (StrChild != "")
                            {
                                // Builds the relative key one segment at a time, for example
                                // "Contacts\" and then "Contacts\Work\".
                                rootwithslass2 += StrChild + delimeter;

                                int ImageNumber = GetFolderImageIndex(StrChild, itm.folderInfo.ContainerClass);

                                // Parents already in the tree are reused by key rather than
                                // created again.
                                TreeNode[] tn = tvPFList.Nodes.Find(rootwithslass2, true);

                                if (tn.Length == 0)
                                {
                                    if (node2 == null)
                                    {
                                        // A new top-level segment goes under the root node.
                                        node2 = tvPFList.Nodes[0].Nodes.Add(rootwithslass2, StrChild, ImageNumber, ImageNumber);

                                        node2.Checked = true;
                                        if (fl.TreeNode.FullPath == node2.FullPath)
                                        {
                                            fl.TreeNode = node2;
                                        }
                                    }
                                    else
                                    {
                                        // Each further missing segment nests under the node just
                                        // created or found.
                                        node2 = node2.Nodes.Add(rootwithslass2, StrChild, ImageNumber, ImageNumber);

                                        node2.Checked = true;
                                        if (fl.TreeNode.FullPath == node2.FullPath)
                                        {
                                            fl.TreeNode = node2;
                                        }
                                    }
                                }

                                else
                                    node2 = tn[0];

                                // Expanded as each segment is reached, before the next one is
                                // processed.
                                node2.Expand();
                            }
                        }

                        // Appended to ContactsFolderList whatever it already holds from earlier
                        // calls.
                        ContactsFolderList.Add(fl);
                    }


                }
                else if (FoldersType == StringTable.LocalizedStrings.GetString(27946))
                {
                    // Key and parent node for the task branch, reset for every entry.
                    string rootwithslass3 = "";
                    TreeNode node3 = null;
                    // Under FoldersType "IPM.Task.Recall", this branch takes folders whose
                    // container class contains "tasks" and appends them to TasksFolderList.
                    if (itm.FullPath != null && itm.folderInfo.ContainerClass.ToLower().Contains("tasks"))
                    {
                        clsFolderList fl = itm;
                        fl.FullPath = itm.FullPath;
                        string Str = itm.FullPath;
                        Str = Str.Replace(PrimaryOstPath, "");

                        foreach (string StrChild in Str.Split(delimeter))
                        {
                            if (StrChild != "")
                            {
                                rootwithslass3 += StrChild + delimeter;

                                // The icon is computed on every segment but applied only when a
                                // node is created.
                                int ImageNumber = GetFolderImageIndex(StrChild, itm.folderInfo.ContainerClass);



                                // Finding an existing node by key means an entry whose parent was
                                // added earlier attaches beneath that parent.
                                TreeNode[] tn = tvPFList.Nodes.Find(rootwithslass3, true);

                                if (tn.Length == 0)
                                {
                                    if (node3 == null)
                                    {
                                        // The first missing segment of this entry goes under the
                                        // root node.
                                        node3 = tvPFList.Nodes[0].Nodes.Add(rootwithslass3, StrChild, ImageNumber, ImageNumber);

                                        node3.Checked = true;
                                        // The entry's TreeNode is replaced only when its current
                                        // FullPath equals the new node's FullPath.
                                        if (fl.TreeNode.FullPath == node3.FullPath)
                                        {
                                            fl.TreeNode = node3;
                                        }
                                    }
                                    else
                                    {
                                        node3 = node3.Nodes.Add(rootwithslass3, StrChild, ImageNumber, ImageNumber);

                                        node3.Checked = true;
                                        if (fl.TreeNode.FullPath == node3.FullPath)
                                        {
                                            fl.TreeNode = node3;
                                        }
                                    }
                                }

                                else
                                    node3 = tn[0];
                                // Expanded as each segment is reached.
                                node3.Expand();


                            }
                        }

                        // Each kept task entry is appended to TasksFolderList.
                        TasksFolderList.Add(fl);
                    }


                }
                else if (FoldersType == StringTable.LocalizedStrings.GetString(4240))
                {
                    // Key and parent node for the calendar branch, reset for every entry.
                    string rootwithslass4 = "";
                    TreeNode node4 = null;
                    // This branch takes folders whose container class contains "calendar" and
                    // appends them to CalendarFolderList.
                    if (itm.FullPath != null && itm.folderInfo.ContainerClass.ToLower().Contains("calendar"))
                    {
                        clsFolderList fl = itm;
                        fl.FullPath = itm.FullPath;
                        string Str = itm.FullPath;
                        Str = Str.Replace(PrimaryOstPath, "");

                        foreach (string StrChild in Str.Split(delimeter))
                        {
                            if (StrChild != "")
                            {
                                // Grows the key one segment at a time, like the other branches.
                                rootwithslass4 += StrChild + delimeter;

                                int ImageNumber = GetFolderImageIndex(StrChild, itm.folderInfo.ContainerClass);

                                // A key match anywhere in the tree is reused, so shared parents
                                // are created only once.
                                TreeNode[] tn = tvPFList.Nodes.Find(rootwithslass4, true);

                                if (tn.Length == 0)
                                {
                                    if (node4 == null)
                                    {
                                        // The first missing segment goes under the root node.
                                        node4 = tvPFList.Nodes[0].Nodes.Add(rootwithslass4, StrChild, ImageNumber, ImageNumber);
                                        node4.Checked = true;
                                        if (fl.TreeNode.FullPath == node4.FullPath)
                                        {
                                            fl.TreeNode = node4;
                                        }
                                    }
                                    else
                                    {
                                        // Later missing segments nest under the previous one.
                                        node4 = node4.Nodes.Add(rootwithslass4, StrChild, ImageNumber, ImageNumber);

                                        node4.Checked = true;
                                        if (fl.TreeNode.FullPath == node4.FullPath)
                                        {
                                            fl.TreeNode = node4;
                                        }
                                    }
                                }

                                else
                                    node4 = tn[0];

                                // Expanded as each segment is reached.
                                node4.Expand();
                            }
                        }

                        // Each kept calendar entry is appended to CalendarFolderList.
                        CalendarFolderList.Add(fl);
                    }


                }
                else if (FoldersType == StringTable.LocalizedStrings.GetString(4182))
                {
                    // Key and parent node for the appointment branch, reset for every entry.
                    string rootwithslass5 = "";
                    TreeNode node5 = null;

                    // This branch takes folders whose container class contains "appointment" and
                    // appends them to AppointmentsFolderList.
                    if (itm.FullPath != null && itm.folderInfo.ContainerClass.ToLower().Contains("appointment"))
                    {
                        clsFolderList fl = itm;
                        fl.FullPath = itm.FullPath;
                        string Str = itm.FullPath;
                        Str = Str.Replace(PrimaryOstPath, "");

                        foreach (string StrChild in Str.Split(delimeter))
                        {
                            if (StrChild != "")
                            {
                                // Grows the key one segment at a time, like the other branches.
                                rootwithslass5 += StrChild + delimeter;

                                int ImageNumber = GetFolderImageIndex(StrChild, itm.folderInfo.ContainerClass);

                                // Shared parents are found by key rather than created again.
                                TreeNode[] tn = tvPFList.Nodes.Find(rootwithslass5, true);

                                if (tn.Length == 0)
                                {
                                    if (node5 == null)
                                    {
                                        // The first missing segment goes under the root node.
                                        node5 = tvPFList.Nodes[0].Nodes.Add(rootwithslass5, StrChild, ImageNumber, ImageNumber);

                                        node5.Checked = true;
                                        if (fl.TreeNode.FullPath == node5.FullPath)
                                        {
                                            fl.TreeNode = node5;
                                        }
                                    }
                                    else
                                    {
                                        // Later missing segments nest under the previous one.
                                        node5 = node5.Nodes.Add(rootwithslass5, StrChild, ImageNumber, ImageNumber);

                                        node5.Checked = true;
                                        // The entry's TreeNode is replaced only when the FullPaths
                                        // match.
                                        if (fl.TreeNode.FullPath == node5.FullPath)
                                        {
                                            fl.TreeNode = node5;
                                        }
                                    }
                                }

                                else
                                    node5 = tn[0];

                                node5.Expand();
                            }
                        }

                        // Each kept appointment entry is appended to AppointmentsFolderList.
                        AppointmentsFolderList.Add(fl);
                    }

                }

            }

            // After all entries are placed, the whole tree is expanded, including nodes reached
            // through Find that were expanded only on the way.
            tvPFList.ExpandAll();
        }
        #endregion

        #region Events Triggers
        /// <summary>
        /// Handles a selection in ContactsTree. Outside the "PST" and "EDB" modes a selection does
        /// nothing. A selection starts a background load of the chosen folder's messages behind a
        /// progress window.
        /// </summary>
        private void ContactsTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (loadWorker != null && loadWorker.IsBusy)
                return;
            // Only the two export modes compared here lead to a load; in any other mode the
            // selection is ignored.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                try
                {
                    // The first mode reads from PrimaryOstPath and the second from
                    // alternateRootPath. The choice fixes both the root stripped from the path and
                    // the label shown in the progress window.
                    if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        activeRootPath = PrimaryOstPath;
                    }
                    else
                    {
                        activeRootPath = alternateRootPath;
                    }

                    // In AfterSelect the tree has just set SelectedNode to the node the event
                    // reports.
                    TreeNode SelectedNode = ContactsTree.SelectedNode;

                    string Selectedpath = "";
                    // pendingPath is emptied on every selection that reaches this point, whether
                    // or not a folder is found below.
                    pendingPath = "";
                    Selectedpath = SelectedNode.FullPath;
                    // With root text "Root" and selected FullPath "Root\Inbox\Sub", this gives
                    // "\Inbox\Sub", keeping the leading separator. If activeRootPath does not
                    // occur in the path, the full path is kept unchanged.
                    selectedRelativePath = Selectedpath.Replace(activeRootPath, "");

                    selectedFolder = null;
                    // This is a linear search for the first entry whose stored FullPath equals the
                    // node's FullPath. Selecting the root node, or any node with no folderList
                    // entry of that exact path, leaves selectedFolder null.
                    foreach (clsFolderList itm in folderList)
                    {
                        if (itm.FullPath == SelectedNode.FullPath)
                        {
                            selectedFolder = itm;
                            break;
                        }
                    }

                    // When no entry matches, nothing below runs and the message list keeps what it
                    // showed before.
                    if (selectedFolder != null)
                    {
                        // The ObjectListView is emptied before loading, so rows from the previous
                        // folder are never mixed with the new ones.
                        messageListView.ClearObjects();
                        // Stored in a field so code outside this handler can tell which kind of
                        // folder is loading.
                        selectedContainerClass = selectedFolder.folderInfo.ContainerClass;
                        // Both lists are replaced with new empty ones, so nothing gathered during
                        // an earlier selection is carried into this load.
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        mapiMessages = new List<MapiMessage>();
                        // Clearing the cached headers makes the test below take the load branch,
                        // so each selection reloads the folder from the source even if it was
                        // loaded before.
                        selectedFolder.MessageHeaderList = null;
                        if (selectedFolder.MessageHeaderList == null)
                        {
                            // A new worker is created for every selection, with the handlers
                            // attached to that instance only. Replacing loadWorker does not stop
                            // a worker that is still running from an earlier selection.
                            loadWorker = new BackgroundWorker();

                            // Without this flag, a ReportProgress call from the worker would throw
                            // instead of raising ProgressChanged.
                            loadWorker.WorkerReportsProgress = true;
                            // Without this flag, CancelAsync on this worker would throw instead of
                            // setting CancellationPending.
                            loadWorker.WorkerSupportsCancellation = true;

                            // background_DoWork runs on a thread-pool thread once RunWorkerAsync
                            // is called.
                            loadWorker.DoWork += new DoWorkEventHandler(background_DoWork);
                            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExportCompleted);
                            // The worker was created on the UI thread, so ProgressChanged and
                            // RunWorkerCompleted are raised back on that thread. Their handlers
                            // can touch controls, while background_DoWork cannot.
                            loadWorker.ProgressChanged += new ProgressChangedEventHandler(ReportExportProgress);

                            if (!loadWorker.IsBusy)
                            {
                                // A new progress window is opened for each load. The label shows
                                // the root being loaded, the alternate one in "EDB" mode.
                                progressAlert = new AlertForm();
                                // The label is set before Show, so the window opens with the
                                // source path already filled in.
                                progressAlert.prSourcePath = "Source File : " + activeRootPath; ;
                                progressAlert.StartPosition = FormStartPosition.CenterScreen;
                                // The cancel handler is attached to each new alert instance.
                                progressAlert.Canceled += OnAlertCanceled;
                                // Show is modeless, so the window stays open while the worker runs
                                // and the handler returns right away.
                                progressAlert.Show();

                                // RunWorkerAsync returns at once, and the load continues in the
                                // background while the UI stays responsive.
                                loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // The navigation bar is disabled while the cached headers are added,
                            // so no other view can be chosen part-way through the insert.
                            navigationBar.Enabled = false;
                            messageListView.AddObjects(selectedFolder.MessageHeaderList);
                            navigationBar.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception's message is shown; the selection stays in place and no
                    // load is started.
                    MessageBox.Show(ex.Message.ToString());
                }

            }
        }
        /// <summary>
        /// This is the same selection flow for MailTree. The one difference is that the
        /// cached-headers branch locks folderTree instead of the navigation bar.
        /// </summary>
        private void MailTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (loadWorker != null && loadWorker.IsBusy)
                return;
            // Only the same two export modes lead to a load for a mail folder.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                try
                {
                    if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        activeRootPath = PrimaryOstPath;
                    }
                    else
                    {
                        activeRootPath = alternateRootPath;
                    }

                    // The node just selected in MailTree.
                    TreeNode SelectedNode = MailTree.SelectedNode;

                    string Selectedpath = "";
                    pendingPath = "";
                    Selectedpath = SelectedNode.FullPath;
                    // Relative path of the selection with the active root removed, kept in a field
                    // for use outside this handler.
                    selectedRelativePath = Selectedpath.Replace(activeRootPath, "");

                    selectedFolder = null;
                    // The mail node's FullPath must equal an entry's FullPath exactly; an
                    // intermediate node with no entry of its own loads nothing.
                    foreach (clsFolderList itm in folderList)
                    {
                        if (itm.FullPath == SelectedNode.FullPath)
                        {
                            selectedFolder = itm;
                            break;
                        }
                    }

                    // When no entry matches, the earlier list contents stay on screen.
                    if (selectedFolder != null)
                    {
                        messageListView.ClearObjects();
                        selectedContainerClass = selectedFolder.folderInfo.ContainerClass;
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        mapiMessages = new List<MapiMessage>();
                        selectedFolder.MessageHeaderList = null;
                        if (selectedFolder.MessageHeaderList == null)
                        {
                            // Each mail selection gets its own worker, progress window and set of
                            // event handlers.
                            loadWorker = new BackgroundWorker();

                            loadWorker.WorkerReportsProgress = true;
                            loadWorker.WorkerSupportsCancellation = true;

                            loadWorker.DoWork += new DoWorkEventHandler(background_DoWork);
                            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExportCompleted);
                            loadWorker.ProgressChanged += new ProgressChangedEventHandler(ReportExportProgress);

                            if (!loadWorker.IsBusy)
                            {
                                progressAlert = new AlertForm();
                                progressAlert.prSourcePath = "Source File : " + activeRootPath; ;
                                progressAlert.StartPosition = FormStartPosition.CenterScreen;
                                progressAlert.Canceled += OnAlertCanceled;
                                progressAlert.Show();
                                // The worker starts after the alert is shown, so progress reports
                                // have a window to reach.
                                loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // folderTree is disabled around the insert, so no other folder can be
                            // chosen while the cached headers are added.
                            folderTree.Enabled = false;
                            messageListView.AddObjects(selectedFolder.MessageHeaderList);
                            folderTree.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during setup is shown as a message box and no load starts.
                    MessageBox.Show(ex.Message.ToString());
                }

            }
        }
        /// <summary>
        /// This is the same selection flow for AppointmentsTree.
        /// </summary>
        private void AppointmentsTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (loadWorker != null && loadWorker.IsBusy)
                return;
            // Only the same two export modes lead to a load for an appointment folder.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                try
                {
                    if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        activeRootPath = PrimaryOstPath;
                    }
                    else
                    {
                        activeRootPath = alternateRootPath;
                    }

                    // The node just selected in AppointmentsTree.
                    TreeNode SelectedNode = AppointmentsTree.SelectedNode;

                    string Selectedpath = "";
                    pendingPath = "";
                    Selectedpath = SelectedNode.FullPath;
                    // Root stripping works the same way, so a root that is not in the path leaves
                    // it whole.
                    selectedRelativePath = Selectedpath.Replace(activeRootPath, "");

                    selectedFolder = null;
                    foreach (clsFolderList itm in folderList)
                    {
                        if (itm.FullPath == SelectedNode.FullPath)
                        {
                            selectedFolder = itm;
                            break;
                        }
                    }

                    // A match in folderList is needed before anything in the view changes.
                    if (selectedFolder != null)
                    {
                        messageListView.ClearObjects();
                        selectedContainerClass = selectedFolder.folderInfo.ContainerClass;
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        mapiMessages = new List<MapiMessage>();
                        selectedFolder.MessageHeaderList = null;
                        if (selectedFolder.MessageHeaderList == null)
                        {
                            // A fresh worker with handlers attached only to it, like the other
                            // trees.
                            loadWorker = new BackgroundWorker();

                            loadWorker.WorkerReportsProgress = true;
                            loadWorker.WorkerSupportsCancellation = true;

                            loadWorker.DoWork += new DoWorkEventHandler(background_DoWork);
                            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExportCompleted);
                            loadWorker.ProgressChanged += new ProgressChangedEventHandler(ReportExportProgress);

                            if (!loadWorker.IsBusy)
                            {
                                progressAlert = new AlertForm();
                                progressAlert.prSourcePath = "Source File : " + activeRootPath; ;
                                progressAlert.StartPosition = FormStartPosition.CenterScreen;
                                progressAlert.Canceled += OnAlertCanceled;
                                progressAlert.Show();
                                // The appointment folder's load starts once the alert is visible.
                                loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // The navigation bar is locked while the cached headers are inserted.
                            navigationBar.Enabled = false;
                            messageListView.AddObjects(selectedFolder.MessageHeaderList);
                            navigationBar.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message.ToString());
                }

            }
        }
        /// <summary>
        /// This is the same selection flow for OtherTree.
        /// </summary>
        private void OtherTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (loadWorker != null && loadWorker.IsBusy)
                return;
            // Only the same two export modes lead to a load for a folder in OtherTree.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                try
                {
                    if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        activeRootPath = PrimaryOstPath;
                    }
                    else
                    {
                        activeRootPath = alternateRootPath;
                    }

                    // The node just selected in OtherTree.
                    TreeNode SelectedNode = OtherTree.SelectedNode;

                    string Selectedpath = "";
                    pendingPath = "";
                    Selectedpath = SelectedNode.FullPath;
                    selectedRelativePath = Selectedpath.Replace(activeRootPath, "");

                    // The first folderList entry with an equal FullPath becomes the folder that is
                    // loaded.
                    selectedFolder = null;
                    foreach (clsFolderList itm in folderList)
                    {
                        if (itm.FullPath == SelectedNode.FullPath)
                        {
                            selectedFolder = itm;
                            break;
                        }
                    }

                    // With no match, the handler ends and the earlier view is kept.
                    if (selectedFolder != null)
                    {
                        messageListView.ClearObjects();
                        selectedContainerClass = selectedFolder.folderInfo.ContainerClass;
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        mapiMessages = new List<MapiMessage>();
                        selectedFolder.MessageHeaderList = null;
                        if (selectedFolder.MessageHeaderList == null)
                        {
                            // A fresh worker with handlers attached only to it, like the other
                            // trees.
                            loadWorker = new BackgroundWorker();

                            loadWorker.WorkerReportsProgress = true;
                            loadWorker.WorkerSupportsCancellation = true;

                            loadWorker.DoWork += new DoWorkEventHandler(background_DoWork);
                            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExportCompleted);
                            loadWorker.ProgressChanged += new ProgressChangedEventHandler(ReportExportProgress);

                            if (!loadWorker.IsBusy)
                            {
                                progressAlert = new AlertForm();
                                progressAlert.prSourcePath = "Source File : " + activeRootPath; ;
                                progressAlert.StartPosition = FormStartPosition.CenterScreen;
                                progressAlert.Canceled += OnAlertCanceled;
                                progressAlert.Show();
                                // The load runs in the background while the progress window stays
                                // open.
                                loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // The navigation bar is locked while the cached headers are inserted.
                            navigationBar.Enabled = false;
                            messageListView.AddObjects(selectedFolder.MessageHeaderList);
                            navigationBar.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message.ToString());
                }

            }
        }
        /// <summary>
        /// This is the same selection flow for TasksTree.
        /// </summary>
        private void TasksTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (loadWorker != null && loadWorker.IsBusy)
                return;
            // Only the same two export modes lead to a load for a task folder.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                try
                {
                    if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        activeRootPath = PrimaryOstPath;
                    }
                    else
                    {
                        activeRootPath = alternateRootPath;
                    }

                    // The node just selected in TasksTree.
                    TreeNode SelectedNode = TasksTree.SelectedNode;

                    string Selectedpath = "";
                    pendingPath = "";
                    Selectedpath = SelectedNode.FullPath;
                    selectedRelativePath = Selectedpath.Replace(activeRootPath, "");

                    // The task node is matched to its folderList entry by exact FullPath.
                    selectedFolder = null;
                    foreach (clsFolderList itm in folderList)
                    {
                        if (itm.FullPath == SelectedNode.FullPath)
                        {
                            selectedFolder = itm;
                            break;
                        }
                    }

                    // Without a matching entry the handler ends with no change to the view.
                    if (selectedFolder != null)
                    {
                        messageListView.ClearObjects();
                        selectedContainerClass = selectedFolder.folderInfo.ContainerClass;
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        mapiMessages = new List<MapiMessage>();
                        selectedFolder.MessageHeaderList = null;
                        if (selectedFolder.MessageHeaderList == null)
                        {
                            // A fresh worker with handlers attached only to it, like the other
                            // trees.
                            loadWorker = new BackgroundWorker();

                            loadWorker.WorkerReportsProgress = true;
                            loadWorker.WorkerSupportsCancellation = true;

                            loadWorker.DoWork += new DoWorkEventHandler(background_DoWork);
                            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnExportCompleted);
                            loadWorker.ProgressChanged += new ProgressChangedEventHandler(ReportExportProgress);

                            if (!loadWorker.IsBusy)
                            {
                                progressAlert = new AlertForm();
                                progressAlert.prSourcePath = "Source File : " + activeRootPath; ;
                                progressAlert.StartPosition = FormStartPosition.CenterScreen;
                                progressAlert.Canceled += OnAlertCanceled;
                                progressAlert.Show();
                                // The task folder's load starts once the alert is visible.
                                loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // The navigation bar is locked while the cached headers are inserted.
                            navigationBar.Enabled = false;
                            messageListView.AddObjects(selectedFolder.MessageHeaderList);
                            navigationBar.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Setup failures are reported in a message box, and the handler returns
                    // without starting a load.
                    MessageBox.Show(ex.Message.ToString());
                }

            }
        }
        #endregion
    }
}
