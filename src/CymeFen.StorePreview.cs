/*
 * Fills the form's reading pane for one selected item: the header text boxes, the attachment list
 * and a browser view. ShowMessage turns the header's number into an index and picks the
 * MapiMessage from either the selected folder's list or the form-level mapiMessages collection. It
 * reads recipients and attachments from that message and saves the body as a temporary HTML file.
 * For contacts, appointments and tasks it also writes a file of labelled table rows and a
 * two-frame wrap.htm under EDBTempPath that stacks those rows above the body. Any exception that
 * escapes is shown in a message box, and whatever was already updated stays in place.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.Mapi;
using System.Text;

namespace CymeFen
{
    public partial class CymeFen : Form
    {
        /// <summary>
        /// Displays the item named by exMailHeaderClass; a null argument returns and leaves the
        /// pane unchanged. The header's szNo is treated as the item's position in the active list,
        /// so it has to match the order that list had when the header row was made. The steps run
        /// in a fixed order: header boxes, attachment list, body file, then the type-specific page.
        /// A failure partway through leaves the earlier steps applied, and the outer catch reports
        /// it.
        /// </summary>
        private void ShowMessage(ExMailHeaderClass exMailHeaderClass)
        {
            string szIndex = "";
            if (exMailHeaderClass != null)
            {
                // szNo goes through ToString and then int.Parse. Text that is not a plain integer,
                // such as "3a", throws FormatException before any control is touched, and the
                // outer catch reports it.
                szIndex = exMailHeaderClass.szNo.ToString();
                try
                {
                    // nIndex is used directly as a list position with no range check. A number at
                    // or past the end of the chosen list throws, and the outer catch shows the
                    // message.
                    int nIndex = int.Parse(szIndex);
                    MapiMessage m_currentItem = null;

                    // When the folder has no MessageList of its own, the index is taken from
                    // mapiMessages, the collection kept on the form; otherwise it comes from the
                    // folder's list. If selectedFolder itself is null, reading its property
                    // throws, and the outer catch shows the error.
                    if (selectedFolder.MessageList == null)
                    {
                        m_currentItem = mapiMessages[nIndex];
                    }
                    else
                    {
                        m_currentItem = selectedFolder.MessageList[nIndex];
                    }
                    // A null entry at that index skips every later step, so the text boxes,
                    // attachments and browser keep showing the previous item.
                    if (m_currentItem != null)
                    {
                        // Each recipient string is built as DisplayName[EmailAddress] followed by
                        // a semicolon, with the entries run together. Two To recipients Ann and
                        // Bob give "Ann[a@x];Bob[b@x];", including the trailing semicolon.
                        string sendto = "";
                        string cc = "";
                        string bcc = "";
                        // Any exception while walking Recipients is swallowed here. Names read
                        // before the failure stay in the strings, so To and Cc can show a partial
                        // list, and the rest of the display still runs.
                        try
                        {
                            foreach (MapiRecipient recipient in m_currentItem.Recipients)
                            {
                                // The three checks are separate ifs, but each recipient has one
                                // RecipientType, so a recipient is added to at most one string.
                                // Types other than To, Cc and Bcc add nothing.
                                if (recipient.RecipientType == MapiRecipientType.MAPI_TO)
                                {
                                    sendto += recipient.DisplayName + "[" +recipient.EmailAddress+ "];";
                                }
                                if (recipient.RecipientType == MapiRecipientType.MAPI_CC)
                                {
                                    cc += recipient.DisplayName + "[" + recipient.EmailAddress + "];";
                                }
                                if (recipient.RecipientType == MapiRecipientType.MAPI_BCC)
                                {
                                    bcc += recipient.DisplayName + "[" + recipient.EmailAddress + "];";
                                }
                            }
                        }
                        catch
                        {
                        }

                        // From, subject and date are copied from the header object, not from
                        // m_currentItem, so they match the list row exactly. Only To and Cc are
                        // read from the message itself.
                        fromTextBox.Text = exMailHeaderClass.szFrom ;
                        subjectTextBox.Text = exMailHeaderClass.szSubject;

                        dateTextBox.Text = exMailHeaderClass.szDate;
                        // These replace the previous item's values outright. An item with no To or
                        // Cc recipients clears the box to an empty string.
                        toTextBox.Text = sendto;
                        ccTextBox.Text = cc;
                        // The list is cleared before the count check, so an item without
                        // attachments does not keep the previous item's entries on screen.
                        attachmentListView.Items.Clear();
                        if (m_currentItem.Attachments.Count > 0)
                        {
                            foreach (MapiAttachment item in m_currentItem.Attachments)
                            {
                                // Any exception for one attachment is ignored and the loop moves
                                // on. The list then shows only the attachments that got through
                                // both the save and the icon step.
                                try
                                {
                                    // Path.GetFileName removes any directory part of the stored
                                    // name, so the copy always lands directly in the temp folder.
                                    // Attachments with the same name, in this or an earlier
                                    // message, overwrite each other's copy. GetTempPath returns a
                                    // path ending in a separator, which is why plain concatenation
                                    // gives a valid file path.
                                    string currentVirtualPath = Path.GetTempPath() + Path.GetFileName(item.FileName);
                                    // The bytes are saved to a real file so that
                                    // iconManager.AddFileIcon can work from that path. Its return
                                    // value becomes the image of the list item added next.
                                    WriteBytesToFile(currentVirtualPath, item.BinaryData);

                                    // The list item shows the attachment's stored FileName, not
                                    // the stripped temp path, so a name with a directory part
                                    // still appears in full.
                                    attachmentListView.Items.Add(item.FileName, iconManager.AddFileIcon(currentVirtualPath));
                                }
                                catch
                                {

                                }
                            }
                        }

                        // Every branch below appends the same name, bodytemp.html, to the temp
                        // folder, so each selection replaces the previous body file. A write
                        // failure here is not caught locally. It ends the method through the outer
                        // catch after the header boxes and attachment list have already been
                        // refreshed.
                        string bodyFile = Path.GetTempPath();
                        // PlainText and Html items both have BodyHtml written to the file.
                        if (m_currentItem.BodyType == BodyContentType.PlainText)
                        {
                            bodyFile += "bodytemp.html";

                            File.WriteAllText(bodyFile, m_currentItem.BodyHtml);
                        }
                        else if (m_currentItem.BodyType == BodyContentType.Html)
                        {
                            bodyFile += "bodytemp.html";

                            File.WriteAllText(bodyFile, m_currentItem.BodyHtml);
                        }
                        else
                        {
                            // Any other BodyType has its BodyRtf passed through ConvertRtfToText,
                            // and the result is stored under the same .html name.
                            bodyFile += "bodytemp.html";
                            File.WriteAllText(bodyFile, ConvertRtfToText(m_currentItem.BodyRtf));
                        }


                        // The item kind is chosen by a case-insensitive substring test on
                        // MessageClass, checked in the order contact, appointment, task, and the
                        // first match wins. For example, IPM.Contact lowercases to ipm.contact and
                        // takes this branch. A null MessageClass throws at ToLower, and the outer
                        // catch reports it.
                        if (m_currentItem.MessageClass.ToLower().Contains("contact"))
                        {
                            // contactstr collects one two-cell row, label then value, for each
                            // field below that is neither null nor empty. Rows appear in the order
                            // of the checks, and a field with no value adds nothing.
                            string contactstr = "";

                            // ToMapiMessageItem converts the message into its typed form, and the
                            // cast assumes a contact. If the class name only contains "contact"
                            // but the conversion yields another type, the cast throws
                            // InvalidCastException, which the outer catch shows.
                            MapiContact mContact = (MapiContact)(m_currentItem.ToMapiMessageItem());
                            string vDisplayName = mContact.NameInfo.DisplayName;
                            if (!string.IsNullOrEmpty(vDisplayName))
                                contactstr = contactstr + "<tr><td>姓名：</td><td>" + WebUtility.HtmlEncode(vDisplayName) + "</td></tr>";
                            // Company, department, manager, office location, profession, title and
                            // assistant all come from ProfessionalInfo and follow the display name
                            // in this order.
                            string vcompanyname = mContact.ProfessionalInfo.CompanyName;
                            if (!string.IsNullOrEmpty(vcompanyname))
                                contactstr = contactstr + "<tr><td>单位名称：</td><td>" + WebUtility.HtmlEncode(vcompanyname) + "</td></tr>";
                            string vDepartmentName = mContact.ProfessionalInfo.DepartmentName;
                            if (!string.IsNullOrEmpty(vDepartmentName))
                                contactstr = contactstr + "<tr><td>部门名称：</td><td>" + WebUtility.HtmlEncode(vDepartmentName) + "</td></tr>";
                            string vManagerName = mContact.ProfessionalInfo.ManagerName;
                            if (!string.IsNullOrEmpty(vManagerName))
                                contactstr = contactstr + "<tr><td>Manager：</td><td>" + WebUtility.HtmlEncode(vManagerName) + "</td></tr>";
                            string vOfficeLocation = mContact.ProfessionalInfo.OfficeLocation;
                            if (!string.IsNullOrEmpty(vOfficeLocation))
                                contactstr = contactstr + "<tr><td>OfficeLocation：</td><td>" + WebUtility.HtmlEncode(vOfficeLocation) + "</td></tr>";
                            string vProfession = mContact.ProfessionalInfo.Profession;
                            if (!string.IsNullOrEmpty(vProfession))
                                contactstr = contactstr + "<tr><td>职业：</td><td>" + WebUtility.HtmlEncode(vProfession) + "</td></tr>";
                            string vTitle = mContact.ProfessionalInfo.Title;
                            if (!string.IsNullOrEmpty(vTitle))
                                contactstr = contactstr + "<tr><td>职务：</td><td>" + WebUtility.HtmlEncode(vTitle) + "</td></tr>";
                            string vAssit = mContact.ProfessionalInfo.Assistant;
                            if (!string.IsNullOrEmpty(vAssit))
                                contactstr = contactstr + "<tr><td>助理：</td><td>" + WebUtility.HtmlEncode(vAssit) + "</td></tr>";
                            // The two home pages and the spouse name come from PersonalInfo. The
                            // URLs are shown as encoded text and are not turned into links.
                            string vhomepage = mContact.PersonalInfo.PersonalHomePage;
                            if (!string.IsNullOrEmpty(vhomepage))
                                contactstr = contactstr + "<tr><td>个人网址：</td><td>" + WebUtility.HtmlEncode(vhomepage) + "</td></tr>";
                            string vbusinesshomepage = mContact.PersonalInfo.BusinessHomePage;
                            if (!string.IsNullOrEmpty(vbusinesshomepage))
                                contactstr = contactstr + "<tr><td>公司网址：</td><td>" + WebUtility.HtmlEncode(vbusinesshomepage) + "</td></tr>";
                            string vspousename = mContact.PersonalInfo.SpouseName;
                            if (!string.IsNullOrEmpty(vspousename))
                                contactstr = contactstr + "<tr><td>配偶：</td><td>" + WebUtility.HtmlEncode(vspousename) + "</td></tr>";
                            // The home, work and other addresses each add up to eight rows in the
                            // same field order: address, city, country, country code, postal code,
                            // post office box, state or province, street.
                            string vhomeaddress = mContact.PhysicalAddresses.HomeAddress.Address;
                            if (!string.IsNullOrEmpty(vhomeaddress))
                                contactstr = contactstr + "<tr><td>Home Address：</td><td>" + WebUtility.HtmlEncode(vhomeaddress) + "</td></tr>";
                            string vhomecity = mContact.PhysicalAddresses.HomeAddress.City;
                            if (!string.IsNullOrEmpty(vhomecity))
                                contactstr = contactstr + "<tr><td>Home City：</td><td>" + WebUtility.HtmlEncode(vhomecity) + "</td></tr>";
                            string vhomecountry = mContact.PhysicalAddresses.HomeAddress.Country;
                            if (!string.IsNullOrEmpty(vhomecountry))
                                contactstr = contactstr + "<tr><td>Home Country：</td><td>" + WebUtility.HtmlEncode(vhomecountry) + "</td></tr>";
                            string vhomecountryCode = mContact.PhysicalAddresses.HomeAddress.CountryCode;
                            if (!string.IsNullOrEmpty(vhomecountryCode))
                                contactstr = contactstr + "<tr><td>Home Country Code：</td><td>" + WebUtility.HtmlEncode(vhomecountryCode) + "</td></tr>";
                            string vhomeZip = mContact.PhysicalAddresses.HomeAddress.PostalCode;
                            if (!string.IsNullOrEmpty(vhomeZip))
                                contactstr = contactstr + "<tr><td>Home Postal Code：</td><td>" + WebUtility.HtmlEncode(vhomeZip) + "</td></tr>";
                            string vhomepostbox = mContact.PhysicalAddresses.HomeAddress.PostOfficeBox;
                            if (!string.IsNullOrEmpty(vhomepostbox))
                                contactstr = contactstr + "<tr><td>Home Post Office Box：</td><td>" + WebUtility.HtmlEncode(vhomepostbox) + "</td></tr>";
                            string vhomestate = mContact.PhysicalAddresses.HomeAddress.StateOrProvince;
                            if (!string.IsNullOrEmpty(vhomestate))
                                contactstr = contactstr + "<tr><td>Home State Or Province：</td><td>" + WebUtility.HtmlEncode(vhomestate) + "</td></tr>";
                            string vhomestreet = mContact.PhysicalAddresses.HomeAddress.Street;
                            if (!string.IsNullOrEmpty(vhomestreet))
                                contactstr = contactstr + "<tr><td>Home Street：</td><td>" + WebUtility.HtmlEncode(vhomestreet) + "</td></tr>";
                            string vworkaddress = mContact.PhysicalAddresses.WorkAddress.Address;
                            if (!string.IsNullOrEmpty(vworkaddress))
                                contactstr = contactstr + "<tr><td>Work Address：</td><td>" + WebUtility.HtmlEncode(vworkaddress) + "</td></tr>";
                            string vworkcity = mContact.PhysicalAddresses.WorkAddress.City;
                            if (!string.IsNullOrEmpty(vworkcity))
                                contactstr = contactstr + "<tr><td>Work City：</td><td>" + WebUtility.HtmlEncode(vworkcity) + "</td></tr>";
                            string vworkcountry = mContact.PhysicalAddresses.WorkAddress.Country;
                            if (!string.IsNullOrEmpty(vworkcountry))
                                contactstr = contactstr + "<tr><td>Work Country：</td><td>" + WebUtility.HtmlEncode(vworkcountry) + "</td></tr>";
                            string vworkcountryCode = mContact.PhysicalAddresses.WorkAddress.CountryCode;
                            if (!string.IsNullOrEmpty(vworkcountryCode))
                                contactstr = contactstr + "<tr><td>Work Country Code：</td><td>" + WebUtility.HtmlEncode(vworkcountryCode) + "</td></tr>";
                            string vworkZip = mContact.PhysicalAddresses.WorkAddress.PostalCode;
                            if (!string.IsNullOrEmpty(vworkZip))
                                contactstr = contactstr + "<tr><td>Work Postal Code：</td><td>" + WebUtility.HtmlEncode(vworkZip) + "</td></tr>";
                            string vworkpostbox = mContact.PhysicalAddresses.WorkAddress.PostOfficeBox;
                            if (!string.IsNullOrEmpty(vworkpostbox))
                                contactstr = contactstr + "<tr><td>Work Post Office Box：</td><td>" + WebUtility.HtmlEncode(vworkpostbox) + "</td></tr>";
                            string vworkstate = mContact.PhysicalAddresses.WorkAddress.StateOrProvince;
                            if (!string.IsNullOrEmpty(vworkstate))
                                contactstr = contactstr + "<tr><td>Work State Or Province：</td><td>" + WebUtility.HtmlEncode(vworkstate) + "</td></tr>";
                            string vworkstreet = mContact.PhysicalAddresses.WorkAddress.Street;
                            if (!string.IsNullOrEmpty(vworkstreet))
                                contactstr = contactstr + "<tr><td>Work Street：</td><td>" + WebUtility.HtmlEncode(vworkstreet) + "</td></tr>";
                            // The rows for the other address carry labels without a Home or Work
                            // prefix, after a first row with its own label.
                            string votheraddress = mContact.PhysicalAddresses.OtherAddress.Address;
                            if (!string.IsNullOrEmpty(votheraddress))
                                contactstr = contactstr + "<tr><td>其他地址：</td><td>" + WebUtility.HtmlEncode(votheraddress) + "</td></tr>";
                            string votherCity = mContact.PhysicalAddresses.OtherAddress.City;
                            if (!string.IsNullOrEmpty(votherCity))
                                contactstr = contactstr + "<tr><td>City：</td><td>" + WebUtility.HtmlEncode(votherCity) + "</td></tr>";
                            string votherCountry = mContact.PhysicalAddresses.OtherAddress.Country;
                            if (!string.IsNullOrEmpty(votherCountry))
                                contactstr = contactstr + "<tr><td>Country：</td><td>" + WebUtility.HtmlEncode(votherCountry) + "</td></tr>";
                            string votherCountryCode = mContact.PhysicalAddresses.OtherAddress.CountryCode;
                            if (!string.IsNullOrEmpty(votherCountryCode))
                                contactstr = contactstr + "<tr><td>Country Code：</td><td>" + WebUtility.HtmlEncode(votherCountryCode) + "</td></tr>";
                            string votherPostalCode = mContact.PhysicalAddresses.OtherAddress.PostalCode;
                            if (!string.IsNullOrEmpty(votherPostalCode))
                                contactstr = contactstr + "<tr><td>Postal Code：</td><td>" + WebUtility.HtmlEncode(votherPostalCode) + "</td></tr>";
                            string votherPOBOX = mContact.PhysicalAddresses.OtherAddress.PostOfficeBox;
                            if (!string.IsNullOrEmpty(votherPOBOX))
                                contactstr = contactstr + "<tr><td>Post Office Box：</td><td>" + WebUtility.HtmlEncode(votherPOBOX) + "</td></tr>";
                            string votherState = mContact.PhysicalAddresses.OtherAddress.StateOrProvince;
                            if (!string.IsNullOrEmpty(votherState))
                                contactstr = contactstr + "<tr><td>State Or Province：</td><td>" + WebUtility.HtmlEncode(votherState) + "</td></tr>";
                            string votherstreet = mContact.PhysicalAddresses.OtherAddress.Street;
                            if (!string.IsNullOrEmpty(votherstreet))
                                contactstr = contactstr + "<tr><td>Street：</td><td>" + WebUtility.HtmlEncode(votherstreet) + "</td></tr>";
                            // Email1 to Email3 each add a display-name row and an address row, so
                            // at most six e-mail rows appear.
                            string vEmail1str = mContact.ElectronicAddresses.Email1.DisplayName;
                            if (!string.IsNullOrEmpty(vEmail1str))
                                contactstr = contactstr + "<tr><td>Email1 DisplayName：</td><td>" + WebUtility.HtmlEncode(vEmail1str) + "</td></tr>";
                            string vEmail1Valuestr = mContact.ElectronicAddresses.Email1.EmailAddress;
                            if (!string.IsNullOrEmpty(vEmail1Valuestr))
                                contactstr = contactstr + "<tr><td>Email1 Value：</td><td>" + WebUtility.HtmlEncode(vEmail1Valuestr) + "</td></tr>";
                            string vEmail2str = mContact.ElectronicAddresses.Email2.DisplayName;
                            if (!string.IsNullOrEmpty(vEmail2str))
                                contactstr = contactstr + "<tr><td>Email2 DisplayName：</td><td>" + WebUtility.HtmlEncode(vEmail2str) + "</td></tr>";
                            string vEmail2Valuestr = mContact.ElectronicAddresses.Email2.EmailAddress;
                            if (!string.IsNullOrEmpty(vEmail2Valuestr))
                                contactstr = contactstr + "<tr><td>Email2 Value：</td><td>" + WebUtility.HtmlEncode(vEmail2Valuestr) + "</td></tr>";
                            string vEmail3str = mContact.ElectronicAddresses.Email3.DisplayName;
                            if (!string.IsNullOrEmpty(vEmail3str))
                                contactstr = contactstr + "<tr><td>Email3 DisplayName：</td><td>" + WebUtility.HtmlEncode(vEmail3str) + "</td></tr>";
                            string vEmail3Valuestr = mContact.ElectronicAddresses.Email3.EmailAddress;
                            if (!string.IsNullOrEmpty(vEmail3Valuestr))
                                contactstr = contactstr + "<tr><td>Email3 Value：</td><td>" + WebUtility.HtmlEncode(vEmail3Valuestr) + "</td></tr>";
                            // Telephone numbers are read from Telephones. The two fax numbers
                            // placed among them are read from ElectronicAddresses instead.
                            string AssistantTelephoneNumber = mContact.Telephones.AssistantTelephoneNumber;
                            if (!string.IsNullOrEmpty(AssistantTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Assistant Telephone：</td><td>" + WebUtility.HtmlEncode(AssistantTelephoneNumber) + "</td></tr>";
                            string Business2TelephoneNumber = mContact.Telephones.Business2TelephoneNumber;
                            if (!string.IsNullOrEmpty(Business2TelephoneNumber))
                                contactstr = contactstr + "<tr><td>Business2 Telephone Number：</td><td>" + WebUtility.HtmlEncode(Business2TelephoneNumber) + "</td></tr>";
                            string BusinessTelephoneNumber = mContact.Telephones.BusinessTelephoneNumber;
                            if (!string.IsNullOrEmpty(BusinessTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Business Telephone Number：</td><td>" + WebUtility.HtmlEncode(BusinessTelephoneNumber) + "</td></tr>";
                            string CallbackTelephoneNumber = mContact.Telephones.CallbackTelephoneNumber;
                            if (!string.IsNullOrEmpty(CallbackTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Callback Telephone Number</td><td>" + WebUtility.HtmlEncode(CallbackTelephoneNumber) + "</td></tr>";
                            string HomeFaxNumber = mContact.ElectronicAddresses.HomeFax.FaxNumber;
                            if (!string.IsNullOrEmpty(HomeFaxNumber))
                                contactstr = contactstr + "<tr><td>Home Fax Number：</td><td>" + WebUtility.HtmlEncode(HomeFaxNumber) + "</td></tr>";
                            string BusinessFaxNumber = mContact.ElectronicAddresses.BusinessFax.FaxNumber;
                            if (!string.IsNullOrEmpty(BusinessFaxNumber))
                                contactstr = contactstr + "<tr><td>Business Fax Number：</td><td>" + WebUtility.HtmlEncode(BusinessFaxNumber) + "</td></tr>";
                            string CarTelephoneNumber = mContact.Telephones.CarTelephoneNumber;
                            if (!string.IsNullOrEmpty(CarTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Car Telephone：</td><td>" + WebUtility.HtmlEncode(CarTelephoneNumber) + "</td></tr>";
                            string CompanyMainTelephoneNumber = mContact.Telephones.CompanyMainTelephoneNumber;
                            if (!string.IsNullOrEmpty(CompanyMainTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Company Main Telephone：</td><td>" + WebUtility.HtmlEncode(CompanyMainTelephoneNumber) + "</td></tr>";
                            string Home2TelephoneNumber = mContact.Telephones.Home2TelephoneNumber;
                            if (!string.IsNullOrEmpty(Home2TelephoneNumber))
                                contactstr = contactstr + "<tr><td>Home2 Telephone Number：</td><td>" + WebUtility.HtmlEncode(Home2TelephoneNumber) + "</td></tr>";
                            string HomeTelephoneNumber = mContact.Telephones.HomeTelephoneNumber;
                            if (!string.IsNullOrEmpty(HomeTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Home Telephone Number：</td><td>" + WebUtility.HtmlEncode(HomeTelephoneNumber) + "</td></tr>";
                            string IsdnNumber = mContact.Telephones.IsdnNumber;
                            if (!string.IsNullOrEmpty(IsdnNumber))
                                contactstr = contactstr + "<tr><td>ISDN Telephone Number：</td><td>" + WebUtility.HtmlEncode(IsdnNumber) + "</td></tr>";
                            string MobileTelephoneNumber = mContact.Telephones.MobileTelephoneNumber;
                            if (!string.IsNullOrEmpty(MobileTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Mobile Telephone：</td><td>" + WebUtility.HtmlEncode(MobileTelephoneNumber) + "</td></tr>";
                            string OtherTelephoneNumber = mContact.Telephones.OtherTelephoneNumber;
                            if (!string.IsNullOrEmpty(OtherTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Other Telephone：</td><td>" + WebUtility.HtmlEncode(OtherTelephoneNumber) + "</td></tr>";
                            string PagerTelephoneNumber = mContact.Telephones.PagerTelephoneNumber;
                            if (!string.IsNullOrEmpty(PagerTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Pager Telephone：</td><td>" + WebUtility.HtmlEncode(PagerTelephoneNumber) + "</td></tr>";
                            string PrimaryTelephoneNumber = mContact.Telephones.PrimaryTelephoneNumber;
                            if (!string.IsNullOrEmpty(PrimaryTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Primary Telephone：</td><td>" + WebUtility.HtmlEncode(PrimaryTelephoneNumber) + "</td></tr>";
                            string RadioTelephoneNumber = mContact.Telephones.RadioTelephoneNumber;
                            if (!string.IsNullOrEmpty(RadioTelephoneNumber))
                                contactstr = contactstr + "<tr><td>Radio Telephone：</td><td>" + WebUtility.HtmlEncode(RadioTelephoneNumber) + "</td></tr>";
                            string TelexNumber = mContact.Telephones.TelexNumber;
                            if (!string.IsNullOrEmpty(TelexNumber))
                                contactstr = contactstr + "<tr><td>Telex Telephone：</td><td>" + WebUtility.HtmlEncode(TelexNumber) + "</td></tr>";
                            string TtyTddPhoneNumber = mContact.Telephones.TtyTddPhoneNumber;
                            if (!string.IsNullOrEmpty(TtyTddPhoneNumber))
                                contactstr = contactstr + "<tr><td>Tty Tdd Telephone：</td><td>" + WebUtility.HtmlEncode(TtyTddPhoneNumber) + "</td></tr>";
                            // Initials and nickname come from NameInfo like the display name at
                            // the top, but they are appended last, so they end up at the bottom of
                            // the rows.
                            string Initials = mContact.NameInfo.Initials;
                            if (!string.IsNullOrEmpty(Initials))
                                contactstr = contactstr + "<tr><td>Initials：</td><td>" + WebUtility.HtmlEncode(Initials) + "</td></tr>";
                            string Nickname = mContact.NameInfo.Nickname;
                            if (!string.IsNullOrEmpty(Nickname))
                                contactstr = contactstr + "<tr><td>Nickname：</td><td>" + WebUtility.HtmlEncode(Nickname) + "</td></tr>";

                            // The contact, appointment and task branches all write to this one
                            // file under EDBTempPath, so only the latest item's rows exist on
                            // disk. A failure to delete or write it is not caught locally and is
                            // reported by the outer catch.
                            string tempHtmlpath = EDBTempPath + "\\bodyhtmltemptemp.html";

                            //copy html to a temp file
                            if (System.IO.File.Exists(tempHtmlpath))
                            {
                                System.IO.File.Delete(tempHtmlpath);
                            }
                            // Opening with append set to false also truncates the file.
                            // Encoding.UTF8 writes a byte order mark, so the browser can tell how
                            // to decode the non-ASCII labels.
                            using (StreamWriter sw = new StreamWriter(tempHtmlpath, false, Encoding.UTF8))
                            {
                                sw.Write(contactstr);
                                sw.Close();
                            }

                            //write temp file wrap.htm
                            string wrapPagePath = "";
                            // The frameset splits the page by height: the top 60 percent shows the
                            // detail rows and the bottom 40 percent shows the body file. Both
                            // frames refer to their files by plain local path.
                            string wraptext = "<frameset rows=\"60%,40%\">";
                            wraptext += "<frame src=\"" + tempHtmlpath + "\"></frame>";
                            wraptext += "<frame src=\"" + bodyFile + "\"></frame>";
                            wraptext +="</frameset>";
                            // Errors while writing wrap.htm are ignored. wrapPagePath is assigned
                            // before the write, so the existence check below, and not this try,
                            // decides whether the browser navigates.
                            try
                            {
                                wrapPagePath = EDBTempPath + "\\wrap.htm";
                                //copy html to a temp file
                                if (System.IO.File.Exists(wrapPagePath))
                                {
                                    System.IO.File.Delete(wrapPagePath);
                                }
                                using (StreamWriter sw = new StreamWriter(wrapPagePath, false, Encoding.UTF8))
                                {
                                    sw.Write(wraptext);
                                    sw.Close();
                                }
                            }
                            catch
                            {

                            }

                            // When the check fails, OfferBrowser's Url is left alone and it keeps
                            // showing whatever it showed before.
                            if (wrapPagePath != "" && System.IO.File.Exists(wrapPagePath))
                            {
                                OfferBrowser.Url=new System.Uri(wrapPagePath);
                            }
                        }

                        //for Calendar
                        else if (m_currentItem.MessageClass.ToLower().Contains("appointment"))
                        {
                            string caleHtmlstr = "";
                            // This branch uses the contact layout with four possible rows: start,
                            // end, location, subject. The cast throws if the converted item is not
                            // a MapiCalendar, and the outer catch reports it.
                            MapiCalendar mCalendar = (MapiCalendar)(m_currentItem.ToMapiMessageItem());
                            DateTime startDate = mCalendar.StartDate;
                            // DateTime.ToString formats with the current culture and always
                            // produces text, so the start and end rows are written for every
                            // appointment. The dates are inserted without HtmlEncode.
                            string vStartDate = mCalendar.StartDate.ToString();
                            if (!string.IsNullOrEmpty(vStartDate))
                                caleHtmlstr = caleHtmlstr + "<tr><td>开始日期：</td><td>" + vStartDate + "</td></tr>";
                            DateTime endDate = mCalendar.EndDate;
                            string vEndDate = mCalendar.EndDate.ToString();
                            if (!string.IsNullOrEmpty(vEndDate))
                                caleHtmlstr = caleHtmlstr + "<tr><td>结束日期：</td><td>" + vEndDate + "</td></tr>";
                            // Location and Subject are checked for null and then for empty. Either
                            // case leaves out the row, and only the text values are HTML-encoded.
                            if (mCalendar.Location != null)
                            {
                                string vLocation =  mCalendar.Location;
                                if (!string.IsNullOrEmpty(vLocation))
                                    caleHtmlstr = caleHtmlstr + "<tr><td>会议地点：</td><td>" + WebUtility.HtmlEncode(vLocation) + "</td></tr>";
                            }
                            if (mCalendar.Subject != null)
                            {
                                string vSubject =  mCalendar.Subject;
                                if (!string.IsNullOrEmpty(vSubject))
                                    caleHtmlstr = caleHtmlstr + "<tr><td>会议主题：</td><td>" + WebUtility.HtmlEncode(vSubject) + "</td></tr>";
                            }
                            // This is the same shared file as the contact branch, so an
                            // appointment replaces the rows the last contact or task wrote.
                            string tempHtmlpath = EDBTempPath + "\\bodyhtmltemptemp.html";
                            //copy html to a temp file
                            if (System.IO.File.Exists(tempHtmlpath))
                            {
                                System.IO.File.Delete(tempHtmlpath);
                            }
                            using (StreamWriter sw = new StreamWriter(tempHtmlpath, false, Encoding.UTF8))
                            {
                                sw.Write(caleHtmlstr);
                                sw.Close();
                            }

                            //write temp file wrap.htm
                            string wrapPagePath = "";
                            // The wrapper is the same as in the contact branch: detail rows on
                            // top, the body file below, in the same 60/40 split.
                            string wraptext = "<frameset rows=\"60%,40%\">";
                            wraptext += "<frame src=\"" + tempHtmlpath + "\"></frame>";
                            wraptext += "<frame src=\"" + bodyFile + "\"></frame>";
                            wraptext += "</frameset>";
                            // Write errors are ignored here too, and the existence check
                            // afterwards decides whether OfferBrowser is pointed at wrap.htm.
                            try
                            {
                                wrapPagePath = EDBTempPath + "\\wrap.htm";
                                //copy html to a temp file
                                if (System.IO.File.Exists(wrapPagePath))
                                {
                                    System.IO.File.Delete(wrapPagePath);
                                }
                                using (StreamWriter sw = new StreamWriter(wrapPagePath, false, Encoding.UTF8))
                                {
                                    sw.Write(wraptext);
                                    sw.Close();
                                }
                            }
                            catch
                            {

                            }

                            if (wrapPagePath != "" && System.IO.File.Exists(wrapPagePath))
                            {
                                OfferBrowser.Url = new System.Uri(wrapPagePath);
                            }
                        }
                        //for messages task
                        else if (m_currentItem.MessageClass.ToLower().Contains("task"))
                        {
                            string taskHtmlstr = "";
                            // Tasks follow the appointment pattern. The cast throws for a non-task
                            // conversion, and the second row uses DueDate rather than an end date.
                            MapiTask mTask = (MapiTask)(m_currentItem.ToMapiMessageItem());
                            DateTime startDate = mTask.StartDate;
                            // As with appointments, the formatted dates are never empty, so the
                            // start and due-date rows are written for every task.
                            string vStartDate = mTask.StartDate.ToString();
                            if (!string.IsNullOrEmpty(vStartDate))
                                taskHtmlstr = taskHtmlstr + "<tr><td>开始日期：</td><td>" + vStartDate + "</td></tr>";
                            DateTime EndDate = mTask.DueDate;
                            string vEndDate = mTask.DueDate.ToString();
                            if (!string.IsNullOrEmpty(vEndDate))
                                taskHtmlstr = taskHtmlstr + "<tr><td>截止日期：</td><td>" + vEndDate + "</td></tr>";
                            // The subject row reuses the label text of the calendar subject row.
                            // The value is HTML-encoded as in the other branches.
                            if (mTask.Subject != null)
                            {
                                string vSubject = mTask.Subject;
                                if (!string.IsNullOrEmpty(vSubject))
                                    taskHtmlstr = taskHtmlstr + "<tr><td>会议主题：</td><td>" + WebUtility.HtmlEncode(vSubject) + "</td></tr>";
                            }

                            //write temp file for mails headers
                            string tempHtmlpath = EDBTempPath + "\\bodyhtmltemptemp.html";

                            //copy html to a temp file
                            if (System.IO.File.Exists(tempHtmlpath))
                            {
                                System.IO.File.Delete(tempHtmlpath);
                            }
                            // The rows are written before wrap.htm because the frameset points at
                            // this file. A failure here is not caught locally and ends the method
                            // through the outer catch.
                            using (StreamWriter sw = new StreamWriter(tempHtmlpath, false, Encoding.UTF8))
                            {
                                sw.Write(taskHtmlstr);
                                sw.Close();
                            }

                            //write temp file wrap.htm
                            string wrapPagePath = "";
                            // This frame layout matches the other two branches, so all three item
                            // kinds show the same split over the same two temp files.
                            string wraptext = "<frameset rows=\"60%,40%\">";
                            wraptext += "<frame src=\"" + tempHtmlpath + "\"></frame>";
                            wraptext += "<frame src=\"" + bodyFile + "\"></frame>";
                            wraptext += "</frameset>";
                            try
                            {
                                wrapPagePath = EDBTempPath + "\\wrap.htm";
                                //copy html to a temp file
                                if (System.IO.File.Exists(wrapPagePath))
                                {
                                    System.IO.File.Delete(wrapPagePath);
                                }
                                using (StreamWriter sw = new StreamWriter(wrapPagePath, false, Encoding.UTF8))
                                {
                                    sw.Write(wraptext);
                                    sw.Close();
                                }
                            }
                            catch
                            {

                            }

                            // A missing wrap.htm leaves the browser on its previous page, while
                            // the header boxes and attachment list already show the new task.
                            if (wrapPagePath != "" && System.IO.File.Exists(wrapPagePath))
                            {
                                OfferBrowser.Url = new System.Uri(wrapPagePath);
                            }
                        }
                        else if (bodyFile != "" && System.IO.File.Exists(bodyFile))
                        {
                            // Items of none of the three kinds show the body file alone, with no
                            // frameset. The existence check keeps the previous page if
                            // bodytemp.html is missing.
                            OfferBrowser.Url = new System.Uri(bodyFile);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions not handled by an inner catch end up here: a bad szNo, an
                    // out-of-range index, a failed cast, or a failed body or row-file write. The
                    // user sees only the exception text, and the controls keep whatever the method
                    // had already set before the failure.
                    MessageBox.Show(ex.Message);
                }

            }
        }
    }
}
