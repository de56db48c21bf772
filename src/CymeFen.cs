/*
 * Holds the state of a Windows Forms main window as one part of a partial class. It declares the
 * controls (menus, toolbar, status strip, split containers, a message list with its columns, a
 * preview browser and tabs, and a navigation bar whose bands each hold a tree), along with source
 * paths, message and folder lists, background workers and counters. Some flags, paths and
 * FormClosed handlers are static, so every instance shares them. The only behaviour here is
 * Dispose, which releases the components container and then runs the base Form cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using Guifreaks.NavigationBar;
using BrightIdeasSoftware;

namespace CymeFen
{
    public partial class CymeFen : Form
    {
        /// <summary>
        /// Container that Dispose releases. It may be null, which is why Dispose checks it before
        /// use.
        /// </summary>
        private IContainer components;

        private MenuStrip menuStrip;

        private ToolStrip toolStrip;

        private StatusStrip statusStrip;

        private SplitContainer mainSplitContainer;

        private SplitContainer listSplitContainer;

        private ToolStripMenuItem fileMenuItem;

        private ToolStripMenuItem openMenuItem;

        /// <summary>
        /// ObjectListView virtual list; the OLVColumn fields below define the columns it can show.
        /// </summary>
        private FastObjectListView messageListView;

        private OLVColumn attachmentColumn;

        private OLVColumn typeColumn;

        private OLVColumn fromColumn;

        private OLVColumn subjectColumn;

        private OLVColumn dateColumn;

        /// <summary>
        /// Embedded browser control; the form creates and owns it as one of its controls.
        /// </summary>
        private WebBrowser OfferBrowser;

        private OLVColumn checkColumn;

        private ListView attachmentListView;

        private Label sourceFileLabel;

        private Label destinationLabel;

        private Label toLabel;

        private Label subjectLabel;

        private Label fromLabel;

        private TextBox ccTextBox;

        private TextBox toTextBox;

        private TextBox subjectTextBox;

        private TextBox fromTextBox;

        private TextBox dateTextBox;

        private Panel folderTreePanel;

        private ToolStripButton openButton;

        private ToolStripSeparator openSeparator;

        private ToolStripButton saveButton;

        private ToolStripSeparator saveSeparator;

        private ToolStripButton exitButton;

        private ToolStripMenuItem exportMenuItem;

        private ToolStripMenuItem exitMenuItem;

        private ToolStripMenuItem helpMenuItem;

        private ToolStripMenuItem aboutMenuItem;

        private ToolStripStatusLabel statusLabel;

        private ImageList folderImageList;

        private ImageList messageImageList;

        private TabControl previewTabControl;

        private TabPage messageTabPage;

        private TabPage attachmentTabPage;

        private ToolStripButton office365Button;

        private ToolStripSeparator office365Separator;

        private ToolStripProgressBar progressBar;

        /// <summary>
        /// Navigation bar whose bands are declared below in pairs: each NaviBand field is followed
        /// by the TreeView field it goes with.
        /// </summary>
        private NaviBar navigationBar;

        private NaviBand DefaultBand;

        private TreeView folderTree;

        private NaviBand AppointmentsBand;

        private TreeView AppointmentsTree;

        private NaviBand MailBand;

        private TreeView MailTree;

        private NaviBand OtherBand;

        private TreeView OtherTree;

        private NaviBand CalendarBand;

        private TreeView CalendarTree;

        private NaviBand ContactsBand;

        private TreeView ContactsTree;

        private NaviBand TasksBand;

        private TreeView TasksTree;

        private PictureBox logoPictureBox;

        private ToolStripMenuItem howToUseMenuItem;

        private ToolStripButton BuyButton;

        private ToolStripSeparator buySeparator;

        private ToolStripButton ActivateButton;

        private ToolStripSeparator activateSeparator;

        private ToolStripMenuItem demoMenuItem;

        private ToolStripButton imapButton;

        private ToolStripSeparator imapSeparator;

        /// <summary>
        /// Static, so one value is shared by every CymeFen instance in the process rather than kept
        /// per window.
        /// </summary>
        private static bool isExporting;

        private string PrimaryOstPath;

        private string alternateRootPath;

        private string nsfFilePath;

        private string mboxFolderPath;

        private string emlFolderPath;

        private string msgFolderPath;

        private string ExportMode;

        /// <summary>
        /// The charset ExtractCharset gives when a text names none it can use (empty). Static, like
        /// logFilePath and installPath, so it holds one value per process instead of one per form.
        /// </summary>
        private static string fallbackCharset;

        private static string logFilePath;

        private static string installPath;

        private bool advanceRecovery;

        private string currentFolderPath;

        private string pendingPath;

        private string selectedRelativePath;

        private string selectedContainerClass;

        private string activeRootPath;

        /// <summary>
        /// Messages are held as Mime objects, while header data is kept in separate
        /// clsMessageHeader lists.
        /// </summary>
        private List<Mime> messages;

        private List<clsMessageHeader> messageHeaders;

        private List<Mime> filteredMessages;

        private List<clsMessageHeader> filteredHeaders;

        private AlertForm progressAlert;

        private List<Mime> searchResults;

        private List<clsMessageHeader> searchResultHeaders;

        private bool stopRequested;

        /// <summary>
        /// Aspose.Email PST storage object; Dispose below does not release it, since it only
        /// disposes the components container.
        /// </summary>
        private Aspose.Email.Storage.Pst.PersonalStorage personalStorage;

        private List<clsFolderList> folderList;

        private List<clsFolderList> OtherFolderList;

        private List<clsFolderList> MailFolderList;

        private List<clsFolderList> ContactsFolderList;

        private List<clsFolderList> CalendarFolderList;

        private List<clsFolderList> TasksFolderList;

        private List<clsFolderList> AppointmentsFolderList;

        /// <summary>
        /// Aspose.Email MAPI messages, kept apart from the Mime lists above.
        /// </summary>
        private List<Aspose.Email.Mapi.MapiMessage> mapiMessages;

        /// <summary>
        /// Public and mutable, so code outside the class can replace or change this list.
        /// </summary>
        public List<ExMailHeaderClass> tempMessageHeaderList;

        private clsFolderList selectedFolder;

        private ResourceManager resourceManager;

        private CymeFen activeForm;

        private BackgroundWorker loadWorker;

        private bool isLoading;

        private string LicenseStatus;

        private string ostFilePath;

        private string pstFilePath;

        /// <summary>
        /// Public static, so any code can read or overwrite it, and the value is shared by all
        /// instances.
        /// </summary>
        public static string PdName;

        private Lisense License;

        private Product Product;

        private string ActiveBandKey;

        private string edbFilePath;

        private string edbStmPath;

        public string EDBTempPath;

        /// <summary>
        /// The count fields are 64-bit, so totals beyond the int range do not overflow.
        /// </summary>
        private long totalMessageCount;

        private long exportedCount;

        private long totalBytes;

        private List<ExMailBoxFolderTreeClass> mailboxFolderTree;

        private List<ExMailBoxDetailsClass> mailboxDetails;

        private List<ExMailHeaderClass> mailHeaders;

        /// <summary>
        /// Static like isExporting, so the flag is shared across all instances.
        /// </summary>
        private static bool isConverting;

        private ImageList attachmentSmallImageList;

        private ImageList attachmentLargeImageList;

        private IconListManager iconManager;

        private string tempFolderPath;

        /// <summary>
        /// Static, unlike tableColumns below, so one table list serves every instance.
        /// </summary>
        private static List<ExMailBoxTableList> tableList;

        private List<ExMailBoxTableColumnList> tableColumns;

        /// <summary>
        /// Non-generic Hashtable: keys and values are typed as object, so reads need casts.
        /// </summary>
        private Hashtable columnTable;

        private List<ExMailHeaderClass> exportHeaders;

        private List<ExSetColumnNameWithIndex> columnNameIndexes;

        /// <summary>
        /// Second BackgroundWorker, separate from loadWorker.
        /// </summary>
        private BackgroundWorker indexWorker;

        /// <summary>
        /// These handler fields are static, so a handler stored here is shared by every CymeFen
        /// instance rather than belonging to one window. A second instance that assigns one
        /// replaces the value seen by the first.
        /// </summary>
        private static FormClosedEventHandler alertFormClosed;

        private static FormClosedEventHandler EvaluationsClosed;

        private static FormClosedEventHandler SaveOptionsClosed;

        private static FormClosedEventHandler LicenseDialogClosed;

        private static FormClosedEventHandler Office365ExportClosed;

        private static FormClosedEventHandler Office365ServerExportClosed;

        private static FormClosedEventHandler ReviewFormClosed;

        private static FormClosedEventHandler ActivateFormClosed;

        private static FormClosedEventHandler ImapExportClosed;

        /// <summary>
        /// Marked so the debugger steps over this method by default.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // disposing is true when called through Dispose() and false during finalization;
            // managed components are released only in the first case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether or not components existed, so the base Form still releases its own
            // handle and child controls.
            base.Dispose(disposing);
        }
    }
}
