/*
 * Keeps the main form's static defaults, fills its six category trees, and switches the
 * navigation, folder tree and progress bar between idle and busy states. The nested sealed classes
 * hold values in fields and expose methods that take no parameters, so those methods can be passed
 * on as plain callbacks. Several of these classes share one context object: an adder writes a new
 * node into that object, and the same object's expand or select method reads it back, so the adder
 * must run first. DialogState copies the load dialog's paths into the form, clears every tree and
 * starts a new BackgroundWorker on LoadDataWork. The progress helpers set the bar's Maximum to a
 * count plus one, then move Value and rewrite the status label from localized fragments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Aspose.Email.Storage.Pst;

namespace CymeFen
{
    /// <summary>
    /// Represents the CymeFen class.
    /// </summary>
    public partial class CymeFen : Form
    {
        /// <summary>
        /// Sets the initial values of the shared state.
        /// </summary>
        static CymeFen()
        {
            // Runs once, before any instance exists: both flags start false, and the paths and
            // charset start empty rather than null, so string calls on them need no null check.
            isExporting = false;
            fallbackCharset = string.Empty;
            logFilePath = string.Empty;
            installPath = string.Empty;
            // PdName comes from the localized string table, so it follows the table's language and
            // not a literal.
            PdName = StringTable.LocalizedStrings.GetString(25180);
            isConverting = false;
            // Starts as an empty list, so adding entries needs no null check.
            tableList = new List<ExMailBoxTableList>();
        }

        //====================================================================//
        #region Tree Views
        /// <summary>
        /// Fills the navigation tree views.
        /// </summary>
        private void InitializeTreeViews()
        {
            // Each of the six trees gets a root label from the string table, filled in this fixed
            // order.
            this.PopulateTree(StringTable.LocalizedStrings.GetString(4348), this.MailTree);
            this.PopulateTree(StringTable.LocalizedStrings.GetString(4108), this.ContactsTree);
            this.PopulateTree(StringTable.LocalizedStrings.GetString(4240), this.CalendarTree);
            this.PopulateTree(StringTable.LocalizedStrings.GetString(27946), this.TasksTree);
            this.PopulateTree(StringTable.LocalizedStrings.GetString(4182), this.AppointmentsTree);
            this.PopulateTree(StringTable.LocalizedStrings.GetString(27960), this.OtherTree);
        }
        #endregion Tree Views
        //====================================================================//


        /// <summary>
        /// Clear Folder Tree
        /// </summary>
        private void ClearFolderTree()
        {
            // Removes every node and re-enables the tree, so the tree takes input again even if
            // BeginBusyState left it disabled.
            this.folderTree.Nodes.Clear();
            this.folderTree.Enabled = true;
        }

        /// <summary>
        /// Clear Folder Tree
        /// </summary>
        private void ClearFolderTreeAndEnable()
        {
            // Does the same two steps as ClearFolderTree.
            this.folderTree.Nodes.Clear();
            this.folderTree.Enabled = true;
        }

        /// <summary>
        /// Disable Navigation Bar
        /// </summary>
        private void DisableNavigation()
        {
            // Only the navigation bar is locked; the folder tree keeps its current state.
            this.navigationBar.Enabled = false;
        }

        /// <summary>
        /// Enable Folder Tree
        /// </summary>
        private void EnableFolderTree()
        {
            // Touches only the folder tree; the navigation bar stays as it is.
            this.folderTree.Enabled = true;
        }

        /// <summary>
        /// Locks the navigation and shows the progress bar.
        /// </summary>
        private void BeginBusyState()
        {
            // Both inputs are locked before the bar appears, so no selection can start a second
            // load while one runs.
            this.navigationBar.Enabled = false;
            this.folderTree.Enabled = false;
            // Blocks style makes the bar show its Value, which the progress helpers below set step
            // by step.
            this.progressBar.Style = ProgressBarStyle.Blocks;
            this.progressBar.Visible = true;
        }

        /// <summary>
        /// Unlocks the navigation and hides the progress bar.
        /// </summary>
        private void EndBusyState()
        {
            // Reverses BeginBusyState; the bar is hidden before it returns to Marquee, so it never
            // shows as a marquee here.
            this.navigationBar.Enabled = true;
            this.folderTree.Enabled = true;
            this.progressBar.Visible = false;
            this.progressBar.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Resetting the Progress and Status Text when Process Completed
        /// </summary>
        private void ResetProgress()
        {
            // Zero is in range while Minimum stays at its default of zero, whatever Maximum is.
            this.progressBar.Value = 0;
            // Clears the status strip's own Text; statusLabel, which the progress helpers write,
            // is not changed here.
            this.statusStrip.Text = "";
        }


        //====================================================================//
        #region Form Closed Handlers
        /// <summary>
        /// The export options dialog closes; nothing is left to do then.
        /// </summary>
        private static void OnSaveOptionsFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The licence dialog closes; nothing is left to do then.
        /// </summary>
        private static void OnLicenseFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The review dialog closes; nothing is left to do then.
        /// </summary>
        private static void OnReviewFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The activation dialog closes; nothing is left to do then.
        /// </summary>
        private static void OnActivateFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The IMAP export dialog closes; nothing is left to do then.
        /// </summary>
        private static void OnImapExportFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The Office 365 export dialog closes; nothing is left to do then.
        /// </summary>
        private static void OnOffice365ExportFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The Office 365 export dialog of the second server closes; nothing is left to do then.
        /// </summary>
        private static void OnOffice365ServerExportFormClosed(object sender, FormClosedEventArgs e)
        {
        }
        #endregion Form Closed Handlers
        //====================================================================//


        //====================================================================//
        #region Helper States
        /// <summary>
        /// Takes over the selection of the load dialog and starts loading.
        /// </summary>
        private sealed class DialogState
        {
            /// <summary>
            /// Set by the caller before the dialog closes; it is cleared after one successful
            /// hand-over.
            /// </summary>
            public BrowseLoadDialog dialog;
            public CymeFen form;

            public void OnDialogClosed(object sender, FormClosedEventArgs e)
            {
                // Continues only if a dialog is still held and the user did not cancel; because
                // dialog is set to null at the end, a second Closed event does nothing.
                if (dialog != null && !dialog.CancelProcess)
                {
                    // Every path and the recovery type are copied before any tree is cleared, so
                    // LoadDataWork reads the new selection and not the previous one.
                    form.edbFilePath = dialog.EDBFilePath;
                    form.edbStmPath = dialog.EDBSTMPath;
                    form.EDBTempPath = dialog.EDBTempPath;
                    form.ExportMode = dialog.FileRecoveryType;
                    form.PrimaryOstPath = dialog.OSTFilePath;
                    form.alternateRootPath = dialog.PSTFilePath;
                    form.nsfFilePath = dialog.NSFFilePath;
                    // MboxFolderNodeAdder uses the MBOX folder path as the root node's key and text.
                    form.mboxFolderPath = dialog.MBOXFolderPath;
                    // EmlFolderNodeAdder uses the EML folder path as the root node's key and text.
                    form.emlFolderPath = dialog.EMLFolderPath;
                    // FolderNodeAction uses the MSG folder path as the root node's key and text.
                    form.msgFolderPath = dialog.MSGFolderPath;
                    form.isLoading = false;
                    form.advanceRecovery = dialog.advanceRecovery;
                    // A new folderList drops the records of the last load, and clearing all seven
                    // trees next removes the nodes that pointed to them.
                    form.folderList = new List<clsFolderList>();
                    form.folderTree.Nodes.Clear();
                    form.OtherTree.Nodes.Clear();
                    form.AppointmentsTree.Nodes.Clear();
                    form.TasksTree.Nodes.Clear();
                    form.CalendarTree.Nodes.Clear();
                    form.ContactsTree.Nodes.Clear();
                    form.MailTree.Nodes.Clear();
                    // A new worker is made on each load; LoadDataWork runs on a thread-pool
                    // thread, and this class attaches no completion or progress handler.
                    form.loadWorker = new BackgroundWorker();
                    form.loadWorker.DoWork += new DoWorkEventHandler(form.LoadDataWork);
                    form.loadWorker.RunWorkerAsync();
                    // Clearing the dialog reference makes the hand-over happen at most once for
                    // this state object.
                    dialog = null;
                }
            }
        }

        /// <summary>
        /// Shared by EmlFolderNodeAdder and FolderNodeAction: whichever adder runs writes Node
        /// here, and the expand methods read it.
        /// </summary>
        private sealed class DirectoryLoadContext
        {
            public TreeNode Node;
            public CymeFen owner;

            /// <summary>
            /// Resets the bar, then expands the node the adder created; ResetAndExpandNode does the
            /// same two steps.
            /// </summary>
            public void ExpandSelectedNode()
            {
                owner.progressBar.Value = 0;
                // Node stays null if no adder ran, and then only the bar is reset.
                if (Node != null)
                {
                    Node.Expand();
                }
            }

            public void ResetAndExpandNode()
            {
                owner.progressBar.Value = 0;
                if (Node != null)
                {
                    Node.Expand();
                }
            }
        }

        private sealed class EmlFolderNodeAdder
        {
            public DirectoryLoadContext context;
            public int imageIndex;

            /// <summary>
            /// Adds a root node whose key and text are both the EML folder path, with the same
            /// image for the normal and selected states; the caller picks the image index.
            /// </summary>
            public void AddEmlFolderNode()
            {
                context.Node = context.owner.folderTree.Nodes.Add(context.owner.emlFolderPath, context.owner.emlFolderPath, imageIndex, imageIndex);
            }
        }

        private sealed class FolderNodeAction
        {
            public DirectoryLoadContext context;
            public int imageIndex;

            /// <summary>
            /// Adds the MSG root node the same way and stores it in the shared context for a later
            /// expand.
            /// </summary>
            public void AddMsgFolderNode()
            {
                context.Node = context.owner.folderTree.Nodes.Add(context.owner.msgFolderPath, context.owner.msgFolderPath, imageIndex, imageIndex);
            }
        }

        private sealed class FolderPopulateState
        {
            public CymeFen form;
            public TreeNode Node1;

            /// <summary>
            /// Expands first and then selects; setting SelectedNode raises the tree's BeforeSelect
            /// and AfterSelect events.
            /// </summary>
            public void ExpandAndSelect()
            {
                if (Node1 != null)
                {
                    Node1.Expand();
                    form.folderTree.SelectedNode = Node1;
                }
            }
        }

        /// <summary>
        /// Keeps the parent in its own object, so several appenders can share one parent that is
        /// set only once.
        /// </summary>
        private sealed class NodeParentHolder
        {
            public TreeNode parentNode;
        }

        private sealed class ChildNodeAppender
        {
            public NodeParentHolder parentHolder;
            public TreeNode myNode;

            /// <summary>
            /// parentNode must be set before this runs, and myNode must not already belong to a
            /// tree, or the collection throws an ArgumentException.
            /// </summary>
            public void AddToParent()
            {
                parentHolder.parentNode.Nodes.Add(myNode);
            }
        }

        private sealed class ExpandNodeHolder
        {
            public TreeNode Node;
            public CymeFen form;

            /// <summary>
            /// Resets the bar, then expands the node that MboxFolderNodeAdder stored, or just
            /// resets if none was stored.
            /// </summary>
            public void ResetAndExpandHolder()
            {
                form.progressBar.Value = 0;
                if (Node != null)
                {
                    Node.Expand();
                }
            }
        }

        private sealed class MboxFolderNodeAdder
        {
            public ExpandNodeHolder expandHolder;
            public int imageIndex;

            /// <summary>
            /// Writes the new MBOX root node into the shared ExpandNodeHolder, so
            /// ResetAndExpandHolder expands this node.
            /// </summary>
            public void AddMboxFolderNode()
            {
                expandHolder.Node = expandHolder.form.folderTree.Nodes.Add(expandHolder.form.mboxFolderPath, expandHolder.form.mboxFolderPath, imageIndex, imageIndex);
            }
        }

        private sealed class RootPopulateState
        {
            public CymeFen form;
            public TreeNode Node1;

            /// <summary>
            /// Does the same steps as FolderPopulateState: expand, then select, and skip both when
            /// no node was stored.
            /// </summary>
            public void ExpandAndSelectNode()
            {
                if (Node1 != null)
                {
                    Node1.Expand();
                    form.folderTree.SelectedNode = Node1;
                }
            }
        }

        private sealed class ChildNodeContext
        {
            public CymeFen form;
            public TreeNode parentNode;
        }

        private sealed class ChildNodeAdder
        {
            public ChildNodeContext parentContext;
            public TreeNode myNode;
            /// <summary>
            /// Filled by FileEntryState.AddFileNode; after several files it holds only the last
            /// file's record.
            /// </summary>
            public clsFolderList temp;

            public void AddChildNode()
            {
                parentContext.parentNode.Nodes.Add(myNode);
            }
        }

        private sealed class FileEntryState
        {
            public ChildNodeAdder folderAdder;
            public ChildNodeContext parentContext;
            public FileInfo theFile;

            /// <summary>
            /// Adds the file under the folder node with the fixed image index 14 for both states,
            /// and keys the node by file name, so two files with the same name get the same key and
            /// a lookup by key finds the first.
            /// </summary>
            public void AddFileNode()
            {
                TreeNode e = folderAdder.myNode.Nodes.Add(theFile.Name, theFile.Name, 14, 14);
                // Each file node gets a record that links the node and a localized type label, and
                // the record is added to the form's folderList so later code can find the node
                // through it.
                folderAdder.temp = new clsFolderList();
                folderAdder.temp.TreeNode = e;
                folderAdder.temp.type = StringTable.LocalizedStrings.GetString(28128);
                parentContext.form.folderList.Add(folderAdder.temp);
            }
        }

        private sealed class SubPathNodeContext
        {
            /// <summary>
            /// Holds the deepest node built so far; null means the next segment goes at the tree's
            /// root.
            /// </summary>
            public TreeNode lastNode;
            /// <summary>
            /// Used as the key of the next node, so the caller must update it before each
            /// AddSubPathNode call.
            /// </summary>
            public string subPathAgg;
            public int imageIndex;
            public TreeView treeView;
        }

        private sealed class PathSegmentState
        {
            public SubPathNodeContext context;
            public string subPath;

            /// <summary>
            /// Builds a chain of nodes, one per path segment: each call nests the new node under
            /// the previous one and moves lastNode down. For example, with segments A and B and
            /// subPathAgg set to A and then A/B, the first call adds a root node with key A, and
            /// the second adds a child with key A/B and text B.
            /// </summary>
            public void AddSubPathNode()
            {
                if (context.lastNode == null)
                {
                    context.lastNode = context.treeView.Nodes.Add(context.subPathAgg, subPath, context.imageIndex, context.imageIndex);
                    return;
                }
                context.lastNode = context.lastNode.Nodes.Add(context.subPathAgg, subPath, context.imageIndex, context.imageIndex);
            }
        }

        private sealed class FolderSelectContext
        {
            public TreeNode Node;
            public CymeFen form;
            public string filename;

            /// <summary>
            /// Expands the whole tree before selecting Node, so the selected node is visible; if
            /// Node is null the selection is cleared.
            /// </summary>
            public void SelectAndExpandFolder()
            {
                form.progressBar.Value = 0;
                form.folderTree.ExpandAll();
                form.folderTree.SelectedNode = Node;
                form.statusStrip.Text = "";
            }
        }

        private sealed class FileNodeCreator
        {
            public FolderSelectContext context;
            public int imageIndex;

            /// <summary>
            /// Adds a root node keyed and labelled by filename and stores it in the shared context,
            /// which FolderNodeAdder and SelectAndExpandFolder then use.
            /// </summary>
            public void AddNamedNode()
            {
                context.Node = context.form.folderTree.Nodes.Add(context.filename, context.filename, imageIndex, imageIndex);
            }
        }

        private sealed class FolderInfoHolder
        {
            public FolderInfo folderInfo;
        }

        private sealed class FolderNodeAdder
        {
            public FolderInfoHolder folderHolder;
            public FileNodeCreator imageContext;
            public FolderSelectContext selectContext;
            public TreeNode tempNode;
            public int countmessage;

            /// <summary>
            /// The image index comes from GetFolderImageIndex using the folder's display name and
            /// container class, and is written into the shared FileNodeCreator, overwriting the
            /// index there.
            /// </summary>
            public void AddFolderNodeWithCount()
            {
                imageContext.imageIndex = selectContext.form.GetFolderImageIndex(folderHolder.folderInfo.DisplayName, folderHolder.folderInfo.ContainerClass);
                // selectContext.Node must already be set by AddNamedNode, or this line throws.
                tempNode = selectContext.Node.Nodes.Add(folderHolder.folderInfo.DisplayName, folderHolder.folderInfo.DisplayName, imageContext.imageIndex, imageContext.imageIndex);
                tempNode.Checked = true;
                // With a zero count the node shows only the folder name. Otherwise the count is
                // placed between two localized fragments; for Inbox with 12 messages the text
                // becomes Inbox, fragment 11266, 12, fragment 11272. The key stays the bare name,
                // so lookups by key still match.
                if (countmessage != 0)
                {
                    tempNode.Text = string.Concat(tempNode.Text, StringTable.LocalizedStrings.GetString(11266), countmessage.ToString(), StringTable.LocalizedStrings.GetString(11272));
                }
            }
        }

        private sealed class ParentNodeHolder
        {
            public CymeFen form;
            public TreeNode Node;
        }

        private sealed class FolderIconHolder
        {
            public int imageIndex;
        }

        private sealed class FolderInfoContainer
        {
            public FolderInfo folderInfo;
        }

        private sealed class FolderNodeWithCountAdder
        {
            public FolderInfoContainer folderContainer;
            public FolderIconHolder imageHolder;
            public ParentNodeHolder parentHolder;
            public TreeNode tempNode;
            public int countmessage;

            /// <summary>
            /// Does the same steps as AddFolderNodeWithCount, but reads the folder, icon and parent
            /// from separate holders, and the computed index stays in imageHolder for later
            /// readers.
            /// </summary>
            public void AddFolderNodeWithMessageCount()
            {
                imageHolder.imageIndex = parentHolder.form.GetFolderImageIndex(folderContainer.folderInfo.DisplayName, folderContainer.folderInfo.ContainerClass);
                tempNode = parentHolder.Node.Nodes.Add(folderContainer.folderInfo.DisplayName, folderContainer.folderInfo.DisplayName, imageHolder.imageIndex, imageHolder.imageIndex);
                tempNode.Checked = true;
                if (countmessage != 0)
                {
                    tempNode.Text = string.Concat(tempNode.Text, StringTable.LocalizedStrings.GetString(11266), countmessage.ToString(), StringTable.LocalizedStrings.GetString(11272));
                }
            }
        }

        private sealed class FolderContext
        {
            public CymeFen form;
            public clsFolderList cFolderInfo;
        }

        private sealed class FolderProgressUpdater
        {
            public FolderContext folderContext;
            public int countfile;

            /// <summary>
            /// A Maximum of count plus one leaves room for one step more than the number of files;
            /// 40 files give Maximum 41. TreeNode.FullPath throws unless the record's node is
            /// already in a TreeView.
            /// </summary>
            public void UpdateFolderProgress()
            {
                folderContext.form.progressBar.Maximum = countfile + 1;
                folderContext.form.statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderContext.cFolderInfo.TreeNode.FullPath + StringTable.LocalizedStrings.GetString(3872);
            }
        }

        private sealed class MessageCounter
        {
            /// <summary>
            /// countj is the current position and counter is the total; both handlers read the same
            /// object, so they see updates made after they were created.
            /// </summary>
            public int countj;
            public int counter;
        }

        private sealed class MessageAddHandler
        {
            public MessageCounter counters;
            public FolderProgressUpdater folderProgress;
            public FolderContext folderContext;
            public clsMessageHeader tempheader;
            public string subject;

            public void AddMessageToListView()
            {
                // countj must not exceed the bar's Maximum, or setting Value throws an
                // ArgumentOutOfRangeException.
                folderContext.form.progressBar.Value = counters.countj;
                folderContext.form.messageListView.AddObject(tempheader);
            }

            public void UpdateMessageStatus()
            {
                folderContext.form.progressBar.Value = counters.countj;
                // Without a subject only the bar moves; otherwise the label shows position, total
                // and subject between localized fragments, for example 3, then 50, then the
                // subject.
                if (subject != null)
                {
                    folderContext.form.statusLabel.Text = StringTable.LocalizedStrings.GetString(35178) + counters.countj + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
                }
            }
        }

        private sealed class MessageFolderHolder
        {
            public FolderInfo folderInfo;
        }

        private sealed class MessageCollectionLoader
        {
            public MessageFolderHolder folderHolder;
            public MessageInfoCollection messageInfoCollection;
            public CymeFen form;

            /// <summary>
            /// The alert and the bar both get Maximum set to count plus one, so a folder with no
            /// messages still gets a Maximum of 1. The label shows the folder's full path from
            /// RetrieveFullPath.
            /// </summary>
            public void InitializeMessageProgress()
            {
                form.progressAlert.ProgressMaximumValue = messageInfoCollection.Count + 1;
                form.progressBar.Maximum = messageInfoCollection.Count + 1;
                form.statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderHolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
            }
        }

        private sealed class ProgressCounter
        {
            /// <summary>
            /// These two counters sit in one shared object, so every callback that holds it sees
            /// later changes to them.
            /// </summary>
            public int i;
            public int counter;
        }
        #endregion Helper States
        //====================================================================//
    }
}
