// Part of the stand-in for Outlook/Office/VSTO (not the real product): the explorer, its selection, inspectors and the category list.

namespace OfficeStandIn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>The main window: a current folder and the items the host selected in it.</summary>
    public class OutlookExplorer : Explorer
    {
        private readonly OutlookNameSpace session;
        private readonly List<object> selection = new List<object>();
        private OutlookFolder currentFolder;

        public OutlookExplorer(OutlookNameSpace session)
        {
            this.session = session;
            this.currentFolder = session.DefaultFolderOrNull(OlDefaultFolders.olFolderInbox);
        }

        /// <summary>Setting another folder clears the selection, as switching folders does in Outlook.</summary>
        public MAPIFolder CurrentFolder
        {
            get
            {
                return this.currentFolder;
            }

            set
            {
                OutlookFolder folder = value as OutlookFolder;
                if (folder == null)
                {
                    throw OutlookErrors.Error("CurrentFolder must be a folder of this session.");
                }

                lock (this.session.SyncRoot)
                {
                    if (folder != this.currentFolder)
                    {
                        this.selection.Clear();
                    }

                    this.currentFolder = folder;
                }
            }
        }

        /// <summary>A new collection of the selected items at each read.</summary>
        public Selection Selection
        {
            get
            {
                lock (this.session.SyncRoot)
                {
                    return new OutlookSelection(this.selection.ToArray());
                }
            }
        }

        public NameSpace Session
        {
            get { return this.session; }
        }

        /// <summary>Selects these items (the host's item list).</summary>
        public void SetSelection(params object[] items)
        {
            lock (this.session.SyncRoot)
            {
                this.selection.Clear();
                if (items != null)
                {
                    foreach (object item in items)
                    {
                        if (item != null)
                        {
                            this.selection.Add(item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>The explorer's selected items (1-based).</summary>
    public class OutlookSelection : Selection
    {
        private readonly object[] items;

        internal OutlookSelection(object[] items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return this.items.Length; }
        }

        public object this[object Index]
        {
            get
            {
                int position = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                if (position < 1 || position > this.items.Length)
                {
                    throw OutlookErrors.Error("Array index out of bounds.");
                }

                return this.items[position - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>A window showing one item.</summary>
    public class OutlookInspector : Inspector
    {
        private readonly OutlookApplication application;

        internal OutlookInspector(OutlookApplication application, object item)
        {
            this.application = application;
            this.CurrentItem = item;
        }

        public object CurrentItem { get; private set; }

        /// <summary>Shows the inspector (if it was not open) and brings it to the front.</summary>
        public void Activate()
        {
            this.application.BringToFront(this);
        }

        public void Close()
        {
            this.application.CloseInspector(this);
        }
    }

    /// <summary>The open inspectors, oldest first (1-based; the last is the newest).</summary>
    public class OutlookInspectors : Inspectors
    {
        private readonly OutlookInspector[] inspectors;

        internal OutlookInspectors(OutlookInspector[] inspectors)
        {
            this.inspectors = inspectors;
        }

        public int Count
        {
            get { return this.inspectors.Length; }
        }

        public Inspector this[object Index]
        {
            get
            {
                int position = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                if (position < 1 || position > this.inspectors.Length)
                {
                    throw OutlookErrors.Error("Array index out of bounds.");
                }

                return this.inspectors[position - 1];
            }
        }
    }

    /// <summary>The session's master category list.</summary>
    public class OutlookCategories : Categories, IEnumerable<OutlookCategory>
    {
        private readonly object syncRoot = new object();
        private readonly List<OutlookCategory> list = new List<OutlookCategory>();

        internal OutlookCategories()
        {
        }

        public int Count
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.list.Count;
                }
            }
        }

        /// <summary>By name (null when missing) or by position (1-based).</summary>
        public Category this[object Index]
        {
            get
            {
                lock (this.syncRoot)
                {
                    string name = Index as string;
                    if (name != null)
                    {
                        return this.list.Find(c => string.Equals(c.Name, name, StringComparison.CurrentCultureIgnoreCase));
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

        /// <summary>Adds a category; COMException when the name exists.</summary>
        public Category Add(string Name, [Optional] object Color, [Optional] object ShortcutKey)
        {
            lock (this.syncRoot)
            {
                if (this[Name] != null)
                {
                    throw OutlookErrors.Error("The category \"" + Name + "\" already exists.");
                }

                // ShortcutKey is ignored in this stub. Outlook assigns it to the new category as
                // its keyboard shortcut.
                OlCategoryColor color = OutlookErrors.IsMissing(Color)
                    ? OlCategoryColor.olCategoryColorNone
                    : (OlCategoryColor)Convert.ToInt32(Color, CultureInfo.InvariantCulture);
                OutlookCategory category = new OutlookCategory(Name, color);
                this.list.Add(category);
                return category;
            }
        }

        public IEnumerator<OutlookCategory> GetEnumerator()
        {
            lock (this.syncRoot)
            {
                return ((IEnumerable<OutlookCategory>)this.list.ToArray()).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>A category of the master list.</summary>
    public class OutlookCategory : Category
    {
        internal OutlookCategory(string name, OlCategoryColor color)
        {
            this.Name = name;
            this.Color = color;
        }

        public string Name { get; private set; }

        public OlCategoryColor Color { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
