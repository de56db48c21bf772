/*
 * Keeps an ordered list of MailboxAddress objects that can be built by hand or parsed from
 * comma-separated text and written back out the same way. An optional owning Address is linked
 * through Group. When that owner is a GroupAddress, each edit through Add, Insert, Remove or Clear
 * asks it to refresh its member content, so the group stays in step with the list.
 */
using System.Collections;
using System.Collections.Generic;

namespace CymeFen
{
    public class MailboxAddressCollection : IEnumerable
    {
        private System.Collections.ArrayList m_arMailbox;

        /// <summary>
        /// Owner of this collection; it may be null, and then edits notify no one.
        /// </summary>
        private Address m_Address;

        internal Address Group
        {
            get
            {
                return this.m_Address;
            }
            set
            {
                this.m_Address = value;
            }
        }

        public MailboxAddressCollection()
        {
            this.m_arMailbox = new ArrayList();
        }

        public void Add(MailboxAddress mailbox)
        {
            this.m_arMailbox.Add(mailbox);
            this.NotifyGroupChanged();
        }

        public void Insert(int index, MailboxAddress mailbox)
        {
            this.m_arMailbox.Insert(index, mailbox);
            this.NotifyGroupChanged();
        }

        public void Remove(int index)
        {
            this.m_arMailbox.RemoveAt(index);
            this.NotifyGroupChanged();
        }

        public void Remove(MailboxAddress mailbox)
        {
            // ArrayList.Remove drops only the first equal entry and does nothing if none is found,
            // yet the owner is still notified.
            this.m_arMailbox.Remove(mailbox);
            this.NotifyGroupChanged();
        }

        public void Clear()
        {
            this.m_arMailbox.Clear();
            this.NotifyGroupChanged();
        }

        public void Parse(string mailboxList)
        {
            // Each piece from the comma split is parsed and appended after any existing entries,
            // so calling Parse twice accumulates addresses.
            string[] strArrays = TextUtils.SplitQuotedString(mailboxList, ',');
            for (int i = 0; i < strArrays.Length; i++)
            {
                string box = strArrays[i];
                this.m_arMailbox.Add(MailboxAddress.Parse(box));
            }
        }

        public string ToMailboxListString()
        {
            string mailboxString = "";
            // Commas go only between entries: two mailboxes whose MailboxString values are a@x and
            // b@y give "a@x,b@y", and an empty list gives "".
            for (int idx = 0; idx < this.m_arMailbox.Count; idx++)
            {
                if (idx != this.m_arMailbox.Count - 1)
                {
                    mailboxString = string.Concat(mailboxString, ((MailboxAddress)this.m_arMailbox[idx]).MailboxString, ",");
                }
                else
                {
                    mailboxString = string.Concat(mailboxString, ((MailboxAddress)this.m_arMailbox[idx]).MailboxString);
                }
            }
            return mailboxString;
        }

        internal void NotifyGroupChanged()
        {
            if (this.m_Address != null && this.m_Address is GroupAddress)
            {
                ((GroupAddress)this.m_Address).RefreshGroupMemberContent();
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.m_arMailbox.GetEnumerator();
        }

        public MailboxAddress this[int index]
        {
            get
            {
                // The cast holds as long as entries arrive only through this class's methods.
                return (MailboxAddress)this.m_arMailbox[index];
            }
        }

        public int Count
        {
            get
            {
                return this.m_arMailbox.Count;
            }
        }
    }
}
