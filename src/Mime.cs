/*
 * Wraps a MimeKit message read from a file in the Mime, MimeEntity, AddressList and Address types.
 * Parse looks at the first five bytes to pick mbox or single-entity parsing, then the constructor
 * flattens the body tree depth-first into one entity array with the main entity first, and picks
 * attachments from that array. Only the main entity holds the message, so only it answers the
 * header properties; body parts return null or DateTime.MinValue there. The address properties
 * build fresh wrappers on each read, and edits to a group's members reach MimeKit only when
 * RefreshGroupMemberContent runs. TextUtils splits text at a separator except inside double
 * quotes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MK = MimeKit;

namespace CymeFen
{
    // A parsed message (read from an .mbox/.eml file by MimeKit) in the shape the MBOX code reads.
    public class Mime
    {
        private readonly MK.MimeMessage m_Message;
        private readonly MimeEntity m_MainEntity;
        private readonly MimeEntity[] m_Entities;
        private readonly MimeEntity[] m_Attachments;

        private Mime(MK.MimeMessage message)
        {
            this.m_Message = message;
            // The main entity pairs the message with its top-level body, so it carries both the
            // headers and that body's content; for a single-part message it is the only entity.
            this.m_MainEntity = new MimeEntity(message, message.Body);
            List<MimeEntity> entities = new List<MimeEntity>();
            List<MimeEntity> attachments = new List<MimeEntity>();
            entities.Add(this.m_MainEntity);
            // Only multipart bodies are walked, and a MessagePart is kept as one entity without
            // opening its inner message.
            if (message.Body is MK.Multipart multipart)
            {
                AddParts(multipart, entities);
            }
            // Attachments keep entity order, and the main entity itself can count as one when a
            // single-part body is a named or disposition-attachment part.
            foreach (MimeEntity entity in entities)
            {
                if (entity.IsAttachment)
                {
                    attachments.Add(entity);
                }
            }
            this.m_Entities = entities.ToArray();
            this.m_Attachments = attachments.ToArray();
        }

        /// <summary>
        /// Pre-order walk: each part is added before its children. For mixed(alternative(text,
        /// html), pdf) the list becomes main, alternative, text, html, pdf.
        /// </summary>
        private static void AddParts(MK.Multipart multipart, List<MimeEntity> entities)
        {
            foreach (MK.MimeEntity part in multipart)
            {
                // Parts get no message, which makes their From, Subject and Date return null or
                // MinValue.
                entities.Add(new MimeEntity(null, part));
                if (part is MK.Multipart child)
                {
                    AddParts(child, entities);
                }
            }
        }

        // A file that starts with an mbox "From " line is read as mbox and gives its first message.
        public static Mime Parse(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] start = new byte[5];
                // Read may return fewer than five bytes, so a file shorter than five bytes fails
                // the read == 5 test and is parsed as a single entity.
                int read = stream.Read(start, 0, start.Length);
                // Rewinds so that the parser also sees the "From " line, which the mbox format
                // needs in order to find the message.
                stream.Position = 0;
                bool mbox = read == 5 && Encoding.ASCII.GetString(start) == "From ";
                MK.MimeParser parser = new MK.MimeParser(stream, mbox ? MK.MimeFormat.Mbox : MK.MimeFormat.Entity);
                // Only the first message is parsed, and in mbox mode any later messages in the
                // file are not read.
                return new Mime(parser.ParseMessage());
            }
        }

        /// <summary>
        /// Returns the internal arrays themselves, so changes a caller makes to them are seen by
        /// every later caller.
        /// </summary>
        public MimeEntity[] MimeEntities => this.m_Entities;

        public MimeEntity MainEntity => this.m_MainEntity;

        public MimeEntity[] Attachments => this.m_Attachments;

        public string BodyHtml => this.m_Message.HtmlBody;

        public string BodyText => this.m_Message.TextBody;
    }

    // One entity of a Mime: the main entity carries the message headers, the others are body parts.
    public class MimeEntity
    {
        private readonly MK.MimeMessage m_Message;
        private readonly MK.MimeEntity m_Entity;

        internal MimeEntity(MK.MimeMessage message, MK.MimeEntity entity)
        {
            this.m_Message = message;
            this.m_Entity = entity;
        }

        // A part with Content-Disposition: attachment, or one named through Content-Type.
        internal bool IsAttachment => this.m_Entity != null && !(this.m_Entity is MK.Multipart)
            && (this.m_Entity.IsAttachment || this.ContentType_Name != null);

        public AddressList From => this.GetAddresses(MK.HeaderId.From, this.m_Message?.From);

        public AddressList Cc => this.GetAddresses(MK.HeaderId.Cc, this.m_Message?.Cc);

        public AddressList Bcc => this.GetAddresses(MK.HeaderId.Bcc, this.m_Message?.Bcc);

        public AddressList To => this.GetAddresses(MK.HeaderId.To, this.m_Message?.To);

        /// <summary>
        /// Null means either a body part or an absent header; a header that is present but empty
        /// gives an AddressList whose Count is 0.
        /// </summary>
        private AddressList GetAddresses(MK.HeaderId id, MK.InternetAddressList list)
        {
            if (this.m_Message == null || !this.m_Message.Headers.Contains(id))
            {
                return null;
            }
            return new AddressList(list);
        }

        public string Subject => this.m_Message?.Subject;

        /// <summary>
        /// Converted to local time, and DateTime.MinValue when there is no Date header or the
        /// entity is a body part.
        /// </summary>
        public DateTime Date => this.m_Message != null && this.m_Message.Headers.Contains(MK.HeaderId.Date)
            ? this.m_Message.Date.LocalDateTime : DateTime.MinValue;

        public string ContentDisposition_FileName => this.m_Entity?.ContentDisposition?.FileName;

        /// <summary>
        /// When m_Entity is null this is null, because ?. short-circuits the whole chain.
        /// </summary>
        public string ContentType_Name => this.m_Entity?.ContentType.Name;

        public byte[] Data => this.GetContent(true);

        public byte[] DataEncoded => this.GetContent(false);

        /// <summary>
        /// With decode the transfer encoding is undone, so base64 text becomes raw bytes; without
        /// it the content comes back still encoded. An attached message is written whole in both
        /// cases, and multiparts or empty parts give null.
        /// </summary>
        private byte[] GetContent(bool decode)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                if (this.m_Entity is MK.MimePart part && part.Content != null)
                {
                    if (decode)
                    {
                        part.Content.DecodeTo(stream);
                    }
                    else
                    {
                        part.Content.WriteTo(stream);
                    }
                }
                else if (this.m_Entity is MK.MessagePart messagePart && messagePart.Message != null)
                {
                    messagePart.Message.WriteTo(stream);
                }
                else
                {
                    return null;
                }
                return stream.ToArray();
            }
        }
    }

    public class AddressList
    {
        private readonly Address[] m_Addresses;

        internal AddressList(MK.InternetAddressList list)
        {
            // One wrapper per address, in the same order as the MimeKit list.
            this.m_Addresses = new Address[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                this.m_Addresses[i] = Address.Wrap(list[i]);
            }
        }

        public int Count => this.m_Addresses.Length;

        public Address this[int index] => this.m_Addresses[index];
    }

    public abstract class Address
    {
        /// <summary>
        /// A group becomes a GroupAddress, and any other address is cast to a MimeKit mailbox.
        /// </summary>
        internal static Address Wrap(MK.InternetAddress address)
        {
            if (address is MK.GroupAddress group)
            {
                return new GroupAddress(group);
            }
            return new MailboxAddress((MK.MailboxAddress)address);
        }
    }

    public class MailboxAddress : Address
    {
        /// <summary>
        /// Internal so that GroupAddress can put the same MimeKit mailbox back into its group.
        /// </summary>
        internal readonly MK.MailboxAddress m_Mailbox;

        internal MailboxAddress(MK.MailboxAddress mailbox)
        {
            this.m_Mailbox = mailbox;
        }

        // "Display Name" <user@host>, or user@host alone when there is no display name.
        public string MailboxString => this.m_Mailbox.ToString();

        public static MailboxAddress Parse(string mailbox)
        {
            return new MailboxAddress(MK.MailboxAddress.Parse(mailbox));
        }
    }

    // A group address; edits to GroupMembers are written back to the group by RefreshGroupMemberContent.
    public class GroupAddress : Address
    {
        private readonly MK.GroupAddress m_Group;
        private readonly MailboxAddressCollection m_Members;

        internal GroupAddress(MK.GroupAddress group)
        {
            this.m_Group = group;
            this.m_Members = new MailboxAddressCollection();
            // Only mailbox members are copied, so a group nested inside this one is left out of
            // GroupMembers.
            foreach (MK.InternetAddress member in group.Members)
            {
                if (member is MK.MailboxAddress mailbox)
                {
                    this.m_Members.Add(new MailboxAddress(mailbox));
                }
            }
            // The back-reference is set only after all members have been added.
            this.m_Members.Group = this;
        }

        public MailboxAddressCollection GroupMembers => this.m_Members;

        /// <summary>
        /// Clears the MimeKit group and refills it from GroupMembers in their order, so a nested
        /// group that was left out of GroupMembers is gone from the group afterwards.
        /// </summary>
        public void RefreshGroupMemberContent()
        {
            this.m_Group.Members.Clear();
            foreach (MailboxAddress member in this.m_Members)
            {
                this.m_Group.Members.Add(member.m_Mailbox);
            }
        }
    }

    public static class TextUtils
    {
        // Splits at splitChar outside double quotes; the quotes stay in the parts.
        public static string[] SplitQuotedString(string text, char splitChar)
        {
            List<string> parts = new List<string>();
            StringBuilder current = new StringBuilder();
            bool inQuotes = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // Inside quotes a backslash and the character after it are kept together, so \"
                // does not end the quoted run; outside quotes a backslash is an ordinary
                // character.
                if (c == '\\' && inQuotes && i + 1 < text.Length)
                {
                    current.Append(c).Append(text[++i]);
                    continue;
                }
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                }
                if (c == splitChar && !inQuotes)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            parts.Add(current.ToString());
            return parts.ToArray();
        }
    }
}
