// A small stand-in for the Aspose.Email library (namespaces Aspose.Email and Aspose.Email.Calendar),
// written for this project. It has only what the program calls: a licence class that accepts no licence
// and the save options that pick EML, HTML or EMLX output in MapiMessage.Save.
using System;
using System.IO;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("This Aspose.Email stand-in accepts no licence.");
        }
    }

    public class MailMessageSaveType
    {
        internal readonly string Kind;

        private MailMessageSaveType(string kind)
        {
            this.Kind = kind;
        }

        internal static readonly MailMessageSaveType Eml = new MailMessageSaveType("eml");
        internal static readonly MailMessageSaveType Html = new MailMessageSaveType("html");
        public static MailMessageSaveType EmlxFormat { get; } = new MailMessageSaveType("emlx");
    }

    public class SaveOptions
    {
        internal readonly MailMessageSaveType SaveType;

        private SaveOptions(MailMessageSaveType saveType)
        {
            this.SaveType = saveType;
        }

        public static SaveOptions DefaultEml => new SaveOptions(MailMessageSaveType.Eml);
        public static SaveOptions DefaultHtml => new SaveOptions(MailMessageSaveType.Html);

        public static SaveOptions CreateSaveOptions(MailMessageSaveType saveType)
        {
            return new SaveOptions(saveType);
        }
    }
}

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Ics
    }
}
