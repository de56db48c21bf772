using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Management;
using Welbelix;
namespace CymeFen
{
	public partial class SaveostpstOptions : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExportMailboxWork(object e, DoWorkEventArgs i)
		{
			// The context is shared by the helper objects whose methods are marshalled to the UI
			// thread. It carries the state those callbacks need, such as the split size.
			ExportContext context = new ExportContext();
			context.Owner = this;
			// The split size defaults to 1 and is read from the text box only on the direct branch
			// below. A non-numeric entry there makes Convert.ToInt32 throw before the source store
			// is opened.
			context.splitSize = 1;
			// If the source file is missing, the export, the UI reset and the completion message
			// are all skipped.
			if (File.Exists(SourceOSTPath))
			{
				if (exportProgress.InvokeRequired)
				{
					// Control.Invoke blocks until the delegate has run on the UI thread, so the
					// worker does not continue until the controls are set up.
					exportProgress.Invoke(new MethodInvoker(context.BeginExport));
				}
				else
				{
					exportProgress.Value = 0;
					loadingIndicator.Visible = true;
					loadingIndicator.Active = true;
					actionButton.Text = StringTable.LocalizedStrings.GetString(1124);
					startButton.Enabled = false;
					// Zero leaves the split check below switched off.
					context.splitSize = Convert.ToInt32(splitSizeComboBox.Text);
					optionsLayout.Enabled = false;
				}
				savingLog = new List<savingLogProgress>();
				// The using block disposes the source store even when an exception escapes. Every
				// per-folder and per-message failure is already swallowed inside it.
				using (sourceStore = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(SourceOSTPath))
				{
					if (exportFormat == StringTable.LocalizedStrings.GetString(10646))
					{
						// The destination store is created once, before any folder is visited.
						// Only the split check inside the loop replaces it.
						StartDestinationStore(getPSTPath(destinationPath), DestinationStoreName);
						foreach (clsFolderList current in FolderList)
						{
							// stopRequested is checked between folders and between messages. A stop
							// takes effect at the next check, never in the middle of a message.
							if (stopRequested)
							{
								break;
							}
							// Only folders whose tree node is checked are exported, in FolderList
							// order.
							if (current.TreeNode.Checked)
							{
								try
								{
									FolderUpdate folderUpdate = new FolderUpdate();
									folderUpdate.Context = context;
									// The folder is looked up again by EntryId in the store that
									// is open now, rather than reusing the listed folder object.
									folderUpdate.folderInfo = sourceStore.GetFolderById(current.folderInfo.EntryId);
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
											if (splitSizeBytes > 0L)
											{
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
									CreateDestinationFolder(folderUpdate.folderInfo.RetrieveFullPath().ToString(), folderUpdate.folderInfo.ContainerClass);
									SelectDestinationFolder(folderUpdate.folderInfo.RetrieveFullPath().ToString());
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = folderUpdate.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = folderUpdate.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										// The batch and update objects capture the current folder
										// and message, so each marshalled delegate has its own
										// data and does not read the shared fields.
										MessageBatch batch = new MessageBatch();
										batch.Parent = folderUpdate;
										batch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(folderUpdate.ShowFolder));
										}
										else
										{
											// A new progress row is added for each folder and
											// scrolled into view. Only that row is refreshed
											// afterwards.
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										// GetContents loads the whole list of message entries for
										// the folder before the loop starts, and Count is then
										// fixed for the progress maximum.
										batch.messageInfoCollection = folderUpdate.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(batch.StartMessages));
										}
										else
										{
											// The maximum is Count + 1, so an empty folder still
											// gives a maximum of 1, which is above the minimum of
											// 0.
											exportProgress.Maximum = batch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + folderUpdate.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										// Empty folders keep a saved count of 0 and skip the
										// message loop entirely.
										if (batch.messageInfoCollection.Count > 0)
										{
											MessageCounter2 counters = new MessageCounter2();
											counters.Index = 0;
											counters.counter = batch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo current2 in batch.messageInfoCollection)
											{
												counters.Index++;
												// Index is incremented before this test, so when the
												// edition string does not match, the loop stops on
												// the 31st message and at most 30 messages per
												// folder are exported. The same limit appears in
												// every export mode.
												if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && counters.Index > 30))
												{
													break;
												}
												try
												{
													MessageUpdate update = new MessageUpdate();
													update.Counters = counters;
													update.Batch = batch;
													update.Folder = folderUpdate;
													update.Context = context;
													// Each message is read in full from the source
													// store. Its failure, or a failure while adding it,
													// only skips that message.
													update.message = sourceStore.ExtractMessage(current2);
													destinationFolder.AddMessage(update.message);
													// Only a message that was written is counted as saved.
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														// The status text is only updated when the subject
														// is not null. The row refresh on this path sits
														// inside that same check.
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
						foreach (clsFolderList current3 in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (current3.TreeNode.Checked)
							{
								try
								{
									SubFolderUpdate subFolder = new SubFolderUpdate();
									subFolder.Context = context;
									subFolder.folderInfo = sourceStore.GetFolderById(current3.folderInfo.EntryId);
									// The output directory is built from the destination root and
									// the sanitized full folder path. CreateDirectory also creates
									// any missing parent directories and does nothing if the
									// directory already exists.
									string text = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(subFolder.folderInfo.RetrieveFullPath().ToString());
									Directory.CreateDirectory(text);
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = subFolder.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = subFolder.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										SubFolderBatch subBatch = new SubFolderBatch();
										subBatch.Folder = subFolder;
										subBatch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(subFolder.ShowSubFolder));
										}
										else
										{
											destinationLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + subFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										subBatch.messageInfoCollection = subFolder.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(subBatch.StartSubFolder));
										}
										else
										{
											// In these modes the progress row is added after the
											// contents are loaded, which is later than in the
											// store mode.
											exportProgress.Maximum = subBatch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + subFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										if (subBatch.messageInfoCollection.Count > 0)
										{
											SubMessageCounter subCounters = new SubMessageCounter();
											subCounters.Index = 0;
											subCounters.counter = subBatch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo current4 in subBatch.messageInfoCollection)
											{
												subCounters.Index++;
												if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && subCounters.Index > 30))
												{
													break;
												}
												try
												{
													SubMessageUpdate subUpdate = new SubMessageUpdate();
													subUpdate.Counters = subCounters;
													subUpdate.Batch = subBatch;
													subUpdate.Folder = subFolder;
													subUpdate.Context = context;
													subUpdate.message = sourceStore.ExtractMessage(current4);
													string text2 = subUpdate.message.Subject;
													// A null or empty subject becomes an empty string so
													// the Replace chain below never runs on null. Such a
													// message is then named by its index alone.
													if (string.IsNullOrEmpty(text2))
													{
														text2 = "";
													}
													// Each listed substring is removed from the subject
													// before it is used as a file name. The same list is
													// repeated in each per-file mode, so a change here
													// has to be copied to the others.
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11230), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11146), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11152), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11230), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(2124), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(7040), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(3946), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11400), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11338), "");
													text2 = text2.Replace(StringTable.LocalizedStrings.GetString(11332), "");
													// The running index is appended to the cleaned
													// subject so that messages with the same subject in
													// one folder get different file names. For example,
													// "Report" at index 3 and at index 7 become
													// "Report3" and "Report7".
													text2 += subCounters.Index.ToString();
													// If the full target path would be longer than 250
													// characters, the subject is cut to its first 25
													// characters and the index is kept after it.
													if (MeasureLength(text + StringTable.LocalizedStrings.GetString(7040) + text2) > 250)
													{
														text2 = text2.Substring(0, Math.Min(25, text2.Length - subCounters.Index.ToString().Length)) + subCounters.Index;
													}
													if (exportFormat == StringTable.LocalizedStrings.GetString(11380))
													{
														try
														{
															Aspose.Email.Mapi.MapiContact mapiContact = new Aspose.Email.Mapi.MapiContact();
															// The cast throws if the item is not a contact. The
															// empty catch then skips only this file, and the
															// progress report below still runs.
															mapiContact = (Aspose.Email.Mapi.MapiContact)subUpdate.message.ToMapiMessageItem();
															mapiContact.Save(text + StringTable.LocalizedStrings.GetString(7040) + text2 + StringTable.LocalizedStrings.GetString(11406), Aspose.Email.Mapi.ContactSaveFormat.VCard);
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
															Aspose.Email.Mapi.MapiCalendar mapiCalendar = new Aspose.Email.Mapi.MapiCalendar();
															// As with contacts, an item that does not convert to
															// a calendar entry is silently not written, but it
															// still counts toward the progress.
															mapiCalendar = (Aspose.Email.Mapi.MapiCalendar)subUpdate.message.ToMapiMessageItem();
															mapiCalendar.Save(text + StringTable.LocalizedStrings.GetString(7040) + text2 + StringTable.LocalizedStrings.GetString(11418), Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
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
															// Messages in this mode are saved with the Save
															// overload that takes only a path and no explicit
															// options.
															subUpdate.message.Save(text + StringTable.LocalizedStrings.GetString(7040) + text2 + StringTable.LocalizedStrings.GetString(11430));
															currentItem.saved_message_count++;
														}
														catch
														{
														}
													}
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(subUpdate.ReportSubMessage));
													}
													else
													{
														if (subUpdate.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + subCounters.Index + StringTable.LocalizedStrings.GetString(3946) + subCounters.counter + StringTable.LocalizedStrings.GetString(3952) + subUpdate.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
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
						foreach (clsFolderList current5 in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (current5.TreeNode.Checked)
							{
								try
								{
									NestedFolderUpdate nestedFolder = new NestedFolderUpdate();
									nestedFolder.Context = context;
									nestedFolder.folderInfo = sourceStore.GetFolderById(current5.folderInfo.EntryId);
									string folderpath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(nestedFolder.folderInfo.RetrieveFullPath().ToString());
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = nestedFolder.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = nestedFolder.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									Directory.CreateDirectory(folderpath);
									try
									{
										NestedFolderBatch nestedBatch = new NestedFolderBatch();
										nestedBatch.Folder = nestedFolder;
										nestedBatch.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(nestedFolder.ShowNestedFolder));
										}
										else
										{
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + nestedFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										nestedBatch.messageInfoCollection = nestedFolder.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(nestedBatch.StartNestedFolder));
										}
										else
										{
											exportProgress.Maximum = nestedBatch.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + nestedFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										if (nestedBatch.messageInfoCollection.Count > 0)
										{
											NestedMessageCounter nestedCounters = new NestedMessageCounter();
											nestedCounters.Index = 0;
											nestedCounters.counter = nestedBatch.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo current6 in nestedBatch.messageInfoCollection)
											{
												nestedCounters.Index++;
												if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && nestedCounters.Index > 30))
												{
													break;
												}
												try
												{
													NestedMessageUpdate nestedUpdate = new NestedMessageUpdate();
													nestedUpdate.Counters = nestedCounters;
													nestedUpdate.Batch = nestedBatch;
													nestedUpdate.Folder = nestedFolder;
													nestedUpdate.Context = context;
													nestedUpdate.message = sourceStore.ExtractMessage(current6);
													// Messages whose lowercased class contains any of
													// these five markers are not saved. They are still
													// counted and reported, so the saved count can be
													// larger than the number of files on disk.
													if (!nestedUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !nestedUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !nestedUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !nestedUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !nestedUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
													{
														string subject = nestedUpdate.message.Subject;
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
														subject += nestedCounters.Index.ToString();
														if (MeasureLength(folderpath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
														{
															subject = subject.Substring(0, Math.Min(25, subject.Length - nestedCounters.Index.ToString().Length)) + nestedCounters.Index;
														}
														// This writes one file per message using the default
														// options for that format.
														nestedUpdate.message.Save(folderpath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(4644), Aspose.Email.SaveOptions.DefaultEml);
													}
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(nestedUpdate.ReportNestedMessage));
													}
													else
													{
														if (nestedUpdate.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + nestedCounters.Index + StringTable.LocalizedStrings.GetString(3946) + nestedCounters.counter + StringTable.LocalizedStrings.GetString(3952) + nestedUpdate.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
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
						foreach (clsFolderList current7 in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (current7.TreeNode.Checked)
							{
								try
								{
									DeepFolderUpdate deepFolder = new DeepFolderUpdate();
									deepFolder.Context = context;
									deepFolder.folderInfo = sourceStore.GetFolderById(current7.folderInfo.EntryId);
									string folderPath = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(deepFolder.folderInfo.RetrieveFullPath().ToString());
									// In this mode the folder path also has one more substring
									// replaced, on top of the SanitizeName result.
									folderPath = folderPath.Replace(StringTable.LocalizedStrings.GetString(3946), StringTable.LocalizedStrings.GetString(1374));
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = deepFolder.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = deepFolder.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									Directory.CreateDirectory(folderPath);
									// A folder whose container class matches one of the same five
									// markers gets its directory, but no mailbox file is opened
									// and none of its messages are read.
									if (!deepFolder.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !deepFolder.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !deepFolder.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !deepFolder.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !deepFolder.folderInfo.ContainerClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
									{
										string fileName = deepFolder.folderInfo.DisplayName.Replace(StringTable.LocalizedStrings.GetString(11230), StringTable.LocalizedStrings.GetString(1374)).Replace(StringTable.LocalizedStrings.GetString(7040), StringTable.LocalizedStrings.GetString(1374)).Replace(StringTable.LocalizedStrings.GetString(11338), StringTable.LocalizedStrings.GetString(1374)).Replace(StringTable.LocalizedStrings.GetString(3946), StringTable.LocalizedStrings.GetString(1374));
										string mailboxPath = folderPath + StringTable.LocalizedStrings.GetString(7040) + fileName + StringTable.LocalizedStrings.GetString(11464);
										// There is one combined file per folder, named after the
										// folder's display name with the listed characters
										// replaced. It stays open through the message loop and is
										// closed after it.
										mboxWriter = new StreamWriter(mailboxPath);
										try
										{
											DeepFolderBatch deepBatch = new DeepFolderBatch();
											deepBatch.Folder = deepFolder;
											deepBatch.Context = context;
											if (exportProgress.InvokeRequired)
											{
												exportProgress.Invoke(new MethodInvoker(deepFolder.ShowDeepFolder));
											}
											else
											{
												statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
												statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + deepFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
												if (currentItem != null)
												{
													fileListView.AddObject(currentItem);
													fileListView.RefreshObject(currentItem);
													fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
												}
											}
											deepBatch.messageInfoCollection = deepFolder.folderInfo.GetContents();
											if (exportProgress.InvokeRequired)
											{
												exportProgress.Invoke(new MethodInvoker(deepBatch.StartDeepFolder));
											}
											else
											{
												exportProgress.Maximum = deepBatch.messageInfoCollection.Count + 1;
												statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
												statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + deepFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											}
											if (deepBatch.messageInfoCollection.Count > 0)
											{
												DeepMessageCounter deepCounters = new DeepMessageCounter();
												deepCounters.Index = 0;
												deepCounters.counter = deepBatch.messageInfoCollection.Count;
												foreach (Aspose.Email.Storage.Pst.MessageInfo current8 in deepBatch.messageInfoCollection)
												{
													deepCounters.Index++;
													if (stopRequested || (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && deepCounters.Index > 30))
													{
														break;
													}
													try
													{
														DeepMessageUpdate deepUpdate = new DeepMessageUpdate();
														deepUpdate.Counters = deepCounters;
														deepUpdate.Batch = deepBatch;
														deepUpdate.Folder = deepFolder;
														deepUpdate.Context = context;
														deepUpdate.message = sourceStore.ExtractMessage(current8);
														if (!deepUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !deepUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !deepUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !deepUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !deepUpdate.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
														{
															string subject = deepUpdate.message.Subject;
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
															subject += deepCounters.Index.ToString();
															if (MeasureLength(folderPath + StringTable.LocalizedStrings.GetString(7040) + subject) > 250)
															{
																subject = subject.Substring(0, Math.Min(25, subject.Length - deepCounters.Index.ToString().Length)) + deepCounters.Index;
															}
															string emlPath = folderPath + StringTable.LocalizedStrings.GetString(7040) + subject + StringTable.LocalizedStrings.GetString(4644);
															// Each message is first written as a standalone
															// file. It is then copied into the combined file and
															// deleted, so only the combined file remains.
															deepUpdate.message.Save(emlPath, Aspose.Email.SaveOptions.DefaultEml);
															try
															{
																// The append only happens if the save really
																// produced the file. A read or delete failure is
																// swallowed, which can leave that temporary file on
																// disk.
																if (File.Exists(emlPath))
																{
																	string header = StringTable.LocalizedStrings.GetString(11478);
																	StreamReader reader = new StreamReader(emlPath);
																	string content = reader.ReadToEnd();
																	reader.Close();
																	// Each entry is written as the header, a separator,
																	// the saved message text, and then the separator
																	// again, in that order, so the entries stay
																	// delimited inside the combined file.
																	mboxWriter.Write(header);
																	mboxWriter.Write(StringTable.LocalizedStrings.GetString(11496));
																	mboxWriter.Write(content);
																	mboxWriter.Write(StringTable.LocalizedStrings.GetString(11496));
																	File.Delete(emlPath);
																}
															}
															catch
															{
															}
														}
														currentItem.saved_message_count++;
														if (destinationLabel.InvokeRequired)
														{
															destinationLabel.Invoke(new MethodInvoker(deepUpdate.ReportDeepMessage));
														}
														else
														{
															if (deepUpdate.message.Subject != null)
															{
																statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + deepCounters.Index + StringTable.LocalizedStrings.GetString(3946) + deepCounters.counter + StringTable.LocalizedStrings.GetString(3952) + deepUpdate.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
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
										// The writer is closed after the batch try/catch, so
										// errors inside the message loop do not prevent the close.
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
						foreach (clsFolderList current9 in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (current9.TreeNode.Checked)
							{
								try
								{
									LeafFolderUpdate leafFolder = new LeafFolderUpdate();
									leafFolder.Context = context;
									leafFolder.folderInfo = sourceStore.GetFolderById(current9.folderInfo.EntryId);
									string text3 = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(leafFolder.folderInfo.RetrieveFullPath().ToString());
									Directory.CreateDirectory(text3);
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = leafFolder.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = leafFolder.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										FolderProgressUpdater progressUpdater = new FolderProgressUpdater();
										progressUpdater.Folder = leafFolder;
										progressUpdater.Context = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(leafFolder.ShowLeafFolder));
										}
										else
										{
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + leafFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										progressUpdater.messageInfoCollection = leafFolder.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(progressUpdater.UpdateProgress));
										}
										else
										{
											exportProgress.Maximum = progressUpdater.messageInfoCollection.Count + 1;
											statusLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + leafFolder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										if (progressUpdater.messageInfoCollection.Count > 0)
										{
											MessageCounter messageCounter = new MessageCounter();
											messageCounter.Index = 0;
											messageCounter.counter = progressUpdater.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo current10 in progressUpdater.messageInfoCollection)
											{
												// In this mode cancellation is checked before Index
												// is incremented. The edition limit is checked
												// separately, right after the increment.
												if (stopRequested)
												{
													break;
												}
												messageCounter.Index++;
												if (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && messageCounter.Index > 30)
												{
													break;
												}
												try
												{
													MessageProgressUpdater messageProgress = new MessageProgressUpdater();
													messageProgress.Counters = messageCounter;
													messageProgress.Progress = progressUpdater;
													messageProgress.FolderContext = leafFolder;
													messageProgress.ImportView = context;
													messageProgress.message = sourceStore.ExtractMessage(current10);
													if (!messageProgress.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !messageProgress.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !messageProgress.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !messageProgress.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !messageProgress.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
													{
														string text4 = messageProgress.message.Subject;
														if (string.IsNullOrEmpty(text4))
														{
															text4 = "";
														}
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11146), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11152), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(2124), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(7040), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(3946), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11400), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11338), "");
														text4 = text4.Replace(StringTable.LocalizedStrings.GetString(11332), "");
														text4 += messageCounter.Index.ToString();
														if (MeasureLength(text3 + StringTable.LocalizedStrings.GetString(7040) + text4) > 250)
														{
															text4 = text4.Substring(0, Math.Min(25, text4.Length - messageCounter.Index.ToString().Length)) + messageCounter.Index;
														}
														// This writes each message in the format selected by
														// its save options, using its own extension string.
														messageProgress.message.Save(text3 + StringTable.LocalizedStrings.GetString(7040) + text4 + StringTable.LocalizedStrings.GetString(11504), Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
													}
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(messageProgress.UpdateMessageProgress));
													}
													else
													{
														if (messageProgress.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + messageCounter.Index + StringTable.LocalizedStrings.GetString(3946) + messageCounter.counter + StringTable.LocalizedStrings.GetString(3952) + messageProgress.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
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
						foreach (clsFolderList current11 in FolderList)
						{
							if (stopRequested)
							{
								break;
							}
							if (current11.TreeNode.Checked)
							{
								try
								{
									FolderItemAdder itemAdder = new FolderItemAdder();
									itemAdder.ImportView = context;
									itemAdder.folderInfo = sourceStore.GetFolderById(current11.folderInfo.EntryId);
									string text5 = destinationPath + StringTable.LocalizedStrings.GetString(7040) + SanitizeName(itemAdder.folderInfo.RetrieveFullPath().ToString());
									Directory.CreateDirectory(text5);
									currentItem = new savingLogProgress();
									currentItem.mailbox_name = DestinationStoreName;
									currentItem.folder_path = itemAdder.folderInfo.RetrieveFullPath().ToString();
									currentItem.loaded_message_count = itemAdder.folderInfo.ContentCount;
									currentItem.saved_message_count = 0L;
									try
									{
										FolderStartUpdater startUpdater = new FolderStartUpdater();
										startUpdater.FolderItem = itemAdder;
										startUpdater.ImportView = context;
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(itemAdder.AddFolderItem));
										}
										else
										{
											destinationLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + itemAdder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
											if (currentItem != null)
											{
												fileListView.AddObject(currentItem);
												fileListView.RefreshObject(currentItem);
												fileListView.EnsureVisible(fileListView.GetItemCount() - 1);
											}
										}
										startUpdater.messageInfoCollection = itemAdder.folderInfo.GetContents();
										if (exportProgress.InvokeRequired)
										{
											exportProgress.Invoke(new MethodInvoker(startUpdater.StartFolder));
										}
										else
										{
											exportProgress.Maximum = startUpdater.messageInfoCollection.Count + 1;
											destinationLabel.Text = StringTable.LocalizedStrings.GetString(9248);
											statusLabel.Text = StringTable.LocalizedStrings.GetString(3826) + itemAdder.folderInfo.RetrieveFullPath().ToString() + StringTable.LocalizedStrings.GetString(3872);
										}
										if (startUpdater.messageInfoCollection.Count > 0)
										{
											FolderMessageCounter folderCounter = new FolderMessageCounter();
											folderCounter.Index = 0;
											folderCounter.counter = startUpdater.messageInfoCollection.Count;
											foreach (Aspose.Email.Storage.Pst.MessageInfo current12 in startUpdater.messageInfoCollection)
											{
												if (stopRequested)
												{
													break;
												}
												folderCounter.Index++;
												if (SoftwareAs != StringTable.LocalizedStrings.GetString(10940) && folderCounter.Index > 30)
												{
													break;
												}
												try
												{
													MessageEndUpdater endUpdater = new MessageEndUpdater();
													endUpdater.Counters = folderCounter;
													endUpdater.FolderStart = startUpdater;
													endUpdater.FolderItem = itemAdder;
													endUpdater.ImportView = context;
													endUpdater.message = sourceStore.ExtractMessage(current12);
													if (!endUpdater.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4348)) && !endUpdater.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(4240)) && !endUpdater.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7078)) && !endUpdater.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(7052)) && !endUpdater.message.MessageClass.ToLower().Contains(StringTable.LocalizedStrings.GetString(3892)))
													{
														string text6 = endUpdater.message.Subject;
														if (string.IsNullOrEmpty(text6))
														{
															text6 = "";
														}
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11146), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11152), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11230), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(2124), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(7040), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(3946), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11400), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11338), "");
														text6 = text6.Replace(StringTable.LocalizedStrings.GetString(11332), "");
														text6 += folderCounter.Index.ToString();
														if (MeasureLength(text5 + StringTable.LocalizedStrings.GetString(7040) + text6) > 250)
														{
															text6 = text6.Substring(0, Math.Min(25, text6.Length - folderCounter.Index.ToString().Length)) + folderCounter.Index;
														}
														// This writes each message in the default HTML save
														// format.
														endUpdater.message.Save(text5 + StringTable.LocalizedStrings.GetString(7040) + text6 + StringTable.LocalizedStrings.GetString(11518), Aspose.Email.SaveOptions.DefaultHtml);
													}
													currentItem.saved_message_count++;
													if (destinationLabel.InvokeRequired)
													{
														destinationLabel.Invoke(new MethodInvoker(endUpdater.UpdateEndProgress));
													}
													else
													{
														if (endUpdater.message.Subject != null)
														{
															statusLabel.Text = StringTable.LocalizedStrings.GetString(3912) + folderCounter.Index + StringTable.LocalizedStrings.GetString(3946) + folderCounter.counter + StringTable.LocalizedStrings.GetString(3952) + endUpdater.message.Subject.ToString() + StringTable.LocalizedStrings.GetString(3872);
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
				// The finishing step for the store mode runs after the using block, so the source
				// store is already disposed when it is called.
				if (exportFormat == StringTable.LocalizedStrings.GetString(10646))
				{
					CloseDestinationStore();
				}
				// The controls are restored on the UI thread whether the export finished or was
				// stopped.
				if (exportProgress.InvokeRequired)
				{
					exportProgress.Invoke(new MethodInvoker(ResetExportUi));
				}
				else
				{
					exportProgress.Value = 0;
					actionButton.Text = StringTable.LocalizedStrings.GetString(9014);
					startButton.Enabled = true;
					loadingIndicator.Visible = false;
					loadingIndicator.Active = false;
					optionsLayout.Enabled = true;
					statusLabel.Text = StringTable.LocalizedStrings.GetString(11532);
				}
			}
			// After a stop the dialog closes without the completion message. Otherwise the message
			// box is shown, once the source file was there to export.
			if (stopRequested)
			{
				if (exportProgress.InvokeRequired)
				{
					exportProgress.Invoke(new MethodInvoker(CloseDialog));
					// On a worker thread the form is closed through Invoke and the method returns
					// at once.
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
