/*
 * Exports the checked folders of the mail store at SourceOSTPath into the format named by
 * exportFormat. It runs as a DoWork handler, so it normally executes off the dialog's thread. Each
 * folder is exported either into a destination store (split across new stores by size) or as one
 * file per message under a folder tree below destinationPath, with an mbox variant that gathers a
 * folder's messages into a single file. Progress goes to the dialog in one of two ways. It is
 * marshaled through Invoke, using small helper objects that share one ExportContext, or it is
 * written to the controls directly when no marshaling is needed. The fields currentItem,
 * stopRequested, sourceStore, splitSizeBytes and mboxWriter carry state between the steps.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Management;
using BrightIdeasSoftware;
namespace CymeFen
{
	public partial class SaveostpstOptions : Form
	{
		/// <summary>
		/// Runs the whole export in one pass and then resets the dialog. Failures while processing
		/// a folder or a message are swallowed by empty catch blocks, so an item that fails is
		/// skipped and the loop goes on with the next one. The sender and the event arguments are
		/// not read.
		/// </summary>
		private void ExportMailboxWork(object sender, DoWorkEventArgs e)
		{
			// One context object is created per run and handed to every folder, batch and message
			// helper below, so they all see the same Owner and split size.
			ExportContext context = new ExportContext();
			context.Owner = this;
			// The split size starts at 1 and is replaced from the combo box only when the setup
			// below runs directly on the dialog's thread.
			context.splitSize = 1;
			// If the source file is missing, the export, the UI reset and the completion message
			// are all skipped.
			if (File.Exists(SourceOSTPath))
			{
				// Off the dialog's thread, InvokeRequired is true, and the start-of-export UI
				// changes are run on the dialog's thread by context.BeginExport instead of the
				// direct assignments in the else branch.
				if (exportProgress.InvokeRequired)
				{
					exportProgress.Invoke(new MethodInvoker(context.BeginExport));
				}
				else
				{
					// On this direct path the start button and the options are disabled so the
					// settings can't change while the export reads them.
					exportProgress.Value = 0;
					loadingIndicator.Visible = true;
					loadingIndicator.Active = true;
					actionButton.Text = StringTable.LocalizedStrings.GetString(1124);
					startButton.Enabled = false;
					// Convert.ToInt32 parses the combo box text. Text that isn't a number throws
					// here, before the source store is opened.
					context.splitSize = Convert.ToInt32(splitSizeComboBox.Text);
					optionsLayout.Enabled = false;
				}
				// A new log list is created for each run, so entries from an earlier run are not
				// carried over.
				savingLog = new List<savingLogProgress>();
				// The using block disposes the source store when the branch for the chosen format
				// ends. The destination store is closed and the UI is reset only after that.
				using (sourceStore = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(SourceOSTPath))
				{
					// The branch is chosen by exact string equality with localized strings. If
					// exportFormat matches none of them, no folder is exported, but the UI reset
					// and the completion message below still run.
					if (exportFormat == StringTable.LocalizedStrings.GetString(10646))
					{
						// The first destination store is started before the loop, so it is created
						// even when no folder turns out to be checked.
						StartDestinationStore(getPSTPath(destinationPath), DestinationStoreName);
						// Folders are visited in FolderList order, so that order decides which
						// folders share a destination store when splitting is on.
						foreach (clsFolderList listedFolder in FolderList)
						{
							// stopRequested is checked between folders and between messages. A stop
							// takes effect at the next check, never in the middle of a message.
							if (stopRequested)
							{
								break;
							}
							// Only folders whose tree node is checked are exported. Unchecked
							// entries are passed over without touching the source store.
							if (listedFolder.TreeNode.Checked)
							{
								// This try covers the folder lookup, the split check and the
								// folder creation. Any exception there drops the whole folder and
								// the loop moves on.
								try
								{
									PstFolderUpdate folderUpdate = new PstFolderUpdate();
									folderUpdate.Context = context;
									// The folder is looked up again in the open source store by
									// its EntryId, so the listed entry only has to carry the id.
									folderUpdate.folderInfo = sourceStore.GetFolderById(listedFolder.folderInfo.EntryId);
									// Splitting applies only when the checkbox is ticked and the
									// parsed size is nonzero.
									if (splitCheckBox.Checked)
									{
										if (context.splitSize != 0)
										{
											// The size is chosen in MB, as the dialog's label says;
											// multiplying by 1024L keeps the product in long
											// arithmetic, so a size of 2048 becomes 2147483648
											// bytes. Because the check runs once per folder, a
											// folder is never split across two stores, and a store
											// can grow past the limit by up to one whole folder.
											splitSizeBytes = context.splitSize * 1024L * 1024L;
											// A zero or negative product skips the size check, so
											// a negative size entered in the box never splits.
											if (splitSizeBytes > 0L)
											{
												// The length is read from the current output file on
												// disk. If that file does not exist, FileInfo.Length
												// throws and the outer catch drops this folder.
												FileInfo fileInfo = new FileInfo(destinationStorePath);
												long length = fileInfo.Length;
												if (length >= splitSizeBytes)
												{
													// This starts a fresh destination store once the
													// current output file destinationStorePath has reached the
													// configured size. Later folders are then written
													// into that new store.
													StartDestinationStore(getPSTPath(destinationPath), DestinationStoreName);
												}
											}
										}
									}
									// The folder is created and then selected before any message
									// is extracted, so the messages added below go into the folder
									// that mirrors the source path.
									CreateDestinationFolder(folderUpdate.folderInfo.RetrieveFullPath().ToString(), folderUpdate.folderInfo.ContainerClass);
									SelectDestinationFolder(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									// A new progress row is made for each folder. Its loaded count
									// comes from ContentCount, and its saved count starts at zero
									// and grows only as messages are added.
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										// The batch ties the message list to this folder and to
										// the shared context, so that StartMessages can be run on
										// the dialog's thread.
										PstMessageBatch batch = new PstMessageBatch();
										batch.Folder = folderUpdate;
										batch.Context = context;
										// When marshaling is needed, folderUpdate.ShowFolder
										// replaces the direct block that adds the row to the list
										// view and shows the folder path.
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
										}
										else
										{
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												// EnsureVisible scrolls to the last row, which is
												// the row just added.
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
											// Two assignments in a row leave only the second text
											// on the label, which combines the folder's full path
											// with the surrounding localized text.
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										// GetContents loads the folder's message list once. The
										// count, the progress maximum and the loop below all use
										// this same collection.
										batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
										}
										else
										{
											// The maximum is the message count plus one, so a
											// folder with 40 messages gives 41, and an empty
											// folder still gets a maximum of 1.
											exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										// An empty folder skips the loop, and its row stays in the
										// list with a saved count of zero.
										if (batch.messageInfoCollection.Count > 0)
										{
											// One counter object is shared by every message update
											// in this folder. Index tracks the position, and
											// counter holds the total shown in the status text.
											PstMessageCounter counters = new PstMessageCounter();
											counters.Index = 0;
											counters.counter = batch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in batch.messageInfoCollection)
											{
												// Index is raised before the check, so it is
												// 1-based. Unless SoftwareAs equals the string at
												// key 10940, the 31st message breaks the loop, which
												// leaves at most 30 messages per folder. The limit
												// starts again at each folder.
												counters.Index++;
												if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30))
												{
													break;
												}
												// A failure on one message, whether in extracting
												// it, adding it or updating the UI, skips only that
												// message. If it happens before the count is raised,
												// the message is not counted as saved.
												try
												{
													PstMessageUpdate update = new PstMessageUpdate();
													update.Counters = counters;
													update.Batch = batch;
													update.Folder = folderUpdate;
													update.Context = context;
													// ExtractMessage reads the full message from the
													// source store using the MessageInfo taken from the
													// folder listing.
													update.message = sourceStore.ExtractMessage(messageInfo);
													destinationFolder.AddMessage(update.message);
													// Only a message that was written is counted as saved.
													currentItem.saved_message_count++;
													// Invoke is synchronous, so the worker waits for
													// ReportMessage to finish on the dialog's thread
													// before it extracts the next message.
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(update.ReportMessage));
													}
													else if (update.message.Subject != null)
													{
														statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + counters.Index + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + update.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
														if (currentItem != null)
														{
															fileListView.RefreshObject(currentItem);
														}
													}
												}
												catch
												{
												}
											}
										}
									}
									catch
									{
									}
								}
								catch
								{
								}
							}
						}
					}
					else if (exportFormat == StringTable.LocalizedStrings.GetString(11208) || exportFormat == StringTable.LocalizedStrings.GetString(11380) || exportFormat == StringTable.LocalizedStrings.GetString(11390))
					{
						// Three formats share this branch: keys 11380 and 11390 choose the contact
						// and calendar saves further down, and key 11208 takes the plain message
						// Save.
						foreach (clsFolderList listedFolder in FolderList)
						{
							// As in the store branch, a stop request ends the folder loop before
							// the next folder is started.
							if (stopRequested)
							{
								break;
							}
							if (listedFolder.TreeNode.Checked)
							{
								try
								{
									MsgFolderUpdate folderUpdate = new MsgFolderUpdate();
									folderUpdate.Context = context;
									folderUpdate.folderInfo = sourceStore.GetFolderById(listedFolder.folderInfo.EntryId);
									// The output folder is destinationPath, then the string at key
									// 7040, then the folder's full source path passed through
									// SanitizeName. Each source folder gets its own directory.
									string folderPath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									// Directory.CreateDirectory creates any missing parent
									// directories and does nothing if the directory already
									// exists, so exporting again into the same place does not fail
									// here.
									Directory.CreateDirectory(folderPath);
									// The progress row is built for this folder, but it is added
									// to the list view only once the message list has been loaded.
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										MsgMessageBatch batch = new MsgMessageBatch();
										batch.Folder = folderUpdate;
										batch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
										}
										else
										{
											// This direct path sets destinationLabel rather than
											// statusLabel for the first text.
											destinationLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
										}
										else
										{
											// This branch adds the row to the list view after
											// setting the progress maximum, while the store branch
											// adds it earlier, before the contents are read.
											exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										if (batch.messageInfoCollection.Count > 0)
										{
											MsgMessageCounter counters = new MsgMessageCounter();
											counters.Index = 0;
											counters.counter = batch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in batch.messageInfoCollection)
											{
												counters.Index++;
												// The same per-message stop check and 30-message
												// limit apply here as in the store branch.
												if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30))
												{
													break;
												}
												try
												{
													MsgMessageUpdate update = new MsgMessageUpdate();
													update.Counters = counters;
													update.Batch = batch;
													update.Folder = folderUpdate;
													update.Context = context;
													update.message = sourceStore.ExtractMessage(messageInfo);
													// A null or empty subject becomes an empty string,
													// so the file name is built from the index alone.
													// Message 3 with no subject gives "3".
													string subject = update.message.Subject;
													if (string.IsNullOrEmpty(subject))
													{
														subject = "";
													}
													// Each Replace removes every occurrence of its
													// string from the subject before it is used as a
													// file name. Key 11230 is removed both first and
													// fourth.
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11146), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11152), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(2124), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(7040), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(3946), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11400), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11338), "");
													subject = subject.Replace(StringTable.LocalizedStrings.GetString(11332), "");
													// The 1-based index is appended, so two messages
													// both titled "Report" at positions 4 and 9 become
													// "Report4" and "Report9".
													subject += counters.Index.ToString();
													// If the full target path would be longer than 250
													// characters, the subject is cut to its first 25
													// characters and the index is kept after it.
													if (MeasureLength(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
													{
														// With subject "Quarterly results for the northern
														// region" at index 12, the name "Quarterly results
														// for the northern region12" is cut to "Quarterly
														// results for the12". Math.Min measures against the
														// subject part without the index, so a short subject
														// is kept whole and the index is appended again.
														subject = subject.Substring(0, Math.Min(25, subject.Length - counters.Index.ToString().Length)) + counters.Index;
													}
													// Inside this branch the exact format picks the
													// save. A failed save of any kind is caught here,
													// and that message is not counted.
													if (exportFormat == StringTable.LocalizedStrings.GetString(11380))
													{
														try
														{
															// ToMapiMessageItem is cast to MapiContact. An item
															// that is not a contact throws InvalidCastException,
															// which is caught below, and that item is skipped
															// without being counted.
															Aspose.Email.Mapi.MapiContact mapiContact = (Aspose.Email.Mapi.MapiContact)update.message.ToMapiMessageItem();
															mapiContact.Save(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(11406), Aspose.Email.Mapi.ContactSaveFormat.VCard);
															// The saved count goes up only after Save returns
															// without throwing.
															currentItem.saved_message_count++;
														}
														catch
														{
														}
													}
													else if (exportFormat == StringTable.LocalizedStrings.GetString(11390))
													{
														try
														{
															// The same cast-and-save pattern as for contacts
															// applies here, with MapiCalendar written in Ics
															// format.
															Aspose.Email.Mapi.MapiCalendar mapiCalendar = (Aspose.Email.Mapi.MapiCalendar)update.message.ToMapiMessageItem();
															mapiCalendar.Save(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(11418), Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
															currentItem.saved_message_count++;
														}
														catch
														{
														}
													}
													else
													{
														try
														{
															// The plain format calls the message's own Save with
															// no options, and the name ends with the string at
															// key 11430.
															update.message.Save(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(11430));
															currentItem.saved_message_count++;
														}
														catch
														{
														}
													}
													// The UI update runs after every attempted save,
													// including a save that failed and was not counted.
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(update.ReportMessage));
													}
													else
													{
														if (update.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + counters.Index + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + update.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
														}
														if (currentItem != null)
														{
															fileListView.RefreshObject(currentItem);
														}
													}
												}
												catch
												{
												}
											}
										}
									}
									catch
									{
									}
								}
								catch
								{
								}
							}
						}
					}
					else if (exportFormat == StringTable.LocalizedStrings.GetString(11442))
					{
						// Same folder layout as the branch above. The output directory is created
						// after the progress row is set up rather than before, which does not
						// change the result.
						foreach (clsFolderList listedFolder in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (listedFolder.TreeNode.Checked)
							{
								try
								{
									EmlFolderUpdate folderUpdate = new EmlFolderUpdate();
									folderUpdate.Context = context;
									folderUpdate.folderInfo = sourceStore.GetFolderById(listedFolder.folderInfo.EntryId);
									// The directory path is built in the same way as in the branch
									// above.
									string folderPath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									Directory.CreateDirectory(folderPath);
									try
									{
										EmlMessageBatch batch = new EmlMessageBatch();
										batch.Folder = folderUpdate;
										batch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
										}
										else
										{
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
										}
										else
										{
											exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										// An empty folder skips the loop, and its row keeps a
										// saved count of zero.
										if (batch.messageInfoCollection.Count > 0)
										{
											EmlMessageCounter counters = new EmlMessageCounter();
											counters.Index = 0;
											counters.counter = batch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in batch.messageInfoCollection)
											{
												counters.Index++;
												if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30))
												{
													break;
												}
												try
												{
													EmlMessageUpdate update = new EmlMessageUpdate();
													update.Counters = counters;
													update.Batch = batch;
													update.Folder = folderUpdate;
													update.Context = context;
													update.message = sourceStore.ExtractMessage(messageInfo);
													// A message whose lowercased MessageClass contains
													// any of the five listed strings is not written. The
													// saved count below is still raised for it, because
													// the increment sits outside this if.
													if (!update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
													{
														string subject = update.message.Subject;
														if (string.IsNullOrEmpty(subject))
														{
															subject = "";
														}
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11146), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11152), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(2124), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(7040), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(3946), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11400), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11338), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11332), "");
														subject += counters.Index.ToString();
														if (MeasureLength(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
														{
															subject = subject.Substring(0, Math.Min(25, subject.Length - counters.Index.ToString().Length)) + counters.Index;
														}
														// Saved as EML with DefaultEml, under the cleaned
														// subject and index, with the extension at key 4644.
														update.message.Save(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(4644), Aspose.Email.SaveOptions.DefaultEml);
													}
													// This count is raised whenever extraction succeeded
													// and Save did not throw, whether or not the message
													// was written.
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(update.ReportMessage));
													}
													else
													{
														if (update.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + counters.Index + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + update.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
														}
														if (currentItem != null)
														{
															fileListView.RefreshObject(currentItem);
														}
													}
												}
												catch
												{
												}
											}
										}
									}
									catch
									{
									}
								}
								catch
								{
								}
							}
						}
					}
					else if (exportFormat == StringTable.LocalizedStrings.GetString(11452))
					{
						// Each exported folder becomes one file built from per-message EML files
						// that are written, appended and then deleted.
						foreach (clsFolderList listedFolder in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (listedFolder.TreeNode.Checked)
							{
								try
								{
									MboxFolderUpdate folderUpdate = new MboxFolderUpdate();
									folderUpdate.Context = context;
									folderUpdate.folderInfo = sourceStore.GetFolderById(listedFolder.folderInfo.EntryId);
									string folderPath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									// Unlike the other file formats, this branch also replaces the
									// string at key 3946 in the whole folder path with the string
									// at key 1374.
									folderPath = folderPath.Replace(StringTable.LocalizedStrings.GetString(3946), StringTable.LocalizedStrings.GetString(1374));
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									// The directory is created before the container class check,
									// so a folder that is skipped by that check still leaves an
									// empty directory behind.
									Directory.CreateDirectory(folderPath);
									// A folder whose lowercased ContainerClass contains any of the
									// five listed strings is skipped whole: no file is written,
									// and its row is never added to the list view. A null
									// ContainerClass throws, and the outer catch drops the folder.
									if (!folderUpdate.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !folderUpdate.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !folderUpdate.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !folderUpdate.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !folderUpdate.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
									{
										// The file name comes from the folder's display name
										// alone, with four strings each replaced by the string at
										// key 1374. Two folders with the same display name write
										// to their own directories, so they do not collide.
										string fileName = folderUpdate.folderInfo.DisplayName.Replace(StringTable.LocalizedStrings.GetString(11230), StringTable.LocalizedStrings.GetString(1374)).Replace(StringTable.LocalizedStrings.GetString(7040), StringTable.LocalizedStrings.GetString(1374)).Replace(StringTable.LocalizedStrings.GetString(11338), StringTable.LocalizedStrings.GetString(1374)).Replace(StringTable.LocalizedStrings.GetString(3946), StringTable.LocalizedStrings.GetString(1374));
										string mailboxPath = folderPath + StringTable.LocalizedStrings.GetString(7040) + fileName + StringTable.LocalizedStrings.GetString(11464);
										// StreamWriter creates the file or overwrites an existing
										// one. The writer is kept in a field and is opened again
										// for each folder.
										mboxWriter = new StreamWriter(mailboxPath);
										// This try keeps the Close call below reachable whether
										// the listing and the messages succeed or throw.
										try
										{
											MboxMessageBatch batch = new MboxMessageBatch();
											batch.Folder = folderUpdate;
											batch.Context = context;
											if (exportProgress.InvokeRequired)
											{
												exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
											}
											else
											{
												statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
												statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
												if (currentItem != null)
												{
													fileListView.AddObject(currentItem);
													fileListView.RefreshObject(currentItem);
													fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
												}
											}
											batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
											if (exportProgress.InvokeRequired)
											{
												exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
											}
											else
											{
												exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
												statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
												statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											}
											if (batch.messageInfoCollection.Count > 0)
											{
												MboxMessageCounter counters = new MboxMessageCounter();
												counters.Index = 0;
												counters.counter = batch.messageInfoCollection.Count;
												foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in batch.messageInfoCollection)
												{
													counters.Index++;
													// The same per-message stop check and 30-message
													// limit apply here.
													if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30))
													{
														break;
													}
													try
													{
														MboxMessageUpdate update = new MboxMessageUpdate();
														update.Counters = counters;
														update.Batch = batch;
														update.Folder = folderUpdate;
														update.Context = context;
														update.message = sourceStore.ExtractMessage(messageInfo);
														// The same message class filter as in the EML branch
														// applies. Filtered messages are still counted as
														// saved below.
														if (!update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
														{
															string subject = update.message.Subject;
															if (string.IsNullOrEmpty(subject))
															{
																subject = "";
															}
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11146), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11152), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(2124), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(7040), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(3946), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11400), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11338), "");
															subject = subject.Replace(StringTable.LocalizedStrings.GetString(11332), "");
															subject += counters.Index.ToString();
															if (MeasureLength(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
															{
																subject = subject.Substring(0, Math.Min(25, subject.Length - counters.Index.ToString().Length)) + counters.Index;
															}
															// A temporary EML file is written in the folder's
															// directory under the cleaned subject and index.
															string emlPath = folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(4644);
															// If this Save throws, the message catch skips the
															// append and the count, and no temporary file is
															// left from this step.
															update.message.Save(emlPath, Aspose.Email.SaveOptions.DefaultEml);
															try
															{
																// The EML is read back whole and written between the
																// header at key 11478 and the separator at key
																// 11496, with the separator written again after the
																// content. The temporary file is then deleted.
																if (File.Exists(emlPath))
																{
																	string header = StringTable.LocalizedStrings.GetString(11478);
																	// ReadToEnd loads the whole message into memory, so
																	// memory use grows with the size of the largest
																	// message.
																	StreamReader reader = new StreamReader(emlPath);
																	string content = reader.ReadToEnd();
																	reader.Close();
																	mboxWriter.Write(header);
																	mboxWriter.Write(StringTable.LocalizedStrings.GetString(11496));
																	mboxWriter.Write(content);
																	mboxWriter.Write(StringTable.LocalizedStrings.GetString(11496));
																	// The delete runs only after all four writes have
																	// succeeded. If a write throws, the temporary EML
																	// file is left beside the mbox file.
																	File.Delete(emlPath);
																}
															}
															catch
															{
															}
														}
														// The message is counted even when the read-back or
														// the append failed, because the inner catch hides
														// that failure.
														currentItem.saved_message_count++;
														if (destinationLabel.InvokeRequired)
														{
															destinationLabel.Invoke(new MethodInvoker(update.ReportMessage));
														}
														else
														{
															if (update.message.Subject != null)
															{
																statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + counters.Index + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + update.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
															}
															if (currentItem != null)
															{
																fileListView.RefreshObject(currentItem);
															}
														}
													}
													catch
													{
													}
												}
											}
										}
										catch
										{
										}
										// Close flushes the buffered text and releases the file.
										// Without it the end of the mbox file may not reach the
										// disk. An exception thrown before this try, such as in
										// opening the writer, skips this call.
										mboxWriter.Close();
									}
								}
								catch
								{
								}
							}
						}
					}
					else if (exportFormat == StringTable.LocalizedStrings.GetString(11218))
					{
						// Same per-folder layout as the EML branch. Each message is written as an
						// EMLX file.
						foreach (clsFolderList listedFolder in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (listedFolder.TreeNode.Checked)
							{
								try
								{
									EmlxFolderUpdate folderUpdate = new EmlxFolderUpdate();
									folderUpdate.Context = context;
									folderUpdate.folderInfo = sourceStore.GetFolderById(listedFolder.folderInfo.EntryId);
									string folderPath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									Directory.CreateDirectory(folderPath);
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										EmlxMessageBatch batch = new EmlxMessageBatch();
										batch.Folder = folderUpdate;
										batch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
										}
										else
										{
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
										}
										else
										{
											exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										if (batch.messageInfoCollection.Count > 0)
										{
											EmlxMessageCounter counters = new EmlxMessageCounter();
											counters.Index = 0;
											counters.counter = batch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in batch.messageInfoCollection)
											{
												// Here the stop request is checked before Index is
												// raised. The result is the same as the combined
												// check in the other branches, because a stop ends
												// the loop either way.
												if (stopRequested)
												{
													break;
												}
												counters.Index++;
												// With Index 1-based, this again allows 30 messages
												// per folder unless SoftwareAs equals the string at
												// key 10940.
												if (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30)
												{
													break;
												}
												try
												{
													EmlxMessageUpdate update = new EmlxMessageUpdate();
													update.Counters = counters;
													update.Batch = batch;
													update.Folder = folderUpdate;
													update.Context = context;
													update.message = sourceStore.ExtractMessage(messageInfo);
													// The same five-string message class filter applies.
													// Filtered messages are still counted below.
													if (!update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
													{
														string subject = update.message.Subject;
														if (string.IsNullOrEmpty(subject))
														{
															subject = "";
														}
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11146), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11152), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(2124), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(7040), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(3946), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11400), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11338), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11332), "");
														subject += counters.Index.ToString();
														if (MeasureLength(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
														{
															subject = subject.Substring(0, Math.Min(25, subject.Length - counters.Index.ToString().Length)) + counters.Index;
														}
														// The save options are built from
														// MailMessageSaveType.EmlxFormat rather than a
														// preset, and the extension comes from key 11504.
														update.message.Save(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(11504), Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
													}
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(update.ReportMessage));
													}
													else
													{
														if (update.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + counters.Index + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + update.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
														}
														if (currentItem != null)
														{
															fileListView.RefreshObject(currentItem);
														}
													}
												}
												catch
												{
												}
											}
										}
									}
									catch
									{
									}
								}
								catch
								{
								}
							}
						}
					}
					else if (exportFormat == StringTable.LocalizedStrings.GetString(11174))
					{
						// Same per-folder layout as the EML branch. Each message is written as an
						// HTML file.
						foreach (clsFolderList listedFolder in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (listedFolder.TreeNode.Checked)
							{
								try
								{
									HtmlFolderUpdate folderUpdate = new HtmlFolderUpdate();
									folderUpdate.Context = context;
									folderUpdate.folderInfo = sourceStore.GetFolderById(listedFolder.folderInfo.EntryId);
									string folderPath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									Directory.CreateDirectory(folderPath);
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										HtmlMessageBatch batch = new HtmlMessageBatch();
										batch.Folder = folderUpdate;
										batch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
										}
										else
										{
											// As in the branch that uses the contact and calendar
											// saves, the direct path writes the first text to
											// destinationLabel.
											destinationLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
										}
										else
										{
											exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
											destinationLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										if (batch.messageInfoCollection.Count > 0)
										{
											HtmlMessageCounter counters = new HtmlMessageCounter();
											counters.Index = 0;
											counters.counter = batch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in batch.messageInfoCollection)
											{
												if (stopRequested)
												{
													break;
												}
												counters.Index++;
												// The 30-message limit applies per folder unless
												// SoftwareAs equals the string at key 10940.
												if (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30)
												{
													break;
												}
												try
												{
													HtmlMessageUpdate update = new HtmlMessageUpdate();
													update.Counters = counters;
													update.Batch = batch;
													update.Folder = folderUpdate;
													update.Context = context;
													update.message = sourceStore.ExtractMessage(messageInfo);
													// The same five-string message class filter applies.
													// Filtered messages are still counted below.
													if (!update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !update.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
													{
														string subject = update.message.Subject;
														if (string.IsNullOrEmpty(subject))
														{
															subject = "";
														}
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11146), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11152), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(2124), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(7040), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(3946), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11400), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11338), "");
														subject = subject.Replace(StringTable.LocalizedStrings.GetString(11332), "");
														subject += counters.Index.ToString();
														if (MeasureLength(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
														{
															subject = subject.Substring(0, Math.Min(25, subject.Length - counters.Index.ToString().Length)) + counters.Index;
														}
														// Saved with DefaultHtml, with the extension at key
														// 11518.
														update.message.Save(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(11518), Aspose.Email.SaveOptions.DefaultHtml);
													}
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(update.ReportMessage));
													}
													else
													{
														if (update.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + counters.Index + StringTable.LocalizedStrings.GetString(3946) + counters.counter + StringTable.LocalizedStrings.GetString(3952) + update.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
														}
														if (currentItem != null)
														{
															fileListView.RefreshObject(currentItem);
														}
													}
												}
												catch
												{
												}
											}
										}
									}
									catch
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
				// The destination store is closed only for the store format, after the source
				// store has been disposed. This also happens when the export was stopped part way.
				if (exportFormat == StringTable.LocalizedStrings.GetString(10646))
				{
					CloseDestinationStore();
				}
				// The UI is reset in both cases, after a finished export and after a stop, before
				// the stop check below decides whether to close the dialog.
				if (exportProgress.InvokeRequired)
				{
					exportProgress.Invoke(new MethodInvoker(ResetExportUi));
				}
				else
				{
					exportProgress.Value = 0;
					// The button caption goes back to the string at key 9014, the start button and
					// the options are enabled again, and the loading indicator is hidden.
					actionButton.Text = StringTable.LocalizedStrings.GetString(9014);
					startButton.Enabled = true;
					loadingIndicator.Visible = false;
					loadingIndicator.Active = false;
					optionsLayout.Enabled = true;
					// The status text uses key 11532, the same key as the completion message box
					// below.
					statusLabel.Text = StringTable.LocalizedStrings.GetString(11532);
				}
			}
			// After a stop the dialog closes without the completion message. Otherwise the message
			// box is shown, once the source file was there to export.
			if (stopRequested)
			{
				// Off the dialog's thread the form is closed through CloseDialog by Invoke; on the
				// dialog's thread Close is called directly. Both paths return before the
				// completion message.
				if (exportProgress.InvokeRequired)
				{
					exportProgress.Invoke(new MethodInvoker(CloseDialog));
					return;
				}
				Close();
				return;
			}
			else if (File.Exists(SourceOSTPath))
			{
				// Shown on the dialog's thread: under Mono a window opened on the worker thread races
				// the dialog's thread in the X11 driver and can crash the process.
				Invoke(new MethodInvoker(() => MessageBox.Show(StringTable.LocalizedStrings.GetString(11532), pd.pd_title)));
			}
		}
	}
}
