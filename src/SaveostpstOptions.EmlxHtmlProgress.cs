/*
 * Holds the per-folder and per-message state that the EMLX and HTML export paths use to drive the
 * form's progress bar, status label, destination label and file list. A batch object sizes the
 * progress bar from its folder's message collection and shows the folder path. A per-message
 * update object then moves the bar to its counter's Index and refreshes the current list entry.
 * The HTML folder object also adds the current item to the list before any messages are reported.
 */
using System;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

namespace CymeFen
{
    public partial class SaveostpstOptions : Form
    {
        private sealed partial class EmlxMessageBatch
        {
            /// <summary>
            /// Called once per folder before its messages are reported, so the bar's range exists
            /// before any Value is set.
            /// </summary>
            public void StartMessages()
            {
                // The range is one more than the message count, so a folder of 5 messages gets
                // Maximum 6 and Index values 1 through 5 stay in range.
                this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
                this.Context.Owner.statusLabel.Text = "";
                this.Context.Owner.statusLabel.Text = "Proceed 1 Time :" + this.Folder.folderInfo.RetrieveFullPath().ToString() + "\n";
            }
        }

        /// <summary>
        /// Index is the position of the message being reported; counter is the total shown after
        /// "of" in the status text.
        /// </summary>
        private sealed class EmlxMessageCounter
        {
            public int Index;
            public int counter;
        }

        private sealed class EmlxMessageUpdate
        {
            public MapiMessage message;
            public SaveostpstOptions.EmlxMessageCounter Counters;
            public SaveostpstOptions.EmlxMessageBatch Batch;
            public SaveostpstOptions.EmlxFolderUpdate Folder;
            public SaveostpstOptions.ExportContext Context;

            public void ReportMessage()
            {
                // The progress bar rejects a Value above Maximum, so Index must not exceed the
                // message count plus one set in StartMessages.
                this.Context.Owner.exportProgress.Value = this.Counters.Index;
                // Messages without a subject keep the previous status text rather than showing an
                // empty subject.
                if (this.message.Subject != null)
                    this.Context.Owner.statusLabel.Text = "Record Number : " + this.Counters.Index.ToString() + " of " + this.Counters.counter.ToString() + " & Subject is: " + this.message.Subject.ToString() + "\n";
                // The list row is refreshed only when a current item exists, since RefreshObject
                // needs an object to redraw.
                if (this.Context.Owner.currentItem != null)
                    this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
            }
        }

        private sealed class HtmlFolderUpdate
        {
            public SaveostpstOptions.ExportContext Context;
            public FolderInfo folderInfo;

            /// <summary>
            /// Clears the destination label, shows the folder path, then appends the current item
            /// to the list.
            /// </summary>
            public void ShowFolder()
            {
                this.Context.Owner.destinationLabel.Text = "";
                this.Context.Owner.statusLabel.Text = "Proceed 1 Time :" + this.folderInfo.RetrieveFullPath().ToString() + "\n";
                if (this.Context.Owner.currentItem != null)
                {
                    this.Context.Owner.fileListView.AddObject(this.Context.Owner.currentItem);
                    this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
                    // AddObject has just added a row, so the count is at least one and count minus
                    // one scrolls to the newest row.
                    this.Context.Owner.fileListView.EnsureVisible(this.Context.Owner.fileListView.GetItemCount() - 1);
                }
            }
        }

        private sealed class HtmlMessageBatch
        {
            public SaveostpstOptions.ExportContext Context;
            public SaveostpstOptions.HtmlFolderUpdate Folder;
            public MessageInfoCollection messageInfoCollection;

            public void StartMessages()
            {
                this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
                this.Context.Owner.statusLabel.Text = "Proceed 1 Time :" + this.Folder.folderInfo.RetrieveFullPath().ToString() + "\n";
                this.Context.Owner.destinationLabel.Text = "";
            }
        }

        private sealed class HtmlMessageCounter
        {
            public int Index;
            public int counter;
        }

        private sealed class HtmlMessageUpdate
        {
            public MapiMessage message;
            public SaveostpstOptions.HtmlMessageCounter Counters;
            public SaveostpstOptions.HtmlMessageBatch Batch;
            public SaveostpstOptions.HtmlFolderUpdate Folder;
            public SaveostpstOptions.ExportContext Context;

            /// <summary>
            /// Works the same as the EMLX version, using the HTML counter and batch objects.
            /// </summary>
            public void ReportMessage()
            {
                this.Context.Owner.exportProgress.Value = this.Counters.Index;
                if (this.message.Subject != null)
                    this.Context.Owner.statusLabel.Text = "Record Number : " + this.Counters.Index.ToString() + " of " + this.Counters.counter.ToString() + " & Subject is: " + this.message.Subject.ToString() + "\n";
                if (this.Context.Owner.currentItem != null)
                    this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
            }
        }
    }
}
