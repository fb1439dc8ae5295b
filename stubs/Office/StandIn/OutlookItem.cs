// Part of the stand-in for Outlook/Office/VSTO (not the real product): what all in-memory Outlook items share (Save, Delete, Move, properties).

namespace OfficeStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Base of the in-memory items. A new item (CreateItem, Items.Add) has EntryID null and is in no folder; Save puts it
    /// into its folder (the one it was created from, or the default folder of its type), gives it an EntryID and raises
    /// ItemAdd. Delete moves a saved item to Deleted Items (deletes it for good when it is already there) and Move moves it,
    /// both after BeforeItemMove on its folder, which can cancel. Saved is true while nothing changed since the last Save.
    /// </summary>
    public abstract class OutlookItem
    {
        /// <summary>Outlook's "no date": 1 January 4501.</summary>
        public static readonly DateTime NoDate = new DateTime(4501, 1, 1);

        private readonly OutlookNameSpace session;
        private readonly OutlookUserProperties userProperties;
        private readonly OutlookAttachments attachments;
        private Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, object> savedValues;
        private bool dirty = true;

        internal OutlookItem(OutlookNameSpace session, OutlookFolder parent, string messageClass)
        {
            this.session = session;
            this.Parent = parent;
            this.values["MessageClass"] = messageClass;
            this.CreationTime = NoDate;
            this.LastModificationTime = NoDate;
            this.userProperties = new OutlookUserProperties(this);
            this.attachments = new OutlookAttachments(this);
        }

        public OutlookNameSpace Session
        {
            get { return this.session; }
        }

        /// <summary>The folder the item is in, or the folder it will be saved into (null: the default folder of its type).</summary>
        public OutlookFolder Parent { get; internal set; }

        /// <summary>Null until the item is saved; a new id after each move.</summary>
        public string EntryID { get; internal set; }

        public bool Saved
        {
            get { return this.EntryID != null && !this.dirty; }
        }

        /// <summary>Set by the first Save unless the host set it before.</summary>
        public DateTime CreationTime { get; set; }

        /// <summary>Set by every Save; the host may set it after saving.</summary>
        public DateTime LastModificationTime { get; set; }

        public string MessageClass
        {
            get { return this.GetString("MessageClass"); }
            set { this.Set("MessageClass", value); }
        }

        public string Subject
        {
            get { return this.GetString("Subject"); }
            set { this.Set("Subject", value); }
        }

        public string Body
        {
            get { return this.GetString("Body"); }
            set { this.Set("Body", value); }
        }

        /// <summary>The item's categories, separated by the list separator.</summary>
        public string Categories
        {
            get { return this.GetString("Categories"); }
            set { this.Set("Categories", value); }
        }

        public OlSensitivity Sensitivity
        {
            get { return this.Get("Sensitivity", OlSensitivity.olNormal); }
            set { this.Set("Sensitivity", value); }
        }

        public OlImportance Importance
        {
            get { return this.Get("Importance", OlImportance.olImportanceNormal); }
            set { this.Set("Importance", value); }
        }

        public UserProperties UserProperties
        {
            get { return this.userProperties; }
        }

        public Attachments Attachments
        {
            get { return this.attachments; }
        }

        /// <summary>The item's inspector (the open one, else a new one that shows when activated).</summary>
        public Inspector GetInspector
        {
            get { return this.session.Application.InspectorFor(this); }
        }

        /// <summary>The default folder that Save uses when the item was not created from a folder.</summary>
        internal abstract OlDefaultFolders DefaultFolderKind { get; }

        /// <summary>True for copies that stand for something stored elsewhere (occurrences of a recurring appointment).</summary>
        internal bool IsDetachedCopy { get; set; }

        public virtual void Save()
        {
            if (this.IsDetachedCopy)
            {
                this.dirty = false;
                return;
            }

            bool isNew;
            OutlookFolder folder;
            lock (this.session.SyncRoot)
            {
                if (this.Parent == null)
                {
                    this.Parent = this.session.DefaultFolder(this.DefaultFolderKind);
                }

                folder = this.Parent;
                isNew = this.EntryID == null;
                DateTime now = OutlookNameSpace.Now();
                if (isNew)
                {
                    this.EntryID = OutlookNameSpace.NewId();
                    if (this.CreationTime == NoDate)
                    {
                        this.CreationTime = now;
                    }

                    folder.Insert(this);
                }

                this.LastModificationTime = now;
                this.MarkSaved();
            }

            if (isNew)
            {
                folder.RaiseItemAdd(this);
            }
        }

        /// <summary>
        /// For loading a mailbox: puts the new item into its folder as already saved, with that EntryID and those times,
        /// and raises no ItemAdd (the item was there before).
        /// </summary>
        public void Restore(string entryId, DateTime creationTime, DateTime lastModificationTime)
        {
            if (string.IsNullOrEmpty(entryId))
            {
                throw new ArgumentException("An EntryID is needed.", "entryId");
            }

            lock (this.session.SyncRoot)
            {
                if (this.EntryID != null || this.IsDetachedCopy)
                {
                    throw new InvalidOperationException("Only a new item can be restored.");
                }

                if (this.Parent == null)
                {
                    this.Parent = this.session.DefaultFolder(this.DefaultFolderKind);
                }

                this.EntryID = entryId;
                this.CreationTime = creationTime;
                this.LastModificationTime = lastModificationTime;
                this.Parent.Insert(this);
                this.MarkSaved();
            }
        }

        /// <summary>Moves a saved item to Deleted Items, or deletes it for good there; an unsaved item is just dropped.</summary>
        public void Delete()
        {
            OutlookFolder source = this.Parent;
            if (this.EntryID == null || source == null || !source.Contains(this))
            {
                this.session.Application.CloseInspectorsOf(this);
                return;
            }

            OutlookFolder deletedItems = this.session.DefaultFolderOrNull(OlDefaultFolders.olFolderDeletedItems);
            OutlookFolder target = deletedItems == null || deletedItems.StoreID != source.StoreID || source.IsWithin(deletedItems)
                ? null
                : deletedItems;
            if (source.RaiseBeforeItemMove(this, target))
            {
                return;
            }

            this.session.Application.CloseInspectorsOf(this);
            this.MoveFrom(source, target);
        }

        /// <summary>Moves the item into that folder (BeforeItemMove on its folder first, ItemAdd on the target after); returns the item.</summary>
        public object Move(MAPIFolder DestFldr)
        {
            OutlookFolder target = DestFldr as OutlookFolder;
            if (target == null)
            {
                throw OutlookErrors.Error("Move needs a folder of this session.");
            }

            OutlookFolder source = this.Parent;
            if (this.EntryID == null || source == null || !source.Contains(this))
            {
                this.Parent = target;
                this.Save();
                return this;
            }

            if (source == target || source.RaiseBeforeItemMove(this, target))
            {
                return this;
            }

            this.MoveFrom(source, target);
            return this;
        }

        /// <summary>Closes the item's inspectors; olSave saves, otherwise unsaved changes of a saved item are dropped.</summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave)
            {
                this.Save();
            }
            else
            {
                lock (this.session.SyncRoot)
                {
                    if (this.EntryID != null && this.savedValues != null && this.dirty)
                    {
                        this.values = new Dictionary<string, object>(this.savedValues, StringComparer.OrdinalIgnoreCase);
                        this.userProperties.RestoreSnapshot();
                        this.dirty = false;
                    }
                }
            }

            this.session.Application.CloseInspectorsOf(this);
        }

        /// <summary>Opens the item in an inspector (it does not wait, even when Modal is true).</summary>
        public void Display([Optional] object Modal)
        {
            this.session.Application.OpenInspector(this);
        }

        public override string ToString()
        {
            return this.GetType().Name + " \"" + this.Subject + "\"";
        }

        /// <summary>A property for Find/Restrict/Sort: a built-in property by name (any case), else a user property.</summary>
        internal bool TryGetFilterValue(string name, out object value)
        {
            PropertyInfo property = null;
            try
            {
                property = this.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            }
            catch (AmbiguousMatchException)
            {
                property = null;
            }

            if (property != null && property.GetIndexParameters().Length == 0 && IsSimple(property.PropertyType))
            {
                value = property.GetValue(this, null);
                return true;
            }

            OutlookUserProperty userProperty = this.userProperties.FindProperty(name);
            if (userProperty != null)
            {
                value = userProperty.RawValue;
                return true;
            }

            value = null;
            return false;
        }

        internal void MarkDirty()
        {
            this.dirty = true;
        }

        private void MarkSaved()
        {
            this.dirty = false;
            this.savedValues = new Dictionary<string, object>(this.values, StringComparer.OrdinalIgnoreCase);
            this.userProperties.TakeSnapshot();
        }

        /// <summary>Copies the stored values of another item (used for occurrences).</summary>
        internal void CopyValuesFrom(OutlookItem other)
        {
            lock (this.session.SyncRoot)
            {
                this.values = new Dictionary<string, object>(other.values, StringComparer.OrdinalIgnoreCase);
                this.userProperties.CopyFrom(other.userProperties);
            }
        }

        internal string GetString(string name)
        {
            return this.Get(name, string.Empty);
        }

        internal T Get<T>(string name, T defaultValue)
        {
            lock (this.session.SyncRoot)
            {
                object value;
                return this.values.TryGetValue(name, out value) && value is T ? (T)value : defaultValue;
            }
        }

        internal void Set(string name, object value)
        {
            lock (this.session.SyncRoot)
            {
                this.values[name] = value;
                this.dirty = true;
            }
        }

        private static bool IsSimple(Type type)
        {
            return type == typeof(string) || type == typeof(DateTime) || type == typeof(bool) || type.IsEnum || type.IsPrimitive;
        }

        private void MoveFrom(OutlookFolder source, OutlookFolder target)
        {
            lock (this.session.SyncRoot)
            {
                source.Detach(this);
                if (target != null)
                {
                    this.EntryID = OutlookNameSpace.NewId();
                    this.Parent = target;
                    target.Insert(this);
                }
            }

            if (target != null)
            {
                target.RaiseItemAdd(this);
            }
        }
    }
}
