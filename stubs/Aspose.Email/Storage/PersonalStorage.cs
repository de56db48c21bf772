// A small stand-in for Aspose.Email's PersonalStorage, written for this project. It reads and writes a
// plain XML store of its own (see sample.ost) in place of a real PST/OST: nested folders with display
// name, container class and entry id, holding messages. Only what the program calls is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage : IDisposable
    {
        private readonly string path;
        private readonly Dictionary<string, FolderInfo> folders = new Dictionary<string, FolderInfo>();
        private readonly Dictionary<string, MapiMessage> messages = new Dictionary<string, MapiMessage>();
        private bool changed;

        private PersonalStorage(string path)
        {
            this.path = path;
        }

        public FolderInfo RootFolder { get; private set; }

        public static PersonalStorage FromFile(string path)
        {
            XDocument document = XDocument.Load(path, LoadOptions.PreserveWhitespace);
            XElement root = document.Root.Name == "store" ? document.Root.Element("folder") : null;
            if (root == null)
            {
                throw new FormatException(path + " is not a mail store of this Aspose.Email stand-in.");
            }
            var storage = new PersonalStorage(path);
            storage.RootFolder = storage.ReadFolder(root, null);
            return storage;
        }

        public static PersonalStorage Create(string path)
        {
            var storage = new PersonalStorage(path);
            storage.RootFolder = new FolderInfo(storage, null, NewId(), "Root", "");
            storage.folders[storage.RootFolder.EntryId] = storage.RootFolder;
            storage.Write();
            return storage;
        }

        public FolderInfo GetFolderById(string entryId)
        {
            return entryId != null && this.folders.TryGetValue(entryId, out FolderInfo folder) ? folder : null;
        }

        public MapiMessage ExtractMessage(MessageInfo messageInfo)
        {
            var message = new MapiMessage();
            this.messages[messageInfo.EntryId].CopyTo(message);
            return message;
        }

        public void Dispose()
        {
            if (this.changed)
            {
                this.Write();
                this.changed = false;
            }
        }

        internal FolderInfo AddFolder(FolderInfo parent, string name, string containerClass)
        {
            this.Write();
            var folder = new FolderInfo(this, parent, NewId(), name ?? "", containerClass ?? "");
            parent.SubFolders.Add(folder);
            this.folders[folder.EntryId] = folder;
            this.changed = true;
            return folder;
        }

        internal void AddMessage(FolderInfo folder, MapiMessage message)
        {
            var copy = new MapiMessage();
            message.CopyTo(copy);
            copy.EntryId = NewId();
            folder.Messages.Add(copy);
            this.messages[copy.EntryId] = copy;
            this.changed = true;
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private FolderInfo ReadFolder(XElement element, FolderInfo parent)
        {
            var folder = new FolderInfo(this, parent, (string)element.Attribute("id"), (string)element.Attribute("name") ?? "", (string)element.Attribute("class") ?? "");
            this.folders[folder.EntryId] = folder;
            foreach (XElement child in element.Elements())
            {
                if (child.Name == "folder")
                {
                    folder.SubFolders.Add(this.ReadFolder(child, folder));
                }
                else if (child.Name == "message")
                {
                    MapiMessage message = ReadMessage(child);
                    folder.Messages.Add(message);
                    this.messages[message.EntryId] = message;
                }
            }
            return folder;
        }

        private static MapiMessage ReadMessage(XElement element)
        {
            var message = new MapiMessage();
            message.EntryId = (string)element.Attribute("id");
            message.MessageClass = (string)element.Attribute("class") ?? "IPM.Note";
            message.Subject = (string)element.Element("subject") ?? "";
            XElement sender = element.Element("sender");
            message.SenderName = (string)sender?.Attribute("name") ?? "";
            message.SenderEmailAddress = (string)sender?.Attribute("address") ?? "";
            string delivered = (string)element.Element("delivered");
            if (delivered != null)
            {
                message.DeliveryTime = DateTime.Parse(delivered, CultureInfo.InvariantCulture);
            }
            message.PlainBody = (string)element.Element("body");
            message.HtmlBody = (string)element.Element("html");
            message.RtfBody = (string)element.Element("rtf");
            foreach (XElement recipient in element.Elements("recipient"))
            {
                string type = ((string)recipient.Attribute("type") ?? "").ToLowerInvariant();
                message.Recipients.Add(new MapiRecipient(type == "cc" ? MapiRecipientType.MAPI_CC : type == "bcc" ? MapiRecipientType.MAPI_BCC : MapiRecipientType.MAPI_TO, (string)recipient.Attribute("name"), (string)recipient.Attribute("address")));
            }
            foreach (XElement attachment in element.Elements("attachment"))
            {
                message.Attachments.Add(new MapiAttachment((string)attachment.Attribute("name"), Convert.FromBase64String(attachment.Value)));
            }
            foreach (XElement field in element.Elements("field"))
            {
                message.Fields[(string)field.Attribute("name") ?? ""] = field.Value;
            }
            return message;
        }

        private void Write()
        {
            var document = new XDocument(new XComment(" Mail store of the Aspose.Email stand-in (plain XML, see stubs/Aspose.Email/sample.ost). "), new XElement("store", WriteFolder(this.RootFolder)));
            document.Save(this.path);
        }

        private static XElement WriteFolder(FolderInfo folder)
        {
            return new XElement("folder", new XAttribute("id", folder.EntryId), new XAttribute("name", folder.DisplayName), new XAttribute("class", folder.ContainerClass), folder.Messages.Select(WriteMessage), folder.SubFolders.Select(WriteFolder));
        }

        private static XElement WriteMessage(MapiMessage message)
        {
            return new XElement("message",
                new XAttribute("id", message.EntryId),
                new XAttribute("class", message.MessageClass ?? ""),
                new XElement("subject", message.Subject ?? ""),
                new XElement("sender", new XAttribute("name", message.SenderName ?? ""), new XAttribute("address", message.SenderEmailAddress ?? "")),
                message.Recipients.Select(r => new XElement("recipient", new XAttribute("type", r.RecipientType == MapiRecipientType.MAPI_CC ? "Cc" : r.RecipientType == MapiRecipientType.MAPI_BCC ? "Bcc" : "To"), new XAttribute("name", r.DisplayName), new XAttribute("address", r.EmailAddress))),
                message.DeliveryTime == default(DateTime) ? null : new XElement("delivered", message.DeliveryTime.ToString("s", CultureInfo.InvariantCulture)),
                message.PlainBody == null ? null : new XElement("body", message.PlainBody),
                message.HtmlBody == null ? null : new XElement("html", new XCData(message.HtmlBody)),
                message.RtfBody == null ? null : new XElement("rtf", new XCData(message.RtfBody)),
                message.Attachments.Select(a => new XElement("attachment", new XAttribute("name", a.FileName), Convert.ToBase64String(a.BinaryData))),
                message.Fields.Select(f => new XElement("field", new XAttribute("name", f.Key), f.Value)));
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly FolderInfo parent;
        internal readonly List<FolderInfo> SubFolders = new List<FolderInfo>();
        internal readonly List<MapiMessage> Messages = new List<MapiMessage>();

        internal FolderInfo(PersonalStorage storage, FolderInfo parent, string entryId, string displayName, string containerClass)
        {
            this.storage = storage;
            this.parent = parent;
            this.EntryId = entryId;
            this.DisplayName = displayName;
            this.ContainerClass = containerClass;
        }

        public string EntryId { get; }
        public string DisplayName { get; }
        public string ContainerClass { get; }
        public int ContentCount => this.Messages.Count;

        public FolderInfoCollection GetSubFolders()
        {
            return new FolderInfoCollection(this.SubFolders.ToList());
        }

        public MessageInfoCollection GetContents()
        {
            var contents = new MessageInfoCollection();
            foreach (MapiMessage message in this.Messages)
            {
                contents.Add(new MessageInfo(message.EntryId, message.Subject));
            }
            return contents;
        }

        public string RetrieveFullPath()
        {
            return this.parent == null ? "" : this.parent.RetrieveFullPath() + "\\" + this.DisplayName;
        }

        public FolderInfo GetSubFolder(string name)
        {
            return this.SubFolders.FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            return this.storage.AddFolder(this, name, containerClass);
        }

        public void AddMessage(MapiMessage message)
        {
            this.storage.AddMessage(this, message);
        }
    }

    public class FolderInfoCollection : IEnumerable<FolderInfo>
    {
        private readonly List<FolderInfo> folders;

        internal FolderInfoCollection(List<FolderInfo> folders)
        {
            this.folders = folders;
        }

        public IEnumerator<FolderInfo> GetEnumerator()
        {
            return this.folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class MessageInfoCollection : List<MessageInfo>
    {
    }

    public class MessageInfo
    {
        internal MessageInfo(string entryId, string subject)
        {
            this.EntryId = entryId;
            this.Subject = subject;
        }

        public string EntryId { get; }
        public string Subject { get; }
    }
}
