// Part of the stand-in for Outlook/Office/VSTO (not the real product): in-memory recipients, address entries and their MAPI properties.

namespace OfficeStandIn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>An item's recipients (1-based).</summary>
    public class OutlookRecipients : Recipients
    {
        private readonly OutlookItem owner;
        private readonly List<OutlookRecipient> list = new List<OutlookRecipient>();

        internal OutlookRecipients(OutlookItem owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get
            {
                lock (this.owner.Session.SyncRoot)
                {
                    return this.list.Count;
                }
            }
        }

        /// <summary>By position (1-based) or by name.</summary>
        public Recipient this[object Index]
        {
            get
            {
                lock (this.owner.Session.SyncRoot)
                {
                    string name = Index as string;
                    if (name != null)
                    {
                        return this.list.Find(r => string.Equals(r.Name, name, StringComparison.CurrentCultureIgnoreCase));
                    }

                    int position = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                    if (position < 1 || position > this.list.Count)
                    {
                        throw OutlookErrors.Error("Array index out of bounds.");
                    }

                    return this.list[position - 1];
                }
            }
        }

        /// <summary>Adds a recipient (type To) by name or address ("Name &lt;address&gt;" also works); Resolve finds the address of a contact's name.</summary>
        public Recipient Add(string Name)
        {
            string name = (Name ?? string.Empty).Trim();
            string address = string.Empty;
            int open = name.LastIndexOf('<');
            int close = name.LastIndexOf('>');
            if (open >= 0 && close > open)
            {
                address = name.Substring(open + 1, close - open - 1).Trim();
                name = name.Substring(0, open).Trim().Trim('"');
                if (name.Length == 0)
                {
                    name = address;
                }
            }
            else if (name.IndexOf('@') > 0)
            {
                address = name;
            }

            return this.Add(name, address, (int)OlMailRecipientType.olTo);
        }

        /// <summary>Adds a recipient with a known address and type (OlMailRecipientType values).</summary>
        public OutlookRecipient Add(string name, string address, int type)
        {
            OutlookRecipient recipient = new OutlookRecipient(this.owner.Session, this, name ?? string.Empty, address ?? string.Empty);
            recipient.Type = type;
            lock (this.owner.Session.SyncRoot)
            {
                this.list.Add(recipient);
            }

            this.owner.MarkDirty();
            return recipient;
        }

        public IEnumerator GetEnumerator()
        {
            lock (this.owner.Session.SyncRoot)
            {
                return this.list.ToArray().GetEnumerator();
            }
        }

        internal void Remove(OutlookRecipient recipient)
        {
            lock (this.owner.Session.SyncRoot)
            {
                this.list.Remove(recipient);
            }

            this.owner.MarkDirty();
        }

        internal string NamesOfType(int type)
        {
            List<string> names = new List<string>();
            lock (this.owner.Session.SyncRoot)
            {
                foreach (OutlookRecipient recipient in this.list)
                {
                    if (recipient.Type == type)
                    {
                        names.Add(recipient.Name);
                    }
                }
            }

            return string.Join("; ", names);
        }

        internal void ReplaceOfType(int type, string value)
        {
            lock (this.owner.Session.SyncRoot)
            {
                this.list.RemoveAll(r => r.Type == type);
            }

            foreach (string part in (value ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part.Trim().Length > 0)
                {
                    Recipient added = this.Add(part);
                    ((OutlookRecipient)added).Type = type;
                }
            }

            this.owner.MarkDirty();
        }
    }

    /// <summary>A recipient: a name and an address entry (SMTP).</summary>
    public class OutlookRecipient : Recipient
    {
        private readonly OutlookNameSpace session;
        private readonly OutlookRecipients owner;
        private readonly OutlookAddressEntry entry;

        internal OutlookRecipient(OutlookNameSpace session, OutlookRecipients owner, string name, string address)
        {
            this.session = session;
            this.owner = owner;
            this.entry = new OutlookAddressEntry(session, name, address);
            this.Type = (int)OlMailRecipientType.olTo;
        }

        public string Name
        {
            get { return this.entry.Name; }
        }

        public string Address
        {
            get { return this.entry.Address; }
        }

        public AddressEntry AddressEntry
        {
            get { return this.entry; }
        }

        public string EntryID
        {
            get { return this.entry.ID; }
        }

        public PropertyAccessor PropertyAccessor
        {
            get { return this.entry.PropertyAccessor; }
        }

        /// <summary>OlMailRecipientType (To 1, Cc 2).</summary>
        public int Type { get; set; }

        public bool Resolved
        {
            get { return !string.IsNullOrEmpty(this.entry.Address); }
        }

        public void Delete()
        {
            if (this.owner != null)
            {
                this.owner.Remove(this);
            }
        }

        /// <summary>True when the recipient has an address, or a saved contact with that name gives it one.</summary>
        public bool Resolve()
        {
            // Outlook resolves names against its address lists. This stub only looks for a saved
            // contact with the same full name and takes that contact's Email1Address, ignoring
            // Email2Address.
            if (!string.IsNullOrEmpty(this.entry.Address))
            {
                return true;
            }

            OutlookContactItem contact = this.session.FindContactByName(this.entry.Name);
            if (contact != null && !string.IsNullOrEmpty(contact.Email1Address))
            {
                this.entry.Address = contact.Email1Address;
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return this.Name + " <" + this.Address + ">";
        }
    }

    /// <summary>An SMTP address entry; its ID works with NameSpace.GetAddressEntryFromID.</summary>
    public class OutlookAddressEntry : AddressEntry
    {
        private readonly OutlookNameSpace session;

        internal OutlookAddressEntry(OutlookNameSpace session, string name, string address)
        {
            this.session = session;
            this.Name = name ?? string.Empty;
            this.Address = address ?? string.Empty;
            this.Type = "SMTP";
            this.DisplayType = OlDisplayType.olUser;
            this.AddressEntryUserType = OlAddressEntryUserType.olSmtpAddressEntry;
            this.ID = OutlookNameSpace.NewId();
            session.RegisterAddressEntry(this);
        }

        public string Address { get; set; }

        public string Name { get; set; }

        public string ID { get; private set; }

        /// <summary>The address type: "SMTP".</summary>
        public string Type { get; set; }

        public OlDisplayType DisplayType { get; set; }

        public OlAddressEntryUserType AddressEntryUserType { get; set; }

        public PropertyAccessor PropertyAccessor
        {
            get { return new OutlookPropertyAccessor(this); }
        }

        /// <summary>The saved contact (in any contact folder) whose e-mail address is this one, or null.</summary>
        public ContactItem GetContact()
        {
            // In Outlook, GetContact gives a contact only for entries from the Outlook contacts
            // address book and gives null for a plain SMTP entry. Here any entry whose address
            // matches a saved contact's Email1Address or Email2Address returns that contact.
            return this.session.FindContactByAddress(this.Address);
        }

        /// <summary>Null: the stand-in has no Exchange users.</summary>
        public ExchangeUser GetExchangeUser()
        {
            return null;
        }

        /// <summary>Null: the stand-in has no Exchange lists.</summary>
        public ExchangeDistributionList GetExchangeDistributionList()
        {
            return null;
        }

        public override string ToString()
        {
            return this.Name + " <" + this.Address + ">";
        }
    }

    /// <summary>
    /// MAPI properties of an address entry by proptag URL (http://schemas.microsoft.com/mapi/proptag/0xTTTTtttt):
    /// 0x39FE PR_SMTP_ADDRESS and 0x3003 PR_EMAIL_ADDRESS give the address, 0x3001 the name, 0x3002 the address type.
    /// Anything else, or an empty address, throws COMException as Outlook does for a missing property.
    /// </summary>
    public class OutlookPropertyAccessor : PropertyAccessor
    {
        private const string ProptagPrefix = "http://schemas.microsoft.com/mapi/proptag/0x";

        private readonly OutlookAddressEntry entry;

        internal OutlookPropertyAccessor(OutlookAddressEntry entry)
        {
            this.entry = entry;
        }

        public object GetProperty(string SchemaName)
        {
            uint tag;
            if (SchemaName != null
                && SchemaName.StartsWith(ProptagPrefix, StringComparison.OrdinalIgnoreCase)
                && uint.TryParse(SchemaName.Substring(ProptagPrefix.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tag))
            {
                string value = null;
                // Only these four property ids are served, matched on the upper 16 bits of the
                // tag, so any property-type suffix is accepted (for example 0x39FE001F and
                // 0x39FE001E both give the address). Outlook's accessor serves many more
                // properties of an address entry.
                switch (tag >> 16)
                {
                    case 0x39FE:
                    case 0x3003:
                        value = this.entry.Address;
                        break;
                    case 0x3001:
                        value = this.entry.Name;
                        break;
                    case 0x3002:
                        value = this.entry.Type;
                        break;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            throw OutlookErrors.Condition("The property \"" + SchemaName + "\" is unknown or cannot be found.");
        }
    }
}
