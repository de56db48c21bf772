/*
 * Holds helpers for the main form: a call that gives the folder tree and message list the Explorer
 * theme, a per-message context that pushes progress and new header rows into the form's controls,
 * and shell lookups that return managed copies of file and folder icons. MessageContext reaches
 * the form through its Controls reference, so that reference must be set before either of its
 * methods runs.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CymeFen;
using Aspose.Email.Mapi;
using Microsoft.Win32;
using BrightIdeasSoftware;
using System.Security.Cryptography;

namespace CymeFen
{
	public partial class CymeFen : Form
	{
		
		private sealed class PstFolderContext
		{
			public CymeFen form;
		}

		private sealed class PstFolderState
		{
		}

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode, EntryPoint = "SetWindowTheme")]
		private static extern int SetWindowTheme(IntPtr hWnd, string appName, string idList);

		/// <summary>
		/// Gives the trees and the message list the Explorer look; without the Windows theme
		/// library the controls keep their plain look.
		/// </summary>
		private void SetWindowTheme()
		{
			try
			{
				foreach (Control control in new Control[] { folderTree, messageListView })
					SetWindowTheme(control.Handle, "explorer", null);
			}
			catch (DllNotFoundException)
			{
			}
		}

		private sealed class MessageContext
		{
			public ProgressCounter Progress;

			public PstFolderContext Controls;

			public PstFolderState Export;

			public MapiMessage message;

			public ExMailHeaderClass tempheader;

			/// <summary>
			/// Sets the bar to the current count before adding the header as a row, so the bar and
			/// the list move together.
			/// </summary>
			public void AddListItem()
			{
				Controls.form.progressBar.Value = Progress.i;
				Controls.form.messageListView.AddObject(tempheader);
			}

			public void UpdateProgress()
			{
				Controls.form.progressBar.Value = Progress.i;
				// The bar is always updated, but the status texts are written only when the
				// message has a subject, since the subject is part of the text.
				if (message.Subject != null)
				{
					Controls.form.statusLabel.Text = StringLookup.StringTable.GetString(49196) + Progress.i + StringLookup.StringTable.GetString(3946) + Progress.counter + StringLookup.StringTable.GetString(3952) + message.Subject.ToString() + StringLookup.StringTable.GetString(3872);
					// Any failure while updating the alert window is swallowed, so the label
					// update already made still stands.
					try
					{
						Controls.form.progressAlert.ProgressValue = Progress.i;
						Controls.form.progressAlert.prStatus = StringLookup.StringTable.GetString(49196) + Progress.i + StringLookup.StringTable.GetString(3946) + Progress.counter + StringLookup.StringTable.GetString(3952) + message.Subject.ToString() + StringLookup.StringTable.GetString(3872);
					}
					catch
					{
					}
				}
			}
		}
	}

	public class IconReader
	{
		public enum IconSize
		{
			Large,
			Small
		}

		public enum FolderType
		{
			Open,
			Closed
		}

		public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
		{
			Shell32.SHFILEINFO sHFILEINFO = default(Shell32.SHFILEINFO);
			// The flags ask the shell for an icon chosen from the given attributes rather than a
			// real file. For example, a small icon with a link overlay gives 0x110 | 0x8000 | 1 =
			// 0x8111.
			uint num = (uint)(0x100 | 0x10);
			if (linkOverlay)
			{
				num |= 32768u;
			}
			if (IconSize.Small == size)
			{
				num |= 1u;
			}
			Shell32.SHGetFileInfo(name, 128u, ref sHFILEINFO, (uint)Marshal.SizeOf(sHFILEINFO), num);
			// Clone yields an icon that owns its own handle, so the shell's handle can be
			// destroyed next without leaking it.
			Icon icon = (Icon)Icon.FromHandle(sHFILEINFO.hIcon).Clone();
			User32.DestroyIcon(sHFILEINFO.hIcon);
			return icon;
		}

		public static Icon GetFolderIcon(IconSize size, FolderType folderType)
		{
			uint num = (uint)(0x100 | 0x10);
			if (FolderType.Open == folderType)
			{
				// Adding 2 acts like an OR here because bit 2 is clear in 0x110. An open, small
				// folder gives 0x112 | 1 = 0x113.
				num += 2u;
			}
			if (IconSize.Small == size)
			{
				num |= 1u;
			}
			Shell32.SHFILEINFO sHFILEINFO = default(Shell32.SHFILEINFO);
			// The directory attribute (16) is enough for the shell to pick the folder icon, so no
			// path is passed.
			Shell32.SHGetFileInfo(null, 16u, ref sHFILEINFO, (uint)Marshal.SizeOf(sHFILEINFO), num);
			Icon icon = (Icon)Icon.FromHandle(sHFILEINFO.hIcon).Clone();
			User32.DestroyIcon(sHFILEINFO.hIcon);
			return icon;
		}
	}

	public class User32
	{
		[DllImport("User32.dll")]
		public static extern int DestroyIcon(IntPtr hIcon);
	}
}
