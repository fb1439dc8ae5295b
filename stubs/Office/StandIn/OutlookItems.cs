// Part of the stand-in for Outlook/Office/VSTO (not the real product): a folder's Items collection (Add, Find, Restrict, Sort, ItemAdd).

namespace OfficeStandIn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// A live view of a folder's saved items, optionally restricted by a filter and sorted. Restrict returns a new view
    /// (its filter and this one's both apply); ItemAdd fires for items that come into the folder and pass the view's filter.
    /// </summary>
    public class OutlookItems : Items
    {
        private readonly OutlookFolder folder;
        private readonly Func<OutlookItem, bool> filter;
        private string sortProperty;
        private bool sortDescending;
        private ItemsEvents_ItemAddEventHandler itemAdd;

        internal OutlookItems(OutlookFolder folder, Func<OutlookItem, bool> filter, string sortProperty, bool sortDescending)
        {
            this.folder = folder;
            this.filter = filter;
            this.sortProperty = sortProperty;
            this.sortDescending = sortDescending;
        }

        /// <summary>Raised when an item is saved into, moved into or sent into the folder (and passes this view's filter).</summary>
        public event ItemsEvents_ItemAddEventHandler ItemAdd
        {
            add
            {
                lock (this.folder.Session.SyncRoot)
                {
                    this.itemAdd += value;
                    if (this.itemAdd != null)
                    {
                        this.folder.AddItemAddListener(this);
                    }
                }
            }

            remove
            {
                lock (this.folder.Session.SyncRoot)
                {
                    this.itemAdd -= value;
                    if (this.itemAdd == null)
                    {
                        this.folder.RemoveItemAddListener(this);
                    }
                }
            }
        }

        public OutlookFolder Folder
        {
            get { return this.folder; }
        }

        /// <summary>Kept but has no effect: the stand-in does not expand recurring appointments into occurrences.</summary>
        public bool IncludeRecurrences { get; set; }

        public int Count
        {
            get { return this.ToList().Count; }
        }

        /// <summary>A new unsaved item of the folder (an OlItemType or a message class such as "IPM.Contact"; the folder's type if omitted).</summary>
        public dynamic Add([Optional] object Type)
        {
            if (OutlookErrors.IsMissing(Type))
            {
                return this.folder.CreateItem(this.folder.DefaultItemType);
            }

            string messageClass = Type as string;
            if (messageClass != null)
            {
                OutlookItem created = this.folder.CreateItem(ItemTypeOfMessageClass(messageClass));
                created.MessageClass = messageClass.Trim();
                return created;
            }

            return this.folder.CreateItem((OlItemType)Convert.ToInt32(Type));
        }

        /// <summary>The first item (in the view's order) that matches the filter, or null.</summary>
        public object Find(string Filter)
        {
            Func<OutlookItem, bool> condition = ItemFilter.Parse(Filter);
            foreach (OutlookItem item in this.ToList())
            {
                if (condition(item))
                {
                    return item;
                }
            }

            return null;
        }

        public Items Restrict(string Filter)
        {
            Func<OutlookItem, bool> condition = ItemFilter.Parse(Filter);
            Func<OutlookItem, bool> outer = this.filter;
            Func<OutlookItem, bool> combined = outer == null ? condition : (item => outer(item) && condition(item));
            return new OutlookItems(this.folder, combined, this.sortProperty, this.sortDescending);
        }

        /// <summary>Orders the view by a property, e.g. "[Start]"; ascending unless Descending is true.</summary>
        public void Sort(string Property, [Optional] object Descending)
        {
            if (string.IsNullOrEmpty(Property))
            {
                throw OutlookErrors.Error("Sort needs a property name.");
            }

            this.sortProperty = Property.Trim().TrimStart('[').TrimEnd(']').Trim();
            this.sortDescending = !OutlookErrors.IsMissing(Descending) && Convert.ToBoolean(Descending);
        }

        public IEnumerator GetEnumerator()
        {
            return this.ToList().GetEnumerator();
        }

        /// <summary>The items of the view now: saved items of the folder that pass the filter, in the view's order.</summary>
        public List<OutlookItem> ToList()
        {
            IEnumerable<OutlookItem> result = this.folder.Contents;
            if (this.filter != null)
            {
                result = result.Where(this.filter);
            }

            if (!string.IsNullOrEmpty(this.sortProperty))
            {
                string property = this.sortProperty;
                result = this.sortDescending
                    ? result.OrderByDescending(item => ItemFilter.SortKey(item, property), ItemFilter.SortComparer)
                    : result.OrderBy(item => ItemFilter.SortKey(item, property), ItemFilter.SortComparer);
            }

            return result.ToList();
        }

        internal void RaiseItemAdd(OutlookItem item)
        {
            ItemsEvents_ItemAddEventHandler handler = this.itemAdd;
            if (handler == null)
            {
                return;
            }

            if (this.filter == null || this.filter(item))
            {
                handler(item);
            }
        }

        private static OlItemType ItemTypeOfMessageClass(string messageClass)
        {
            string value = messageClass.Trim();
            if (value.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
            {
                return OlItemType.olAppointmentItem;
            }

            if (value.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
            {
                return OlItemType.olContactItem;
            }

            if (value.StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase))
            {
                return OlItemType.olTaskItem;
            }

            if (value.StartsWith("IPM.Note", StringComparison.OrdinalIgnoreCase))
            {
                return OlItemType.olMailItem;
            }

            throw OutlookErrors.Error("The stand-in cannot create items of message class " + messageClass + ".");
        }
    }
}
