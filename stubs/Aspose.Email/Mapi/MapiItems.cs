// A small stand-in for Aspose.Email's contact, appointment and task items, written for this project.
// Each item reads its fields from the message it was made from (empty strings where the store has
// nothing) and writes a vCard 3.0 or iCalendar file as plain text; nothing else.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    public enum ContactSaveFormat
    {
        VCard
    }

    public abstract class ContactFieldSet
    {
        private readonly MapiMessage message;
        private readonly string prefix;

        internal ContactFieldSet(MapiMessage message, string prefix)
        {
            this.message = message;
            this.prefix = prefix;
        }

        internal string Field([CallerMemberName] string name = null)
        {
            return this.message.GetField(this.prefix + name);
        }
    }

    public class ContactNameInfo : ContactFieldSet
    {
        internal ContactNameInfo(MapiMessage message) : base(message, "NameInfo.") { }
        public string DisplayName => this.Field();
        public string Initials => this.Field();
        public string Nickname => this.Field();
    }

    public class ContactProfessionalInfo : ContactFieldSet
    {
        internal ContactProfessionalInfo(MapiMessage message) : base(message, "ProfessionalInfo.") { }
        public string CompanyName => this.Field();
        public string DepartmentName => this.Field();
        public string ManagerName => this.Field();
        public string OfficeLocation => this.Field();
        public string Profession => this.Field();
        public string Title => this.Field();
        public string Assistant => this.Field();
    }

    public class ContactPersonalInfo : ContactFieldSet
    {
        internal ContactPersonalInfo(MapiMessage message) : base(message, "PersonalInfo.") { }
        public string PersonalHomePage => this.Field();
        public string BusinessHomePage => this.Field();
        public string SpouseName => this.Field();
    }

    public class ContactPhysicalAddress : ContactFieldSet
    {
        internal ContactPhysicalAddress(MapiMessage message, string prefix) : base(message, prefix) { }
        public string Address => this.Field();
        public string City => this.Field();
        public string Country => this.Field();
        public string CountryCode => this.Field();
        public string PostalCode => this.Field();
        public string PostOfficeBox => this.Field();
        public string StateOrProvince => this.Field();
        public string Street => this.Field();
    }

    public class ContactPhysicalAddresses
    {
        internal ContactPhysicalAddresses(MapiMessage message)
        {
            this.HomeAddress = new ContactPhysicalAddress(message, "PhysicalAddresses.HomeAddress.");
            this.WorkAddress = new ContactPhysicalAddress(message, "PhysicalAddresses.WorkAddress.");
            this.OtherAddress = new ContactPhysicalAddress(message, "PhysicalAddresses.OtherAddress.");
        }

        public ContactPhysicalAddress HomeAddress { get; }
        public ContactPhysicalAddress WorkAddress { get; }
        public ContactPhysicalAddress OtherAddress { get; }
    }

    public class ContactElectronicAddress : ContactFieldSet
    {
        internal ContactElectronicAddress(MapiMessage message, string prefix) : base(message, prefix) { }
        public string DisplayName => this.Field();
        public string EmailAddress => this.Field();
        public string FaxNumber => this.Field();
    }

    public class ContactElectronicAddresses
    {
        internal ContactElectronicAddresses(MapiMessage message)
        {
            this.Email1 = new ContactElectronicAddress(message, "ElectronicAddresses.Email1.");
            this.Email2 = new ContactElectronicAddress(message, "ElectronicAddresses.Email2.");
            this.Email3 = new ContactElectronicAddress(message, "ElectronicAddresses.Email3.");
            this.HomeFax = new ContactElectronicAddress(message, "ElectronicAddresses.HomeFax.");
            this.BusinessFax = new ContactElectronicAddress(message, "ElectronicAddresses.BusinessFax.");
        }

        public ContactElectronicAddress Email1 { get; }
        public ContactElectronicAddress Email2 { get; }
        public ContactElectronicAddress Email3 { get; }
        public ContactElectronicAddress HomeFax { get; }
        public ContactElectronicAddress BusinessFax { get; }
    }

    public class ContactTelephones : ContactFieldSet
    {
        internal ContactTelephones(MapiMessage message) : base(message, "Telephones.") { }
        public string AssistantTelephoneNumber => this.Field();
        public string Business2TelephoneNumber => this.Field();
        public string BusinessTelephoneNumber => this.Field();
        public string CallbackTelephoneNumber => this.Field();
        public string CarTelephoneNumber => this.Field();
        public string CompanyMainTelephoneNumber => this.Field();
        public string Home2TelephoneNumber => this.Field();
        public string HomeTelephoneNumber => this.Field();
        public string IsdnNumber => this.Field();
        public string MobileTelephoneNumber => this.Field();
        public string OtherTelephoneNumber => this.Field();
        public string PagerTelephoneNumber => this.Field();
        public string PrimaryTelephoneNumber => this.Field();
        public string RadioTelephoneNumber => this.Field();
        public string TelexNumber => this.Field();
        public string TtyTddPhoneNumber => this.Field();
    }

    public class MapiContact : MapiMessage
    {
        // Telephone fields and the vCard TEL types they are written with.
        private static readonly string[,] PhoneTypes =
        {
            { "BusinessTelephoneNumber", "WORK,VOICE" }, { "Business2TelephoneNumber", "WORK,VOICE" },
            { "HomeTelephoneNumber", "HOME,VOICE" }, { "Home2TelephoneNumber", "HOME,VOICE" },
            { "MobileTelephoneNumber", "CELL,VOICE" }, { "PrimaryTelephoneNumber", "PREF,VOICE" },
            { "CompanyMainTelephoneNumber", "WORK,VOICE" }, { "AssistantTelephoneNumber", "VOICE" },
            { "CallbackTelephoneNumber", "VOICE" }, { "CarTelephoneNumber", "CAR" }, { "IsdnNumber", "ISDN" },
            { "OtherTelephoneNumber", "VOICE" }, { "PagerTelephoneNumber", "PAGER" }, { "RadioTelephoneNumber", "VOICE" },
            { "TelexNumber", "MSG" }, { "TtyTddPhoneNumber", "VOICE" }
        };

        public MapiContact()
        {
            this.MessageClass = "IPM.Contact";
        }

        public ContactNameInfo NameInfo => new ContactNameInfo(this);
        public ContactProfessionalInfo ProfessionalInfo => new ContactProfessionalInfo(this);
        public ContactPersonalInfo PersonalInfo => new ContactPersonalInfo(this);
        public ContactPhysicalAddresses PhysicalAddresses => new ContactPhysicalAddresses(this);
        public ContactElectronicAddresses ElectronicAddresses => new ContactElectronicAddresses(this);
        public ContactTelephones Telephones => new ContactTelephones(this);

        public void Save(string path, ContactSaveFormat format)
        {
            var card = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            string name = this.NameInfo.DisplayName.Length > 0 ? this.NameInfo.DisplayName : this.Subject ?? "";
            int space = name.LastIndexOf(' ');
            CardText.Line(card, "N", CardText.Escape(space < 0 ? name : name.Substring(space + 1)) + ";" + CardText.Escape(space < 0 ? "" : name.Substring(0, space)) + ";;;", true);
            CardText.Line(card, "FN", CardText.Escape(name), true);
            CardText.Line(card, "NICKNAME", CardText.Escape(this.NameInfo.Nickname));
            ContactProfessionalInfo work = this.ProfessionalInfo;
            if (work.CompanyName.Length + work.DepartmentName.Length > 0)
            {
                CardText.Line(card, "ORG", CardText.Escape(work.CompanyName) + ";" + CardText.Escape(work.DepartmentName));
            }
            CardText.Line(card, "TITLE", CardText.Escape(work.Title));
            CardText.Line(card, "ROLE", CardText.Escape(work.Profession));
            ContactElectronicAddresses electronic = this.ElectronicAddresses;
            foreach (ContactElectronicAddress email in new[] { electronic.Email1, electronic.Email2, electronic.Email3 })
            {
                CardText.Line(card, "EMAIL;TYPE=INTERNET", CardText.Escape(email.EmailAddress));
            }
            for (int i = 0; i < PhoneTypes.GetLength(0); i++)
            {
                CardText.Line(card, "TEL;TYPE=" + PhoneTypes[i, 1], CardText.Escape(this.GetField("Telephones." + PhoneTypes[i, 0])));
            }
            CardText.Line(card, "TEL;TYPE=WORK,FAX", CardText.Escape(electronic.BusinessFax.FaxNumber));
            CardText.Line(card, "TEL;TYPE=HOME,FAX", CardText.Escape(electronic.HomeFax.FaxNumber));
            ContactPhysicalAddresses addresses = this.PhysicalAddresses;
            AddAddress(card, "WORK", addresses.WorkAddress);
            AddAddress(card, "HOME", addresses.HomeAddress);
            AddAddress(card, "POSTAL", addresses.OtherAddress);
            CardText.Line(card, "URL;TYPE=WORK", CardText.Escape(this.PersonalInfo.BusinessHomePage));
            CardText.Line(card, "URL;TYPE=HOME", CardText.Escape(this.PersonalInfo.PersonalHomePage));
            CardText.Line(card, "NOTE", CardText.Escape(this.Body));
            card.Append("END:VCARD\r\n");
            File.WriteAllText(path, card.ToString(), new UTF8Encoding(false));
        }

        private static void AddAddress(StringBuilder card, string type, ContactPhysicalAddress address)
        {
            string value = string.Join(";", CardText.Escape(address.PostOfficeBox), "", CardText.Escape(address.Street), CardText.Escape(address.City), CardText.Escape(address.StateOrProvince), CardText.Escape(address.PostalCode), CardText.Escape(address.Country));
            if (value.Replace(";", "").Length > 0)
            {
                CardText.Line(card, "ADR;TYPE=" + type, value);
            }
            CardText.Line(card, "LABEL;TYPE=" + type, CardText.Escape(address.Address));
        }
    }

    public class MapiCalendar : MapiMessage
    {
        public MapiCalendar()
        {
            this.MessageClass = "IPM.Appointment";
        }

        public DateTime StartDate => this.GetDate("StartDate");
        public DateTime EndDate => this.GetDate("EndDate");
        public string Location => this.GetField("Location");

        public void Save(string path, AppointmentSaveFormat format)
        {
            var ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//CymeFen//Aspose.Email stand-in//EN\r\nMETHOD:PUBLISH\r\nBEGIN:VEVENT\r\n");
            CardText.Line(ics, "UID", CardText.Escape(this.EntryId ?? Guid.NewGuid().ToString("N")), true);
            CardText.Line(ics, "DTSTAMP", DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture), true);
            CardText.Line(ics, "DTSTART", CardText.Date(this.StartDate), true);
            CardText.Line(ics, "DTEND", CardText.Date(this.EndDate), true);
            CardText.Line(ics, "SUMMARY", CardText.Escape(this.Subject), true);
            CardText.Line(ics, "LOCATION", CardText.Escape(this.Location));
            CardText.Line(ics, "DESCRIPTION", CardText.Escape(this.Body));
            if (this.SenderEmailAddress.Length > 0)
            {
                CardText.Line(ics, "ORGANIZER;CN=\"" + this.SenderName.Replace("\"", "") + "\"", "mailto:" + this.SenderEmailAddress);
            }
            foreach (MapiRecipient recipient in this.Recipients)
            {
                string role = recipient.RecipientType == MapiRecipientType.MAPI_TO ? "REQ-PARTICIPANT" : "OPT-PARTICIPANT";
                CardText.Line(ics, "ATTENDEE;ROLE=" + role + ";CN=\"" + recipient.DisplayName.Replace("\"", "") + "\"", "mailto:" + recipient.EmailAddress);
            }
            ics.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
            File.WriteAllText(path, ics.ToString(), new UTF8Encoding(false));
        }
    }

    public class MapiTask : MapiMessage
    {
        public MapiTask()
        {
            this.MessageClass = "IPM.Task";
        }

        public DateTime StartDate => this.GetDate("StartDate");
        public DateTime DueDate => this.GetDate("DueDate");
    }

    internal static class CardText
    {
        internal static void Line(StringBuilder text, string name, string value, bool always = false)
        {
            if (always || !string.IsNullOrEmpty(value))
            {
                text.Append(name).Append(':').Append(value).Append("\r\n");
            }
        }

        internal static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\n").Replace("\n", "\\n");
        }

        internal static string Date(DateTime value)
        {
            return value.Kind == DateTimeKind.Utc ? value.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture) : value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
        }
    }
}
