using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using BrightIdeasSoftware;
using System.Data.SqlClient;
using System.Management;
using System.Security.Cryptography;
using Guifreaks.NavigationBar;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

namespace CymeFen {
    /// <summary>
    /// Its field names match the child elements that CheckLicense reads from each lisense element.
    /// </summary>
    public class Lisense
    {
        /// <summary>
        /// Every field is a string and starts as null. CheckLicense copies element text into these
        /// fields as it is, so dates stay as text.
        /// </summary>
        public string signature,Product, Plan,email_id, machine_id,start_date,expire_date,serial_no,STATUS,main_url;
    }
    /// <summary>
    /// There is one field per child element of pd_details, copied by CheckLicense. A new field
    /// therefore needs a matching element in both the downloaded and the built-in XML.
    /// </summary>
    public struct Product {
        public string pd_title, pd_version, pd_buyurl, pd_sales, pd_support, pd_helpurl, pd_support_url, pd_about_url,pd_contact_url,pd_demo_url,offermessage;
    }
    public partial class CymeFen : Form
    {
        

        /// <summary>
        /// Returns true only when the HKCU key named by pstFilePath exists, its "lisence" value
        /// decodes to XML, and the status read from that XML is "Active". Along the way it loads
        /// product details: from the "pd" value, else from a download, else from the built-in XML,
        /// and it saves any newly chosen text back as "pd". Every other outcome returns false,
        /// including a first run with no key.
        /// </summary>
        private bool CheckLicense(){
            string numSerie = "",compDefniedLic="";
            // The serial is read but not used; where WMI is missing (Mono) the check goes on.
            try
            {
            // If the query returns several processors, numSerie ends up with the last one's
            // serial.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_processor");
            foreach (ManagementObject wmi_HD in searcher.Get())
            {
                numSerie = wmi_HD["serialnumber"].ToString();  
            }
            }
            catch { }
            string key = pstFilePath;
            // OpenSubKey returns null when the key is absent, which marks a first run here. The
            // key is opened read-only; SaveLicenseXml later creates it with CreateSubKey.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(key);
            	if (rk == null)
                {
                    // compDefniedLic starts empty, so this test always passes and a first run
                    // always fetches or builds the product details.
                    if (compDefniedLic == "")
                        {
                        string serialXML = "https://www.vendor.example/policy/pdconfig.php?pp=" + ostFilePath;
                         
                        byte[] keyWeb = null;
                            // Any network or HTTP failure is swallowed, which leaves keyWeb null
                            // so the built-in XML below is used.
                            try
                            {
                                using (var mtc = new WebClient())
                                {
                                    keyWeb = mtc.DownloadData(serialXML);
                                }
                            }
                            catch { }
                            if (keyWeb != null)
                            {
                                // The response bytes are decoded as UTF-8 whatever charset the
                                // server reports.
                                compDefniedLic = Encoding.GetEncoding("utf-8").GetString(keyWeb);
                            }
                            else
                            {
                                
                                   
                                // The built-in details carry the same element set the copy below
                                // expects; a missing element would stop that copy partway.
                                compDefniedLic = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                                compDefniedLic = compDefniedLic + "<pd_details>";
                                compDefniedLic = compDefniedLic + "<pd_title>Galnoro Ost To Pst Converter</pd_title>";
                                compDefniedLic = compDefniedLic + "<pd_version>Galnoro Ost To Pst Converter</pd_version>";
                                compDefniedLic = compDefniedLic + "<pd_buyurl>https://www.vendor.example/buy-now/galnoro-ost-pst-converter.php</pd_buyurl>";
                                compDefniedLic = compDefniedLic + "<pd_sales>sales@vendor.example</pd_sales>";
                                compDefniedLic = compDefniedLic + "<pd_support>support@vendor.example</pd_support>";
                                compDefniedLic = compDefniedLic + "<pd_helpurl>https://www.vendor.example/help/galnoro-ost-pst-converter/</pd_helpurl>";
                                compDefniedLic = compDefniedLic + "<pd_support_url>https://www.vendor.example/support/galnoro-ost-pst-converter/</pd_support_url>";
                                compDefniedLic = compDefniedLic + "<pd_about_url>https://www.vendor.example/about/galnoro-ost-pst-converter/</pd_about_url>";
                                compDefniedLic = compDefniedLic + "<pd_contact_url>https://www.vendor.example/contact/galnoro-ost-pst-converter/</pd_contact_url> ";
                                compDefniedLic = compDefniedLic + "<pd_demo_url>https://demo.vendor.example/</pd_demo_url> ";
                                compDefniedLic = compDefniedLic + "<offermessage></offermessage>";
                                compDefniedLic = compDefniedLic + "</pd_details>" ; 
                            }
                            // The chosen text, downloaded or built in, is stored as "pd". The next
                            // run then reads it from the registry and does not download again,
                            // even when this run fell back to the built-in XML.
                            SaveLicenseXml(compDefniedLic);
                    }
                            if (compDefniedLic != "")
                            {
                            try
                                {
                                    // Malformed text throws inside ParseXmlSafely and lands in the
                                    // empty catch, so the Product fields keep their earlier
                                    // values.
                                    XDocument xml = ParseXmlSafely(compDefniedLic);
                                    if (xml != null)
                                    {
                                        // Elements on the document yields only the root, so this
                                        // loop runs once when the root is pd_details and not at
                                        // all otherwise.
                                        foreach (XElement ele in xml.Elements("pd_details"))

                                        {
                                            // Element returns null for a missing child, so .Value
                                            // throws here. Fields assigned before that point keep
                                            // their new values, and the rest keep their old ones.
                                            Product.pd_title = ele.Element("pd_title").Value.ToString();
                                            Product.pd_version = ele.Element("pd_version").Value.ToString();
                                            Product.pd_buyurl = ele.Element("pd_buyurl").Value.ToString();
                                            Product.pd_sales = ele.Element("pd_sales").Value.ToString();
                                            Product.pd_support = ele.Element("pd_support").Value.ToString();
                                            Product.pd_helpurl = ele.Element("pd_helpurl").Value.ToString();
                                            Product.pd_support_url = ele.Element("pd_support_url").Value.ToString();
                                            Product.pd_about_url = ele.Element("pd_about_url").Value.ToString();
                                            Product.pd_contact_url = ele.Element("pd_contact_url").Value.ToString();
                                            Product.pd_demo_url = ele.Element("pd_demo_url").Value.ToString();
                                            Product.offermessage = ele.Element("offermessage").Value.ToString();
                                          
                                        
                                        }
                                    }
                                }
                                catch { }

                            }

                        // Product details are now loaded, but without the key there is no license
                        // value, so a first run is always unlicensed.
                        return false;
                   
                   
                    
                }
                else {
                    
                    // Only the "lisence" and "pd" values are used and other names are skipped. A
                    // missing value leaves currentFolderPath or compDefniedLic as they were.
                    string[] keyNames = rk.GetValueNames();
                    object objvalue;
                  
                    foreach (string keyname in keyNames)
                    {
                        objvalue = rk.GetValue(keyname);

                        if (keyname == "lisence")
                        {
                            currentFolderPath = objvalue.ToString();
                        }

                        if (keyname == "pd")
                        {
                            compDefniedLic = objvalue.ToString();
                        }
                    }
                    string plainText = "";
                   
                    
                    try
                    {
                        // The first assignment happens before decoding, so if DecryptBase64Aes or
                        // DecompressBase64 throws, plainText keeps the raw stored text instead of
                        // decoded XML.
                        plainText = currentFolderPath;
                        plainText = DecompressBase64(DecryptBase64Aes(plainText));
                    }
                    catch { }
                    // This branch is reached when the key exists but has no "pd" value, for
                    // example after SaveLicenseKey alone has created it. The steps then match the
                    // first-run branch above.
                    if (compDefniedLic == "") { 
                        string serialXML = "https://www.vendor.example/policy/pdconfig.php?pp=" + ostFilePath;
                        byte[] keyWeb = null;
                        try
                        {
                            using (var mtc = new WebClient())
                            {
                                keyWeb = mtc.DownloadData(serialXML);
                            }
                        }
                        catch { }
                        if (keyWeb != null)
                        {
                            compDefniedLic = Encoding.GetEncoding("utf-8").GetString(keyWeb);
                        }
                        else
                        {
                            compDefniedLic = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                            compDefniedLic = compDefniedLic + "<pd_details>";
                            compDefniedLic = compDefniedLic + "<pd_title>Galnoro Ost To Pst Converter</pd_title>";
                            compDefniedLic = compDefniedLic + "<pd_version>Galnoro Ost To Pst Converter</pd_version>";
                            compDefniedLic = compDefniedLic + "<pd_buyurl>https://www.vendor.example/buy-now/galnoro-ost-pst-converter.php</pd_buyurl>";
                            compDefniedLic = compDefniedLic + "<pd_sales>sales@vendor.example</pd_sales>";
                            compDefniedLic = compDefniedLic + "<pd_support>support@vendor.example</pd_support>";
                            compDefniedLic = compDefniedLic + "<pd_helpurl>https://www.vendor.example/help/galnoro-ost-pst-converter/</pd_helpurl>";
                            compDefniedLic = compDefniedLic + "<pd_support_url>https://www.vendor.example/support/galnoro-ost-pst-converter/</pd_support_url>";
                            compDefniedLic = compDefniedLic + "<pd_about_url>https://www.vendor.example/about/galnoro-ost-pst-converter/</pd_about_url>";
                            compDefniedLic = compDefniedLic + "<pd_contact_url>https://www.vendor.example/contact/galnoro-ost-pst-converter/</pd_contact_url> ";
                            compDefniedLic = compDefniedLic + "<pd_demo_url>https://demo.vendor.example/</pd_demo_url> ";
                            compDefniedLic = compDefniedLic + "<offermessage></offermessage>";
                            compDefniedLic = compDefniedLic + "</pd_details>";
                        }
                        SaveLicenseXml(compDefniedLic);
                    }

                        // This is the same copy into Product as in the first-run branch; its
                        // failures are swallowed and do not affect the license result.
                        if (compDefniedLic != "")
                        {
                            try
                            {
                                XDocument xml = ParseXmlSafely(compDefniedLic);
                                if (xml != null)
                                {
                                    foreach (XElement ele in xml.Elements("pd_details"))
                                    {
                                        Product.pd_title = ele.Element("pd_title").Value.ToString();
                                        Product.pd_version = ele.Element("pd_version").Value.ToString();
                                        Product.pd_buyurl = ele.Element("pd_buyurl").Value.ToString();
                                        Product.pd_sales = ele.Element("pd_sales").Value.ToString();
                                        Product.pd_support = ele.Element("pd_support").Value.ToString();
                                        Product.pd_helpurl = ele.Element("pd_helpurl").Value.ToString();
                                        Product.pd_support_url = ele.Element("pd_support_url").Value.ToString();
                                        Product.pd_about_url = ele.Element("pd_about_url").Value.ToString();
                                        Product.pd_contact_url = ele.Element("pd_contact_url").Value.ToString();
                                        Product.pd_demo_url = ele.Element("pd_demo_url").Value.ToString();
                                        Product.offermessage = ele.Element("offermessage").Value.ToString();

                                    }
                                }
                            }
                            catch { }
                        }


                        // An empty plainText means no "lisence" value was read, so the method
                        // falls through to the final false.
                        if (plainText != "") {
                            // A null plainText skips parsing but still reaches the STATUS test
                            // below, which then reads whatever License.STATUS already holds.
                            if (plainText != null)
                            {
                                try
                                {
                                XDocument xml = ParseXmlSafely(plainText);
                                if (xml != null)
                                {
                                    // Unlike the product loop, this reads the lisense children of
                                    // the root without checking the root's name. With several
                                    // lisense elements, the last one's values win.
                                    foreach (XElement ele in xml.Root.Elements("lisense"))

                                    {
                                        // As with Product, a missing child element throws here,
                                        // and the catch leaves the record partly updated.
                                        License.Product = ele.Element("Product").Value.ToString();
                                        License.Plan = ele.Element("Plan").Value.ToString();
                                        License.email_id = ele.Element("email_id").Value.ToString();
                                        License.machine_id = ele.Element("machine_id").Value.ToString();
                                        License.serial_no = ele.Element("serial_no").Value.ToString();
                                        License.start_date = ele.Element("start_date").Value.ToString();
                                        License.expire_date = ele.Element("expire_date").Value.ToString();
                                        License.STATUS = ele.Element("STATUS").Value.ToString();
                                        License.signature = ele.Element("signature").Value.ToString();


                                    }
                                }
                                }
                                catch { }
                            }
                                // The comparison is ordinal and case-sensitive, so "active" or
                                // "Active " with a trailing space returns false.
                                if (License.STATUS == "Active")
                                {
                                    return true;
                                }

                                return false;
                            }
                        
                          return false;
                }
            }

        /// <summary>
        /// Loads the text with DtdProcessing.Ignore and no XmlResolver, so document-type
        /// declarations are skipped and no external entity is fetched while parsing. Malformed
        /// input throws XmlException to the caller, and null text throws from StringReader.
        /// </summary>
        private XDocument ParseXmlSafely(string text)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Hashes the bytes of input in Encoding.Default, so non-ASCII input can hash differently
        /// on systems with different default encodings. Each of the 16 hash bytes becomes two
        /// lowercase hex digits, for example 10 gives "0a", which makes a 32-character string.
        /// </summary>
        private string ComputeMd5Hex(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Creates or opens the HKCU key named by pstFilePath with write access and stores fooya as
        /// the "pd" string that CheckLicense reads on later runs.
        /// </summary>
        private void SaveLicenseXml(string fooya)
        {
            string key = pstFilePath;
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(key);
            rk.SetValue("pd", fooya, RegistryValueKind.String);
        }

        /// <summary>
        /// Stores fooya as the "lisence" value. CheckLicense passes that text through
        /// DecryptBase64Aes and DecompressBase64 and expects lisense elements under the root, so
        /// the stored text has to be in that encoded form.
        /// </summary>
        private void SaveLicenseKey(String fooya)
        {

            string key = pstFilePath;
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(key);
            rk.SetValue("lisence", fooya, RegistryValueKind.String);

        }

        /// <summary>
        /// The list needs at least six columns, because indexes 0 to 5 are set directly. Any
        /// columns past the sixth keep their width from the content auto-resize.
        /// </summary>
        private void ResizeListColumns(FastObjectListView lst)
        {
            lst.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

            // This is one fifteenth of the list width, with a minimum of 1. A 600-pixel list gives
            // 40, so the first three columns get 40 each and the next three get 160 each, 600 in
            // total. A width under 15 gives 0 by integer division, which becomes 1.
            int baseColumnWidth = (lst.Width / 15) == 0 ? 1 : (lst.Width / 15);
            lst.Columns[0].Width = baseColumnWidth;
            lst.Columns[1].Width = baseColumnWidth;
            lst.Columns[2].Width = baseColumnWidth;
            lst.Columns[3].Width = baseColumnWidth * 4;
            lst.Columns[4].Width = baseColumnWidth * 4;
            lst.Columns[5].Width = baseColumnWidth * 4;
            

        }

        /// <summary>
        /// Opens BrowseLoadDialog modally, centred on screen, and hands it Product. DialogState
        /// holds both the form and the dialog so that its OnDialogClosed handler can reach them
        /// when the dialog closes.
        /// </summary>
        private void ShowBrowseDialog(object sender, EventArgs e)
        {
            DialogState state = new DialogState();
            state.form = this;
            state.dialog = new BrowseLoadDialog();
            state.dialog.Owner = this;
            state.dialog.CurrentProduct = Product;
            state.dialog.StartPosition = FormStartPosition.CenterScreen;
            // The handler is attached before ShowDialog, which blocks until the dialog closes, so
            // it is in place when the close happens.
            state.dialog.FormClosed += new FormClosedEventHandler(state.OnDialogClosed);
            state.dialog.ShowDialog();

        }

        /// <summary>
        /// The signature matches BackgroundWorker.DoWork. Each UI step goes through
        /// folderTree.Invoke when called from another thread and runs directly otherwise, while
        /// LoadPstFile runs on the calling thread. The order is: progress bar shown, file loaded,
        /// trees filled, then the message.
        /// </summary>
        private void LoadDataWork(object sender, DoWorkEventArgs e)
        {
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(ShowProgressBar));
            }
            else
            {
                progressBar.Visible = true;
            }

            LoadPstFile(PrimaryOstPath);

            // Invoke blocks until InitializeTreeViews has run on the window's thread, so the
            // success message below never appears before it.
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(InitializeTreeViews));
            }
            else
            {
                // The direct path fills the six trees here, one folder name per tree, while the
                // marshalled path above calls InitializeTreeViews instead.
                PopulateTree("folder-name-1", MailTree);
                PopulateTree("folder-name-2", ContactsTree);
                PopulateTree("folder-name-3", CalendarTree);
                PopulateTree("folder-name-4", TasksTree);
                PopulateTree("folder-name-5", AppointmentsTree);
                PopulateTree("folder-name-6", OtherTree);
            }
            // Shown on the window's thread: under Mono a window made on the worker thread can crash the process.
            folderTree.Invoke(new MethodInvoker(() => MessageBox.Show("pst file is loaded successfully", Product.pd_title)));

        }
    }
}
