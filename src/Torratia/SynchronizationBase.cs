using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using Torratia.cz.crmserver;
using Torratia.Properties;
using Exception = System.Exception;

namespace Torratia
{
    /// <summary>
    /// Basic implementation of a Synchronization queue.
    /// Differnt types of synchronization queues are realized in derived classes.
    /// </summary>
    public abstract class SynchronizationBase
    {
        protected DateTime synchronizeOutlookFrom;
        protected DateTime synchronizeCrmFromUTC;

        /// <summary>
        /// Read once at construction from Helper.GetTimeDifference and kept for the lifetime of
        /// this instance.
        /// </summary>
        protected double timeDifference;

        protected Outlook.Folder folder;
        protected IList<SynchronizationObject> synchroItemCollection;

        private static readonly ILog Log = LogManager.GetLogger(typeof(SynchronizationBase));

        /// <summary>
        /// Returns the default outlook folder, the synchronization will read/right data to.
        /// </summary>
        protected abstract Outlook.Folder GetFolder();

        public SynchronizationBase() : base()
        {
            Initialization();
        }

        /// <summary>
        /// This folder will be synchronized
        /// </summary>
        public Outlook.Folder Folder
        {
            get
            {
                // A null result is not cached, so GetFolder runs again on the next access.
                if (folder == null)
                {
                    folder = GetFolder();
                }

                return folder;
            }
        }

        /// <summary>
        /// Custom initialization
        /// </summary>
        private void Initialization()
        {
            // Starts empty, so every lookup returns null until derived classes add entries.
            this.synchroItemCollection = new List<SynchronizationObject>();
            timeDifference = Helper.GetTimeDifference();
        }

                /// <summary>
        /// Returns the element allocated by crmId.
        /// </summary>
        protected SynchronizationObject GetSynchroObject(Guid crmId)
        {
            // The list is protected and can be replaced by derived classes, so a null list yields
            // null instead of throwing.
            if (this.synchroItemCollection != null)
            {
                // Entries without a CrmId never match. With duplicate ids, the first entry in list
                // order wins.
                return this.synchroItemCollection.FirstOrDefault(i => i.CrmId.HasValue && i.CrmId.Value == crmId);
            }

            return null;
        }

        /// <summary>
        /// Returns the element allocated by outlookId.
        /// </summary>
        protected SynchronizationObject GetSynchroObject(String outlookId)
        {
            if (this.synchroItemCollection != null)
            {
                // Ordinal, case-sensitive comparison. A null outlookId matches entries whose
                // OutlookId is null.
                return this.synchroItemCollection.FirstOrDefault(i => i.OutlookId == outlookId);
            }

            return null;
        }

        /// <summary>
        /// Returns the element allocated by crmId and outlookId.
        /// </summary>
        protected SynchronizationObject GetSynchroObject(Guid crmId, String outlookId)
        {
            if (this.synchroItemCollection != null)
            {
                return this.synchroItemCollection.FirstOrDefault(i => i.CrmId.HasValue && i.CrmId.Value == crmId && i.OutlookId == outlookId);
            }

            return null;
        }

        /// <summary>
        /// Returns the element allocated by crmId and outlookId.
        /// </summary>
        protected SynchronizationObject GetSynchroObject(String crmId, String outlookId)
        {
            if (this.synchroItemCollection != null)
            {
                // Compares the stored text, not the parsed Guid, so the same id written in another
                // case or format does not match.
                return this.synchroItemCollection.FirstOrDefault(i => i.CrmIdAsText == crmId && i.OutlookId == outlookId);
            }

            return null;
        }
    }
}
