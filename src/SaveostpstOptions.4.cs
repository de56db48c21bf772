using System;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using System.Runtime.CompilerServices;

namespace CymeFen
{
    public partial class SaveostpstOptions : Form
    {
        private sealed partial class FolderProgressUpdater
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void UpdateProgress()
            {
                // The extra step keeps Value within range: Value is set to a message index, and an
                // index equal to Count would throw if Maximum were only Count. For an empty folder
                // the bar still gets Maximum 1.
                this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
                // Cleared before being set again, so the folder path replaces any leftover message
                // text in the label.
                this.Context.Owner.statusLabel.Text = "";
                this.Context.Owner.statusLabel.Text = "Proceed 1 Time :" + this.Folder.folderInfo.RetrieveFullPath().ToString() + "\n";
            }
        }

        private sealed class MessageCounter
        {
            public int Index;
            public int counter;
        }

        private sealed class MessageProgressUpdater
        {
            public MapiMessage message;
            public SaveostpstOptions.MessageCounter Counters;
            public SaveostpstOptions.FolderProgressUpdater Progress;
            public SaveostpstOptions.LeafFolderUpdate FolderContext;
            public SaveostpstOptions.ExportContext ImportView;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void UpdateMessageProgress()
            {
                // Index must lie between the bar's Minimum and Maximum, otherwise setting Value
                // throws ArgumentOutOfRangeException.
                this.ImportView.Owner.exportProgress.Value = this.Counters.Index;
                // A message with no subject leaves the previous status text in place, so no null
                // subject reaches the label.
                if (this.message.Subject != null)
                    this.ImportView.Owner.statusLabel.Text = "Record Number : " + this.Counters.Index.ToString() + " of " + this.Counters.counter.ToString() + " & Subject is: " + this.message.Subject.ToString() + "\n";
                // Redraws the finished-folder row so its shown values follow the copy; skipped
                // when no folder row exists yet.
                if (this.ImportView.Owner.currentItem != null)
                    this.ImportView.Owner.fileListView.RefreshObject(this.ImportView.Owner.currentItem);
            }
        }

        /// <summary>
        /// Adds the folder row to the list and scrolls it into view, so the newest folder stays
        /// visible.
        /// </summary>
        private sealed class FolderItemAdder
        {
            public SaveostpstOptions.ExportContext ImportView;
            public FolderInfo folderInfo;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddFolderItem()
            {
                this.ImportView.Owner.destinationLabel.Text = "";
                this.ImportView.Owner.statusLabel.Text = "Proceed 1 Time :" + this.folderInfo.RetrieveFullPath().ToString() + "\n";
                if (this.ImportView.Owner.currentItem != null)
                {
                    this.ImportView.Owner.fileListView.AddObject(this.ImportView.Owner.currentItem);
                    this.ImportView.Owner.fileListView.RefreshObject(this.ImportView.Owner.currentItem);
                    // The row just added is the last one, so the scroll target is item count minus
                    // one.
                    this.ImportView.Owner.fileListView.EnsureVisible(this.ImportView.Owner.fileListView.GetItemCount() - 1);
                }
            }
        }

        private sealed class FolderStartUpdater
        {
            public SaveostpstOptions.ExportContext ImportView;
            public SaveostpstOptions.FolderItemAdder FolderItem;
            public MessageInfoCollection messageInfoCollection;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void StartFolder()
            {
                // Same plus-one bound as the other folder update, for the same reason.
                this.ImportView.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
                this.ImportView.Owner.statusLabel.Text = "Proceed 1 Time :" + this.FolderItem.folderInfo.RetrieveFullPath().ToString() + "\n";
                this.ImportView.Owner.destinationLabel.Text = "";
            }
        }

        private sealed class FolderMessageCounter
        {
            public int Index;
            public int counter;
        }

        private sealed class MessageEndUpdater
        {
            public MapiMessage message;
            public SaveostpstOptions.FolderMessageCounter Counters;
            public SaveostpstOptions.FolderStartUpdater FolderStart;
            public SaveostpstOptions.FolderItemAdder FolderItem;
            public SaveostpstOptions.ExportContext ImportView;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void UpdateEndProgress()
            {
                // Same range rule as the other message update; the Maximum set for this folder has
                // to allow this index.
                this.ImportView.Owner.exportProgress.Value = this.Counters.Index;
                if (this.message.Subject != null)
                    this.ImportView.Owner.statusLabel.Text = "Record Number : " + this.Counters.Index.ToString() + " of " + this.Counters.counter.ToString() + " & Subject is: " + this.message.Subject.ToString() + "\n";
                if (this.ImportView.Owner.currentItem != null)
                    this.ImportView.Owner.fileListView.RefreshObject(this.ImportView.Owner.currentItem);
            }
        }
    }
}
