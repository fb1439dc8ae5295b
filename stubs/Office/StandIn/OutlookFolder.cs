// Part of the stand-in for Outlook/Office/VSTO (not the real product): in-memory folders and their sub-folder collections.

namespace OfficeStandIn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// A folder: its saved items, sub-folders and field definitions (UserDefinedProperties). Each read of Items gives a
    /// new collection, as in Outlook. BeforeItemMove is raised here when one of its items is deleted or moved.
    /// </summary>
    public class OutlookFolder : Folder
    {
        private readonly OutlookNameSpace session;
        private readonly OutlookFolder parent;
        private readonly List<OutlookItem> items = new List<OutlookItem>();
        private readonly List<OutlookFolder> folders = new List<OutlookFolder>();
        private readonly List<OutlookItems> itemAddListeners = new List<OutlookItems>();
        private readonly OutlookUserDefinedProperties userDefinedProperties = new OutlookUserDefinedProperties();

        private string storeId;

        internal OutlookFolder(OutlookNameSpace session, OutlookFolder parent, string name, OlItemType defaultItemType)
        {
            this.session = session;
            this.parent = parent;
            this.Name = name;
            this.DefaultItemType = defaultItemType;
            this.EntryID = OutlookNameSpace.NewId();
            if (parent == null)
            {
                this.storeId = OutlookNameSpace.NewId();
            }
        }

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        public OutlookNameSpace Session
        {
            get { return this.session; }
        }

        /// <summary>The parent folder; null for a store's root.</summary>
        public OutlookFolder Parent
        {
            get { return this.parent; }
        }

        public string Name { get; set; }

        /// <summary>A new id when the folder is made; the host may set the id it loaded from a mailbox file.</summary>
        public string EntryID { get; set; }

        /// <summary>The store's id (the same for all folders of a store); the host may set it on the store's root.</summary>
        public string StoreID
        {
            get
            {
                return this.parent == null ? this.storeId : this.parent.StoreID;
            }

            // Outlook's StoreID has no setter; this stub lets the host set it, and only on a
            // store's root folder.
            set
            {
                if (this.parent != null)
                {
                    throw new InvalidOperationException("StoreID is set on the store's root folder.");
                }

                this.storeId = value;
            }
        }

        public OlItemType DefaultItemType { get; private set; }

        /// <summary>\\Store\Folder\Sub, as Outlook writes it.</summary>
        public string FolderPath
        {
            get { return this.parent == null ? "\\\\" + this.Name : this.parent.FolderPath + "\\" + this.Name; }
        }

        public Folders Folders
        {
            get { return new OutlookFolders(this.SubFolders); }
        }

        public Items Items
        {
            get { return new OutlookItems(this, null, null, false); }
        }

        public UserDefinedProperties UserDefinedProperties
        {
            get { return this.userDefinedProperties; }
        }

        /// <summary>A snapshot of the sub-folders.</summary>
        public IList<OutlookFolder> SubFolders
        {
            get
            {
                lock (this.session.SyncRoot)
                {
                    return this.folders.ToArray();
                }
            }
        }

        /// <summary>A snapshot of the saved items, in the order they came into the folder.</summary>
        public IList<OutlookItem> Contents
        {
            get
            {
                lock (this.session.SyncRoot)
                {
                    return this.items.ToArray();
                }
            }
        }

        /// <summary>Adds a sub-folder (Outlook's Folders.Add).</summary>
        public OutlookFolder AddFolder(string name, OlItemType defaultItemType)
        {
            OutlookFolder folder = new OutlookFolder(this.session, this, name, defaultItemType);
            lock (this.session.SyncRoot)
            {
                this.folders.Add(folder);
            }

            return folder;
        }

        /// <summary>Deletes the folder for good (Outlook's MAPIFolder.Delete, then emptying Deleted Items): its id no longer resolves.</summary>
        public void Delete()
        {
            lock (this.session.SyncRoot)
            {
                this.parent.folders.Remove(this);
            }
        }

        /// <summary>A new unsaved item of this folder (Items.Add): EntryID null, not in the folder until Save.</summary>
        public OutlookItem CreateItem(OlItemType type)
        {
            return this.session.NewItem(type, this);
        }

        /// <summary>Typed form of CreateItem: OutlookMailItem, OutlookAppointmentItem, OutlookContactItem or OutlookTaskItem.</summary>
        public T CreateItem<T>() where T : OutlookItem
        {
            OlItemType type;
            if (typeof(T) == typeof(OutlookMailItem))
            {
                type = OlItemType.olMailItem;
            }
            else if (typeof(T) == typeof(OutlookAppointmentItem))
            {
                type = OlItemType.olAppointmentItem;
            }
            else if (typeof(T) == typeof(OutlookContactItem))
            {
                type = OlItemType.olContactItem;
            }
            else if (typeof(T) == typeof(OutlookTaskItem))
            {
                type = OlItemType.olTaskItem;
            }
            else
            {
                throw new ArgumentException("No item type for " + typeof(T).Name + ".");
            }

            return (T)this.CreateItem(type);
        }

        public override string ToString()
        {
            return this.FolderPath;
        }

        internal bool Contains(OutlookItem item)
        {
            lock (this.session.SyncRoot)
            {
                return this.items.Contains(item);
            }
        }

        /// <summary>Puts a saved item into the folder (the caller holds the lock and raises ItemAdd afterwards).</summary>
        internal void Insert(OutlookItem item)
        {
            this.items.Add(item);
        }

        /// <summary>Takes an item out of the folder (the caller holds the lock).</summary>
        internal void Detach(OutlookItem item)
        {
            this.items.Remove(item);
        }

        internal void CollectTree(List<OutlookFolder> result)
        {
            result.Add(this);
            foreach (OutlookFolder folder in this.folders)
            {
                folder.CollectTree(result);
            }
        }

        /// <summary>True if this folder is <paramref name="ancestor"/> or lies below it.</summary>
        internal bool IsWithin(OutlookFolder ancestor)
        {
            for (OutlookFolder folder = this; folder != null; folder = folder.parent)
            {
                if (folder == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Raises BeforeItemMove; true when a handler cancelled the move.</summary>
        internal bool RaiseBeforeItemMove(OutlookItem item, OutlookFolder moveTo)
        {
            bool cancel = false;
            MAPIFolderEvents_12_BeforeItemMoveEventHandler handler = this.BeforeItemMove;
            if (handler != null)
            {
                handler(item, moveTo, ref cancel);
            }

            return cancel;
        }

        /// <summary>Raises ItemAdd on every Items collection of this folder that has handlers.</summary>
        internal void RaiseItemAdd(OutlookItem item)
        {
            OutlookItems[] listeners;
            lock (this.session.SyncRoot)
            {
                listeners = this.itemAddListeners.ToArray();
            }

            foreach (OutlookItems listener in listeners)
            {
                listener.RaiseItemAdd(item);
            }
        }

        internal void AddItemAddListener(OutlookItems items)
        {
            lock (this.session.SyncRoot)
            {
                if (!this.itemAddListeners.Contains(items))
                {
                    this.itemAddListeners.Add(items);
                }
            }
        }

        internal void RemoveItemAddListener(OutlookItems items)
        {
            lock (this.session.SyncRoot)
            {
                this.itemAddListeners.Remove(items);
            }
        }
    }

    /// <summary>A folder's sub-folders (or the session's stores), enumerated as Folder.</summary>
    public class OutlookFolders : Folders
    {
        private readonly IList<OutlookFolder> folders;

        internal OutlookFolders(IList<OutlookFolder> folders)
        {
            this.folders = folders;
        }

        public int Count
        {
            get { return this.folders.Count; }
        }

        public MAPIFolder GetFirst()
        {
            return this.folders.Count == 0 ? null : this.folders[0];
        }

        public IEnumerator GetEnumerator()
        {
            return this.folders.GetEnumerator();
        }
    }
}
