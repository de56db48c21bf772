using Guifreaks.NavigationBar;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using Aspose.Email.Mapi;

using Exception = System.Exception;
using System.Collections.Concurrent;
using Application = System.Windows.Forms.Application;
using Point = System.Drawing.Point;
using System.Management;
using Aspose.Email;
using System.ComponentModel;
using System.Security.Permissions;
using BrightIdeasSoftware;


namespace CymeFen
{
    public partial class CymeFen : Form
    {
        

        /// <summary>
        /// Builds the whole window; layout stays suspended until the end, and each
        /// resources.GetObject key must match an entry in the form's resource file or loading
        /// throws.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CymeFen));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.howToUseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.demoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.openSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.saveSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.office365Button = new System.Windows.Forms.ToolStripButton();
            this.office365Separator = new System.Windows.Forms.ToolStripSeparator();
            this.BuyButton = new System.Windows.Forms.ToolStripButton();
            this.buySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ActivateButton = new System.Windows.Forms.ToolStripButton();
            this.activateSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.navigationBar = new Guifreaks.NavigationBar.NaviBar(this.components);
            this.ContactsBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.ContactsTree = new System.Windows.Forms.TreeView();
            this.folderImageList = new System.Windows.Forms.ImageList(this.components);
            this.AppointmentsBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.AppointmentsTree = new System.Windows.Forms.TreeView();
            this.DefaultBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.folderTree = new System.Windows.Forms.TreeView();
            this.OtherBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.OtherTree = new System.Windows.Forms.TreeView();
            this.CalendarBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.CalendarTree = new System.Windows.Forms.TreeView();
            this.MailBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.MailTree = new System.Windows.Forms.TreeView();
            this.TasksBand = new Guifreaks.NavigationBar.NaviBand(this.components);
            this.TasksTree = new System.Windows.Forms.TreeView();
            this.listSplitContainer = new System.Windows.Forms.SplitContainer();
            this.messageListView = new BrightIdeasSoftware.FastObjectListView();
            this.checkColumn = new BrightIdeasSoftware.OLVColumn();
            this.attachmentColumn = new BrightIdeasSoftware.OLVColumn();
            this.typeColumn = new BrightIdeasSoftware.OLVColumn();
            this.fromColumn = new BrightIdeasSoftware.OLVColumn();
            this.subjectColumn = new BrightIdeasSoftware.OLVColumn();
            this.dateColumn = new BrightIdeasSoftware.OLVColumn();
            this.messageImageList = new System.Windows.Forms.ImageList(this.components);
            this.previewTabControl = new System.Windows.Forms.TabControl();
            this.messageTabPage = new System.Windows.Forms.TabPage();
            this.OfferBrowser = new System.Windows.Forms.WebBrowser();
            this.attachmentTabPage = new System.Windows.Forms.TabPage();
            this.attachmentListView = new System.Windows.Forms.ListView();
            this.folderTreePanel = new System.Windows.Forms.Panel();
            this.dateTextBox = new System.Windows.Forms.TextBox();
            this.ccTextBox = new System.Windows.Forms.TextBox();
            this.toTextBox = new System.Windows.Forms.TextBox();
            this.subjectTextBox = new System.Windows.Forms.TextBox();
            this.fromTextBox = new System.Windows.Forms.TextBox();
            this.sourceFileLabel = new System.Windows.Forms.Label();
            this.destinationLabel = new System.Windows.Forms.Label();
            this.toLabel = new System.Windows.Forms.Label();
            this.subjectLabel = new System.Windows.Forms.Label();
            this.fromLabel = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.imapButton = new System.Windows.Forms.ToolStripButton();
            this.imapSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).BeginInit();
            this.navigationBar.SuspendLayout();
            this.ContactsBand.ClientArea.SuspendLayout();
            this.ContactsBand.SuspendLayout();
            this.AppointmentsBand.ClientArea.SuspendLayout();
            this.AppointmentsBand.SuspendLayout();
            this.DefaultBand.ClientArea.SuspendLayout();
            this.DefaultBand.SuspendLayout();
            this.OtherBand.ClientArea.SuspendLayout();
            this.OtherBand.SuspendLayout();
            this.CalendarBand.ClientArea.SuspendLayout();
            this.CalendarBand.SuspendLayout();
            this.MailBand.ClientArea.SuspendLayout();
            this.MailBand.SuspendLayout();
            this.TasksBand.ClientArea.SuspendLayout();
            this.TasksBand.SuspendLayout();
            this.listSplitContainer.Panel1.SuspendLayout();
            this.listSplitContainer.Panel2.SuspendLayout();
            this.listSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.messageListView)).BeginInit();
            this.previewTabControl.SuspendLayout();
            this.messageTabPage.SuspendLayout();
            this.attachmentTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.AutoSize = false;
            this.menuStrip.BackColor = System.Drawing.Color.White;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.helpMenuItem,
            this.aboutMenuItem,
            this.howToUseMenuItem,
            this.demoMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip1";
            this.menuStrip.Size = new System.Drawing.Size(997, 27);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.BackColor = System.Drawing.Color.Transparent;
            this.fileMenuItem.CheckOnClick = true;
            this.fileMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openMenuItem,
            this.exportMenuItem,
            this.exitMenuItem});
            this.fileMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.fileMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("fileMenuItem.Image")));
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Size = new System.Drawing.Size(46, 23);
            this.fileMenuItem.Text = "FILE";
            // 
            // openMenuItem
            // 
            this.openMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openMenuItem.Image")));
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Size = new System.Drawing.Size(154, 22);
            this.openMenuItem.Text = "Add GalnoRo OST ...";
            this.openMenuItem.Click += new System.EventHandler(this.ShowBrowseDialog);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportMenuItem.Image")));
            this.exportMenuItem.Name = "exportMenuItem";
            this.exportMenuItem.Size = new System.Drawing.Size(154, 22);
            this.exportMenuItem.Text = "Add Folder DIR";
            this.exportMenuItem.Click += new System.EventHandler(this.ExportFromMenu);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitMenuItem.Image")));
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Size = new System.Drawing.Size(154, 22);
            this.exitMenuItem.Text = "Export ...";
            this.exitMenuItem.Click += new System.EventHandler(this.ExitClicked);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("helpMenuItem.Image")));
            this.helpMenuItem.Name = "helpMenuItem";
            this.helpMenuItem.Size = new System.Drawing.Size(65, 23);
            this.helpMenuItem.Text = "VIEW";
            this.helpMenuItem.Click += new System.EventHandler(this.OpenHelpUrl);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.aboutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutMenuItem.Image")));
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Size = new System.Drawing.Size(76, 23);
            this.aboutMenuItem.Text = "HELP";
            this.aboutMenuItem.Click += new System.EventHandler(this.OpenLicenseDialog);
            // 
            // howToUseMenuItem
            // 
            this.howToUseMenuItem.BackColor = System.Drawing.Color.Transparent;
            this.howToUseMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.howToUseMenuItem.ForeColor = System.Drawing.Color.Black;
            this.howToUseMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("howToUseMenuItem.Image")));
            this.howToUseMenuItem.Name = "howToUseMenuItem";
            this.howToUseMenuItem.Size = new System.Drawing.Size(97, 23);
            this.howToUseMenuItem.Text = "วิธีใช้โปรแกรม";
            this.howToUseMenuItem.Click += new System.EventHandler(this.OpenReviewForm);
            // 
            // demoMenuItem
            // 
            this.demoMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(92)))), ((int)(((byte)(115)))));
            this.demoMenuItem.ForeColor = System.Drawing.Color.White;
            this.demoMenuItem.Name = "demoMenuItem";
            this.demoMenuItem.Size = new System.Drawing.Size(195, 23);
            this.demoMenuItem.Text = "ห้ามแก้ไขอ่อบเจ็ค GalnoRo";
            this.demoMenuItem.Visible = false;
            this.demoMenuItem.Click += new System.EventHandler(this.OpenDemoUrl);
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openButton,
            this.openSeparator,
            this.saveButton,
            this.saveSeparator,
            this.office365Button,
            this.office365Separator,
            this.imapButton,
            this.imapSeparator,
            this.BuyButton,
            this.buySeparator,
            this.ActivateButton,
            this.activateSeparator,
            this.exitButton});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Location = new System.Drawing.Point(0, 27);
            this.toolStrip.Name = "toolStrip1";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip.Size = new System.Drawing.Size(997, 54);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // openButton
            // 
            this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("openButton.Image")));
            this.openButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(108, 51);
            this.openButton.Text = "เพิ่ม GalnoRo OST";
            this.openButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.openButton.Click += new System.EventHandler(this.OpenMailboxFromButton);
            // 
            // openSeparator
            //
            this.openSeparator.Name = "openSeparator";
            this.openSeparator.Size = new System.Drawing.Size(6, 54);
            // 
            // saveButton
            // 
            this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject("saveButton.Image")));
            this.saveButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(107, 51);
            this.saveButton.Text = "เพิ่มโฟลเดอร์ ";
            this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.saveButton.Click += new System.EventHandler(this.OpenSaveOptions);
            // 
            // saveSeparator
            // 
            this.saveSeparator.Name = "saveSeparator";
            this.saveSeparator.Size = new System.Drawing.Size(6, 54);
            // 
            // office365Button
            // 
            this.office365Button.Image = ((System.Drawing.Image)(resources.GetObject("office365Button.Image")));
            this.office365Button.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.office365Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.office365Button.Name = "office365Button";
            this.office365Button.Size = new System.Drawing.Size(118, 51);
            this.office365Button.Text = "ค้นหา  /  กรอง";
            this.office365Button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.office365Button.Click += new System.EventHandler(this.ExportToOffice365Primary);
            // 
            // office365Separator
            // 
            this.office365Separator.Name = "office365Separator";
            this.office365Separator.Size = new System.Drawing.Size(6, 54);
            // 
            // BuyButton
            // 
            this.BuyButton.Image = ((System.Drawing.Image)(resources.GetObject("BuyButton.Image")));
            this.BuyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.BuyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BuyButton.Name = "BuyButton";
            this.BuyButton.Size = new System.Drawing.Size(113, 51);
            this.BuyButton.Text = "ส่งออกไฟล์ PST";
            this.BuyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BuyButton.Click += new System.EventHandler(this.OpenBuyPage);
            // 
            // buySeparator
            // 
            this.buySeparator.Name = "buySeparator";
            this.buySeparator.Size = new System.Drawing.Size(6, 54);
            // 
            // ActivateButton
            // 
            this.ActivateButton.Image = ((System.Drawing.Image)(resources.GetObject("ActivateButton.Image")));
            this.ActivateButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ActivateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ActivateButton.Name = "ActivateButton";
            this.ActivateButton.Size = new System.Drawing.Size(119, 51);
            this.ActivateButton.Text = "ส่งออกเป็น PDF";
            this.ActivateButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ActivateButton.Click += new System.EventHandler(this.OpenActivateForm);
            // 
            // activateSeparator
            // 
            this.activateSeparator.Name = "activateSeparator";
            this.activateSeparator.Size = new System.Drawing.Size(6, 54);
            // 
            // exitButton
            // 
            this.exitButton.Image = ((System.Drawing.Image)(resources.GetObject("exitButton.Image")));
            this.exitButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.exitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exitButton.Name = "exitButton";
            this.exitButton.Size = new System.Drawing.Size(84, 51);
            this.exitButton.Text = "ตัวเลือก";
            this.exitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.exitButton.Click += new System.EventHandler(this.CloseClicked);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 677);
            this.statusStrip.Name = "statusStrip1";
            this.statusStrip.Size = new System.Drawing.Size(997, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(400, 16);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mainSplitContainer.Location = new System.Drawing.Point(6, 84);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.navigationBar);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.listSplitContainer);
            this.mainSplitContainer.Size = new System.Drawing.Size(985, 590);
            this.mainSplitContainer.SplitterDistance = 259;
            this.mainSplitContainer.TabIndex = 3;
            // 
            // navigationBar
            // 
            this.navigationBar.ActiveBand = this.ContactsBand;
            this.navigationBar.AutoScroll = true;
            this.navigationBar.BackColor = System.Drawing.Color.White;
            this.navigationBar.ButtonHeight = 35;
            this.navigationBar.Controls.Add(this.ContactsBand);
            this.navigationBar.Controls.Add(this.AppointmentsBand);
            this.navigationBar.Controls.Add(this.DefaultBand);
            this.navigationBar.Controls.Add(this.OtherBand);
            this.navigationBar.Controls.Add(this.CalendarBand);
            this.navigationBar.Controls.Add(this.MailBand);
            this.navigationBar.Controls.Add(this.TasksBand);
            this.navigationBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationBar.HeaderHeight = 32;
            this.navigationBar.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.navigationBar.Location = new System.Drawing.Point(0, 0);
            this.navigationBar.MinimizedButtonWidth = 32;
            this.navigationBar.MinimizedPanelHeight = 35;
            this.navigationBar.Name = "navigationBar";
            this.navigationBar.ShowCollapseButton = false;
            this.navigationBar.Size = new System.Drawing.Size(259, 590);
            this.navigationBar.TabIndex = 4;
            this.navigationBar.Text = "naviBar1";
            this.navigationBar.ActiveBandChanging += new Guifreaks.NavigationBar.NaviBandEventHandler(this.OnActiveBandChanged);
            // 
            // ContactsBand.ClientArea
            // 
            this.ContactsBand.ClientArea.Controls.Add(this.ContactsTree);
            this.ContactsBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.ContactsBand.ClientArea.Name = "ClientArea";
            this.ContactsBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.ContactsBand.ClientArea.TabIndex = 0;
            this.ContactsBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("ContactsBand.LargeImage")));
            this.ContactsBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.ContactsBand.Location = new System.Drawing.Point(1, 32);
            this.ContactsBand.Name = "ContactsBand";
            this.ContactsBand.Size = new System.Drawing.Size(257, 515);
            this.ContactsBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("ContactsBand.SmallImage")));
            this.ContactsBand.TabIndex = 3;
            this.ContactsBand.Text = "Inbox";
            // 
            // ContactsTree
            // 
            this.ContactsTree.CheckBoxes = true;
            this.ContactsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContactsTree.ImageIndex = 0;
            this.ContactsTree.ImageList = this.folderImageList;
            this.ContactsTree.Location = new System.Drawing.Point(0, 0);
            this.ContactsTree.Name = "ContactsTree";
            this.ContactsTree.SelectedImageIndex = 0;
            this.ContactsTree.Size = new System.Drawing.Size(257, 515);
            this.ContactsTree.TabIndex = 18;
            this.ContactsTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ContactsTreeAfterCheck);
            this.ContactsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ContactsTreeAfterSelect);
            // 
            // folderImageList
            // 
            this.folderImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("folderImageList.ImageStream")));
            this.folderImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.folderImageList.Images.SetKeyName(0, "default (1).png");
            this.folderImageList.Images.SetKeyName(1, "pst.png");
            this.folderImageList.Images.SetKeyName(2, "blue_file.png");
            this.folderImageList.Images.SetKeyName(3, "open.png");
            this.folderImageList.Images.SetKeyName(4, "imap_new1.png");
            this.folderImageList.Images.SetKeyName(5, "default (2).png");
            this.folderImageList.Images.SetKeyName(6, "default (4).png");
            this.folderImageList.Images.SetKeyName(7, "default (6).png");
            this.folderImageList.Images.SetKeyName(8, "default (3).png");
            this.folderImageList.Images.SetKeyName(9, "default5.png");
            this.folderImageList.Images.SetKeyName(10, "imap_new2.png");
            this.folderImageList.Images.SetKeyName(11, "imap_new3.png");
            this.folderImageList.Images.SetKeyName(12, "imap_new4.png");
            this.folderImageList.Images.SetKeyName(13, "formmailcenterbtnNEW.png");
            this.folderImageList.Images.SetKeyName(14, "imap_172.png");
            // 
            // AppointmentsBand.ClientArea
            // 
            this.AppointmentsBand.ClientArea.Controls.Add(this.AppointmentsTree);
            this.AppointmentsBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.AppointmentsBand.ClientArea.Name = "ClientArea";
            this.AppointmentsBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.AppointmentsBand.ClientArea.TabIndex = 0;
            this.AppointmentsBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("AppointmentsBand.LargeImage")));
            this.AppointmentsBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.AppointmentsBand.Location = new System.Drawing.Point(1, 32);
            this.AppointmentsBand.Name = "AppointmentsBand";
            this.AppointmentsBand.Size = new System.Drawing.Size(257, 515);
            this.AppointmentsBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("AppointmentsBand.SmallImage")));
            this.AppointmentsBand.TabIndex = 14;
            this.AppointmentsBand.Text = "Drafts";
            // 
            // AppointmentsTree
            // 
            this.AppointmentsTree.CheckBoxes = true;
            this.AppointmentsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppointmentsTree.ImageIndex = 0;
            this.AppointmentsTree.ImageList = this.folderImageList;
            this.AppointmentsTree.Location = new System.Drawing.Point(0, 0);
            this.AppointmentsTree.Name = "AppointmentsTree";
            this.AppointmentsTree.SelectedImageIndex = 0;
            this.AppointmentsTree.Size = new System.Drawing.Size(257, 515);
            this.AppointmentsTree.TabIndex = 18;
            this.AppointmentsTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.AppointmentsTreeAfterCheck);
            this.AppointmentsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.AppointmentsTreeAfterSelect);
            // 
            // DefaultBand.ClientArea
            // 
            this.DefaultBand.ClientArea.Controls.Add(this.folderTree);
            this.DefaultBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.DefaultBand.ClientArea.Name = "ClientArea";
            this.DefaultBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.DefaultBand.ClientArea.TabIndex = 0;
            this.DefaultBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("DefaultBand.LargeImage")));
            this.DefaultBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.DefaultBand.Location = new System.Drawing.Point(1, 32);
            this.DefaultBand.Name = "DefaultBand";
            this.DefaultBand.Size = new System.Drawing.Size(257, 515);
            this.DefaultBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("DefaultBand.SmallImage")));
            this.DefaultBand.TabIndex = 0;
            this.DefaultBand.Text = "naviBar1";
            // 
            // folderTree
            // 
            this.folderTree.BackColor = System.Drawing.Color.White;
            this.folderTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.folderTree.CheckBoxes = true;
            this.folderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderTree.ImageIndex = 0;
            this.folderTree.ImageList = this.folderImageList;
            this.folderTree.Location = new System.Drawing.Point(0, 0);
            this.folderTree.Name = "folderTree";
            this.folderTree.SelectedImageIndex = 0;
            this.folderTree.Size = new System.Drawing.Size(257, 515);
            this.folderTree.TabIndex = 0;
            this.folderTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.FolderTreeAfterCheck);
            this.folderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnFolderSelected);
            // 
            // OtherBand.ClientArea
            // 
            this.OtherBand.ClientArea.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.OtherBand.ClientArea.Controls.Add(this.OtherTree);
            this.OtherBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.OtherBand.ClientArea.Name = "ClientArea";
            this.OtherBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.OtherBand.ClientArea.TabIndex = 0;
            this.OtherBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("OtherBand.LargeImage")));
            this.OtherBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.OtherBand.Location = new System.Drawing.Point(1, 32);
            this.OtherBand.Name = "OtherBand";
            this.OtherBand.Size = new System.Drawing.Size(257, 515);
            this.OtherBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("OtherBand.SmallImage")));
            this.OtherBand.TabIndex = 1;
            this.OtherBand.Text = "Sent Mail";
            // 
            // OtherTree
            // 
            this.OtherTree.CheckBoxes = true;
            this.OtherTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OtherTree.ImageIndex = 0;
            this.OtherTree.ImageList = this.folderImageList;
            this.OtherTree.Location = new System.Drawing.Point(0, 0);
            this.OtherTree.Name = "OtherTree";
            this.OtherTree.SelectedImageIndex = 0;
            this.OtherTree.Size = new System.Drawing.Size(257, 515);
            this.OtherTree.TabIndex = 18;
            this.OtherTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OtherTreeAfterCheck);
            this.OtherTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OtherTreeAfterSelect);
            // 
            // CalendarBand.ClientArea
            // 
            this.CalendarBand.ClientArea.Controls.Add(this.CalendarTree);
            this.CalendarBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.CalendarBand.ClientArea.Name = "ClientArea";
            this.CalendarBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.CalendarBand.ClientArea.TabIndex = 0;
            this.CalendarBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("CalendarBand.LargeImage")));
            this.CalendarBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.CalendarBand.Location = new System.Drawing.Point(1, 32);
            this.CalendarBand.Name = "CalendarBand";
            this.CalendarBand.Size = new System.Drawing.Size(257, 515);
            this.CalendarBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("CalendarBand.SmallImage")));
            this.CalendarBand.TabIndex = 5;
            this.CalendarBand.Text = "Outbox";
            // 
            // CalendarTree
            // 
            this.CalendarTree.CheckBoxes = true;
            this.CalendarTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CalendarTree.ImageIndex = 0;
            this.CalendarTree.ImageList = this.folderImageList;
            this.CalendarTree.Location = new System.Drawing.Point(0, 0);
            this.CalendarTree.Name = "CalendarTree";
            this.CalendarTree.SelectedImageIndex = 0;
            this.CalendarTree.Size = new System.Drawing.Size(257, 515);
            this.CalendarTree.TabIndex = 18;
            this.CalendarTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.CalendarTreeAfterCheck);
            this.CalendarTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.CalendarTreeAfterSelect);
            // 
            // MailBand.ClientArea
            // 
            this.MailBand.ClientArea.Controls.Add(this.MailTree);
            this.MailBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.MailBand.ClientArea.Name = "ClientArea";
            this.MailBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.MailBand.ClientArea.TabIndex = 0;
            this.MailBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("MailBand.LargeImage")));
            this.MailBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.MailBand.Location = new System.Drawing.Point(1, 32);
            this.MailBand.Name = "MailBand";
            this.MailBand.Size = new System.Drawing.Size(257, 515);
            this.MailBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("MailBand.SmallImage")));
            this.MailBand.TabIndex = 2;
            this.MailBand.Text = "Junk Email";
            this.MailBand.Click += new System.EventHandler(this.MailBandClicked);
            // 
            // MailTree
            // 
            this.MailTree.CheckBoxes = true;
            this.MailTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MailTree.ImageIndex = 0;
            this.MailTree.ImageList = this.folderImageList;
            this.MailTree.Location = new System.Drawing.Point(0, 0);
            this.MailTree.Name = "MailTree";
            this.MailTree.SelectedImageIndex = 0;
            this.MailTree.Size = new System.Drawing.Size(257, 515);
            this.MailTree.TabIndex = 18;
            this.MailTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.MailTreeAfterCheck);
            this.MailTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MailTreeAfterSelect);
            // 
            // TasksBand.ClientArea
            // 
            this.TasksBand.ClientArea.Controls.Add(this.TasksTree);
            this.TasksBand.ClientArea.Location = new System.Drawing.Point(0, 0);
            this.TasksBand.ClientArea.Name = "ClientArea";
            this.TasksBand.ClientArea.Size = new System.Drawing.Size(257, 515);
            this.TasksBand.ClientArea.TabIndex = 0;
            this.TasksBand.LargeImage = ((System.Drawing.Image)(resources.GetObject("TasksBand.LargeImage")));
            this.TasksBand.LayoutStyle = Guifreaks.NavigationBar.NaviLayoutStyle.Office2007Silver;
            this.TasksBand.Location = new System.Drawing.Point(1, 32);
            this.TasksBand.Name = "TasksBand";
            this.TasksBand.Size = new System.Drawing.Size(257, 515);
            this.TasksBand.SmallImage = ((System.Drawing.Image)(resources.GetObject("TasksBand.SmallImage")));
            this.TasksBand.TabIndex = 4;
            this.TasksBand.Text = "Deleted Items";
            // 
            // TasksTree
            // 
            this.TasksTree.CheckBoxes = true;
            this.TasksTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TasksTree.ImageIndex = 0;
            this.TasksTree.ImageList = this.folderImageList;
            this.TasksTree.Location = new System.Drawing.Point(0, 0);
            this.TasksTree.Name = "TasksTree";
            this.TasksTree.SelectedImageIndex = 0;
            this.TasksTree.Size = new System.Drawing.Size(257, 515);
            this.TasksTree.TabIndex = 18;
            this.TasksTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TasksTreeAfterCheck);
            this.TasksTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TasksTreeAfterSelect);
            // 
            // listSplitContainer
            // 
            this.listSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.listSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.listSplitContainer.Name = "listSplitContainer";
            this.listSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // listSplitContainer.Panel1
            // 
            this.listSplitContainer.Panel1.Controls.Add(this.messageListView);
            // 
            // listSplitContainer.Panel2
            // 
            this.listSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.listSplitContainer.Panel2.Controls.Add(this.previewTabControl);
            this.listSplitContainer.Panel2.Controls.Add(this.folderTreePanel);
            this.listSplitContainer.Panel2.Controls.Add(this.dateTextBox);
            this.listSplitContainer.Panel2.Controls.Add(this.ccTextBox);
            this.listSplitContainer.Panel2.Controls.Add(this.toTextBox);
            this.listSplitContainer.Panel2.Controls.Add(this.subjectTextBox);
            this.listSplitContainer.Panel2.Controls.Add(this.fromTextBox);
            this.listSplitContainer.Panel2.Controls.Add(this.sourceFileLabel);
            this.listSplitContainer.Panel2.Controls.Add(this.destinationLabel);
            this.listSplitContainer.Panel2.Controls.Add(this.toLabel);
            this.listSplitContainer.Panel2.Controls.Add(this.subjectLabel);
            this.listSplitContainer.Panel2.Controls.Add(this.fromLabel);
            this.listSplitContainer.Size = new System.Drawing.Size(722, 590);
            this.listSplitContainer.SplitterDistance = 253;
            this.listSplitContainer.TabIndex = 0;
            // 
            // messageListView
            // 
            this.messageListView.AllColumns.Add(this.checkColumn);
            this.messageListView.AllColumns.Add(this.attachmentColumn);
            this.messageListView.AllColumns.Add(this.typeColumn);
            this.messageListView.AllColumns.Add(this.fromColumn);
            this.messageListView.AllColumns.Add(this.subjectColumn);
            this.messageListView.AllColumns.Add(this.dateColumn);
            this.messageListView.AllowColumnReorder = true;
            this.messageListView.AllowDrop = true;
            this.messageListView.AlternateRowBackColor = System.Drawing.Color.MintCream;
            this.messageListView.BackColor = System.Drawing.Color.White;
            this.messageListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageListView.CellEditTabChangesRows = true;
            this.messageListView.CellEditUseWholeCell = false;
            this.messageListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.checkColumn,
            this.attachmentColumn,
            this.typeColumn,
            this.fromColumn,
            this.subjectColumn,
            this.dateColumn});
            this.messageListView.Cursor = System.Windows.Forms.Cursors.Default;
            this.messageListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageListView.FullRowSelect = true;
            this.messageListView.GridLines = true;
            this.messageListView.HeaderWordWrap = true;
            this.messageListView.HideSelection = false;
            this.messageListView.HighlightBackgroundColor = System.Drawing.Color.Empty;
            this.messageListView.HighlightForegroundColor = System.Drawing.Color.Empty;
            this.messageListView.IncludeColumnHeadersInCopy = true;
            this.messageListView.LargeImageList = this.messageImageList;
            this.messageListView.Location = new System.Drawing.Point(0, 0);
            this.messageListView.Name = "messageListView";
            this.messageListView.RowHeight = 20;
            this.messageListView.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.messageListView.ShowGroups = false;
            this.messageListView.ShowImagesOnSubItems = true;
            this.messageListView.Size = new System.Drawing.Size(720, 251);
            this.messageListView.SmallImageList = this.messageImageList;
            this.messageListView.StateImageList = this.messageImageList;
            this.messageListView.TabIndex = 0;
            this.messageListView.UnfocusedSelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.messageListView.UnfocusedSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.messageListView.UseCompatibleStateImageBehavior = false;
            this.messageListView.UseSubItemCheckBoxes = true;
            this.messageListView.View = System.Windows.Forms.View.Details;
            this.messageListView.VirtualMode = true;
            this.messageListView.SelectedIndexChanged += new System.EventHandler(this.OnMessageSelected);
            // 
            // checkColumn
            // 
            this.checkColumn.AspectName = "";
            this.checkColumn.HeaderCheckBox = true;
            this.checkColumn.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.checkColumn.MaximumWidth = 1;
            this.checkColumn.Text = "Checked";
            this.checkColumn.Width = 1;
            // 
            // attachmentColumn
            // 
            this.attachmentColumn.AspectName = "";
            this.attachmentColumn.ButtonMaxWidth = 80;
            this.attachmentColumn.HeaderImageKey = "mail_attach.png";
            this.attachmentColumn.ImageAspectName = "";
            this.attachmentColumn.MaximumWidth = 80;
            this.attachmentColumn.Text = "";
            this.attachmentColumn.ToolTipText = "mail_attach.png";
            this.attachmentColumn.Width = 80;
            // 
            // typeColumn
            // 
            this.typeColumn.AspectName = "";
            this.typeColumn.ButtonMaxWidth = 90;
            this.typeColumn.HeaderImageKey = "flag_red.png";
            this.typeColumn.MaximumWidth = 90;
            this.typeColumn.Text = "";
            this.typeColumn.Width = 90;
            // 
            // fromColumn
            // 
            this.fromColumn.AspectName = "From";
            this.fromColumn.Text = "From";
            this.fromColumn.Width = 209;
            // 
            // subjectColumn
            // 
            this.subjectColumn.AspectName = "Subject";
            this.subjectColumn.FillsFreeSpace = true;
            this.subjectColumn.Text = "Subject";
            this.subjectColumn.Width = 277;
            // 
            // dateColumn
            // 
            this.dateColumn.AspectName = "Date";
            this.dateColumn.Text = "Date";
            this.dateColumn.Width = 200;
            // 
            // messageImageList
            // 
            this.messageImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("messageImageList.ImageStream")));
            this.messageImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.messageImageList.Images.SetKeyName(0, "mailread.png");
            this.messageImageList.Images.SetKeyName(1, "envelope_letter_.png");
            this.messageImageList.Images.SetKeyName(2, "mail_attach.png");
            this.messageImageList.Images.SetKeyName(3, "20797634-Flag-sign-isolated-on-white-background-with-clipping-path.jpg");
            this.messageImageList.Images.SetKeyName(4, "w0EoN.jpg");
            this.messageImageList.Images.SetKeyName(5, "43464296-cute-cartoon-funny-outlined-funny-turquoise-smiling-emoticon-with-let-s-get-started-text-smil.jpg");
            this.messageImageList.Images.SetKeyName(6, "default_blank.PNG");
            this.messageImageList.Images.SetKeyName(7, "blue_file.png");
            // 
            // previewTabControl
            // 
            this.previewTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.previewTabControl.Controls.Add(this.messageTabPage);
            this.previewTabControl.Controls.Add(this.attachmentTabPage);
            this.previewTabControl.Location = new System.Drawing.Point(-1, 77);
            this.previewTabControl.Name = "previewTabControl";
            this.previewTabControl.Padding = new System.Drawing.Point(12, 5);
            this.previewTabControl.SelectedIndex = 0;
            this.previewTabControl.Size = new System.Drawing.Size(721, 241);
            this.previewTabControl.TabIndex = 17;
            // 
            // messageTabPage
            // 
            this.messageTabPage.Controls.Add(this.OfferBrowser);
            this.messageTabPage.Location = new System.Drawing.Point(4, 26);
            this.messageTabPage.Name = "messageTabPage";
            this.messageTabPage.Padding = new System.Windows.Forms.Padding(2);
            this.messageTabPage.Size = new System.Drawing.Size(713, 211);
            this.messageTabPage.TabIndex = 0;
            this.messageTabPage.Text = "Message";
            this.messageTabPage.UseVisualStyleBackColor = true;
            // 
            // OfferBrowser
            // 
            this.OfferBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OfferBrowser.Location = new System.Drawing.Point(2, 2);
            this.OfferBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.OfferBrowser.Name = "OfferBrowser";
            this.OfferBrowser.Size = new System.Drawing.Size(709, 207);
            this.OfferBrowser.TabIndex = 2;
            // 
            // attachmentTabPage
            // 
            this.attachmentTabPage.Controls.Add(this.attachmentListView);
            this.attachmentTabPage.Location = new System.Drawing.Point(4, 26);
            this.attachmentTabPage.Name = "attachmentTabPage";
            this.attachmentTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.attachmentTabPage.Size = new System.Drawing.Size(713, 211);
            this.attachmentTabPage.TabIndex = 1;
            this.attachmentTabPage.Text = "Attachment";
            this.attachmentTabPage.UseVisualStyleBackColor = true;
            // 
            // attachmentListView
            // 
            this.attachmentListView.BackColor = System.Drawing.Color.White;
            this.attachmentListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.attachmentListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attachmentListView.Location = new System.Drawing.Point(3, 3);
            this.attachmentListView.Name = "attachmentListView";
            this.attachmentListView.Size = new System.Drawing.Size(707, 205);
            this.attachmentListView.TabIndex = 9;
            this.attachmentListView.UseCompatibleStateImageBehavior = false;
            // 
            // folderTreePanel
            // 
            this.folderTreePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.folderTreePanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.folderTreePanel.Location = new System.Drawing.Point(0, 76);
            this.folderTreePanel.Name = "folderTreePanel";
            this.folderTreePanel.Size = new System.Drawing.Size(720, 1);
            this.folderTreePanel.TabIndex = 16;
            // 
            // dateTextBox
            // 
            this.dateTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.dateTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dateTextBox.Enabled = false;
            this.dateTextBox.Location = new System.Drawing.Point(405, 9);
            this.dateTextBox.Name = "dateTextBox";
            this.dateTextBox.Size = new System.Drawing.Size(309, 13);
            this.dateTextBox.TabIndex = 14;
            this.dateTextBox.Text = "ObjFileName";
            // 
            // ccTextBox
            // 
            this.ccTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ccTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ccTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ccTextBox.Enabled = false;
            this.ccTextBox.Location = new System.Drawing.Point(402, 32);
            this.ccTextBox.Name = "ccTextBox";
            this.ccTextBox.Size = new System.Drawing.Size(312, 13);
            this.ccTextBox.TabIndex = 13;
            this.ccTextBox.Text = "ObjFileName";
            // 
            // toTextBox
            // 
            this.toTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.toTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.toTextBox.Enabled = false;
            this.toTextBox.Location = new System.Drawing.Point(56, 52);
            this.toTextBox.Name = "toTextBox";
            this.toTextBox.Size = new System.Drawing.Size(285, 13);
            this.toTextBox.TabIndex = 12;
            this.toTextBox.Text = "ObjFileName";
            // 
            // subjectTextBox
            // 
            this.subjectTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.subjectTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.subjectTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.subjectTextBox.Enabled = false;
            this.subjectTextBox.Location = new System.Drawing.Point(56, 26);
            this.subjectTextBox.Name = "subjectTextBox";
            this.subjectTextBox.Size = new System.Drawing.Size(263, 13);
            this.subjectTextBox.TabIndex = 11;
            this.subjectTextBox.Text = "ObjFileName";
            // 
            // fromTextBox
            // 
            this.fromTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fromTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.fromTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fromTextBox.Enabled = false;
            this.fromTextBox.Location = new System.Drawing.Point(56, 6);
            this.fromTextBox.Name = "fromTextBox";
            this.fromTextBox.Size = new System.Drawing.Size(261, 13);
            this.fromTextBox.TabIndex = 10;
            this.fromTextBox.Text = "ObjFileName";
            // 
            // sourceFileLabel
            // 
            this.sourceFileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sourceFileLabel.AutoSize = true;
            this.sourceFileLabel.Location = new System.Drawing.Point(360, 8);
            this.sourceFileLabel.Name = "sourceFileLabel";
            this.sourceFileLabel.Size = new System.Drawing.Size(39, 13);
            this.sourceFileLabel.TabIndex = 8;
            this.sourceFileLabel.Text = "ไฟล์ : ";
            // 
            // destinationLabel
            // 
            this.destinationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.destinationLabel.AutoSize = true;
            this.destinationLabel.Location = new System.Drawing.Point(360, 32);
            this.destinationLabel.Name = "destinationLabel";
            this.destinationLabel.Size = new System.Drawing.Size(29, 13);
            this.destinationLabel.TabIndex = 7;
            this.destinationLabel.Text = "VMB : ";
            // 
            // toLabel
            // 
            this.toLabel.AutoSize = true;
            this.toLabel.Location = new System.Drawing.Point(5, 52);
            this.toLabel.Name = "toLabel";
            this.toLabel.Size = new System.Drawing.Size(29, 13);
            this.toLabel.TabIndex = 6;
            this.toLabel.Text = "To : ";
            // 
            // subjectLabel
            // 
            this.subjectLabel.AutoSize = true;
            this.subjectLabel.Location = new System.Drawing.Point(4, 26);
            this.subjectLabel.Name = "subjectLabel";
            this.subjectLabel.Size = new System.Drawing.Size(52, 13);
            this.subjectLabel.TabIndex = 5;
            this.subjectLabel.Text = "Subject : ";
            // 
            // fromLabel
            // 
            this.fromLabel.AutoSize = true;
            this.fromLabel.Location = new System.Drawing.Point(5, 4);
            this.fromLabel.Name = "fromLabel";
            this.fromLabel.Size = new System.Drawing.Size(39, 13);
            this.fromLabel.TabIndex = 4;
            this.fromLabel.Text = "From : ";
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.logoPictureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.Location = new System.Drawing.Point(793, 33);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(182, 42);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.logoPictureBox.TabIndex = 4;
            this.logoPictureBox.TabStop = false;
            // 
            // imapButton
            // 
            this.imapButton.Image = ((System.Drawing.Image)(resources.GetObject("imapButton.Image")));
            this.imapButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.imapButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.imapButton.Name = "imapButton";
            this.imapButton.Size = new System.Drawing.Size(114, 51);
            this.imapButton.Text = "ค่าตัวเลือก";
            this.imapButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.imapButton.Click += new System.EventHandler(this.ExportToImapServer);
            // 
            // imapSeparator
            // 
            this.imapSeparator.Name = "imapSeparator";
            this.imapSeparator.Size = new System.Drawing.Size(6, 54);
            // 
            // CymeFen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(997, 699);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.ForeColor = System.Drawing.Color.Black;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "CymeFen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GalnoRo OST TO PST - ตัวแปลงอีเมล GalnoRo.OST ไปเป็น PST";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmClose);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).EndInit();
            this.navigationBar.ResumeLayout(false);
            this.ContactsBand.ClientArea.ResumeLayout(false);
            this.ContactsBand.ResumeLayout(false);
            this.AppointmentsBand.ClientArea.ResumeLayout(false);
            this.AppointmentsBand.ResumeLayout(false);
            this.DefaultBand.ClientArea.ResumeLayout(false);
            this.DefaultBand.ResumeLayout(false);
            this.OtherBand.ClientArea.ResumeLayout(false);
            this.OtherBand.ResumeLayout(false);
            this.CalendarBand.ClientArea.ResumeLayout(false);
            this.CalendarBand.ResumeLayout(false);
            this.MailBand.ClientArea.ResumeLayout(false);
            this.MailBand.ResumeLayout(false);
            this.TasksBand.ClientArea.ResumeLayout(false);
            this.TasksBand.ResumeLayout(false);
            this.listSplitContainer.Panel1.ResumeLayout(false);
            this.listSplitContainer.Panel2.ResumeLayout(false);
            this.listSplitContainer.Panel2.PerformLayout();
            this.listSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.messageListView)).EndInit();
            this.previewTabControl.ResumeLayout(false);
            this.messageTabPage.ResumeLayout(false);
            this.attachmentTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
