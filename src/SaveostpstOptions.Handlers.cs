/*
 * Runs the dialog that exports a mail store. The user picks a format, a destination folder and
 * split settings, and Start launches a BackgroundWorker running ExportMailboxWork, which is
 * stopped through the stopRequested flag. Helpers create a numbered .pst file, build and select
 * folder paths under a top folder named after the store, and dispose the store when it is
 * replaced. Nested classes carry progress state: ExportContext holds the owning form and the split
 * size read at start, folder and batch objects point back to it, and counter objects hold the
 * index and total that the message callbacks show. For each folder the batch callback sets the
 * progress bar's range before the message callbacks set its value.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace CymeFen
{
	public partial class SaveostpstOptions : Form
	{
		/// <summary>
		/// A null string throws inside the try and that exception is swallowed, so null yields 0.
		/// Any other string yields its character count.
		/// </summary>
		private int MeasureLength(string str)
		{
			int result = 0;
			try
			{
				result = str.Length;
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the whole array was written. A bad path, denied access or a null
		/// array is caught, printed to the console and reported as false.
		/// </summary>
		public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
		{
			try
			{
				// FileMode.Create overwrites a file that already exists at this path. It creates a
				// new file otherwise. The stream is closed even when the write fails.
				using (FileStream fileStream = new FileStream(_FileName, FileMode.Create, FileAccess.Write))
				{
					fileStream.Write(_ByteArray, 0, _ByteArray.Length);
				}
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine("{0}", ex.ToString());
			}
			return false;
		}

		/// <summary>
		/// Removes every occurrence of both markers anywhere in the name, not just at its end, and
		/// the match is case-sensitive: "Inbox (MBOX).mbox" becomes "Inbox " with the space kept. A
		/// null input throws.
		/// </summary>
		private string SanitizeName(string inputString)
		{
			inputString = inputString.Replace("(MBOX)", "");
			return inputString.Replace(".mbox", string.Empty);
		}

		private void HandleNoOp(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// PST is chosen and splitting is off until the user changes them.
		/// </summary>
		private void SaveostpstForm_Load(object sender, EventArgs e)
		{
			this.unlimitedRadioButton.Checked = true;
			// Setting Checked raises CheckedChanged only when the value actually changes, so the
			// handler is called directly to set exportFormat and detailsPanel even if the button
			// was already checked.
			this.unlimitedRadioButton_CheckedChanged(sender, e);
			// Picks the second preset split size; the combo box must hold at least two items or
			// this assignment throws.
			this.splitSizeComboBox.SelectedIndex = 1;
			this.splitCheckBox.Checked = false;
			// Called directly for the same reason as above, so the split controls match the
			// cleared check box even when no change event fired.
			this.OnSplitCheckedChanged(sender, e);
		}

		/// <summary>
		/// Cancelling the folder dialog leaves destinationPath and the text box unchanged, so an
		/// earlier choice stays in force.
		/// </summary>
		private void browseButton_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				this.destinationPath = folderBrowserDialog.SelectedPath;
				this.destinationTextBox.Text = this.destinationPath;
			}
		}

		private void startButton_Click(object sender, EventArgs e)
		{
			// Only a folder picked through browseButton_Click sets destinationPath; text typed
			// into destinationTextBox is not read here.
			if (string.IsNullOrEmpty(this.destinationPath))
			{
				MessageBox.Show("Select the destination folder.", this.pd.pd_title);
				return;
			}
			// The flag is cleared before each run so that a Cancel from an earlier export does not
			// stop this one at once.
			this.stopRequested = false;
			// A new worker is made for each click, and actionButton_Click tests the newest one.
			// Stopping goes through stopRequested, not the worker's CancelAsync.
			this.exportWorker = new BackgroundWorker();
			this.exportWorker.DoWork += new DoWorkEventHandler(this.ExportMailboxWork);
			this.exportWorker.RunWorkerAsync();
		}

		/// <summary>
		/// While an export runs, Cancel asks it to stop at its next check; otherwise it closes the
		/// dialog.
		/// </summary>
		private void actionButton_Click(object sender, EventArgs e)
		{
			// IsBusy stays true from RunWorkerAsync until the work ends, so the button closes the
			// form only when no export is running or none was started.
			if (this.exportWorker != null && this.exportWorker.IsBusy)
			{
				this.stopRequested = true;
				return;
			}
			base.Close();
		}

		/// <summary>
		/// A new store file in the destination folder, named after the store and numbered from
		/// the second file on.
		/// </summary>
		private string getPSTPath(string folder)
		{
			// If Archive.pst already exists, the loop tries Archive_1.pst, then Archive_2.pst, and
			// returns the first name not yet on disk.
			string path = Path.Combine(folder, this.DestinationStoreName + ".pst");
			for (int n = 1; File.Exists(path); n++)
			{
				path = Path.Combine(folder, this.DestinationStoreName + "_" + n + ".pst");
			}
			return path;
		}

		/// <summary>
		/// Closes the current destination store and starts a new one, whose top folder carries the
		/// store name.
		/// </summary>
		private void StartDestinationStore(string pstPath, string storeName)
		{
			// The previous store is disposed before its field is replaced, so it is written out
			// and not left open when a new file is started.
			this.CloseDestinationStore();
			this.destinationStore = PersonalStorage.Create(pstPath);
			// Every folder path created or selected later is resolved under this top folder, not
			// under the store's root.
			this.destinationTop = this.destinationStore.RootFolder.AddSubFolder(storeName, "IPF.Note");
			this.destinationStorePath = pstPath;
		}

		/// <summary>
		/// Creates the folder path under the top folder; each missing folder takes the container
		/// class.
		/// </summary>
		private void CreateDestinationFolder(string folderFullPath, string containerClass)
		{
			// A path such as "Inbox\Work" splits into Inbox and Work. RemoveEmptyEntries drops
			// empty pieces from leading or doubled backslashes, and an empty path leaves only the
			// top folder.
			FolderInfo folder = this.destinationTop;
			foreach (string name in folderFullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// GetSubFolder gives null for a missing name, so a folder is added only then, and
				// repeating the call with the same path creates nothing new.
				folder = folder.GetSubFolder(name) ?? folder.AddSubFolder(name, containerClass);
			}
		}

		/// <summary>
		/// Makes the folder at the path the one that receives the messages.
		/// </summary>
		private void SelectDestinationFolder(string folderFullPath)
		{
			FolderInfo folder = this.destinationTop;
			foreach (string name in folderFullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// There is no add fallback here, so every name in the path must already exist, as
				// CreateDestinationFolder for the same path ensures. An empty path selects the top
				// folder itself.
				folder = folder.GetSubFolder(name);
			}
			this.destinationFolder = folder;
		}

		/// <summary>
		/// Writes and closes the destination store.
		/// </summary>
		private void CloseDestinationStore()
		{
			// The null check and reset make repeated calls harmless, which StartDestinationStore
			// relies on before the first store exists.
			if (this.destinationStore != null)
			{
				this.destinationStore.Dispose();
				this.destinationStore = null;
			}
		}

		/// <summary>
		/// Each format option stores its tag in exportFormat. Only the PST option enables
		/// detailsPanel; every other format disables it.
		/// </summary>
		private void unlimitedRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// These handlers do not test Checked, so each one also runs when its option is
			// cleared.
			this.exportFormat = StringTable.LocalizedStrings.GetString(10646);
			this.detailsPanel.Enabled = true;
		}

		private void splitBySizeRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = StringTable.LocalizedStrings.GetString(11442);
			this.detailsPanel.Enabled = false;
		}

		private void separateRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = StringTable.LocalizedStrings.GetString(11208);
			this.detailsPanel.Enabled = false;
		}

		private void multiFolderRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// The same "TXT" tag is also set by splitByYearRadioButton_CheckedChanged, so two
			// options map to one format.
			this.exportFormat = "TXT";
			this.detailsPanel.Enabled = false;
		}

		private void splitByDateRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = "PDF";
			this.detailsPanel.Enabled = false;
		}

		private void splitByFolderRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = StringTable.LocalizedStrings.GetString(11452);
			this.detailsPanel.Enabled = false;
		}

		private void splitByMonthRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = "MSGFORMAT";
			this.detailsPanel.Enabled = false;
		}

		private void splitByItemsRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = "CSVMAIL";
			this.detailsPanel.Enabled = false;
		}

		private void splitByYearRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.exportFormat = "TXT";
			this.detailsPanel.Enabled = false;
		}

		private void OnSplitCheckedChanged(object sender, EventArgs e)
		{
			// The size label, combo box and split label are enabled or disabled together,
			// following the check box.
			if (this.splitCheckBox.Checked)
			{
				this.splitSizeLabel.Enabled = true;
				this.splitSizeComboBox.Enabled = true;
				this.splitLabel.Enabled = true;
				return;
			}
			this.splitSizeLabel.Enabled = false;
			this.splitSizeComboBox.Enabled = false;
			this.splitLabel.Enabled = false;
		}

		private void ResetExportUi()
		{
			// Undoes what ExportContext.BeginExport changes: the bar goes back to 0, the loading
			// indicator stops, and the start button and options are enabled again.
			this.exportProgress.Value = 0;
			this.actionButton.Text = "Start Export";
			this.startButton.Enabled = true;
			this.loadingIndicator.Visible = false;
			this.loadingIndicator.Active = false;
			this.optionsLayout.Enabled = true;
			this.statusLabel.Text = "NOTE :- To terminate export process it will take some time...Please wait";
		}

		private void CloseDialog()
		{
			base.Close();
		}

		/// <summary>
		/// Per-run state shared by the progress callbacks below. Owner lets each callback reach the
		/// form's controls, and splitSize keeps the split size captured at start.
		/// </summary>
		private sealed class ExportContext
		{
			/// <summary>
			/// Holds the value converted from splitSizeComboBox in BeginExport for the rest of the
			/// run.
			/// </summary>
			public int splitSize;

			public SaveostpstOptions Owner;

			public void BeginExport()
			{
				this.Owner.exportProgress.Value = 0;
				this.Owner.loadingIndicator.Visible = true;
				this.Owner.loadingIndicator.Active = true;
				this.Owner.actionButton.Text = "Exporting..";
				this.Owner.startButton.Enabled = false;
				// The split size is read once, when export begins, so later edits to splitSizeComboBox do
				// not affect a running export. Text that is not a whole number within Int32 range
				// makes Convert.ToInt32 throw.
				this.splitSize = Convert.ToInt32(this.Owner.splitSizeComboBox.Text);
				// Options are locked only after the conversion succeeds. If it throws, the earlier
				// changes stay in place and this line is not reached.
				this.Owner.optionsLayout.Enabled = false;
			}
		}

		private sealed class PstFolderUpdate
		{
			/// <summary>
			/// Gives the callback access to the form's controls through Context.Owner.
			/// </summary>
			public SaveostpstOptions.ExportContext Context;

			/// <summary>
			/// The folder being exported; its full path is shown in the status label.
			/// </summary>
			public FolderInfo folderInfo;

			public void ShowFolder()
			{
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				// This second assignment replaces the first, so the folder path is the text that
				// remains shown.
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.folderInfo.RetrieveFullPath() + "...";
				if (this.Context.Owner.currentItem != null)
				{
					// After AddObject the list holds at least one row, so GetItemCount() - 1 is a
					// valid index for scrolling to the newest row.
					this.Context.Owner.fileListView.AddObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.EnsureVisible(this.Context.Owner.fileListView.GetItemCount() - 1);
				}
			}
		}

		private sealed class PstMessageBatch
		{
			public SaveostpstOptions.PstFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MessageInfoCollection messageInfoCollection;

			public void StartMessages()
			{
				// Count + 1 leaves room for Index values from 0 up to Count + 1. With 40 messages
				// the maximum is 41, and an empty folder still gets a maximum of 1. A Value above
				// Maximum would make ReportMessage throw.
				this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.Folder.folderInfo.RetrieveFullPath() + "...";
			}
		}

		/// <summary>
		/// Index is the bar position and the completed count, and counter is the total shown beside
		/// it. Because this is a class shared by reference, values written elsewhere are seen by
		/// ReportMessage.
		/// </summary>
		private sealed class PstMessageCounter
		{
			public int Index;

			public int counter;
		}

		private sealed class PstMessageUpdate
		{
			public SaveostpstOptions.PstMessageCounter Counters;

			public SaveostpstOptions.PstMessageBatch Batch;

			public SaveostpstOptions.PstFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MapiMessage message;

			public void ReportMessage()
			{
				// ProgressBar.Value must lie between Minimum and Maximum, so Index must not exceed
				// the Count + 1 set by StartMessages.
				this.Context.Owner.exportProgress.Value = this.Counters.Index;
				// With a null subject, neither the status text nor the list row is updated; only
				// the bar moves.
				if (this.message.Subject != null)
				{
					// With Index 5, counter 40 and subject Hello, the label reads "Extracting Data
					// :: 5 completed out of 40 | Message Subject = Hello...".
					this.Context.Owner.statusLabel.Text = "Extracting Data :: " + this.Counters.Index + " completed out of " + this.Counters.counter + " | Message Subject = " + this.message.Subject.ToString() + "...";
					if (this.Context.Owner.currentItem != null)
					{
						this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
					}
				}
			}
		}

		private sealed class MsgFolderUpdate
		{
			public SaveostpstOptions.ExportContext Context;

			public FolderInfo folderInfo;

			public void ShowFolder()
			{
				// Unlike the other folder callbacks, the first text goes to destinationLabel, so
				// both messages stay visible.
				this.Context.Owner.destinationLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.folderInfo.RetrieveFullPath() + "...";
			}
		}

		private sealed class MsgMessageBatch
		{
			public SaveostpstOptions.MsgFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MessageInfoCollection messageInfoCollection;

			public void StartMessages()
			{
				// Same Count + 1 rule as PstMessageBatch.StartMessages, so the bar range fits this
				// folder's messages.
				this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
				this.Context.Owner.destinationLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.Folder.folderInfo.RetrieveFullPath() + "...";
				if (this.Context.Owner.currentItem != null)
				{
					// For this format the list row is added here, once per batch, rather than in
					// MsgFolderUpdate.ShowFolder.
					this.Context.Owner.fileListView.AddObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.EnsureVisible(this.Context.Owner.fileListView.GetItemCount() - 1);
				}
			}
		}

		/// <summary>
		/// Same roles as PstMessageCounter: Index drives the bar and the completed count, and
		/// counter is the total shown.
		/// </summary>
		private sealed class MsgMessageCounter
		{
			public int Index;

			public int counter;
		}

		private sealed class MsgMessageUpdate
		{
			public SaveostpstOptions.MsgMessageCounter Counters;

			public SaveostpstOptions.MsgMessageBatch Batch;

			public SaveostpstOptions.MsgFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MapiMessage message;

			public void ReportMessage()
			{
				this.Context.Owner.exportProgress.Value = this.Counters.Index;
				if (this.message.Subject != null)
				{
					this.Context.Owner.statusLabel.Text = "Extracting Data :: " + this.Counters.Index + " completed out of " + this.Counters.counter + " | Message Subject = " + this.message.Subject.ToString() + "...";
				}
				// The refresh runs whether or not the subject is null, unlike
				// PstMessageUpdate.ReportMessage.
				if (this.Context.Owner.currentItem != null)
				{
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
				}
			}
		}

		private sealed class EmlFolderUpdate
		{
			public SaveostpstOptions.ExportContext Context;

			public FolderInfo folderInfo;

			public void ShowFolder()
			{
				// The Eml folder callback only updates the status text; its list row is added in
				// EmlMessageBatch.StartMessages.
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.folderInfo.RetrieveFullPath() + "...";
			}
		}

		private sealed class EmlMessageBatch
		{
			public SaveostpstOptions.EmlFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MessageInfoCollection messageInfoCollection;

			public void StartMessages()
			{
				// Same Count + 1 rule; every folder resets the bar's range before its
				// messages are reported.
				this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.Folder.folderInfo.RetrieveFullPath() + "...";
				if (this.Context.Owner.currentItem != null)
				{
					this.Context.Owner.fileListView.AddObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.EnsureVisible(this.Context.Owner.fileListView.GetItemCount() - 1);
				}
			}
		}

		/// <summary>
		/// Same roles as the other counters: Index is the bar position and counter is the shown
		/// total.
		/// </summary>
		private sealed class EmlMessageCounter
		{
			public int Index;

			public int counter;
		}

		private sealed class EmlMessageUpdate
		{
			public SaveostpstOptions.EmlMessageCounter Counters;

			public SaveostpstOptions.EmlMessageBatch Batch;

			public SaveostpstOptions.EmlFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MapiMessage message;

			public void ReportMessage()
			{
				this.Context.Owner.exportProgress.Value = this.Counters.Index;
				if (this.message.Subject != null)
				{
					this.Context.Owner.statusLabel.Text = "Extracting Data :: " + this.Counters.Index + " completed out of " + this.Counters.counter + " | Message Subject = " + this.message.Subject.ToString() + "...";
				}
				if (this.Context.Owner.currentItem != null)
				{
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
				}
			}
		}

		/// <summary>
		/// Like PST, Mbox adds the list row when a folder starts, while its batch callback only
		/// sets the bar range and status.
		/// </summary>
		private sealed class MboxFolderUpdate
		{
			public SaveostpstOptions.ExportContext Context;

			public FolderInfo folderInfo;

			public void ShowFolder()
			{
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.folderInfo.RetrieveFullPath() + "...";
				if (this.Context.Owner.currentItem != null)
				{
					this.Context.Owner.fileListView.AddObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.EnsureVisible(this.Context.Owner.fileListView.GetItemCount() - 1);
				}
			}
		}

		private sealed class MboxMessageBatch
		{
			public SaveostpstOptions.MboxFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MessageInfoCollection messageInfoCollection;

			public void StartMessages()
			{
				// The same Count + 1 range rule as the other batch callbacks, reset for each
				// folder.
				this.Context.Owner.exportProgress.Maximum = this.messageInfoCollection.Count + 1;
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.Folder.folderInfo.RetrieveFullPath() + "...";
			}
		}

		/// <summary>
		/// Index and counter here have the same roles as in PstMessageCounter.
		/// </summary>
		private sealed class MboxMessageCounter
		{
			public int Index;

			public int counter;
		}

		private sealed class MboxMessageUpdate
		{
			public SaveostpstOptions.MboxMessageCounter Counters;

			public SaveostpstOptions.MboxMessageBatch Batch;

			public SaveostpstOptions.MboxFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MapiMessage message;

			public void ReportMessage()
			{
				this.Context.Owner.exportProgress.Value = this.Counters.Index;
				if (this.message.Subject != null)
				{
					this.Context.Owner.statusLabel.Text = "Extracting Data :: " + this.Counters.Index + " completed out of " + this.Counters.counter + " | Message Subject = " + this.message.Subject.ToString() + "...";
				}
				if (this.Context.Owner.currentItem != null)
				{
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
				}
			}
		}

		/// <summary>
		/// Like PST and Mbox, Emlx adds the current list row when a folder starts rather than when
		/// its messages begin.
		/// </summary>
		private sealed class EmlxFolderUpdate
		{
			public SaveostpstOptions.ExportContext Context;

			public FolderInfo folderInfo;

			public void ShowFolder()
			{
				this.Context.Owner.statusLabel.Text = "Extracting Messages from Folders";
				this.Context.Owner.statusLabel.Text = "Folder Path :: " + this.folderInfo.RetrieveFullPath() + "...";
				if (this.Context.Owner.currentItem != null)
				{
					this.Context.Owner.fileListView.AddObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.RefreshObject(this.Context.Owner.currentItem);
					this.Context.Owner.fileListView.EnsureVisible(this.Context.Owner.fileListView.GetItemCount() - 1);
				}
			}
		}

		private sealed partial class EmlxMessageBatch
		{
			/// <summary>
			/// Points to the folder callback whose folderInfo names the folder being read,
			/// alongside the shared context and that folder's message list.
			/// </summary>
			public SaveostpstOptions.EmlxFolderUpdate Folder;

			public SaveostpstOptions.ExportContext Context;

			public MessageInfoCollection messageInfoCollection;
		}
	}
}
