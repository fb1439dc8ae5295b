// Part of the stand-in for Outlook/Office/VSTO (not the real product): the in-memory Outlook application.

namespace OfficeStandIn
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// The in-memory Outlook. <c>new OutlookApplication()</c> has one store with the default folders (Inbox, Drafts,
    /// Sent Items, Deleted Items, Calendar, Contacts, Tasks) and an explorer on the Inbox. The host sets the explorer's
    /// selection (<see cref="SetSelection"/>), opens items in inspectors (<see cref="OpenInspector"/>) and answers
    /// PickFolder (<see cref="OutlookNameSpace.PickFolderHook"/>).
    /// </summary>
    public class OutlookApplication : Application
    {
        private readonly OutlookNameSpace session;
        private readonly List<OutlookInspector> inspectors = new List<OutlookInspector>();
        private object activeWindow;

        public OutlookApplication()
            : this("Personal Folders", null, null)
        {
        }

        /// <param name="storeName">Name of the default store (the root of FolderPath).</param>
        /// <param name="userName">The current user's name; the OS user name if null.</param>
        /// <param name="userAddress">The current user's SMTP address; empty if null.</param>
        public OutlookApplication(string storeName, string userName, string userAddress)
        {
            this.Version = "16.0.0.0";
            this.session = new OutlookNameSpace(this, storeName, userName ?? Environment.UserName, userAddress ?? string.Empty);
            this.ExplorerWindow = new OutlookExplorer(this.session);
        }

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        /// <summary>The session (MAPI namespace) with the stores and folders.</summary>
        public OutlookNameSpace Session
        {
            get { return this.session; }
        }

        NameSpace Application.Session
        {
            get { return this.session; }
        }

        public string Version { get; set; }

        /// <summary>The main window: what ActiveExplorer returns (null means no explorer is open).</summary>
        public OutlookExplorer ExplorerWindow { get; set; }

        public Inspectors Inspectors
        {
            get
            {
                lock (this.session.SyncRoot)
                {
                    return new OutlookInspectors(this.inspectors.ToArray());
                }
            }
        }

        public Explorer ActiveExplorer()
        {
            return this.ExplorerWindow;
        }

        /// <summary>The most recently opened or activated inspector, or null.</summary>
        public Inspector ActiveInspector()
        {
            lock (this.session.SyncRoot)
            {
                return this.inspectors.Count == 0 ? null : this.inspectors[this.inspectors.Count - 1];
            }
        }

        /// <summary>The window that has the focus: an inspector after it was opened or activated, else the explorer.</summary>
        public object ActiveWindow()
        {
            lock (this.session.SyncRoot)
            {
                return this.activeWindow ?? this.ExplorerWindow;
            }
        }

        public dynamic CreateItem(OlItemType ItemType)
        {
            return this.session.NewItem(ItemType, null);
        }

        /// <summary>Selects these items in the explorer (what Selection returns).</summary>
        public void SetSelection(params object[] items)
        {
            if (this.ExplorerWindow == null)
            {
                throw new InvalidOperationException("No explorer is open.");
            }

            this.ExplorerWindow.SetSelection(items);
        }

        /// <summary>Opens the item in an inspector (or brings its open inspector to the front); it becomes ActiveInspector and ActiveWindow.</summary>
        public OutlookInspector OpenInspector(object item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            OutlookInspector inspector = this.InspectorFor(item);
            this.BringToFront(inspector);
            return inspector;
        }

        /// <summary>Closes the inspector; ActiveWindow goes back to the explorer.</summary>
        public void CloseInspector(Inspector inspector)
        {
            lock (this.session.SyncRoot)
            {
                OutlookInspector own = inspector as OutlookInspector;
                if (own != null && this.inspectors.Remove(own) && this.activeWindow == own)
                {
                    this.activeWindow = null;
                }
            }
        }

        /// <summary>Gives the focus back to the explorer (ActiveWindow returns it; the inspectors stay open).</summary>
        public void ActivateExplorer()
        {
            lock (this.session.SyncRoot)
            {
                this.activeWindow = null;
            }
        }

        internal OutlookInspector InspectorFor(object item)
        {
            lock (this.session.SyncRoot)
            {
                foreach (OutlookInspector inspector in this.inspectors)
                {
                    if (ReferenceEquals(inspector.CurrentItem, item))
                    {
                        return inspector;
                    }
                }

                return new OutlookInspector(this, item);
            }
        }

        internal void BringToFront(OutlookInspector inspector)
        {
            lock (this.session.SyncRoot)
            {
                this.inspectors.Remove(inspector);
                this.inspectors.Add(inspector);
                this.activeWindow = inspector;
            }
        }

        internal void CloseInspectorsOf(object item)
        {
            lock (this.session.SyncRoot)
            {
                foreach (OutlookInspector inspector in this.inspectors.ToArray())
                {
                    if (ReferenceEquals(inspector.CurrentItem, item))
                    {
                        this.CloseInspector(inspector);
                    }
                }
            }
        }

        /// <summary>Raises ItemSend; true when a handler cancelled the send.</summary>
        internal bool RaiseItemSend(object item)
        {
            bool cancel = false;
            ApplicationEvents_11_ItemSendEventHandler handler = this.ItemSend;
            if (handler != null)
            {
                handler(item, ref cancel);
            }

            return cancel;
        }
    }
}
