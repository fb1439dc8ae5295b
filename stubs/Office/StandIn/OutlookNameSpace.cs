// Part of the stand-in for Outlook/Office/VSTO (not the real product): the in-memory MAPI session (stores, folders, ids).

namespace OfficeStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// The session: stores (root folders), default folders, lookups by EntryID, address entries, categories, the current user.
    /// Unknown ids make GetFolderFromID, GetItemFromID and GetAddressEntryFromID throw COMException, as Outlook does.
    /// </summary>
    public class OutlookNameSpace : NameSpace
    {
        internal readonly object SyncRoot = new object();

        private readonly OutlookApplication application;
        private readonly List<OutlookFolder> stores = new List<OutlookFolder>();
        private readonly Dictionary<OlDefaultFolders, OutlookFolder> defaultFolders = new Dictionary<OlDefaultFolders, OutlookFolder>();
        private readonly Dictionary<string, OutlookAddressEntry> addressEntries = new Dictionary<string, OutlookAddressEntry>(StringComparer.OrdinalIgnoreCase);
        private readonly OutlookCategories categories = new OutlookCategories();
        private OutlookRecipient currentUser;

        internal OutlookNameSpace(OutlookApplication application, string storeName, string userName, string userAddress)
        {
            this.application = application;
            this.ExchangeConnectionMode = OlExchangeConnectionMode.olNoExchange;
            this.SetCurrentUser(userName, userAddress);

            OutlookFolder root = this.AddStore(storeName);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderInbox, "Inbox", OlItemType.olMailItem);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderDrafts, "Drafts", OlItemType.olMailItem);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderSentMail, "Sent Items", OlItemType.olMailItem);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderDeletedItems, "Deleted Items", OlItemType.olMailItem);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderCalendar, "Calendar", OlItemType.olAppointmentItem);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderContacts, "Contacts", OlItemType.olContactItem);
            this.AddDefaultFolder(root, OlDefaultFolders.olFolderTasks, "Tasks", OlItemType.olTaskItem);
        }

        public OutlookApplication Application
        {
            get { return this.application; }
        }

        public Categories Categories
        {
            get { return this.categories; }
        }

        public Recipient CurrentUser
        {
            get { return this.currentUser; }
        }

        public OlExchangeConnectionMode ExchangeConnectionMode { get; set; }

        /// <summary>The stores' root folders.</summary>
        public Folders Folders
        {
            get
            {
                lock (this.SyncRoot)
                {
                    return new OutlookFolders(this.stores.ToArray());
                }
            }
        }

        /// <summary>The root folder of the default store (the parent of the default folders).</summary>
        public OutlookFolder DefaultStore
        {
            get { return this.stores[0]; }
        }

        /// <summary>What PickFolder returns (the folder the user would choose); PickFolder returns null (Cancel) when this is null.</summary>
        public Func<Folder> PickFolderHook { get; set; }

        /// <summary>Sets the current user's name and SMTP address (CurrentUser, the sender of sent mail, the organizer of new meetings).</summary>
        public void SetCurrentUser(string name, string address)
        {
            this.currentUser = new OutlookRecipient(this, null, name ?? string.Empty, address ?? string.Empty);
        }

        /// <summary>Adds a store: a new root folder (with a new StoreID, which can be set) without default folders.</summary>
        public OutlookFolder AddStore(string name)
        {
            OutlookFolder root = new OutlookFolder(this, null, name, OlItemType.olMailItem);
            lock (this.SyncRoot)
            {
                this.stores.Add(root);
            }

            return root;
        }

        /// <summary>The default folder of that kind; COMException when the session has none.</summary>
        public OutlookFolder DefaultFolder(OlDefaultFolders folderType)
        {
            OutlookFolder folder;
            lock (this.SyncRoot)
            {
                if (this.defaultFolders.TryGetValue(folderType, out folder))
                {
                    return folder;
                }
            }

            throw OutlookErrors.Error("The default folder " + folderType + " does not exist.");
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return this.DefaultFolder(FolderType);
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, [Optional] object EntryIDStore)
        {
            OutlookFolder folder = this.FindFolder(EntryIDFolder, EntryIDStore);
            if (folder == null)
            {
                throw OutlookErrors.ItemNotFound();
            }

            return folder;
        }

        public object GetItemFromID(string EntryIDItem, [Optional] object EntryIDStore)
        {
            OutlookItem item = this.FindItem(EntryIDItem, EntryIDStore);
            if (item == null)
            {
                throw OutlookErrors.ItemNotFound();
            }

            return item;
        }

        public AddressEntry GetAddressEntryFromID(string ID)
        {
            lock (this.SyncRoot)
            {
                OutlookAddressEntry entry;
                if (ID != null && this.addressEntries.TryGetValue(ID, out entry))
                {
                    return entry;
                }
            }

            throw OutlookErrors.ItemNotFound();
        }

        public MAPIFolder PickFolder()
        {
            Func<Folder> hook = this.PickFolderHook;
            return hook == null ? null : hook();
        }

        /// <summary>The folder with that EntryID (in that store if a StoreID is given), or null.</summary>
        public OutlookFolder FindFolder(string entryId, object storeId)
        {
            if (string.IsNullOrEmpty(entryId))
            {
                return null;
            }

            foreach (OutlookFolder folder in this.AllFolders(storeId))
            {
                if (string.Equals(folder.EntryID, entryId, StringComparison.OrdinalIgnoreCase))
                {
                    return folder;
                }
            }

            return null;
        }

        /// <summary>The saved item with that EntryID (in that store if a StoreID is given), or null.</summary>
        public OutlookItem FindItem(string entryId, object storeId)
        {
            if (string.IsNullOrEmpty(entryId))
            {
                return null;
            }

            foreach (OutlookFolder folder in this.AllFolders(storeId))
            {
                foreach (OutlookItem item in folder.Contents)
                {
                    if (string.Equals(item.EntryID, entryId, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>Every folder of every store (or of the store with that StoreID), depth first.</summary>
        public IList<OutlookFolder> AllFolders(object storeId)
        {
            string store = OutlookErrors.IsMissing(storeId) ? null : storeId as string;
            List<OutlookFolder> result = new List<OutlookFolder>();
            lock (this.SyncRoot)
            {
                foreach (OutlookFolder root in this.stores)
                {
                    if (string.IsNullOrEmpty(store) || string.Equals(root.StoreID, store, StringComparison.OrdinalIgnoreCase))
                    {
                        root.CollectTree(result);
                    }
                }
            }

            return result;
        }

        /// <summary>A new unsaved item of that type; it goes to <paramref name="parent"/> (or the default folder of its type) on Save.</summary>
        public OutlookItem NewItem(OlItemType type, OutlookFolder parent)
        {
            switch (type)
            {
                case OlItemType.olMailItem:
                    return new OutlookMailItem(this, parent);
                case OlItemType.olAppointmentItem:
                    return new OutlookAppointmentItem(this, parent);
                case OlItemType.olContactItem:
                    return new OutlookContactItem(this, parent);
                case OlItemType.olTaskItem:
                    return new OutlookTaskItem(this, parent);
                default:
                    throw OutlookErrors.Error("The stand-in cannot create items of type " + type + ".");
            }
        }

        /// <summary>A saved contact (in any contact folder) with that e-mail address, or null.</summary>
        internal OutlookContactItem FindContactByAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }

            foreach (OutlookFolder folder in this.AllFolders(null))
            {
                if (folder.DefaultItemType != OlItemType.olContactItem)
                {
                    continue;
                }

                foreach (OutlookItem item in folder.Contents)
                {
                    OutlookContactItem contact = item as OutlookContactItem;
                    if (contact != null
                        && (string.Equals(contact.Email1Address, address, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(contact.Email2Address, address, StringComparison.OrdinalIgnoreCase)))
                    {
                        return contact;
                    }
                }
            }

            return null;
        }

        /// <summary>A saved contact (in any contact folder) with that full name, or null.</summary>
        internal OutlookContactItem FindContactByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            foreach (OutlookFolder folder in this.AllFolders(null))
            {
                if (folder.DefaultItemType != OlItemType.olContactItem)
                {
                    continue;
                }

                foreach (OutlookItem item in folder.Contents)
                {
                    OutlookContactItem contact = item as OutlookContactItem;
                    if (contact != null && string.Equals(contact.FullName, name.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        return contact;
                    }
                }
            }

            return null;
        }

        /// <summary>The default folder of that kind, or null.</summary>
        public OutlookFolder DefaultFolderOrNull(OlDefaultFolders folderType)
        {
            lock (this.SyncRoot)
            {
                OutlookFolder folder;
                return this.defaultFolders.TryGetValue(folderType, out folder) ? folder : null;
            }
        }

        internal void RegisterAddressEntry(OutlookAddressEntry entry)
        {
            lock (this.SyncRoot)
            {
                this.addressEntries[entry.ID] = entry;
            }
        }

        /// <summary>Now, to the second (Outlook keeps no fractions of seconds).</summary>
        internal static DateTime Now()
        {
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Local);
        }

        /// <summary>A new EntryID/StoreID: hex digits, like Outlook's.</summary>
        internal static string NewId()
        {
            return "00000000" + Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        private void AddDefaultFolder(OutlookFolder root, OlDefaultFolders kind, string name, OlItemType itemType)
        {
            this.defaultFolders[kind] = root.AddFolder(name, itemType);
        }
    }
}
