/*
 * A modal form that collects one source path for a chosen mail format, plus a temporary folder,
 * and hands both back to its caller through public properties. Load clears the paths, fills the
 * temp folder from Path.GetTempPath and sets FileRecoveryType. FileRecoveryType decides which
 * picker the single Browse button opens and which path property gets the result. The caller reads
 * CancelProcess and the path properties after the form closes. CancelProcess stays true unless OK
 * accepts a path, so closing the window any other way counts as a cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CymeFen
{
	public class BrowseLoadDialog : Form
	{
		private IContainer components;
		private Label Label1;
		private Label Label2;
		private TextBox selectedEDBFilePath;
		private TextBox selectedEDBTempPath;
		private Button BrowseOST;
		private Button browseTempButton;
		private Button okButton;
		private Button cancelButton;
		private Label Label3;
		private PictureBox PictureBox1;
		/// <summary>
		/// Only pd_title is read from this, in okButton_Click when no path is chosen, and it is not
		/// null-checked there.
		/// </summary>
		public Product CurrentProduct { get; set; }
		/// <summary>
		/// True after Load and after Cancel; it is set to false only when OK accepts a path.
		/// </summary>
		public bool CancelProcess { get; set; }
		public string EDBFilePath { get; set; }
		public string OSTFilePath { get; set; }
		public string PSTFilePath { get; set; }
		public string NSFFilePath { get; set; }
		public string MBOXFolderPath { get; set; }
		public string EMLFolderPath { get; set; }
		public string MSGFolderPath { get; set; }
		public string EDBSTMPath { get; set; }
		public string EDBTempPath { get; set; }
		/// <summary>
		/// BrowseOST_Click matches this by exact string comparison, so any value that matches no
		/// branch, including null, falls through to the EDB picker.
		/// </summary>
		public string FileRecoveryType { get; set; }
		public bool advanceRecovery { get; set; }

		public BrowseLoadDialog()
		{
			InitializeComponent();
			// These defaults last only until Load runs, which replaces FileRecoveryType and sets
			// advanceRecovery to true.
			this.advanceRecovery = false;
			this.FileRecoveryType = "OST";
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.CancelProcess = true;
			this.Close();
		}

		/// <summary>
		/// Each branch stores the chosen path in exactly one property and copies it into the
		/// disabled text box. MBOX, EML and MSG take a folder, and the other types take a single
		/// file. If the picker is dismissed, nothing changes.
		/// </summary>
		private void BrowseOST_Click(object sender, EventArgs e)
		{
			if (this.FileRecoveryType == "OST")
			{
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.Filter = "EDB files (*.edb)|*.edb";
				openFileDialog1.Title = "Select EDB File";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					this.EDBFilePath = openFileDialog1.FileName;
					this.selectedEDBFilePath.Text = this.EDBFilePath;
				}
			}
			else if (this.FileRecoveryType == StringTable.LocalizedStrings.GetString(5388))
			{
				// Runs when FileRecoveryType equals localized string 5388, the value Load assigns,
				// so this branch is taken unless the caller changes the type after Load. It is the
				// only branch that sets OSTFilePath.
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.Filter = "OST files (*.ost)|*.ost";
				openFileDialog1.Title = "Select OST File";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					this.OSTFilePath = openFileDialog1.FileName;
					this.selectedEDBFilePath.Text = this.OSTFilePath;
				}
			}
			else if (this.FileRecoveryType == "PST")
			{
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.Filter = "PST files (*.pst)|*.pst";
				openFileDialog1.Title = "Select Outlook PST File";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					this.PSTFilePath = openFileDialog1.FileName;
					this.selectedEDBFilePath.Text = this.PSTFilePath;
				}
			}
			else if (this.FileRecoveryType == "NSF")
			{
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.Filter = "NSF files (*.nsf)|*.nsf";
				openFileDialog1.Title = "Select Lotus Notes NSF File";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					this.NSFFilePath = openFileDialog1.FileName;
					this.selectedEDBFilePath.Text = this.NSFFilePath;
				}
			}
			else if (this.FileRecoveryType == "MBOX")
			{
				FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
				if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					this.MBOXFolderPath = folderBrowserDialog1.SelectedPath;
					this.selectedEDBFilePath.Text = this.MBOXFolderPath;
				}
			}
			else if (this.FileRecoveryType == "EML")
			{
				FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
				if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					this.EMLFolderPath = folderBrowserDialog1.SelectedPath;
					this.selectedEDBFilePath.Text = this.EMLFolderPath;
				}
			}
			else if (this.FileRecoveryType == "MSG")
			{
				FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
				if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					this.MSGFolderPath = folderBrowserDialog1.SelectedPath;
					this.selectedEDBFilePath.Text = this.MSGFolderPath;
				}
			}
			else
			{
				// Fallback for an unrecognised or null FileRecoveryType.
				OpenFileDialog openFileDialog1 = new OpenFileDialog();
				openFileDialog1.Filter = "EDB files (*.edb)|*.edb";
				openFileDialog1.Title = "Select EDB File";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					this.EDBFilePath = openFileDialog1.FileName;
					this.selectedEDBFilePath.Text = this.EDBFilePath;
				}
			}
		}

		/// <summary>
		/// The picked .stm path is stored only, never displayed; no button of the layout is wired
		/// to it.
		/// </summary>
		private void btnBrowseEDBSTM_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "Text Files (.stm)|*.stm";
			openFileDialog1.InitialDirectory = "D:\\";
			openFileDialog1.Title = "Select EDB.stm File";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
				this.EDBSTMPath = openFileDialog1.FileName;
		}

		/// <summary>
		/// Replaces the temp folder that Load set; cancelling the picker keeps the previous value.
		/// </summary>
		private void browseTempButton_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				this.EDBTempPath = folderBrowserDialog1.SelectedPath;
				this.selectedEDBTempPath.Text = this.EDBTempPath;
			}
		}

		private void BrowseLoadDialog_Load(object sender, EventArgs e)
		{
			this.CancelProcess = true;
			this.EDBFilePath = "";
			this.EDBSTMPath = "";
			this.EDBTempPath = "";
			// OK does not check the temp folder, so the caller gets this system temp directory if
			// the user never browses.
			this.EDBTempPath = Path.GetTempPath();
			this.selectedEDBTempPath.Text = this.EDBTempPath;
			this.FileRecoveryType = StringTable.LocalizedStrings.GetString(5388);
			this.advanceRecovery = true;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Null and empty both count as no selection; the form stays open and CancelProcess
			// keeps its current value.
			if (this.OSTFilePath == "" | this.OSTFilePath == null)
			{
				MessageBox.Show("Select any EDB/NSF/PST file.", this.CurrentProduct.pd_title, MessageBoxButtons.OK);
			}
			else
			{
				this.CancelProcess = false;
				this.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both path text boxes are created disabled, so paths reach them only through the Browse
		/// handlers and Load, not by typing.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BrowseLoadDialog));
			this.Label1 = new Label();
			this.Label2 = new Label();
			this.selectedEDBFilePath = new TextBox();
			this.selectedEDBTempPath = new TextBox();
			this.Label3 = new Label();
			this.cancelButton = new Button();
			this.BrowseOST = new Button();
			this.browseTempButton = new Button();
			this.okButton = new Button();
			this.PictureBox1 = new PictureBox();
			((ISupportInitialize)this.PictureBox1).BeginInit();
			this.SuspendLayout();
			this.Label1.AutoSize = true;
			this.Label1.BackColor = Color.Transparent;
			this.Label1.Font = new Font("Tahoma", 13.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
			this.Label1.Location = new Point(9, 58);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(180, 17);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "Select OST File :";
			this.Label2.AutoSize = true;
			this.Label2.BackColor = Color.Transparent;
			this.Label2.Font = new Font("Tahoma", 13.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
			this.Label2.Location = new Point(7, 122);
			this.Label2.Name = "Label2";
			this.Label2.Size = new Size(152, 17);
			this.Label2.TabIndex = 2;
			this.Label2.Text = "Select Temp Folder :";
			this.selectedEDBFilePath.Enabled = false;
			this.selectedEDBFilePath.Location = new Point(9, 86);
			this.selectedEDBFilePath.Multiline = true;
			this.selectedEDBFilePath.Name = "selectedEDBFilePath";
			this.selectedEDBFilePath.Size = new Size(418, 26);
			this.selectedEDBFilePath.TabIndex = 3;
			this.selectedEDBTempPath.Enabled = false;
			this.selectedEDBTempPath.Location = new Point(10, 143);
			this.selectedEDBTempPath.Multiline = true;
			this.selectedEDBTempPath.Name = "selectedEDBTempPath";
			this.selectedEDBTempPath.Size = new Size(418, 26);
			this.selectedEDBTempPath.TabIndex = 5;
			this.Label3.AutoSize = true;
			this.Label3.BackColor = Color.Transparent;
			this.Label3.Font = new Font("Tahoma", 12.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
			this.Label3.ForeColor = Color.Olive;
			this.Label3.Location = new Point(9, 175);
			this.Label3.Name = "Label3";
			this.Label3.Size = new Size(219, 16);
			this.Label3.TabIndex = 13;
			this.Label3.Text = "Temporary files are stored in this folder.";
			this.cancelButton.BackColor = Color.FromArgb(107, 92, 115);
			this.cancelButton.FlatStyle = FlatStyle.Flat;
			this.cancelButton.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
			this.cancelButton.ForeColor = Color.White;
			this.cancelButton.Location = new Point(287, 197);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(108, 36);
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.cancelButton.UseVisualStyleBackColor = false;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			this.BrowseOST.Image = (Image)global::CymeFen.Properties.Resources.GetBitmap3();
			this.BrowseOST.Location = new Point(433, 84);
			this.BrowseOST.Name = "BrowseOST";
			this.BrowseOST.Size = new Size(105, 30);
			this.BrowseOST.TabIndex = 6;
			this.BrowseOST.Text = "Browse";
			this.BrowseOST.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.BrowseOST.UseVisualStyleBackColor = true;
			this.BrowseOST.Click += new EventHandler(this.BrowseOST_Click);
			this.browseTempButton.Image = (Image)global::CymeFen.Properties.Resources.GetBitmap3();
			this.browseTempButton.Location = new Point(434, 143);
			this.browseTempButton.Name = "browseTempButton";
			this.browseTempButton.Size = new Size(105, 30);
			this.browseTempButton.TabIndex = 8;
			this.browseTempButton.Text = "Browse";
			this.browseTempButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.browseTempButton.UseVisualStyleBackColor = true;
			this.browseTempButton.Click += new EventHandler(this.browseTempButton_Click);
			this.okButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.okButton.BackColor = Color.FromArgb(75, 181, 73);
			this.okButton.BackgroundImageLayout = ImageLayout.None;
			this.okButton.FlatStyle = FlatStyle.Flat;
			this.okButton.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
			this.okButton.ForeColor = Color.White;
			this.okButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.okButton.Location = new Point(168, 197);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(109, 35);
			this.okButton.TabIndex = 9;
			this.okButton.Text = "OK";
			this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.okButton.UseVisualStyleBackColor = false;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.PictureBox1.BackColor = Color.Transparent;
			this.PictureBox1.Image = (Image)resources.GetObject("PictureBox1.Image");
			this.PictureBox1.Location = new Point(181, 5);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new Size(182, 42);
			this.PictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.PictureBox1.TabIndex = 45;
			this.PictureBox1.TabStop = false;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
			this.ClientSize = new Size(549, 246);
			this.Controls.Add(this.PictureBox1);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.BrowseOST);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.selectedEDBFilePath);
			this.Controls.Add(this.browseTempButton);
			this.Controls.Add(this.selectedEDBTempPath);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BrowseLoadDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select File";
			this.Load += new EventHandler(this.BrowseLoadDialog_Load);
			((ISupportInitialize)this.PictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
