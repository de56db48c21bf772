/*
 * Command handlers and helpers for the main CymeFen window, sharing form fields such as
 * ExportMode, ActiveBandKey, LicenseStatus, Product, License and the folder trees and lists with
 * the rest of the partial class. Menu and button handlers build export, license, review and
 * activation dialogs, copy the source path, tree and license state into them, attach a FormClosed
 * handler and show them modally. RefreshLicenseState sets LicenseStatus, which ExportToImapServer
 * and OpenEvaluationsDialog compare later. OnActiveBandChanged sets ActiveBandKey, which
 * OpenSaveOptions reads to pick a tree, so each setter must run before its reader. The remaining
 * helpers write byte or text files and decode MIME encoded-word headers and quoted-printable text.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using Guifreaks.NavigationBar;


namespace CymeFen
{
    public partial class CymeFen : Form
    {
        /// <summary>
        /// write at file
        /// </summary>
        private bool WriteBytesToFile(string _FILE, byte[] contents, string charset)
        {
            // Any failure, including a null contents array or an unopenable path, is caught and
            // returned as false, as is a null or empty path, which writes nothing.
            try
            {
                if (!string.IsNullOrEmpty(_FILE))
                {
                    FileStream fs = null;
                    BinaryWriter writer = null;
                    try
                    {
                        // FileMode.Create truncates an existing file or creates a new one, so
                        // earlier contents are lost as soon as this line succeeds.
                        fs = System.IO.File.Open(_FILE, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
                        if (fs != null)
                        {
                            // The encoding given to BinaryWriter only affects char and string
                            // writes; the byte array written below goes to disk unchanged whatever
                            // charset names.
                            Encoding currentEncoding = GetEncodingByName(charset);
                            writer = new System.IO.BinaryWriter(fs, currentEncoding);
                            if (writer != null)
                            {
                                writer.Write(contents, 0, contents.Length);
                                // Closing the writer also closes the FileStream it wraps, so the
                                // Close and Dispose calls that follow act on a stream that is
                                // already closed.
                                writer.Close();
                            }
                            fs.Close();
                            fs.Dispose();
                            return true;
                        }
                    }
                    catch
                    {
                        // Releases whichever of the writer and stream were opened before the
                        // failure, then falls out to the final return false.
                        if (writer != null)
                        {
                            writer.Close();
                        }
                        if (fs != null)
                        {
                            fs.Close();
                            fs.Dispose();
                        }
                    }
                }
            }
            catch 
            {

            }
            return false;
        }
       
       
        /// <summary>
        /// write contents to the file
        /// </summary>
        private Boolean WriteTextToFile(string filePath, string contents)
        {
            BinaryWriter writer = null;
            FileStream aFile = null;

            try
            {
                // An empty string for either argument returns false without touching the disk. A
                // null filePath passes this check, throws at Trim below, and is caught, so it also
                // returns false.
                if (contents != "" && filePath != "")
                {
                    // The path is trimmed of surrounding whitespace before opening.
                    // FileMode.Create truncates any existing file.
                    aFile = new FileStream(filePath.Trim(), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    if (aFile != null)
                    {
                        // Encoding.UTF8.GetBytes emits no byte order mark, so the file holds plain
                        // UTF-8 bytes with nothing in front of them.
                        Byte[] content = System.Text.Encoding.UTF8.GetBytes(contents);

                        writer = new BinaryWriter(aFile);
                        if (writer != null)
                        {
                            // Write(byte[]) writes only the raw bytes. Writing the string itself
                            // through BinaryWriter would put a length prefix in front of the text.
                            writer.Write(content);
                            writer.Close();

                            aFile.Close();
                            aFile.Dispose();
                            return true;
                        }

                        aFile.Close();
                        aFile.Dispose();
                        return false;
                    }

                    return false;
                }

                return false;
            }

            catch
            {

                // The cleanup mirrors the success path, and the method then reaches the final
                // return false.
                if (writer != null)
                {
                    writer.Close();
                }
                if (aFile != null)
                {
                    aFile.Close();
                    aFile.Dispose();
                }


            }

            return false;
        }

        /// <summary>
        /// Exit the application
        /// </summary>
        private void ExitClicked(Object _SENDER, EventArgs _EVEN)
        {
            // Application.Exit raises FormClosing on each open form. A handler such as
            // ConfirmClose that sets Cancel stops the exit.
            System.Windows.Forms.Application.Exit();
        }
        
        /// <summary>
        /// Exit the application
        /// </summary>
        private void CloseClicked(Object _SENDER, EventArgs _EVEN)
        {
            System.Windows.Forms.Application.Exit();
        }
        
        private void PlaceholderClickA(Object _SENDER, EventArgs _EVEN)
        {

        }

        private void PlaceholderClickB(Object _SENDER, EventArgs _EVEN)
        {
            
        }

        private void OpenSaveOptions(Object _SENDER, EventArgs _EV)
        {
            // With no nodes in folderTree there is nothing to export, so no dialog is shown.
            if(folderTree.Nodes.Count==0)
            {
                return;
            }
            SaveostpstOptions _SO = new SaveostpstOptions();
            _SO.StartPosition = FormStartPosition.CenterParent;
            _SO.tempPath = EDBTempPath;
            _SO.treeView = folderTree;
            _SO.pd = Product;
            // ExportMode chooses which source file feeds the export. The store name is its file
            // name without extension, e.g. C:\data\box.ost gives box.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
            {
                _SO.SourceOSTPath = PrimaryOstPath;
                _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(PrimaryOstPath);
                _SO.SoftwareAs = LicenseStatus;
            }
            else
            {
                _SO.SourceOSTPath = alternateRootPath;
                _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(alternateRootPath);
                _SO.SoftwareAs = LicenseStatus;
            }
            // Every branch below replaces the treeView set above. The keys compared here are the
            // ones OnActiveBandChanged stores. The default band's key matches none of them, so it
            // falls through to folderTree and folderList.
            if (ActiveBandKey == StringTable.LocalizedStrings.GetString(39692))
            {
                _SO.treeView = OtherTree;
                _SO.FolderList = OtherFolderList;
            }
            else if (ActiveBandKey == StringTable.LocalizedStrings.GetString(4330))
            {
                _SO.treeView = MailTree;
                _SO.FolderList = MailFolderList;
            }
            else if (ActiveBandKey == StringTable.LocalizedStrings.GetString(4446))
            {
                _SO.treeView = ContactsTree;
                _SO.FolderList = ContactsFolderList;
            }
            else if (ActiveBandKey == StringTable.LocalizedStrings.GetString(4228))
            {
                _SO.treeView = CalendarTree;
                _SO.FolderList = CalendarFolderList;
            }
            else if (ActiveBandKey == StringTable.LocalizedStrings.GetString(4272))
            {
                _SO.treeView = TasksTree;
                _SO.FolderList = TasksFolderList;
            }
            else if (ActiveBandKey == StringTable.LocalizedStrings.GetString(4466))
            {
                _SO.treeView = AppointmentsTree;
                _SO.FolderList = AppointmentsFolderList;
            }
            else
            {
                _SO.treeView = folderTree;
                _SO.FolderList = folderList;
            }
            // The handler is attached before ShowDialog, which blocks until the dialog closes, so
            // OnSaveOptionsFormClosed runs before this method returns.
            _SO.FormClosed += new FormClosedEventHandler(OnSaveOptionsFormClosed);
            _SO.ShowDialog();
        }

        private void OpenMailboxFromButton(object _SENDER, EventArgs _EV)
        {
            // The browse dialog ignores its arguments here, so nulls are passed.
            ShowBrowseDialog(null, null);
        }

        private void OnIdleClick(object _SENDER, EventArgs _EV)
        {
        }

        /// <summary>
        /// Decodes RFC 2047 encoded words of the form =?charset?enc?text?= inside a header value.
        /// Plain text is gathered in workEncodedStringBuilder, the word being read in
        /// encodedStringBuilder, and the result in workStringBuilder. Each complete word is handed
        /// to DecodeMimeWord.
        /// </summary>
        private static String DecodeMimeHeader(String _BODY)
        {
            StringBuilder workStringBuilder = new StringBuilder();
            StringBuilder encodedStringBuilder = new StringBuilder();
            StringBuilder workEncodedStringBuilder = new StringBuilder();
            Boolean isEncodedBoder = false;
            Boolean isEncoded = false;
            Boolean isQP = true;
            Int32 ENCODE_LENGTH = 0;
            Int32 EncodingChecker = 0;
            while (EncodingChecker < _BODY.Length)
            {
                char actualChar = _BODY[EncodingChecker];

                switch (actualChar)
                {
                    case '=':
                        // At the last character a space stands in for the missing next one, so
                        // reading ahead never runs past the end.
                        char chcek = (EncodingChecker == _BODY.Length - 1) ? ' ' : _BODY[EncodingChecker + 1];
                        if (chcek == '?')
                        {
                            isQP = false;
                        }
                        else
                        {
                            isQP = true;
                        }
                        if (!isEncodedBoder)
                        {
                            if (chcek == '?')
                            {
                                // Pending plain text is flushed before a new encoded word starts.
                                // After an earlier encoded word, a gap of only whitespace is
                                // dropped, so =?a?Q?x?= =?a?Q?y?= decodes to xy with no space
                                // between.
                                if (!isEncoded || (isEncoded && workEncodedStringBuilder.ToString().Trim().Length > 0))
                                {
                                    workStringBuilder.Append(workEncodedStringBuilder.ToString());
                                }
                                workEncodedStringBuilder = new StringBuilder();
                                isEncoded = true;
                                isEncodedBoder = true;
                                ENCODE_LENGTH = 0;
                            }
                        }
                        break;
                    case '?':
                        // isQP turns false on the ? of =? and true on any other ?. In
                        // =?ISO_8859-1?Q?a_b?= the underscore in the charset is kept, and the one
                        // in the text becomes a space at the append below.
                        if (EncodingChecker >= 1 && _BODY[EncodingChecker - 1] == '=')
                        {
                            isQP = false;
                        }
                        else
                        {
                            isQP = true;
                        }
                        if (isEncodedBoder)
                        {
                            // ENCODE_LENGTH counts the ? marks inside the word. In =?UTF-8?Q?a?=
                            // the closing ? is the fourth, so only a ?= after at least three
                            // earlier ? marks ends the word.
                            ENCODE_LENGTH++;
                            char _tmpChar2 = (EncodingChecker == _BODY.Length - 1) ? ' ' : _BODY[EncodingChecker + 1];
                            if (ENCODE_LENGTH > 3 && _tmpChar2 == '=')
                            {
                                isEncodedBoder = false;
                                encodedStringBuilder.Append(actualChar);
                                encodedStringBuilder.Append(_tmpChar2);
                                workStringBuilder.Append(DecodeMimeWord(encodedStringBuilder.ToString()));
                                encodedStringBuilder = new StringBuilder();
                                // Both characters of ?= have already been appended, so the index
                                // skips past them.
                                EncodingChecker += 2;
                                continue;
                            }
                        }
                        break;
                }
                if (isEncodedBoder)
                {
                    // Inside an encoded word the character goes to the word buffer. Outside one it
                    // is plain text kept for the next flush.
                    if (isQP) encodedStringBuilder.Append(((actualChar == '_') ? ' ' : actualChar));
                    else encodedStringBuilder.Append(((actualChar == '_') ? actualChar : actualChar));
                    EncodingChecker++;
                }
                else
                {
                    workEncodedStringBuilder.Append(actualChar);
                    EncodingChecker++;
                }
            }
            // Text after the last encoded word, or the whole input when none was found, is
            // appended here, followed by an encoded word that never closed, as it stands.
            workStringBuilder.Append(workEncodedStringBuilder.ToString());
            // What is still in the word buffer is appended without decoding.
            workStringBuilder.Append(encodedStringBuilder.ToString());
            return workStringBuilder.ToString();
        }

        private static string DecodeQuotedPrintable(Encoding encoding, string contents)
        {
            
            // Decodes from the start of the text, and a ? never ends a sequence.
            return DecodeQuotedPrintableBytes(encoding, contents, 0, false);
        }
        
        /// <summary>
        /// Quoted-printable to String
        /// </summary>
        private static string DecodeQuotedPrintableBytes(Encoding encoding, string contents, int newLineCount, bool detectEncodedFile)
        {
            // Encoding.ASCII turns any non-ASCII character into a ? byte. Decoding is done in
            // place in this array: writePosQP never passes workPosQP, so each write lands on a
            // byte that has already been read.
            byte[] rawData = Encoding.ASCII.GetBytes(contents);

            // Bytes before newLineCount are skipped and left out of the result.
            int writePosQP = newLineCount;
            int workPosQP = writePosQP;
            int _CODE_PROB8 = 0;
            byte _tmpByte;
            while (workPosQP < rawData.Length)
            {
                _tmpByte = rawData[workPosQP];

                _CODE_PROB8 = 0;
                char[] _tmpHex2Char = new char[2];
                switch (_tmpByte)
                {
                    case (byte)'=':
                        // An = in one of the last two positions cannot start a full =XX sequence,
                        // so it is copied as it is.
                        if (workPosQP >= rawData.Length - 2)
                        {
                            rawData[writePosQP] = rawData[workPosQP];
                            writePosQP++;
                            workPosQP++;
                            break;
                        }
                        _CODE_PROB8 = 0;
                        // Counts CR and LF in the two bytes after =. A soft line break such as
                        // =\r\n skips 1 + 2 = 3 bytes and writes nothing.
                        for (Int32 jIndex = 0; jIndex < 2; jIndex++)
                        {

                            char c1 = (char)rawData[workPosQP + jIndex + 1];
                            if ((char)'\r' == c1 || (char)'\n' == c1)
                            {
                                _CODE_PROB8++;
                            }
                        }
                        if (_CODE_PROB8 > 0)
                        {
                            workPosQP = workPosQP + 1 + _CODE_PROB8;
                            break;
                        }

                        try
                        {
                            _tmpHex2Char[0] = (char)rawData[workPosQP + 1];
                            _tmpHex2Char[1] = (char)rawData[workPosQP + 2];
                            // Convert.ToByte with base 16 turns =3D into the byte 0x3D, and both
                            // read and write positions move on. Bad hex such as =ZZ throws, and
                            // the catch drops only the =, so ZZ is then copied as plain text.
                            byte _tmpDecodeByte = Convert.ToByte(new string(_tmpHex2Char, 0, 2), 16);
                            rawData[writePosQP] = _tmpDecodeByte;
                            writePosQP = writePosQP + 1;
                            workPosQP = workPosQP + 3;
                        }
                        catch (Exception)
                        {
                            workPosQP = workPosQP + 1;
                        }
                        break;

                    case (byte)'?':
                        // When detectEncodedFile is set, a ?= closing mark is dropped from the
                        // output. Otherwise ? is copied like any other byte.
                        if (detectEncodedFile && rawData[workPosQP + 1] == (byte)'=')
                        {
                            workPosQP = workPosQP + 2;
                            break;
                        }
                        else
                        {
                            rawData[writePosQP] = rawData[workPosQP];
                            writePosQP = writePosQP + 1;
                            workPosQP = workPosQP + 1;
                            break;
                        }
                    default:
                        rawData[writePosQP] = rawData[workPosQP];
                        writePosQP = writePosQP + 1;
                        workPosQP = workPosQP + 1;
                        break;
                }

            }
            string QPResult = string.Empty;
            // Only the decoded bytes from newLineCount up to writePosQP are converted with the
            // caller's encoding. For example, caf=C3=A9 leaves 5 bytes that UTF-8 reads as café.
            // Nothing left gives an empty string.
            Int32 lenghtBinari = writePosQP - newLineCount;
            if (lenghtBinari > 0)
            {
                QPResult = encoding.GetString(rawData, newLineCount, lenghtBinari);
            }
            return QPResult;
        }

        /// <summary>
        /// Support URL
        /// </summary>
        private void OpenSupportUrl(Object _SENDER, EventArgs _EVEN)
        {
            // Process.Start with a URL opens it in the system's default handler.
            System.Diagnostics.Process.Start(Product.pd_support_url);
        }
         /// <summary>
         /// Buy URL
         /// </summary>
        private void OpenBuyUrl(Object _SENDER, EventArgs _EVEN)
        {
            System.Diagnostics.Process.Start(Product.pd_buyurl);
        }
        


        /// <summary>
        /// Open the license dialog
        /// </summary>
        private void OpenLicenseDialog(Object _SENDER, EventArgs _EVEN)
        {
            // The dialog gets the current product, license and status, and OnLicenseFormClosed
            // runs once it closes.
            LicenseForm _WP = new LicenseForm();
            _WP.StartPosition = FormStartPosition.CenterParent;
            _WP.SetProduct(Product);
            _WP.SetLicense(License);
            _WP.SetSoftwareAs(LicenseStatus);
            _WP.FormClosed += new FormClosedEventHandler(OnLicenseFormClosed);
            _WP.ShowDialog();
        }

        /// <summary>
        /// Action save
        /// </summary>
        private void ExportFromMenu(Object _SENDER, EventArgs _EVEN)
        {
            // Takes the same path as the toolbar action, including the early return when
            // folderTree is empty.
            OpenSaveOptions(null, null);
        }
       
        private void NoOpHandlerA(Object _SENDER, EventArgs _EVEN)
        {

        }


        /// <summary>
        /// Open the help page
        /// </summary>
        private void OpenHelpUrl(Object _SENDER, EventArgs _EVEN)
        {
            System.Diagnostics.Process.Start(Product.pd_helpurl);
        }


        /// <summary>
        /// Ask before closing
        /// </summary>
        private void ConfirmClose(Object _SENDER, FormClosingEventArgs _EVEN)
        {
            // Answering No cancels the close and the window stays open. Yes lets the close, or an
            // Application.Exit, go on.
            if (MessageBox.Show(StringTable.LocalizedStrings.GetString(39964), Product.pd_title, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                _EVEN.Cancel = true;

            }

        }

        /// <summary>
        /// Open the review form
        /// </summary>
        private void OpenReviewForm(Object _SENDER, EventArgs _EVEN)
        {
            // Works like the license dialog: state is copied in, a closed handler is attached, and
            // the form is shown modally.
            ReviewForm _RE = new ReviewForm();
            _RE.StartPosition = FormStartPosition.CenterParent;
            _RE.ProductInfo = Product;
            _RE.License = License;
            _RE.SoftwareAs = LicenseStatus;
            _RE.FormClosed += new FormClosedEventHandler(OnReviewFormClosed);
            _RE.ShowDialog();
        }

        /// <summary>
        /// Action Buy
        /// </summary>
        private void OpenBuyPage(Object _SENDER, EventArgs _EVEN)
        {
            System.Diagnostics.Process.Start(Product.pd_buyurl);
        }


        /// <summary>
        /// Open the activation form
        /// </summary>
        private void OpenActivateForm(Object _SENDER, EventArgs _EVEN)
        {
            // The activation form only gets product and license. Any effect on this form comes
            // through OnActivateFormClosed.
            ActivateSoftware _WP = new ActivateSoftware();
            _WP.StartPosition = FormStartPosition.CenterParent;
            _WP.pd = Product;
            _WP.lc = License;
            _WP.FormClosed += new FormClosedEventHandler(OnActivateFormClosed);
            _WP.ShowDialog();
        }

        /// <summary>
        /// Demo URL
        /// </summary>
        private void OpenDemoUrl(Object _SENDER, EventArgs _EVEN)
        {
            System.Diagnostics.Process.Start(Product.pd_demo_url);
        }

        /// <summary>
        /// Export to an IMAP server
        /// </summary>
        private void ExportToImapServer(object _SENDER, EventArgs _EVEN)

        {
            // Allowed only when LicenseStatus holds the value RefreshLicenseState assigns after a
            // successful CheckLicense. Any other status shows a message and stops.
            if (LicenseStatus != StringTable.LocalizedStrings.GetString(10940))
            {
                MessageBox.Show(StringTable.LocalizedStrings.GetString(40044), Product.pd_title);
                return;
            }
            // Any other ExportMode does nothing and shows no message.
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {

                ExportToIMAPSERVER _SO = new ExportToIMAPSERVER();
                _SO.StartPosition = FormStartPosition.CenterParent;
                _SO.tempPath = EDBTempPath;

                _SO.treeView = folderTree;
                _SO.pd = Product;
                if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                {
                    _SO.SourceOSTPath = PrimaryOstPath;
                    _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(PrimaryOstPath);
                    _SO.SoftwareAs = LicenseStatus;
                }
                else
                {
                    _SO.SourceOSTPath = alternateRootPath;
                    _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(alternateRootPath);
                    _SO.SoftwareAs = LicenseStatus;
                }

                // Unlike OpenSaveOptions, this export always uses folderTree and folderList,
                // whatever band is active.
                _SO.FolderList = folderList;

                _SO.FormClosed += new FormClosedEventHandler(OnImapExportFormClosed);
                _SO.ShowDialog();
            }
        }

        /// <summary>
        /// Export to Office 365
        /// </summary>
        private void ExportToOffice365Primary(object _SENDER, EventArgs _EVEN)
        {
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {

                // The license plan check runs before the source fields are filled in, and a
                // matching plan shows a message before the dialog opens.
                OSTExportToOffice365 _SO = new OSTExportToOffice365();
                if (License != null)
                {
                    if (License.Plan == StringTable.LocalizedStrings.GetString(28318))
                    {
                        MessageBox.Show(StringTable.LocalizedStrings.GetString(39704), Product.pd_title);
                        _SO.SoftwareAs = StringTable.LocalizedStrings.GetString(3880);
                    }
                    else
                    {
                        _SO.SoftwareAs = LicenseStatus;
                    }
                }
                else
                {
                    _SO.SoftwareAs = LicenseStatus;
                }
                _SO.StartPosition = FormStartPosition.CenterParent;
                _SO.tempPath = EDBTempPath;

                _SO.treeView = folderTree;
                _SO.pd = Product;
                if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                {
                    _SO.SourceOSTPath = PrimaryOstPath;
                    _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(PrimaryOstPath);
                    _SO.SoftwareAs = LicenseStatus;
                }
                else
                {
                    _SO.SourceOSTPath = alternateRootPath;
                    _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(alternateRootPath);
                    _SO.SoftwareAs = LicenseStatus;
                }

                // The SERVER value and the closed handler are all that set this export apart from
                // ExportToOffice365Secondary.
                _SO.SERVER = StringTable.LocalizedStrings.GetString(3594);
                _SO.FolderList = folderList;

                _SO.FormClosed += new FormClosedEventHandler(OnOffice365ExportFormClosed);
                _SO.ShowDialog();
            }
        }

        /// <summary>
        /// Export to Office 365 through the second server setting
        /// </summary>
        private void ExportToOffice365Secondary(object _SENDER, EventArgs _EVEN)
        {
            if (ExportMode == StringTable.LocalizedStrings.GetString(5388) || ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {

                OSTExportToOffice365 _SO = new OSTExportToOffice365();
                if (License != null)
                {
                    if (License.Plan == StringTable.LocalizedStrings.GetString(28318))
                    {
                        MessageBox.Show(StringTable.LocalizedStrings.GetString(39704), Product.pd_title);
                        _SO.SoftwareAs = StringTable.LocalizedStrings.GetString(3880);
                    }
                    else
                    {
                        _SO.SoftwareAs = LicenseStatus;
                    }
                }
                else
                {
                    _SO.SoftwareAs = LicenseStatus;
                }
                _SO.StartPosition = FormStartPosition.CenterParent;
                _SO.tempPath = EDBTempPath;

                _SO.treeView = folderTree;
                _SO.pd = Product;
                if (ExportMode == StringTable.LocalizedStrings.GetString(5388))
                {
                    _SO.SourceOSTPath = PrimaryOstPath;
                    _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(PrimaryOstPath);
                    _SO.SoftwareAs = LicenseStatus;
                }
                else
                {
                    _SO.SourceOSTPath = alternateRootPath;
                    _SO.DestinationStoreName = System.IO.Path.GetFileNameWithoutExtension(alternateRootPath);
                    _SO.SoftwareAs = LicenseStatus;
                }

                // The only differences from ExportToOffice365Primary are this SERVER value and the
                // closed handler.
                _SO.SERVER = StringTable.LocalizedStrings.GetString(3702);
                _SO.FolderList = folderList;

                _SO.FormClosed += new FormClosedEventHandler(OnOffice365ServerExportFormClosed);
                _SO.ShowDialog();
            }
        }


        /// <summary>
        /// Report export progress
        /// </summary>
        private void ReportExportProgress(Object _SENDER, ProgressChangedEventArgs _EVEN)
        {
            // The integer percentage is passed to the alert as a string. Any exception is shown to
            // the user rather than passed on to the caller.
            try
            {
               progressAlert.Message=StringTable.LocalizedStrings.GetString(39904);
               progressAlert.ProgressPercent = _EVEN.ProgressPercentage.ToString();
            }
            catch (Exception _J)
            {
                MessageBox.Show(_J.Message);
            }
        }

        /// <summary>
        /// Restore the form when the export has finished
        /// </summary>
        private void OnExportCompleted(object _SENDER, RunWorkerCompletedEventArgs _EVEN)
        {
            try
            {
                // Gives input back to the form and list view and closes the progress alert when
                // the background work ends, whether it finished or failed.
                this.Enabled = true;
                this.Cursor = Cursors.Default;
                messageListView.Enabled = true;
                progressAlert.Close();
            }
            catch (Exception _J)
            {
                MessageBox.Show(_J.Message);
            }
        }
       
        /// <summary>
        /// Remember which navigation band is active
        /// </summary>
        private void OnActiveBandChanged(object _SENDER, NaviBandEventArgs _EVEN)
        {
            // Stores the key that OpenSaveOptions compares. DefaultBand and any unknown band both
            // map to the same key, so both fall through to folderTree there.
            if (_EVEN.NewActiveBand == DefaultBand)
            {
                ActiveBandKey = StringTable.LocalizedStrings.GetString(25254);
            }

            else

                if (_EVEN.NewActiveBand == OtherBand)
                {
                    ActiveBandKey = StringTable.LocalizedStrings.GetString(39692);
                }

                else

                    if (_EVEN.NewActiveBand == MailBand)
                    {
                        ActiveBandKey = StringTable.LocalizedStrings.GetString(4330);
                    }

                    else


                        if (_EVEN.NewActiveBand == ContactsBand)
                        {
                            ActiveBandKey = StringTable.LocalizedStrings.GetString(4446);
                        }


                        else

                            if (_EVEN.NewActiveBand == CalendarBand)
                            {

                                ActiveBandKey = StringTable.LocalizedStrings.GetString(4228);
                            }


                            else

                                if (_EVEN.NewActiveBand == TasksBand)
                                {

                                    ActiveBandKey = StringTable.LocalizedStrings.GetString(4272);
                                }


                                else

                                    if (_EVEN.NewActiveBand == AppointmentsBand)
                                    {
                                        ActiveBandKey = StringTable.LocalizedStrings.GetString(4466);
                                    }

                                    else
                                    {
                                        ActiveBandKey = StringTable.LocalizedStrings.GetString(25254);
                                    }

        }
        
        private void MailBandClicked(object _SENDER, EventArgs _EVEN)
        {
           
        }
        
        /// <summary>
        /// Set title, buttons and offer page for the current license state
        /// </summary>
        private void RefreshLicenseState()
        {
            // Only the result of CheckLicense decides the branch. Both branches set LicenseStatus,
            // the window title and the Activate and Buy buttons.
            if (CheckLicense())
            {
                try
                {
                    // PdName comes from resources and falls back to the product title when empty.
                    // LicenseStatus is set only after this lookup, so if it throws, the status
                    // keeps its old value.
                    PdName = GetResourceString(resourceManager, StringTable.LocalizedStrings.GetString(25340));
                    if (string.IsNullOrEmpty(PdName))
                    {
                        PdName = Product.pd_title;
                    }
                    LicenseStatus = StringTable.LocalizedStrings.GetString(10940);
                    this.Text = PdName + StringTable.LocalizedStrings.GetString(25360);
                    ActivateButton.Enabled = false;
                    BuyButton.Enabled = false;
                }
                catch (Exception T)
                {
                    MessageBox.Show(T.Message, Product.pd_title);
                }

                return;
            }
            else
            {

                try
                {
                    // In this branch the trial status is set first, so it holds even if a later
                    // step throws.
                    LicenseStatus = StringTable.LocalizedStrings.GetString(3880);
                    PdName = GetResourceString(resourceManager, StringTable.LocalizedStrings.GetString(25340));
                    if (string.IsNullOrEmpty(PdName))
                    {
                        PdName = Product.pd_title;
                    }
                    this.Text = PdName + StringTable.LocalizedStrings.GetString(40140);
                    ActivateButton.Enabled = true;
                    BuyButton.Enabled = true;
                    try
                    {
                        // The offer is stored base64-encoded. It is decoded to HTML in a fixed
                        // temp file and loaded into OfferBrowser. Failures here are swallowed, so
                        // the title and buttons set above still apply.
                        if (!string.IsNullOrEmpty(Product.offermessage))
                        {
                            string tempPath = System.IO.Path.GetTempPath() + StringTable.LocalizedStrings.GetString(40184);
                            if (System.IO.File.Exists(tempPath))
                            {
                                System.IO.File.Delete(tempPath);
                            }
                            string offerhtml = DecodeBase64(Product.offermessage);
                            System.IO.File.WriteAllText(tempPath, offerhtml);
                            OfferBrowser.Url = new System.Uri(tempPath);
                        }
                    }
                    catch
                    {

                    }
                }
                catch (Exception T)
                {
                    MessageBox.Show(T.Message, Product.pd_title);
                }
                return;
            }
        }
       /// <summary>
       /// Show the evaluation dialog while running as trial
       /// </summary>
        private void OpenEvaluationsDialog()
        {
            // Shown only while LicenseStatus holds the value RefreshLicenseState assigns when the
            // check fails, so this must run after that method.
            if (LicenseStatus == StringTable.LocalizedStrings.GetString(3880))
            {
                EvaluationsDlg wt = new EvaluationsDlg();
                wt.Owner = this;
                wt.CurrentProduct = Product;
                wt.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                wt.FormClosed += new FormClosedEventHandler(OnEvaluationsClosed);
                wt.ShowDialog();
            }
        }
       
        private static void OnSaveOptionsClosedNoOp(object _SENDER, FormClosedEventArgs _EVEN)
        {

        }

        private static void OnEvaluationsClosed(object _SENDER, FormClosedEventArgs _EVEN)
        {

        }

        /// <summary>
        /// Show the progress bar
        /// </summary>
        private void ShowProgressBar()
        {
           progressBar.Visible = true;
        }
    }
}
