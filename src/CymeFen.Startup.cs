/*
 * Sets up the main form's state, list-column images, startup license check and a few string
 * helpers. The constructor gives every path field an empty string and every collection a new empty
 * list before InitializeComponent runs, then points tempFolderPath at the system temp directory.
 * ConfigureColumnImages attaches GetStatusImage and GetTypeImage to two ObjectListView columns;
 * both read ExportMode to decide which row type to cast to. StartStartupChecks runs
 * RunStartupChecks on a BackgroundWorker. RunStartupChecks either marshals its two steps to the UI
 * thread or sets LicenseStatus, the title and the buttons itself, then may show the evaluation
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Guifreaks.NavigationBar;
using MRG.Controls.UI;
using BrightIdeasSoftware;

namespace CymeFen
{
  public partial class CymeFen : Form
  {
    /// <summary>
    /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this reports the bitness of
    /// the running process, not of the operating system.
    /// </summary>
    private static bool IsX64Process() => IntPtr.Size == 8;

    /// <summary>
    /// All fields get non-null defaults before InitializeComponent, so they already hold empty
    /// strings and empty lists while designer code runs.
    /// </summary>
    public CymeFen()
    {
      this.PrimaryOstPath = "";
      this.alternateRootPath = "";
      this.nsfFilePath = "";
      this.mboxFolderPath = "";
      this.emlFolderPath = "";
      this.msgFolderPath = "";
      // GetStatusImage and GetTypeImage compare this value with fixed modes to choose which row
      // class to cast to.
      this.ExportMode = StringTable.LocalizedStrings.GetString(5240);
      this.currentFolderPath = "";
      this.pendingPath = "";
      this.selectedRelativePath = "";
      this.selectedContainerClass = "";
      this.activeRootPath = "";
      this.messages = new List<Mime>();
      this.messageHeaders = new List<clsMessageHeader>();
      this.filteredMessages = new List<Mime>();
      this.filteredHeaders = new List<clsMessageHeader>();
      this.searchResults = new List<Mime>();
      this.searchResultHeaders = new List<clsMessageHeader>();
      this.folderList = new List<clsFolderList>();
      this.OtherFolderList = new List<clsFolderList>();
      this.MailFolderList = new List<clsFolderList>();
      this.ContactsFolderList = new List<clsFolderList>();
      this.CalendarFolderList = new List<clsFolderList>();
      this.TasksFolderList = new List<clsFolderList>();
      this.AppointmentsFolderList = new List<clsFolderList>();
      this.mapiMessages = new List<MapiMessage>();
      this.tempMessageHeaderList = new List<ExMailHeaderClass>();
      // This resource is also the unlicensed status that RunStartupChecks assigns and later
      // compares against before opening the evaluation dialog.
      this.LicenseStatus = StringTable.LocalizedStrings.GetString(3880);
      this.ostFilePath = StringTable.LocalizedStrings.GetString(1214);
      this.pstFilePath = StringTable.LocalizedStrings.GetString(1244);
      this.License = new Lisense();
      this.Product = new Product();
      this.ActiveBandKey = StringTable.LocalizedStrings.GetString(25254);
      this.mailboxFolderTree = new List<ExMailBoxFolderTreeClass>();
      this.mailboxDetails = new List<ExMailBoxDetailsClass>();
      this.mailHeaders = new List<ExMailHeaderClass>();
      this.attachmentSmallImageList = new ImageList();
      this.attachmentLargeImageList = new ImageList();
      this.tempFolderPath = "";
      this.tableColumns = new List<ExMailBoxTableColumnList>();
      this.columnTable = new Hashtable();
      this.InitializeComponent();
      // This replaces the empty placeholder assigned above. Path.GetTempPath returns a path that
      // ends with a directory separator.
      this.tempFolderPath = Path.GetTempPath();
    }

    /// <summary>
    /// ImageKey is the column's default image. The ImageGetter delegates pick an image for each
    /// row. They return either an image-key string or the int -1, which ObjectListView treats as an
    /// image index that selects no image.
    /// </summary>
    private void ConfigureColumnImages()
    {
      this.attachmentColumn.ImageKey = StringTable.LocalizedStrings.GetString(24064);
      this.typeColumn.ImageKey = StringTable.LocalizedStrings.GetString(24264);
      this.attachmentColumn.ImageGetter = new ImageGetterDelegate(this.GetStatusImage);
      this.typeColumn.ImageGetter = new ImageGetterDelegate(this.GetTypeImage);
    }

    /// <summary>
    /// Shows the attachment image key 24064 when the row's szATTSTAT differs from resource 25270,
    /// and -1 otherwise. A row whose type does not match the current ExportMode raises
    /// InvalidCastException, and the empty catch turns that into -1.
    /// </summary>
    private object GetStatusImage(object rowObject)
    {
      try
      {
        if (rowObject != null)
        {
          if (this.ExportMode == StringTable.LocalizedStrings.GetString(5680))
          {
            MailLinkList mailLinkList = (MailLinkList) rowObject;
            return mailLinkList.szATTSTAT != StringTable.LocalizedStrings.GetString(25270) ? StringTable.LocalizedStrings.GetString(24064) : -1;
          }
          if (this.ExportMode == StringTable.LocalizedStrings.GetString(5840) || this.ExportMode == StringTable.LocalizedStrings.GetString(5852) || this.ExportMode == StringTable.LocalizedStrings.GetString(5862))
          {
            clsMessageHeader clsMessageHeader = (clsMessageHeader) rowObject;
            return clsMessageHeader.szATTSTAT != StringTable.LocalizedStrings.GetString(25270) ? StringTable.LocalizedStrings.GetString(24064) : -1;
          }
          // Every mode not matched above is treated as holding ExMailHeaderClass rows.
          ExMailHeaderClass exMailHeaderClass = (ExMailHeaderClass) rowObject;
          return exMailHeaderClass.szATTSTAT != StringTable.LocalizedStrings.GetString(25270) ? StringTable.LocalizedStrings.GetString(24064) : -1;
        }
        return -1;
      }
      catch
      {
      }
      return -1;
    }

    /// <summary>
    /// Chooses an image key by substring tests on szTYPE. Within a chain the first match wins, so
    /// the order of the tests decides the result. For example, a MailLinkList type containing both
    /// the 4392 text and the 4366 text gets 24264, because that test comes first. A null szTYPE
    /// throws, and the catch returns -1.
    /// </summary>
    private object GetTypeImage(object rowObject)
    {
      try
      {
        if (rowObject != null)
        {
          if (this.ExportMode == StringTable.LocalizedStrings.GetString(5680))
          {
            MailLinkList mailLinkList = (MailLinkList) rowObject;
            if (mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4392)) || mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4498)))
              return StringTable.LocalizedStrings.GetString(24264);
            if (mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4366)) || mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4518)))
              return StringTable.LocalizedStrings.GetString(24286);
            // Resource 24276 is both one of the searched substrings and the key returned.
            if (mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4128)) || mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4544)) || mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(24276)))
              return StringTable.LocalizedStrings.GetString(24276);
            // Any MailLinkList type that matches none of the earlier tests falls through to the
            // default key 24248.
            return mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4252)) || mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4578)) || mailLinkList.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4240)) ? StringTable.LocalizedStrings.GetString(4240) : StringTable.LocalizedStrings.GetString(24248);
          }
          if (this.ExportMode == StringTable.LocalizedStrings.GetString(5840) || this.ExportMode == StringTable.LocalizedStrings.GetString(5852) || this.ExportMode == StringTable.LocalizedStrings.GetString(5862))
          {
            clsMessageHeader messageHeader = (clsMessageHeader) rowObject;
            // In these three modes every row gets 24264 whatever its contents. The cast still
            // throws for a row of another type, which yields -1.
            return StringTable.LocalizedStrings.GetString(24264);
          }
          ExMailHeaderClass exMailHeaderClass = (ExMailHeaderClass) rowObject;
          // The order here differs from the MailLinkList branch: 24276, then 24286 (four
          // substrings), then 4240, then 24306, then 24264, and 24248 when nothing matches.
          return exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4128)) || exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4544)) ? StringTable.LocalizedStrings.GetString(24276) : (exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4366)) || exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4518)) || exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(25284)) || exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(25312)) ? StringTable.LocalizedStrings.GetString(24286) : (exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4252)) || exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4578)) ? StringTable.LocalizedStrings.GetString(4240) : (exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4298)) || exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4598)) ? StringTable.LocalizedStrings.GetString(24306) : (!exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4392)) && !exMailHeaderClass.szTYPE.Contains(StringTable.LocalizedStrings.GetString(4498)) ? StringTable.LocalizedStrings.GetString(24248) : StringTable.LocalizedStrings.GetString(24264)))));
        }
        return -1;
      }
      catch
      {
      }
      return -1;
    }

    private void StartStartupChecks()
    {
      // No RunWorkerCompleted handler is attached. An exception escaping DoWork is captured by
      // BackgroundWorker and is not shown anywhere.
      BackgroundWorker backgroundWorker = new BackgroundWorker();
      backgroundWorker.DoWork += new DoWorkEventHandler(this.RunStartupChecks);
      backgroundWorker.RunWorkerAsync();
    }

    /// <summary>
    /// The method makes two separate InvokeRequired checks. When a call is off the UI thread and
    /// the handle exists, each step is handed to a UI-thread method and the inline branches are
    /// skipped. Otherwise CheckLicense runs here and picks between the licensed and unlicensed
    /// branches.
    /// </summary>
    private void RunStartupChecks(object sender, DoWorkEventArgs args)
    {
      if (this.InvokeRequired)
      {
        MethodInvoker methodInvoker1 = new MethodInvoker(RefreshLicenseState);
        // Invoke is synchronous: the worker waits for the delegate to return, so the dialog step
        // below starts only after the refresh finishes.
        this.Invoke((Delegate) methodInvoker1);
      }
      else if (CheckLicense())
      {
        try
        {
          // In the licensed state the status is set to 10940, the title gets suffix 25360, and
          // both activation and purchase buttons are disabled.
          this.LicenseStatus = StringTable.LocalizedStrings.GetString(10940);
          CymeFen.PdName = GetResourceString(this.resourceManager, StringTable.LocalizedStrings.GetString(25340));
          // When the resource lookup returns null or an empty string, the product title is used as
          // the display name.
          if (string.IsNullOrEmpty(CymeFen.PdName))
            CymeFen.PdName = this.Product.pd_title;
          this.Text = CymeFen.PdName + StringTable.LocalizedStrings.GetString(25360);
          this.ActivateButton.Enabled = false;
          this.BuyButton.Enabled = false;
        }
        catch (Exception ex)
        {
          // A failure is only reported. Execution continues to the dialog step below.
          MessageBox.Show(ex.Message, this.Product.pd_title);
        }
      }
      else
      {
        try
        {
          // The unlicensed branch mirrors the licensed one but uses status 3880 and suffix 25406,
          // and enables both buttons.
          this.LicenseStatus = StringTable.LocalizedStrings.GetString(3880);
          CymeFen.PdName = GetResourceString(this.resourceManager, StringTable.LocalizedStrings.GetString(25340));
          if (string.IsNullOrEmpty(CymeFen.PdName))
            CymeFen.PdName = this.Product.pd_title;
          this.Text = CymeFen.PdName + StringTable.LocalizedStrings.GetString(25406);
          this.ActivateButton.Enabled = true;
          this.BuyButton.Enabled = true;
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, this.Product.pd_title);
        }
      }
      if (this.InvokeRequired)
      {
        MethodInvoker methodInvoker2 = new MethodInvoker(OpenEvaluationsDialog);
        this.Invoke((Delegate) methodInvoker2);
      }
      else if (this.LicenseStatus == StringTable.LocalizedStrings.GetString(3880))
      {
        EvaluationsDlg evaluationsDlg = new EvaluationsDlg();
        evaluationsDlg.Owner = (Form) this;
        evaluationsDlg.CurrentProduct = this.Product;
        evaluationsDlg.StartPosition = FormStartPosition.CenterParent;
        // The handler is stored in a static field and created once. Every later dialog, from any
        // instance, subscribes this same delegate.
        if (CymeFen.alertFormClosed == null)
          CymeFen.alertFormClosed = new FormClosedEventHandler(OnSaveOptionsClosedNoOp);
        evaluationsDlg.FormClosed += CymeFen.alertFormClosed;
        // ShowDialog is modal and blocks this thread until the dialog closes.
        evaluationsDlg.ShowDialog();
      }
    }

    /// <summary>
    /// Expects a base64 payload whose first four bytes hold the decompressed length in machine byte
    /// order (little-endian on x86/x64), followed by gzip data. Example: a prefix of 0B 00 00 00
    /// allocates an 11-byte buffer. A payload shorter than four bytes throws, as does a negative
    /// length.
    /// </summary>
    private string DecompressBase64(string compressedText)
    {
      byte[] buffer = Convert.FromBase64String(compressedText);
      using (MemoryStream memoryStream = new MemoryStream())
      {
        int count = BitConverter.ToInt32(buffer, 0);
        memoryStream.Write(buffer, 4, buffer.Length - 4);
        byte[] numArray = new byte[count];
        // Write leaves the position at the end of the stream. Without rewinding it, GZipStream
        // would read nothing.
        memoryStream.Position = 0L;
        using (GZipStream gzipStream = new GZipStream((Stream) memoryStream, CompressionMode.Decompress))
        {
          int offset = 0;
          int read;
          // The loop stops when the buffer is full or the stream ends. If the data is shorter than
          // the stated length, the trailing zero bytes decode as U+0000 characters.
          while (offset < numArray.Length && (read = gzipStream.Read(numArray, offset, numArray.Length - offset)) > 0)
            offset += read;
        }
        return Encoding.UTF8.GetString(numArray);
      }
    }

    private static string DecryptBase64Aes(string encryptedText)
    {
      string password = StringTable.LocalizedStrings.GetString(1318);
      // One substring is swapped before decoding so that text stored in a different alphabet
      // becomes valid base64.
      encryptedText = encryptedText.Replace(StringTable.LocalizedStrings.GetString(1374), StringTable.LocalizedStrings.GetString(1380));
      byte[] buffer = Convert.FromBase64String(encryptedText);
      using (Aes aes = Aes.Create())
      {
        // PBKDF2 derives the key material from the password resource and a fixed ASCII salt. The
        // two GetBytes calls continue the same output, giving a 32-byte AES-256 key followed by a
        // 16-byte IV.
        Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
        aes.Key = rfc2898DeriveBytes.GetBytes(32);
        aes.IV = rfc2898DeriveBytes.GetBytes(16);
        using (MemoryStream memoryStream = new MemoryStream())
        {
          using (CryptoStream cryptoStream = new CryptoStream((Stream) memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
          {
            cryptoStream.Write(buffer, 0, buffer.Length);
            // Closing flushes and strips the final padded block (default CBC with PKCS7); bad
            // padding throws CryptographicException, which is not caught here. ToArray still works
            // on the closed MemoryStream.
            cryptoStream.Close();
          }
          // The plaintext is decoded as UTF-16LE, so the encrypted data must hold Encoding.Unicode
          // bytes.
          encryptedText = Encoding.Unicode.GetString(memoryStream.ToArray());
        }
      }
      return encryptedText;
    }

    /// <summary>
    /// Returns 15 column names for modes 25452/25464 or 25656, and a one-element array holding an
    /// empty string for any other mode, so callers always get a non-null array.
    /// </summary>
    private string[] GetColumnNamesForMode(string mode)
    {
      string[] strArray = new string[1]{ "" };
      try
      {
        if (mode == StringTable.LocalizedStrings.GetString(25452) || mode == StringTable.LocalizedStrings.GetString(25464))
          return new string[15]
          {
            StringTable.LocalizedStrings.GetString(25476),
            StringTable.LocalizedStrings.GetString(25488),
            StringTable.LocalizedStrings.GetString(25498),
            StringTable.LocalizedStrings.GetString(25510),
            StringTable.LocalizedStrings.GetString(25522),
            StringTable.LocalizedStrings.GetString(25536),
            StringTable.LocalizedStrings.GetString(25550),
            StringTable.LocalizedStrings.GetString(25560),
            StringTable.LocalizedStrings.GetString(25570),
            StringTable.LocalizedStrings.GetString(25584),
            StringTable.LocalizedStrings.GetString(25594),
            StringTable.LocalizedStrings.GetString(25606),
            StringTable.LocalizedStrings.GetString(25616),
            StringTable.LocalizedStrings.GetString(25630),
            StringTable.LocalizedStrings.GetString(25642)
          };
        // This list adds 25668 after the fifth name, uses 25682 where the first list has 25570,
        // and leaves out 25642.
        if (mode == StringTable.LocalizedStrings.GetString(25656))
          return new string[15]
          {
            StringTable.LocalizedStrings.GetString(25476),
            StringTable.LocalizedStrings.GetString(25488),
            StringTable.LocalizedStrings.GetString(25498),
            StringTable.LocalizedStrings.GetString(25510),
            StringTable.LocalizedStrings.GetString(25522),
            StringTable.LocalizedStrings.GetString(25668),
            StringTable.LocalizedStrings.GetString(25536),
            StringTable.LocalizedStrings.GetString(25550),
            StringTable.LocalizedStrings.GetString(25560),
            StringTable.LocalizedStrings.GetString(25682),
            StringTable.LocalizedStrings.GetString(25584),
            StringTable.LocalizedStrings.GetString(25594),
            StringTable.LocalizedStrings.GetString(25606),
            StringTable.LocalizedStrings.GetString(25616),
            StringTable.LocalizedStrings.GetString(25630)
          };
      }
      catch
      {
      }
      return strArray;
    }
  }
}
