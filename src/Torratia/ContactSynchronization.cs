/*
 * Keeps Outlook contacts and CRM contacts in step in both directions, talking to the CRM through
 * its SOAP service. A run first gathers changed records from both sides into
 * synchroItemCollection; the CRM side is read before the Outlook side so that Outlook changes can
 * merge into CRM entries by CRMID. Depending on GUI options, it then pushes flagged Outlook
 * contacts to CRM (or deletes them from Outlook) and pulls flagged CRM contacts into Outlook. The
 * two sides are linked by the CRMID user property on each Outlook contact, with Email1Address as
 * the fallback match. After a run without exceptions, the newest modification times seen on each
 * side are saved as the starting points for the next run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using Folder = Microsoft.Office.Interop.Outlook.Folder;
using Exception = System.Exception;
using log4net;
using ObjectDumper;
using Torratia.cz.crmserver;

namespace Torratia
{
    /// <summary>
    /// Start times are computed once, in the constructor, so a new instance is needed to pick up
    /// dates saved by an earlier run. The inherited members Folder, synchroItemCollection,
    /// timeDifference and GetSynchroObject are shared by most methods. SynchronizeContacts runs a
    /// full synchronization and SynchronizeSelectedContactToCrm pushes a single contact.
    /// </summary>
    public class ContactSynchronization : SynchronizationBase
    {
        /// <summary>
        /// Static logger shared by every instance and by the static lookup helpers at the end of
        /// the class.
        /// </summary>
        static private ILog Log = LogManager.GetLogger(typeof(ContactSynchronization));

        #region Initialize progress

        public ContactSynchronization()
        {
            // The start points are fixed here; SynchronizeContacts reads them later but never
            // recomputes them during the run.
            InitializeSynchronizationStart();
        }

        private void InitializeSynchronizationStart()
        {
            // Chooses this run's start points in three tiers. When both per-side dates are stored,
            // they are used as they are. When only the single ContactsLastSynchronization value
            // exists, it is copied into both per-side settings in memory and used for both sides.
            // Otherwise both sides start at DateTime.MinValue, which GetCrmExistingContacts and
            // GetOutlookExistingContacts treat as a first, full run.
            if (!Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue)
                    && !Properties.Settings.Default.ContactsLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                synchronizeOutlookFrom = Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook;
                // The CRM start is kept in UTC: it is sent to CRM as is and converted with
                // ToLocalTime only for the log after a run. The Outlook start is Outlook local
                // time.
                synchronizeCrmFromUTC = Properties.Settings.Default.ContactsLastSynchronizationDateInCrm;
            }
            else if (!Properties.Settings.Default.ContactsLastSynchronization.Equals(DateTime.MinValue))
            {
                // These assignments change the settings only in memory; they are written to disk
                // by the Save at the end of a successful SynchronizeContacts, so a run that fails
                // repeats the copy next time.
                Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook = Properties.Settings.Default.ContactsLastSynchronization;
                Properties.Settings.Default.ContactsLastSynchronizationDateInCrm = Properties.Settings.Default.ContactsLastSynchronization;

                synchronizeOutlookFrom = Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook;
                synchronizeCrmFromUTC = Properties.Settings.Default.ContactsLastSynchronizationDateInCrm;
            }
            else
            {
                synchronizeOutlookFrom = DateTime.MinValue;
                synchronizeCrmFromUTC = DateTime.MinValue;
            }
        }

        #endregion

        #region Get folder

        /// <summary>
        /// Returns contact folder from outlook.
        /// </summary>
        protected override Microsoft.Office.Interop.Outlook.Folder GetFolder()
        {
            try
            {
                // The folder is resolved from the entry ID stored in OLcontactsEntryID on every
                // call. The as cast yields null rather than throwing when the object found is not
                // a Folder.
                return ThisAddIn.application.Session.GetFolderFromID(Properties.Settings.Default.OLcontactsEntryID, Type.Missing) as Microsoft.Office.Interop.Outlook.Folder;
            }
            catch (System.Runtime.InteropServices.COMException exc)
            {
                // A COM failure, for example an entry ID that no longer resolves, is reported to
                // the user under err_pick_Cfolder, logged with the ID and rethrown so the caller
                // sees it too.
                StatusProvider.Instance.AddStatusText("err_pick_Cfolder");
                Log.Error(string.Format("Error by getting contact folder {0}.", Properties.Settings.Default.OLcontactsEntryID), exc);
                throw exc;
            }
        }

        #endregion

        #region Run synchronization

        /// <summary>
        /// Runs one full synchronization, and the order of its steps matters. Both collection steps
        /// fill synchroItemCollection before either direction runs. The CRM direction, or the
        /// Outlook deletions, run before the Outlook import. The new start dates are computed only
        /// after both directions have added their modification times. Any exception is logged and
        /// shown as err_synchronize instead of propagating, and because it skips the Save, the next
        /// run starts again from the same dates.
        /// </summary>
        public void SynchronizeContacts()
        {
            try
            {
                Log.Debug("Start contact synchronization");

                StatusProvider.Instance.AddStatusText("sCstartSynch");

                // Get existing items.
                GetCrmExistingContacts();
                // Must follow GetCrmExistingContacts: it attaches changed Outlook contacts to CRM
                // entries already in the collection by CRMID, which finds them only if they were
                // collected first.
                GetOutlookExistingContacts();

                #region Sync CRM
                // With rbCfromCRM cleared, flagged Outlook contacts are sent to CRM. With it set
                // and cbContactsLet cleared, Outlook contacts flagged ReplaceInOutlook are deleted
                // instead. The import below also selects ReplaceInOutlook entries, so it then
                // finds no CRMID match for a deleted contact and falls through to the email match
                // or a new Outlook item. With both options set, this direction does nothing.
                if (!Properties.GUI.Default.rbCfromCRM)
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sCaktualCRM");

                    try
                    {
                        SynchronizeContactsToCrm();
                    }
                    catch (System.Exception exc)
                    {
                        Log.Error("Error while synchronize contacts to CRM", exc);
                        // A failure for any single contact ends the whole run. It is rethrown to
                        // the outer catch, so the Outlook import and the saving of start dates are
                        // skipped.
                        throw exc;
                    }
                }
                else if (!Properties.GUI.Default.cbContactsLet) // May be deleted in CRM.
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sCremoveAllFromOutlook", new object[] { synchronizeOutlookFrom.ToString() });
                    DeleteChangedContactsInOutlook();
                }
                #endregion

                #region Sync Outlook
                // The import runs unless rbCfromOutlook is set, independently of the branch above;
                // when neither rbCfromCRM nor rbCfromOutlook is set, both directions run in the
                // same pass.
                if (!Properties.GUI.Default.rbCfromOutlook)
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sCactualOutlook");

                    try
                    {
                        SynchronizeContactsToOutlook();
                    }
                    catch (System.Exception exc)
                    {
                        Log.Error("Error while synchronize contacts to Outlook", exc);
                        throw exc;
                    }
                }
                #endregion

                StatusProvider.Instance.AddStatusText("sSeparator");
                StatusProvider.Instance.AddStatusText("sCsynchFinished");
                
                #region Save sync datetime
                // Get the latest modification from Outlook.
                if (synchroItemCollection.Count > 0 && synchroItemCollection.Any(i => i.LastModifiedInOutlook.HasValue))
                {
                    Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook = synchroItemCollection.Where(i => i.LastModifiedInOutlook.HasValue).Max(i => i.LastModifiedInOutlook.Value);
                }
                else
                {
                    Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook = synchronizeOutlookFrom;
                }

                Log.DebugFormat("Next contacts synchronization from Outlook from {0} in local time.", Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook);

                // Get the latest modification from CRM.
                if (synchroItemCollection.Count > 0 && synchroItemCollection.Any(i => i.LastModifiedInCrm.HasValue))
                {
                    Properties.Settings.Default.ContactsLastSynchronizationDateInCrm = synchroItemCollection.Where(i => i.LastModifiedInCrm.HasValue).Max(i => i.LastModifiedInCrm.Value);
                }
                else
                {
                    Properties.Settings.Default.ContactsLastSynchronizationDateInCrm = synchronizeCrmFromUTC;
                }

                Log.DebugFormat("Next contacts synchronization from CRM from {0} in local time.", Properties.Settings.Default.ContactsLastSynchronizationDateInCrm.ToLocalTime());

                // Persists both new dates, together with any copying of the single legacy date
                // done in the constructor, only after both directions have succeeded.
                Properties.Settings.Default.Save();
                #endregion
            }
            catch (System.Exception e)
            {
                Log.Error("Error while synchronize contacts.", e);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }

            Log.Debug("End contact synchronization");
        }

        /// <summary>
        /// Pushes one contact to CRM outside a full run. It uses the contact's CRMID when present;
        /// otherwise it passes an empty id, which leads to an email match or a new CRM contact. It
        /// touches neither synchroItemCollection nor the saved start dates. Failures are logged and
        /// shown as err_synchronize rather than thrown; only a null contact throws.
        /// </summary>
        public void SynchronizeSelectedContactToCrm(ContactItem contact)
        {
            if (contact == null)
            {
                throw new ArgumentNullException("contact");
            }

            Log.Debug("Start selected contact synchronization");

            try
            {
                // The Guid constructor throws when CRMID holds text that is not a GUID; that
                // exception is caught below like any other failure of this method.
                Guid? contactCrmId = ContactSynchronization.GetCrmIdFromOutlookContact(contact);

                #region Additional Settings: Private appointments
                // Private contacts are skipped without a message unless cbContactsPrivate is set;
                // SynchronizeContactsToCrm and GetOutlookExistingContacts apply the same rule.
                if ((contact.Sensitivity != OlSensitivity.olPrivate) || Properties.GUI.Default.cbContactsPrivate)
                {
                    SynchronizeContactToCrm(contact, contactCrmId.HasValue ? contactCrmId.Value : Guid.Empty, null);
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Error by synchronization selected contact {0}.", contact.EntryID), e);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }

            Log.Debug("End selected contact synchronization");
        }

        #endregion

        #region Crm synchronization

        /// <summary>
        /// Sends every collection entry flagged CopyToCRM to CRM. The flagged Outlook ids are
        /// copied into a list first, and when there are none the method returns before any session
        /// lookup. Each contact is reloaded from the session by entry ID, and its collection entry
        /// is looked up again by that ID.
        /// </summary>
        private void SynchronizeContactsToCrm()
        {
            ICollection<string> changedOutlookItemIds = synchroItemCollection.Where(i => i.CopyToCRM).Select(i => i.OutlookId).ToList();
            if (changedOutlookItemIds.Count == 0)
            {
                return;
            }

            foreach (string changedOutlookItemId in changedOutlookItemIds)
            {
                // The item is fetched fresh through the session rather than taken from the folder
                // scan, so the values sent are those stored at this moment.
                ContactItem contact = ThisAddIn.application.Session.GetItemFromID(changedOutlookItemId, Type.Missing) as ContactItem;

                #region Additional Settings: Private appointments
                if ((contact.Sensitivity != OlSensitivity.olPrivate) || Properties.GUI.Default.cbContactsPrivate)
                {
                    // A contact with no collection entry under its EntryID is skipped. An entry
                    // without CrmId is sent with Guid.Empty, which makes SynchronizeContactToCrm
                    // try an email match and otherwise create a new CRM contact.
                    SynchronizationObject synchroItem = GetSynchroObject(contact.EntryID);
                    if (synchroItem != null)
                    {
                        SynchronizeContactToCrm(contact, synchroItem.CrmId.HasValue ? synchroItem.CrmId.Value : Guid.Empty, synchroItem);
                    }
                }
                #endregion
            }
        }

        /// <param name="crmId">If is empty new contact will be created.</param>
        private void SynchronizeContactToCrm(ContactItem contact, Guid crmId, SynchronizationObject synchroItem)
        {
            // Builds a CRM name/value record from the Outlook contact and writes it with SetEntry.
            // It then maintains the CRMID property, the user relation and the account relation.
            // Only non-empty Outlook fields go into the record, so a field cleared in Outlook
            // leaves the CRM value unchanged. Errors are logged, reported as err_sync_out_contact
            // with the contact's name and company, and rethrown, so the caller decides whether the
            // run goes on.
            if (contact == null)
            {
                throw new ArgumentNullException("contact");
            }

            try
            {
                #region Prepare contact to be saved
                // An Outlook item gets its EntryID only once it has been saved, and EntryID is
                // used in every log line and later lookup here, so pending changes are saved
                // before anything is sent.
                if (!contact.Saved)
                {
                    Log.DebugFormat("Contact {0} not saved => saving.", contact.EntryID);
                    contact.Save();
                    Log.DebugFormat("Contact {0} saved successfully.", contact.EntryID);
                }
                #endregion

                List<name_value> crmContact = new List<name_value>();

                if (!crmId.Equals(Guid.Empty))
                {
                    // The service returns the written record's id, which is what the relation
                    // steps below use, whether or not an id was sent here.
                    crmContact.Add(Helper.Get_name_value("id", crmId.ToString()));
                }

                // Body.
                if (!string.IsNullOrEmpty(contact.Body))
                {
                    // The body is passed through Helper.RemoveSpecialChars with "?" as its second
                    // argument before it is sent as the CRM description.
                    crmContact.Add(Helper.Get_name_value("description", Helper.RemoveSpecialChars(contact.Body, "?")));
                }

                // Name.
                if (!string.IsNullOrEmpty(contact.FirstName))
                {
                    crmContact.Add(Helper.Get_name_value("first_name", contact.FirstName));
                }

                if (!string.IsNullOrEmpty(contact.LastName))
                {
                    crmContact.Add(Helper.Get_name_value("last_name", contact.LastName));
                }

                // Outlook's Title, the courtesy title, is sent as CRM salutation, while JobTitle
                // below becomes CRM title; the import applies the same pairing in reverse.
                if (!string.IsNullOrEmpty(contact.Title))
                {
                    crmContact.Add(Helper.Get_name_value("salutation", contact.Title));
                }

                // Common.
                if (!string.IsNullOrEmpty(contact.JobTitle))
                {
                    crmContact.Add(Helper.Get_name_value("title", contact.JobTitle));
                }

                if (!string.IsNullOrEmpty(contact.Department))
                {
                    crmContact.Add(Helper.Get_name_value("department", contact.Department));
                }

                // Telephone number.
                if (!string.IsNullOrEmpty(contact.HomeTelephoneNumber))
                {
                    // The five Outlook phone numbers map one to one onto CRM phone fields, with
                    // the business fax stored as phone_fax.
                    crmContact.Add(Helper.Get_name_value("phone_home", contact.HomeTelephoneNumber));
                }

                if (!string.IsNullOrEmpty(contact.MobileTelephoneNumber))
                {
                    crmContact.Add(Helper.Get_name_value("phone_mobile", contact.MobileTelephoneNumber));
                }

                if (!string.IsNullOrEmpty(contact.BusinessTelephoneNumber))
                {
                    crmContact.Add(Helper.Get_name_value("phone_work", contact.BusinessTelephoneNumber));
                }

                if (!string.IsNullOrEmpty(contact.OtherTelephoneNumber))
                {
                    crmContact.Add(Helper.Get_name_value("phone_other", contact.OtherTelephoneNumber));
                }

                if (!string.IsNullOrEmpty(contact.BusinessFaxNumber))
                {
                    crmContact.Add(Helper.Get_name_value("phone_fax", contact.BusinessFaxNumber));
                }

                // Address
                if (!string.IsNullOrEmpty(contact.BusinessAddressStreet))
                {
                    // The business address maps to CRM primary_* fields and the home address to
                    // alt_* fields. Both countries pass through Helper.GetCountryKey, whereas the
                    // import writes CRM country values back unconverted.
                    crmContact.Add(Helper.Get_name_value("primary_address_street", contact.BusinessAddressStreet));
                }

                if (!string.IsNullOrEmpty(contact.BusinessAddressCity))
                {
                    crmContact.Add(Helper.Get_name_value("primary_address_city", contact.BusinessAddressCity));
                }

                if (!string.IsNullOrEmpty(contact.BusinessAddressState))
                {
                    crmContact.Add(Helper.Get_name_value("primary_address_state", contact.BusinessAddressState));
                }

                if (!string.IsNullOrEmpty(contact.BusinessAddressPostalCode))
                {
                    crmContact.Add(Helper.Get_name_value("primary_address_postalcode", contact.BusinessAddressPostalCode));
                }

                if (!string.IsNullOrEmpty(contact.BusinessAddressCountry))
                {
                    crmContact.Add(Helper.Get_name_value("primary_address_country", Helper.GetCountryKey(contact.BusinessAddressCountry)));
                }

                if (!string.IsNullOrEmpty(contact.HomeAddressStreet))
                {
                    crmContact.Add(Helper.Get_name_value("alt_address_street", contact.HomeAddressStreet));
                }

                if (!string.IsNullOrEmpty(contact.HomeAddressCity))
                {
                    crmContact.Add(Helper.Get_name_value("alt_address_city", contact.HomeAddressCity));
                }

                if (!string.IsNullOrEmpty(contact.HomeAddressState))
                {
                    crmContact.Add(Helper.Get_name_value("alt_address_state", contact.HomeAddressState));
                }

                if (!string.IsNullOrEmpty(contact.HomeAddressPostalCode))
                {
                    crmContact.Add(Helper.Get_name_value("alt_address_postalcode", contact.HomeAddressPostalCode));
                }

                if (!string.IsNullOrEmpty(contact.HomeAddressCountry))
                {
                    crmContact.Add(Helper.Get_name_value("alt_address_country", Helper.GetCountryKey(contact.HomeAddressCountry)));
                }
                
                // Assistant
                if (!string.IsNullOrEmpty(contact.AssistantName))
                {
                    // The assistant's name and phone map onto CRM assistant and assistant_phone;
                    // the import reads both back with the same names.
                    crmContact.Add(Helper.Get_name_value("assistant", contact.AssistantName));
                }

                if (!string.IsNullOrEmpty(contact.AssistantTelephoneNumber))
                {
                    crmContact.Add(Helper.Get_name_value("assistant_phone", contact.AssistantTelephoneNumber));
                }

                // Mail
                if (!string.IsNullOrEmpty(contact.Email1Address))
                {
                    // Only the first two Outlook email addresses are sent; Email1Address is also
                    // the key for the email match below.
                    crmContact.Add(Helper.Get_name_value("email1", contact.Email1Address));
                }

                if (!string.IsNullOrEmpty(contact.Email2Address))
                {
                    crmContact.Add(Helper.Get_name_value("email2", contact.Email2Address));
                }

                #region Birthday processing
                // The birthday is sent only when it lies strictly between DateTime.MinValue and
                // MaxValue and its year is before the current one. Outlook reports an unset
                // birthday as a far-future date, which the year test rejects. A birthday dated in
                // the current year is skipped as well. The value goes to Helper.Get_name_value
                // with false as its third argument.
                DateTime birthdayLocal = contact.Birthday;
                if (birthdayLocal > DateTime.MinValue && birthdayLocal < DateTime.MaxValue && birthdayLocal.Year < DateTime.Now.Year)
                {
                    crmContact.Add(Helper.Get_name_value("birthdate", contact.Birthday, false));
                }
                #endregion

                // Without a known CRM id, the contact's first address is looked up among CRM
                // email-address records and, through the record found, a CRM contact. A hit adopts
                // that contact's id, adds it to the record and stores it in CRMID before saving.
                // SetEntry then updates the existing CRM contact instead of creating a second one,
                // and the steps below treat it as an existing record.
                if ((crmId == Guid.Empty) && !string.IsNullOrEmpty(contact.Email1Address))
                {
                    string email_crmId = GetCrmEmailId(contact.Email1Address);
                    if (!string.IsNullOrEmpty(email_crmId))
                    {
                        // Adds CRMID as a folder field (third argument true), which the [CRMID]
                        // filter in UpdateOutlookContactFromCrmByCrmId relies on when searching
                        // the folder.
                        contact.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);
                        string crm_contact_id = GetCrmContactIdbyCrmEmailId(email_crmId);
                        if (!string.IsNullOrEmpty(crm_contact_id))
                        {
                            crmId = new Guid(crm_contact_id);
                            // The id is added to crmContact only here or at the top of the method,
                            // never both: this path runs only when crmId was empty there.
                            crmContact.Add(Helper.Get_name_value("id", crm_contact_id));
                            contact.UserProperties["CRMID"].Value = crm_contact_id;
                            contact.Save();
                            Log.DebugFormat("Contact {0} updated by existing crm id {1} found by email {2}.", contact.EntryID, crm_contact_id, contact.Email1Address);
                        }
                    }
                }

                #region Additional Settings: Assigned user
                // A record still without an id is new: it is assigned to the configured
                // SugarUserID and reported as added. For an existing id, CompareAndUpdateContact
                // reads the CRM record first and fills empty Outlook fields from it. Because
                // crmContact was built before that, the filled values are not part of this
                // SetEntry. A record reported as deleted in CRM only produces a warning here; the
                // SetEntry below still runs with its id.
                if (crmId.Equals(Guid.Empty))
                {
                    crmContact.Add(Helper.Get_name_value("assigned_user_id", Properties.Settings.Default.SugarUserID));
                    StatusProvider.Instance.AddStatusText("sCadded", new object[] { contact.FullName });
                }
                else
                {
                    switch (CompareAndUpdateContact(crmId, contact))
                    {
                        case CompareAndUpdateResultType.RecordNotExist:
                            StatusProvider.Instance.AddStatusText("sCadded", new object[] { contact.FullName });
                            break;
                        case CompareAndUpdateResultType.RecordUpdated:
                            StatusProvider.Instance.AddStatusText("sCaktualize", new object[] { contact.FullName });
                            break;
                        case CompareAndUpdateResultType.RecordWasDeleted:
                            StatusProvider.Instance.AddStatusText("sCrmRecordDeleted");
                            Log.WarnFormat("Contact with id {0}({1}) was deleted in CRM (crm id: {2})", contact.EntryID, contact.FullName, crmId);
                            break;
                    }
                }
                #endregion

                // The result id feeds the relation steps below, so SetEntry has its own try. On
                // failure the error is logged with both the Outlook and CRM ids and rethrown
                // before any relation work starts.
                new_set_entry_result setContactResult;

                try
                {
                    setContactResult = SingletonServiceCRM.Instance.SetEntry(Properties.Settings.Default.SugarSessionID, ModuleType.Contacts.ToString(), crmContact.ToArray());
                    Log.DebugFormat("Successfully {0} crm contact with id {1} from outlook contact {2}.", crmId.Equals(Guid.Empty) ? "created" : "updated", setContactResult.id, contact.EntryID);

                    if (crmId.Equals(Guid.Empty))
                    {
                        // Create CRM_ID of contact.
                        contact.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);
                        // Storing the returned id in CRMID lets later runs and the [CRMID] folder
                        // search match this contact by id instead of by email.
                        contact.UserProperties["CRMID"].Value = setContactResult.id;
                        contact.Save();

                        Log.DebugFormat("Contact {0} updated with created crm id {1}.", contact.EntryID, setContactResult.id);
                    }
                }
                catch (Exception exc)
                {
                    Log.Error(string.Format("Error by saving outlook contact {0} to crm {1}.", contact.EntryID, crmId), exc);
                    throw exc;
                }

                #region Set user relationship
                // Only a newly created CRM contact gets a relation to the configured user;
                // contacts matched by id or email keep the relations they already have.
                if (crmId.Equals(Guid.Empty))
                {
                    Helper.CreateCrmRelationBetweenContactAndUser(setContactResult.id, new string[] { Properties.Settings.Default.SugarUserID });
                }
                #endregion
                
                #region Owner: SetCompany And SetCompanyNewAccount And CreateNewAccount
                /*
                Set Company.
                => Get relation accounts of contact.
                  - If some exist and get account with name equals to company name is not exist rest the first and set relation to company account.
                  - Else if no relation exist and account is exist create relation.
                  - Else if no relation exist and account is not exist and create account.
                */
                if (!string.IsNullOrEmpty(contact.CompanyName))
                {
                    // Account handling runs for a contact with a company name when one of three
                    // options applies: cbC_AccNew for a new CRM contact, cbC_AccUpdate for an
                    // existing one, or cbC_CreateFirm in either case.
                    if ((Properties.GUI.Default.cbC_AccNew && crmId.Equals(Guid.Empty)) || (Properties.GUI.Default.cbC_AccUpdate && !crmId.Equals(Guid.Empty)) || Properties.GUI.Default.cbC_CreateFirm)
                    {
                        // The flag ends true only when the matching account appears exactly once
                        // among the contact's related accounts; a second occurrence clears it
                        // again.
                        bool crmAccountRelationExist = false;

                        List<string> relationAccountIdsToDelete = new List<string>();

                        // crmAccountId is the first CRM account whose name equals CompanyName
                        // exactly, or empty when there is none.
                        string crmAccountId = GetCrmAccountByName(contact.CompanyName);

                        // The relations are read for the id returned by SetEntry, so this works
                        // the same for new and updated CRM contacts.
                        get_entry_result_version2 accounts = Helper.GetCrmContactRelationToAccounts(setContactResult.id);
                        if (accounts != null)
                        {
                            // Example: related accounts [A, B] with crmAccountId A. A sets the
                            // flag and B is queued, so B's relation is removed and A's is kept.
                            // With [A, A], the second A clears the flag and queues A, so the
                            // relation to A is removed and then set once more below.
                            for (int i = 0; i < accounts.entry_list.Length; i++)
                            {
                                string relationAccountId = Helper.Get_value_by_name(accounts.entry_list[i].name_value_list, "id");

                                // Have to be in if else. If is in if part and crmAccountId is empty contactRelationAccountIdsToDelete will be empty. No accouts will be deleted.
                                if (!string.IsNullOrEmpty(crmAccountId) && !string.IsNullOrEmpty(relationAccountId) && crmAccountId.Equals(relationAccountId))
                                {
                                    if (!crmAccountRelationExist)
                                    {
                                        if (!relationAccountIdsToDelete.Contains(relationAccountId))
                                        {
                                            crmAccountRelationExist = true;
                                        }
                                    }
                                    else
                                    {
                                        crmAccountRelationExist = false;

                                        relationAccountIdsToDelete.Add(relationAccountId);
                                    }
                                }
                                // Delete another accounts that are not equals to company name.
                                else if (!string.IsNullOrEmpty(relationAccountId) && !relationAccountIdsToDelete.Contains(relationAccountId))
                                {
                                    relationAccountIdsToDelete.Add(relationAccountId);
                                }
                            }

                            // Removal happens before any relation is set, so a relation removed as
                            // a duplicate can be set again by the step below without being undone.
                            if (relationAccountIdsToDelete.Count > 0)
                            {
                                DeleteCrmRelationBetweenContactAndAccounts(setContactResult.id, relationAccountIdsToDelete);
                            }
                        }

                        // When the matching account exists but is not related exactly once, one
                        // relation to it is set. With no matching account and cbC_CreateFirm set,
                        // a new account is built from the contact's business data and related.
                        // With neither, any relations queued above are simply gone.
                        if (!string.IsNullOrEmpty(crmAccountId))
                        {
                            // If contact relation doesn't exist.
                            if (!crmAccountRelationExist)
                            {
                                CreateCrmRelationBetweenContactAndAccount(setContactResult.id, crmAccountId);
                            }
                        }
                        else if (Properties.GUI.Default.cbC_CreateFirm)
                        {
                            string newCrmAccountId = CreateCrmAccountFromContact(contact);
                            CreateCrmRelationBetweenContactAndAccount(setContactResult.id, newCrmAccountId);
                        }
                    }
                }
                #endregion
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by synchronizing contact with id {0} and name {1}.", contact.EntryID, contact.FullNameAndCompany), exc);
                StatusProvider.Instance.AddStatusText("err_sync_out_contact", new object[] { contact.FullNameAndCompany });
                throw exc;
            }
        }
        #endregion

        #region Outlook synchronization

        /// <summary>
        /// Imports flagged CRM contacts into Outlook. Each converted contact is matched first by
        /// CRMID, then by Email1Address, and is saved as a new Outlook contact only when neither
        /// finds an existing one. A match updates the existing contact and leaves the converted
        /// item unsaved. A failure on any contact is rethrown, which ends the loop and, through
        /// SynchronizeContacts, the run.
        /// </summary>
        private void SynchronizeContactsToOutlook()
        {
            ICollection<Tuple<string, ContactItem>> crmConvertedItems = GetConvertedCrmContactsToOutlookImport();
            // Null means no entry was flagged CopyToOutlook or ReplaceInOutlook, so nothing was
            // requested from CRM.
            if (crmConvertedItems == null)
            {
                return;
            }

            foreach (Tuple<string, ContactItem> item in crmConvertedItems)
            {
                try
                {
                    #region Update or save item
                    bool itemUpdated = false;

                    string crmId = item.Item1;
                    // Item2 is a new item already created in the contact folder but not saved,
                    // holding the CRM values and the CRMID and dateModification properties.
                    ContactItem importingItem = item.Item2;

                    SynchronizationObject synchroItem = null;

                    // crmId is empty only when the CRM record carried no id field.
                    if (!string.IsNullOrEmpty(crmId))
                    {
                        synchroItem = GetSynchroObject(new Guid(crmId));
                        #region Additional settings: Copy, Replace
                        // An entry flagged for copy or replace is matched by CRMID using the
                        // collection entry itself, so the Outlook time recorded on it feeds the
                        // next Outlook start date. Otherwise a separate SynchronizationObject is
                        // built from the CRM id and the dateModification property; it is not added
                        // to synchroItemCollection.
                        if (synchroItem != null && (synchroItem.CopyToOutlook || synchroItem.ReplaceInOutlook))
                        {
                            itemUpdated = UpdateOutlookContactFromCrmByCrmId(importingItem, crmId, synchroItem);
                            if (itemUpdated) { continue; }
                        }
                        #endregion
                        #region Additional settings: Only copy
                        else
                        {
                            // dateModification was filled from CRM date_modified during
                            // conversion; it is absent only when CRM returned no such field.
                            UserProperty dateModifiedProperty = importingItem.UserProperties.Find("dateModification", true);

                            synchroItem = new SynchronizationObject(this.timeDifference)
                            {
                                CrmIdAsText = crmId,
                                LastModifiedInCrmAsText = dateModifiedProperty != null ? dateModifiedProperty.Value : string.Empty,
                                IsDeletedInCrm = false
                            };

                            itemUpdated = UpdateOutlookContactFromCrmByCrmId(importingItem, crmId, synchroItem);
                            if (itemUpdated) { continue; }
                        }
                        #endregion
                    }

                    // The email match runs only after the CRMID match failed, and only for a
                    // non-empty address, since UpdateOutlookContactFromCrmByEmail rejects an empty
                    // one. The contact found this way keeps whatever CRMID it had, because
                    // UpdateOutlookContactFromCrm copies fields but not user properties.
                    if (!string.IsNullOrEmpty(importingItem.Email1Address))
                    {
                        if (synchroItem == null)
                        {
                            UserProperty dateModifiedProperty = importingItem.UserProperties.Find("dateModification", true);

                            synchroItem = new SynchronizationObject(this.timeDifference)
                            {
                                CrmIdAsText = crmId,
                                LastModifiedInCrmAsText = dateModifiedProperty != null ? dateModifiedProperty.Value : string.Empty,
                                IsDeletedInCrm = false
                            };
                        }

                        itemUpdated = UpdateOutlookContactFromCrmByEmail(importingItem, importingItem.Email1Address, synchroItem);
                        if (itemUpdated) { continue; }
                    }

                    // With no match on either key, the converted item is saved as a new contact in
                    // the folder, carrying the CRMID and dateModification set during conversion.
                    try
                    {
                        importingItem.Save();
                        StatusProvider.Instance.AddStatusText("sCadded", new object[] { importingItem.FullName });
                    }
                    catch (Exception exc)
                    {
                        Log.Error(string.Format("Error by saving new contact {0}.", importingItem.EntryID), exc);
                        throw exc;
                    }

                    // synchroItem is null only when both the CRM id and the email were empty. When
                    // the entry belongs to synchroItemCollection, the recorded save time moves the
                    // next Outlook start past this item, so the next scan does not pick it up as
                    // an Outlook change.
                    if (synchroItem != null)
                    {
                        synchroItem.LastModifiedInOutlook = importingItem.LastModificationTime;
                    }
                    #endregion
                }
                catch (Exception exc)
                {
                    Log.Error(string.Format("Error by processing new contact {0} from CRM.", item.Item1), exc);
                    StatusProvider.Instance.AddStatusText("err_sync_in_contact", new object[] { item.Item2.FullNameAndCompany });
                    throw exc;
                }
            }
        }

        /// <summary>
        /// Adds the item to the contact folder through Folder.Items.Add; Outlook keeps it only once
        /// Save is called on it.
        /// </summary>
        public ContactItem CreateNewOutlookContact()
        {
            return (ContactItem)Folder.Items.Add(OlItemType.olContactItem);
        }

        /// <summary>
        /// Fetches the full field set of every collection entry flagged CopyToOutlook or
        /// ReplaceInOutlook in one query. Each record becomes a new, unsaved Outlook contact paired
        /// with its CRM id. Returns null when nothing is flagged, and throws when the service
        /// returns no list or a record with the wrong number of fields.
        /// </summary>
        private ICollection<Tuple<string, ContactItem>> GetConvertedCrmContactsToOutlookImport()
        {
            // Each CRM id is wrapped in single quotes here, then the list is joined by
            // Helper.ConvertCollectionToString inside the IN clause built below.
            List<string> itemIds = synchroItemCollection
                .Where(i => i.CopyToOutlook || i.ReplaceInOutlook)
                .Select(i => string.Format("'{0}'", i.CrmIdAsText))
                .ToList();
            if (itemIds.Count == 0)
            {
                return null;
            }

            // Get contacts from crm.
            string[] selectFields = new string[]
            {
                "id",
                "date_modified",
                "salutation",
                "first_name",
                "description",
                "last_name",
                "title",

                "phone_home",
                "phone_mobile",
                "phone_work",
                "phone_other",
                "phone_fax",

                "primary_address_street",
                "primary_address_city",
                "primary_address_state",
                "primary_address_postalcode",
                "primary_address_country",
                
                "alt_address_street",
                "alt_address_city",
                "alt_address_state",
                "alt_address_postalcode",
                "alt_address_country",

                "assistant",
                "assistant_phone",

                "email1",
                "email2",

                "birthdate",
            };

            link_name_to_fields_array[] link_name_to_fields_arrays = new link_name_to_fields_array[] {};

            StringBuilder queryContacts = new StringBuilder();
            queryContacts.AppendFormat("contacts.id IN ({0})", Helper.ConvertCollectionToString(itemIds));

            // Get entries result.
            get_entry_result_version2 contacts = null;
            try
            {
                // Records are read from the configured user through the contacts_sync link,
                // starting at offset 0, with the IN filter applied on top of that link.
                contacts = SingletonServiceCRM.Instance.GetRelationships(
                    Properties.Settings.Default.SugarSessionID, ModuleType.Users.ToString(), Properties.Settings.Default.SugarUserID, "contacts_sync",
                    queryContacts.ToString(), selectFields, link_name_to_fields_arrays, 0, "");
            }
            catch (Exception e)
            {
                Log.Error("Error by getting contacts from CRM.", e);
                throw e;
            }

            // A reply with no entry list at all is treated as an error, unlike an empty list,
            // which simply yields no contacts.
            if (contacts == null || contacts.entry_list == null)
            {
                Log.ErrorFormat("Cannot get contacts {0} from CRM.", queryContacts.ToString());
                throw new Exception(string.Format("Cannot get contacts {0} from CRM.", queryContacts.ToString()));
            }

            if (contacts.entry_list.Length > 0)
            {
                // The request names 27 fields, and only the first record is checked for exactly
                // that count. A reply that adds or drops fields fails the whole import here
                // instead of producing half-filled contacts.
                if (contacts.entry_list[0].name_value_list == null || contacts.entry_list[0].name_value_list.Length != 27)
                {
                    throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.", selectFields.Length, contacts.entry_list[0].name_value_list != null ? contacts.entry_list[0].name_value_list.Length : 0));
                }
            }
            Log.InfoFormat("Read {0} contacts from CRM.", contacts.entry_list.Length);

            // Convert CRM contacts to contacts from Outlook.
            List<Tuple<string, ContactItem>> convertedCrmItems = new List<Tuple<string, ContactItem>>();

            for (int i = 0; i < contacts.entry_list.Length; i++)
            {
                string crmId = string.Empty;

                try
                {
                    #region Convert to contact
                    // Every record gets a fresh item in the contact folder before its fields are
                    // read; if a later step throws, the items already created stay unsaved.
                    ContactItem Item = CreateNewOutlookContact();

                    #region Properties
                    foreach (name_value field in contacts.entry_list[i].name_value_list)
                    {
                        // Null values are replaced with empty strings on the reply object itself,
                        // so each mapped Outlook property receives a string and the birthdate test
                        // treats empty as absent.
                        if (field.value == null) { field.value = string.Empty; }

                        switch (field.name)
                        {
                            #region Backups
                            // CRM's modification time is kept as text in the dateModification user
                            // property. SynchronizeContactsToOutlook reads it back into
                            // LastModifiedInCrmAsText when it has to build a collection entry
                            // itself.
                            case "date_modified":
                                if (Item.UserProperties.Find("dateModification", true) == null)
                                {
                                    Item.UserProperties.Add("dateModification", OlUserPropertyType.olText, Type.Missing, Type.Missing);
                                }
                                Item.UserProperties["dateModification"].Value = field.value;
                                break;

                            case "id":
                                // The id is kept for the account lookup and the returned pair and
                                // written to CRMID. The property is added only when the item has
                                // none, with the folder-field flag set as elsewhere.
                                crmId = field.value;

                                if (Item.UserProperties.Find("CRMID", true) == null)
                                {
                                    Item.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);
                                }
                                Item.UserProperties["CRMID"].Value = crmId;
                                break;
                            #endregion Backups

                            // Body.
                            case "description":
                                Item.Body = field.value;
                                break;

                            // Name.
                            case "first_name":
                                Item.FirstName = field.value;
                                break;

                            case "last_name":
                                Item.LastName = field.value;
                                break;

                            case "title":
                                Item.JobTitle = field.value;
                                break;

                            case "salutation":
                                Item.Title = field.value;
                                break;

                            // Telephone number.
                            case "phone_home":
                                Item.HomeTelephoneNumber = field.value;
                                break;

                            case "phone_mobile":
                                Item.MobileTelephoneNumber = field.value;
                                break;

                            case "phone_work":
                                Item.BusinessTelephoneNumber = field.value;
                                break;

                            case "phone_other":
                                Item.OtherTelephoneNumber = field.value;
                                break;

                            case "phone_fax":
                                Item.BusinessFaxNumber = field.value;
                                break;

                            // Address
                            case "primary_address_street":
                                Item.BusinessAddressStreet = field.value;
                                break;

                            case "primary_address_city":
                                Item.BusinessAddressCity = field.value;
                                break;

                            case "primary_address_state":
                                Item.BusinessAddressState = field.value;
                                break;

                            case "primary_address_postalcode":
                                Item.BusinessAddressPostalCode = field.value;
                                break;

                            case "primary_address_country":
                                Item.BusinessAddressCountry = field.value;
                                break;

                            case "alt_address_street":
                                Item.HomeAddressStreet = field.value;
                                break;

                            case "alt_address_city":
                                Item.HomeAddressCity = field.value;
                                break;

                            case "alt_address_state":
                                Item.HomeAddressState = field.value;
                                break;

                            case "alt_address_postalcode":
                                Item.HomeAddressPostalCode = field.value;
                                break;

                            case "alt_address_country":
                                Item.HomeAddressCountry = field.value;
                                break;

                            // Assistant
                            case "assistant":
                                Item.AssistantName = field.value;
                                break;

                            case "assistant_phone":
                                Item.AssistantTelephoneNumber = field.value;
                                break;

                            // Mail
                            case "email1":
                                Item.Email1Address = field.value;
                                break;

                            case "email2":
                                Item.Email2Address = field.value;
                                break;

                            // DateTime.TryParse on a date without time yields an unspecified Kind,
                            // which ToLocalTime treats as UTC. Midnight therefore becomes 02:00
                            // the same day at UTC+2 but 19:00 the previous day at UTC-5. A value
                            // that fails to parse or lies in the future leaves the birthday unset,
                            // and an Outlook error while setting it is only logged.
                            case "birthdate":
                                if (!string.IsNullOrEmpty(field.value))
                                {
                                    DateTime birthdy = DateTime.MinValue;

                                    // Birthday in format yyyy-mm-dd.
                                    // REST API for Community edition gets yyyy-dd-mm -> Invalid format if day is bigger than 12.
                                    if (DateTime.TryParse(field.value, out birthdy)
                                        && birthdy > DateTime.MinValue && birthdy < DateTime.MaxValue
                                        && birthdy.ToLocalTime() < DateTime.Now)
                                    {
                                        try
                                        {
                                            Item.Birthday = birthdy.ToLocalTime(); // Fix with time by localtime.
                                        }
                                        catch (Exception exc)
                                        {
                                            Log.Error(string.Format("Error by converting birthday {0} from crm item with id {1}.", field.value, crmId), exc);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    #endregion

                    // The company name is taken from the first account related to the CRM contact.
                    // This costs one extra CRM call per record, and a contact with no related
                    // account keeps an empty CompanyName.
                    get_entry_result_version2 relationResult = Helper.GetCrmContactRelationToAccounts(crmId);
                    if (relationResult != null && relationResult.entry_list.Length > 0)
                    {
                        Item.CompanyName = Helper.Get_value_by_name(relationResult.entry_list[0].name_value_list, "name");
                    }

                    convertedCrmItems.Add(new Tuple<string, ContactItem>(crmId, Item));
                    #endregion
                }
                catch (Exception exc)
                {
                    Log.Error(string.Format("Error by converting CRM item {0} => contact.", crmId), exc);
                    // A failure on any record aborts the whole conversion, so no contact from this
                    // batch is imported.
                    throw exc;
                }
            }

            return convertedCrmItems;
        }

        /// <summary>
        /// Looks for an Outlook contact whose CRMID equals crmId; Items.Find returns only the first
        /// match. On a hit it records that contact's EntryID on synchroItem if none is set, copies
        /// the converted data over and returns true. False tells the caller to try the next way of
        /// matching.
        /// </summary>
        private bool UpdateOutlookContactFromCrmByCrmId(ContactItem contact, string crmId, SynchronizationObject synchroItem)
        {
            if (contact == null)
            {
                throw new ArgumentNullException("Contact");
            }

            if (string.IsNullOrEmpty(crmId))
            {
                throw new ArgumentNullException("CRM contact ID");
            }

            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }

            if (Folder == null)
            {
                throw new Exception("Contact folder is not defined.");
            }

            // Existing contact in Outlook.
            string filter = string.Format("[CRMID] = '{0}'", crmId);
            ContactItem existingItem = Folder.Items.Find(filter) as ContactItem;
            if (existingItem != null)
            {
                if (string.IsNullOrEmpty(synchroItem.OutlookId))
                {
                    synchroItem.OutlookId = existingItem.EntryID;
                }

                UpdateOutlookContactFromCrm(existingItem, contact, synchroItem);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Follows the same steps as UpdateOutlookContactFromCrmByCrmId but matches the first
        /// Outlook contact whose Email1Address equals email, so it can update a contact that has no
        /// CRMID or a different one.
        /// </summary>
        private bool UpdateOutlookContactFromCrmByEmail(ContactItem contact, string email, SynchronizationObject synchroItem)
        {
            if (contact == null)
            {
                throw new ArgumentNullException("Contact");
            }

            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException("Email");
            }

            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }

            if (Folder == null)
            {
                throw new Exception("Contact folder is not defined.");
            }

            // Existing contact in Outlook.
            string filterByEmail = string.Format("[Email1Address] = '{0}'", email);
            ContactItem existingItem = Folder.Items.Find(filterByEmail) as ContactItem;
            if (existingItem != null)
            {
                if (string.IsNullOrEmpty(synchroItem.OutlookId))
                {
                    synchroItem.OutlookId = existingItem.EntryID;
                }

                UpdateOutlookContactFromCrm(existingItem, contact, synchroItem);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies each non-empty field of the converted CRM contact onto the existing Outlook
        /// contact, so values that are empty in CRM never clear Outlook data. It then saves the
        /// contact and records the new Outlook modification time and UpdatedInOutlook on
        /// synchroItem. A failed save is logged and rethrown to the import loop.
        /// </summary>
        private void UpdateOutlookContactFromCrm(ContactItem outlookContact, ContactItem contact, SynchronizationObject synchroItem)
        {
            if (outlookContact == null)
            {
                throw new ArgumentNullException("Existing appointment");
            }

            if (contact == null)
            {
                throw new ArgumentNullException("Importing appointment");
            }

            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }

            // SNAPSHOT.
            #region Properties
            if (!string.IsNullOrEmpty(contact.Body))
            {
                outlookContact.Body = contact.Body;
            }

            if (!string.IsNullOrEmpty(contact.FirstName))
            {
                outlookContact.FirstName = contact.FirstName;
            }

            if (!string.IsNullOrEmpty(contact.LastName))
            {
                outlookContact.LastName = contact.LastName;
            }

            if (!string.IsNullOrEmpty(contact.Title))
            {
                outlookContact.Title = contact.Title;
            }

            if (!string.IsNullOrEmpty(contact.JobTitle))
            {
                outlookContact.JobTitle = contact.JobTitle;
            }

            // The import conversion never sets Department, so for converted items this branch does
            // not fire.
            if (!string.IsNullOrEmpty(contact.Department))
            {
                outlookContact.Department = contact.Department;
            }

            if (!string.IsNullOrEmpty(contact.HomeTelephoneNumber))
            {
                outlookContact.HomeTelephoneNumber = contact.HomeTelephoneNumber;
            }

            if (!string.IsNullOrEmpty(contact.MobileTelephoneNumber))
            {
                outlookContact.MobileTelephoneNumber = contact.MobileTelephoneNumber;
            }

            if (!string.IsNullOrEmpty(contact.BusinessTelephoneNumber))
            {
                outlookContact.BusinessTelephoneNumber = contact.BusinessTelephoneNumber;
            }

            if (!string.IsNullOrEmpty(contact.OtherTelephoneNumber))
            {
                outlookContact.OtherTelephoneNumber = contact.OtherTelephoneNumber;
            }

            if (!string.IsNullOrEmpty(contact.BusinessFaxNumber))
            {
                outlookContact.BusinessFaxNumber = contact.BusinessFaxNumber;
            }

            if (!string.IsNullOrEmpty(contact.HomeAddressStreet))
            {
                outlookContact.HomeAddressStreet = contact.HomeAddressStreet;
            }

            if (!string.IsNullOrEmpty(contact.HomeAddressCity))
            {
                outlookContact.HomeAddressCity = contact.HomeAddressCity;
            }

            if (!string.IsNullOrEmpty(contact.HomeAddressState))
            {
                outlookContact.HomeAddressState = contact.HomeAddressState;
            }

            if (!string.IsNullOrEmpty(contact.HomeAddressPostalCode))
            {
                outlookContact.HomeAddressPostalCode = contact.HomeAddressPostalCode;
            }

            if (!string.IsNullOrEmpty(contact.HomeAddressCountry))
            {
                outlookContact.HomeAddressCountry = contact.HomeAddressCountry;
            }

            if (!string.IsNullOrEmpty(contact.BusinessAddressStreet))
            {
                outlookContact.BusinessAddressStreet = contact.BusinessAddressStreet;
            }

            if (!string.IsNullOrEmpty(contact.BusinessAddressCity))
            {
                outlookContact.BusinessAddressCity = contact.BusinessAddressCity;
            }

            if (!string.IsNullOrEmpty(contact.BusinessAddressState))
            {
                outlookContact.BusinessAddressState = contact.BusinessAddressState;
            }

            if (!string.IsNullOrEmpty(contact.BusinessAddressPostalCode))
            {
                outlookContact.BusinessAddressPostalCode = contact.BusinessAddressPostalCode;
            }

            if (!string.IsNullOrEmpty(contact.BusinessAddressCountry))
            {
                outlookContact.BusinessAddressCountry = contact.BusinessAddressCountry;
            }

            if (!string.IsNullOrEmpty(contact.AssistantName))
            {
                outlookContact.AssistantName = contact.AssistantName;
            }

            if (!string.IsNullOrEmpty(contact.AssistantTelephoneNumber))
            {
                outlookContact.AssistantTelephoneNumber = contact.AssistantTelephoneNumber;
            }

            if (!string.IsNullOrEmpty(contact.Email1Address))
            {
                outlookContact.Email1Address = contact.Email1Address;
            }

            if (!string.IsNullOrEmpty(contact.Email2Address))
            {
                outlookContact.Email2Address = contact.Email2Address;
            }

            // Birthday is copied without a check: when the CRM record gave no usable birthdate,
            // the existing contact takes the converted item's unset value.
            outlookContact.Birthday = contact.Birthday;

            // CompanyName here is the name of the first related CRM account, set during
            // conversion.
            if (!string.IsNullOrEmpty(contact.CompanyName))
            {
                outlookContact.CompanyName = contact.CompanyName;
            }
            #endregion

            #region Save
            try
            {
                // The save must come before the two updates below, so that LastModificationTime
                // already reflects this write when it is recorded.
                outlookContact.Save();
                StatusProvider.Instance.AddStatusText("sCaktualize", new object[] { outlookContact.FullName });

                // This post-save time is what SynchronizeContacts uses for the next Outlook start
                // date when the entry is in synchroItemCollection.
                synchroItem.LastModifiedInOutlook = outlookContact.LastModificationTime;
                synchroItem.UpdatedInOutlook = true;
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by updatig outlook contact {0} from crm {1}.", outlookContact.EntryID, outlookContact.UserProperties.Find("CRMID", true)), exc);
                throw exc;
            }
            #endregion
        }
        #endregion

        #region Get existing contacts

        /// <summary>
        /// Adds an entry to synchroItemCollection for each CRM contact on the user's contacts_sync
        /// link that changed since the CRM start point. Each entry holds only the contact's id and
        /// date_modified. On a first run the query stays empty, so every linked contact is listed.
        /// An entry whose CrmId is already collected is not added twice.
        /// </summary>
        private void GetCrmExistingContacts()
        {
            #region Select definition
            // Which fields will be selected.
            string[] selectFields = new string[]
            {
                "id",
                "date_modified",
            };

            link_name_to_fields_array[] link_name_to_fields_arrays = new link_name_to_fields_array[] { };

            get_entry_result_version2 contacts = null;
            #endregion

            // Get all contacts from CRM - from last synchronization.
            StringBuilder queryLoadContacts = new StringBuilder();

            if (!Properties.Settings.Default.ContactsLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                // The CRM start point is formatted as year-month-day with 24-hour time to the
                // second and inserted into QueryStrings.queryLoadContactChangesFromCRM.
                queryLoadContacts.AppendFormat(QueryStrings.queryLoadContactChangesFromCRM, synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }

            try
            {
                contacts = SingletonServiceCRM.Instance.GetRelationships(
                    Properties.Settings.Default.SugarSessionID, ModuleType.Users.ToString(), Properties.Settings.Default.SugarUserID, "contacts_sync",
                    queryLoadContacts.ToString(), selectFields, link_name_to_fields_arrays, 0, "");
            }
            catch (Exception exc)
            {
                Log.Error("Error by getting existing contacts in CRM.", exc);
                throw exc;
            }

            // Check if exists some appointment, if yes, create synchronization list.
            #region Get changed appointments
            if (contacts.entry_list != null && contacts.entry_list != null)
            {
                foreach (entry_value cont in contacts.entry_list)
                {
                    // Two fields were requested, so a record carrying any other count is treated
                    // as a malformed reply and aborts the collection step.
                    if (cont.name_value_list == null || cont.name_value_list.Length != 2)
                    {
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.", selectFields.Length, cont.name_value_list != null ? cont.name_value_list.Length : 0));
                    }

                    SynchronizationObject synchroItem = new SynchronizationObject(this.timeDifference);
                    foreach (name_value field in cont.name_value_list)
                    {
                        switch (field.name)
                        {
                            // Crm Id
                            case "id":
                                synchroItem.CrmIdAsText = field.value;
                                break;

                            case "date_modified":
                                synchroItem.LastModifiedInCrmAsText = field.value;
                                break;
                        }
                    }

                    synchroItem.IsDeletedInCrm = false;

                    // When CrmId has no value, the duplicate check is made with Guid.Empty.
                    if (GetSynchroObject(synchroItem.CrmId.HasValue ? synchroItem.CrmId.Value : Guid.Empty) == null)
                    {
                        synchroItemCollection.Add(synchroItem);

                        Log.DebugFormat("CRM changed contact was added {0}.", synchroItem.DumpToString("synchroItem"));
                    }
                }
            }
            #endregion
        }
    
        /// <summary>
        /// Adds or merges an entry for each Outlook contact in the folder that changed since the
        /// Outlook start point, skipping private contacts unless cbContactsPrivate is set. A
        /// contact whose CRMID matches an entry already collected from CRM updates that entry with
        /// its EntryID and modification time. Any other contact becomes a new entry. Failures are
        /// logged with their message and rethrown.
        /// </summary>
        private void GetOutlookExistingContacts()
        {
            try
            {
                if (Folder != null)
                {
                    Log.DebugFormat("Getting contacts for synchronization from {0} all records.", Folder.Items.Count);

                    #region Filtering
                    #region Definition
                    string filter = string.Empty;

                    // A first run filters on CreationTime, later runs on LastModificationTime. The
                    // "g" format has no seconds, so Restrict works at minute precision and can
                    // return contacts from the minute that holds the start point; the one-second
                    // check below removes those.
                    if (Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
                    {
                        filter = string.Format("[CreationTime] >= '{0}'", synchronizeOutlookFrom.ToString("g"));
                    }
                    else
                    {
                        filter = string.Format("[LastModificationTime] > '{0}'", synchronizeOutlookFrom.ToString("g"));
                    }

                    // Sort data before filtering. It's important for DAV.
                    Items folderItems = Folder.Items;
                    folderItems.Sort("[CreationTime]", Type.Missing);

                    // Restrict returns a filtered view of the sorted collection; only items in
                    // that view are visited below.
                    Items filteredItems = folderItems.Restrict(filter);

                    Log.DebugFormat("Filtering outlook contact with definition: {0}, records: {1}", filter, filteredItems != null ? filteredItems.Count : 0);
                    #endregion 
                    #endregion

                    if (filteredItems != null)
                    {
                        foreach (object objItem in filteredItems)
                        {
                            // Non-contact items, such as distribution lists in a contacts folder,
                            // fail this type test and are ignored.
                            if (objItem is ContactItem)
                            {
                                ContactItem item = objItem as ContactItem;

                                #region Additional Settings: Privacy
                                bool isPrivateForRemove = item.Sensitivity == OlSensitivity.olPrivate && !Properties.GUI.Default.cbContactsPrivate;

                                // Example with a start point of 10:00:00: a contact modified at
                                // 10:00:00.8 (0.8 s later) or at 09:59:30 in the same minute is
                                // dropped, while one modified at 10:00:02 is kept. The start point
                                // is the newest Outlook time of the previous run, so the contact
                                // that set it is skipped too.
                                if (Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
                                {
                                    TimeSpan resultCompare = item.CreationTime - synchronizeOutlookFrom;
                                    isPrivateForRemove = ((resultCompare.TotalSeconds <= 1) || isPrivateForRemove);
                                }
                                else
                                {
                                    TimeSpan resultCompare = item.LastModificationTime - synchronizeOutlookFrom;
                                    isPrivateForRemove = ((resultCompare.TotalSeconds <= 1) || isPrivateForRemove);
                                }
                                #endregion

                                if (!isPrivateForRemove)
                                {
                                    SynchronizationObject synchroObject = null;

                                    // Find if the modified object is already covered in the sync-collection - the case when an item was modified in CRM and then in Outlook 
                                    UserProperty exItem = item.UserProperties.Find("CRMID", true);
                                    #region Exist item
                                    // The Guid constructor throws on a CRMID that is not a GUID,
                                    // which aborts the whole scan through the catch below.
                                    if (exItem != null && exItem.Value != null) // exItem.Value = contact.CrmId.ToString()
                                    {
                                        Guid crmId = new Guid(exItem.Value);
                                        // A hit means the contact changed on both sides since the
                                        // start points, and one entry now carries both its CRM and
                                        // Outlook data.
                                        synchroObject = GetSynchroObject(crmId);
                                        if (synchroObject != null)
                                        {
                                            synchroObject.OutlookId = item.EntryID;
                                            synchroObject.LastModifiedInOutlook = item.LastModificationTime;

                                            Log.DebugFormat("Outlook changed contact exist and was updated {0}.", synchroObject.DumpToString("synchroItem"));
                                        }
                                    }
                                    #endregion
                                    #region New item
                                    if (synchroObject == null)
                                    {
                                        // The entry carries the contact's CRMID text when the
                                        // property exists, so a contact linked to CRM but
                                        // unchanged there still refers to its CRM record.
                                        synchroObject = new SynchronizationObject(this.timeDifference) { CrmIdAsText = exItem != null ? exItem.Value : null 
                                            , OutlookId = item.EntryID, IsDeletedInOutlook = false, LastModifiedInOutlook = item.LastModificationTime };
                                        synchroItemCollection.Add(synchroObject);

                                        Log.DebugFormat("Outlook changed contact not exist and was added {0}.", synchroObject.DumpToString("synchroItem"));
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw e;
            }
        }
    
        #endregion

        #region Get ids

        /// <summary>
        /// Gets CRM id by email. In not in crm return empty string.
        /// </summary>
        /// <param name="email">Email the Crm id is comparing with</param>
        /// <returns>Crm email id or - when not find email - empty string</returns>
        private string GetCrmEmailId(string email)
        {
            // Returns the id of the first CRM email-address record matching the address, or an
            // empty string. The address is upper-cased and its single quotes doubled before it
            // goes into QueryStrings.queryGetEmailCRMID. At most one record is requested, and the
            // id is read as its first and only selected field.
            StringBuilder selectClause = new StringBuilder();
            try
            {
                selectClause.AppendFormat(QueryStrings.queryGetEmailCRMID, email.ToUpper().Replace("'", "''"));
                string[] selectFields = { "id" };
                link_name_to_fields_array[] linkNameToFieldsArrays = { };

                // Make result.
                var result = SingletonServiceCRM.Instance.GetEntryList(Properties.Settings.Default.SugarSessionID,
                    ModuleType.EmailAddresses.ToString(), selectClause.ToString(), string.Empty, 0, selectFields, linkNameToFieldsArrays, 1, 0, false);

                if (result != null && result.entry_list.Length > 0)
                {
                    return result.entry_list[0].name_value_list[0].value;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by finding email {0} in CRM.", email), exc);
                throw exc;
            }
        }

        /// <summary>
        /// Returns the id of the first CRM account whose name equals name exactly, with single
        /// quotes doubled in the filter, or an empty string when there is none. All matches are
        /// requested (limit int.MaxValue) but only the first is used, so with several same-named
        /// accounts the service's order decides. An empty name throws ArgumentNullException.
        /// </summary>
        private string GetCrmAccountByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }

            StringBuilder selectClause = new StringBuilder();
            string[] selectFields = { "id" };
            link_name_to_fields_array[] linkNameToFields = { };

            get_entry_list_result_version2 accountResultSet = null;
            try
            {
                selectClause.AppendFormat("accounts.name = '{0}'", name.Replace("'", "''"));
                accountResultSet = SingletonServiceCRM.Instance.GetEntryList(Properties.Settings.Default.SugarSessionID,
                    ModuleType.Accounts.ToString(), selectClause.ToString(), string.Empty, 0, selectFields, linkNameToFields, int.MaxValue, 0, false);

                if (accountResultSet != null && accountResultSet.entry_list != null && accountResultSet.entry_list.Length > 0 && accountResultSet.entry_list[0].name_value_list != null)
                {
                    return accountResultSet.entry_list[0].name_value_list[0].value;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by getting crm account with name {0}.", name), exc);
                throw exc;
            }
        }
        #endregion

        #region Create relationships

        /// <summary>
        /// Creates a CRM account from the contact's company data and returns its new id. Unlike the
        /// contact export, every field is sent even when empty. The billing address comes from the
        /// business address, with the country passed through GetCountryKey, and the account is
        /// assigned to the configured user. A non-empty CompanyName is required.
        /// </summary>
        private string CreateCrmAccountFromContact(ContactItem contact)
        {
            if (contact == null)
            {
                throw new ArgumentNullException("Contact");
            }

            if (string.IsNullOrEmpty(contact.CompanyName))
            {
                throw new ArgumentNullException("Company name");
            }

            // Create account.
            List<name_value> accountModel = new List<name_value>();

            accountModel.Add(Helper.Get_name_value("name", contact.CompanyName));

            accountModel.Add(Helper.Get_name_value("phone_office", contact.BusinessTelephoneNumber));

            accountModel.Add(Helper.Get_name_value("billing_address_city", contact.BusinessAddressCity));
            accountModel.Add(Helper.Get_name_value("billing_address_street", contact.BusinessAddressStreet));
            accountModel.Add(Helper.Get_name_value("billing_address_state", contact.BusinessAddressState));
            accountModel.Add(Helper.Get_name_value("billing_address_postalcode", contact.BusinessAddressPostalCode));
            accountModel.Add(Helper.Get_name_value("billing_address_country", Helper.GetCountryKey(contact.BusinessAddressCountry)));

            accountModel.Add(Helper.Get_name_value("website", contact.BusinessHomePage));

            accountModel.Add(Helper.Get_name_value("phone_fax", contact.BusinessFaxNumber));

            accountModel.Add(Helper.Get_name_value("assigned_user_id", Properties.Settings.Default.SugarUserID));

            // Create new account with contact.
            try
            {
                // A failure is logged with the company name and the contact's EntryID and
                // rethrown, so SynchronizeContactToCrm does not relate anything.
                new_set_entry_result setAccountResult = SingletonServiceCRM.Instance.SetEntry(
                    Properties.Settings.Default.SugarSessionID, ModuleType.Accounts.ToString(), accountModel.ToArray());

                Log.DebugFormat("Successfully created account {0}({1}) from outlook contact {2}", 
                    contact.CompanyName, setAccountResult.id, contact.EntryID);

                return setAccountResult.id;
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by creating account with name {0} from outlook contact {1}.", 
                    contact.CompanyName, contact.EntryID), exc);
                throw exc;
            }
        }

        /// <summary>
        /// Create relation between contact and account.
        /// </summary>
        private void CreateCrmRelationBetweenContactAndAccount(string crmContactId, string crmAccountId)
        {
            // Sets one relation with SetRelationship from the account side over its contacts link,
            // with the deleted flag 0; both ids must be non-empty.
            if (string.IsNullOrEmpty(crmContactId))
            {
                throw new ArgumentNullException("Contact ID");
            }

            if (string.IsNullOrEmpty(crmAccountId))
            {
                throw new ArgumentNullException("Account ID");
            }

            try
            {
                SingletonServiceCRM.Instance.SetRelationship(
                                Properties.Settings.Default.SugarSessionID,
                                ModuleType.Accounts.ToString(),
                                crmAccountId,
                                "contacts",
                                new string[] { crmContactId }, new name_value[] { }, 0);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Error by setting relation between contact id {0} and account id {1}.", crmContactId, crmAccountId), e);
                throw e;
            }
        }
        #endregion

        #region Delete relationships

        /// <summary>
        /// Removes the relations between a contact and the given accounts with a single
        /// SetRelationship call from the contact side, with the deleted flag 1. The account ids are
        /// first de-duplicated and empty ones dropped: for A, A and an empty string, only A is
        /// sent. The ids are passed both as related ids and as id name/value pairs.
        /// </summary>
        private void DeleteCrmRelationBetweenContactAndAccounts(string crmContactId, ICollection<string> crmAccountIds)
        {
            try
            {
                List <string> crmDeletedAccountIds = new List<string>();
                List<name_value> ids = new List<name_value>();

                foreach (string crmAccountId in crmAccountIds)
                {
                    if (!string.IsNullOrEmpty(crmAccountId) && !crmDeletedAccountIds.Contains(crmAccountId))
                    {
                        crmDeletedAccountIds.Add(crmAccountId);
                        ids.Add(Helper.Get_name_value("id", crmAccountId));
                    }
                }

                SingletonServiceCRM.Instance.SetRelationship(
                                Properties.Settings.Default.SugarSessionID,
                                ModuleType.Contacts.ToString(),
                                crmContactId,
                                ModuleType.accounts.ToString(),
                                crmDeletedAccountIds.ToArray(),
                                ids.ToArray(), 1);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        #endregion

        #region Update CRM objekts
        /// <summary>
        /// Reads the CRM contact and uses it to fill gaps in the Outlook contact. Returns
        /// RecordNotExist when CRM returns no entry, RecordWasDeleted when deleted is "1", and
        /// RecordUpdated otherwise. For text fields Outlook wins: a value is copied only when the
        /// Outlook field is empty and the CRM one is not. So an Outlook department of Sales against
        /// CRM Finance stays Sales. Changes are made on the item only; this method does not save
        /// it.
        /// </summary>
        private CompareAndUpdateResultType CompareAndUpdateContact(Guid crmId, ContactItem outlookContact)
        {
            if (crmId.Equals(Guid.Empty) || outlookContact == null)
            {
                throw new ArgumentNullException();
            }

            // RecordUpdated is the default, so a record that exists and is not deleted reports as
            // updated even when no field was filled.
            CompareAndUpdateResultType result = CompareAndUpdateResultType.RecordUpdated;

            link_name_to_fields_array[] linkNameToFieldsArray = { };
            get_entry_result_version2 getEntryResult = null;
            string[] getFields = new string[] { "deleted", "date_modified",
                                                    "description",
                                                    "first_name", "last_name", "salutation", "title",
                                                    "department",

                                                    "phone_home",
                                                    "phone_mobile",
                                                    "phone_work",
                                                    "phone_other",
                                                    "phone_fax",

                                                    "primary_address_street",
                                                    "primary_address_city",
                                                    "primary_address_state",
                                                    "primary_address_postalcode",
                                                    "primary_address_country",

                                                    "alt_address_street",
                                                    "alt_address_city",
                                                    "alt_address_state",
                                                    "alt_address_postalcode",
                                                    "alt_address_country",

                                                    "assistant",
                                                    "assistant_phone",
                                                    
                                                    "email1",
                                                    "email2",

                                                    "birthdate",
            };

            #region Get contact by id
            try
            {
                getEntryResult = SingletonServiceCRM.Instance.GetEntry(
                    Properties.Settings.Default.SugarSessionID,
                    ModuleType.Contacts.ToString(), crmId.ToString(), getFields, linkNameToFieldsArray, false);
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by getting crm contact with id {0}.", crmId), exc);
                throw exc;
            }
            #endregion

            if (getEntryResult != null && getEntryResult.entry_list != null && getEntryResult.entry_list.Length != 0)
            {
                foreach (name_value field in getEntryResult.entry_list[0].name_value_list)
                {
                    if (!string.IsNullOrEmpty(field.name))
                    {
                        switch (field.name)
                        {
                            // warning is not among the requested fields; when the service adds
                            // one, its value is shown to the user as CustomWarning.
                            case "warning":
                                StatusProvider.Instance.AddStatusText("CustomWarning", new object[] { field.value });
                                break;

                            // Only the exact string "1" counts as deleted, and the loop goes on,
                            // so gaps are still filled from a deleted record.
                            case "deleted":
                                if (field.value.Equals("1"))
                                {
                                    result = CompareAndUpdateResultType.RecordWasDeleted;
                                }
                                break;

                            // Body.
                            case "description":
                                // SNAPSHOT.
                                if (string.IsNullOrEmpty(outlookContact.Body) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.Body = field.value;
                                }
                                break;

                            // Name.
                            case "first_name":
                                if (string.IsNullOrEmpty(outlookContact.FirstName) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.FirstName = field.value;
                                }
                                break;

                            case "last_name":
                                if (string.IsNullOrEmpty(outlookContact.LastName) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.LastName = field.value;
                                }
                                break;

                            case "salutation":
                                if (string.IsNullOrEmpty(outlookContact.Title) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.Title = field.value;
                                }
                                break;

                            // Common.
                            case "title":
                                if (string.IsNullOrEmpty(outlookContact.JobTitle) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.JobTitle = field.value;
                                }
                                break;

                            case "department":
                                if (string.IsNullOrEmpty(outlookContact.Department) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.Department = field.value;
                                }
                                break;

                            // Telephone number.
                            case "phone_home":
                                if (string.IsNullOrEmpty(outlookContact.HomeTelephoneNumber) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.HomeTelephoneNumber = field.value;
                                }
                                break;

                            case "phone_mobile":
                                if (string.IsNullOrEmpty(outlookContact.MobileTelephoneNumber) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.MobileTelephoneNumber = field.value;
                                }
                                break;

                            case "phone_work":
                                if (string.IsNullOrEmpty(outlookContact.BusinessTelephoneNumber) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessTelephoneNumber = field.value;
                                }
                                break;

                            case "phone_other":
                                if (string.IsNullOrEmpty(outlookContact.OtherTelephoneNumber) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.OtherTelephoneNumber = field.value;
                                }
                                break;

                            case "phone_fax":
                                if (string.IsNullOrEmpty(outlookContact.BusinessFaxNumber) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessFaxNumber = field.value;
                                }
                                break;

                            // Address
                            case "primary_address_street":
                                if (string.IsNullOrEmpty(outlookContact.BusinessAddressStreet) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessAddressStreet = field.value;
                                }
                                break;

                            case "primary_address_city":
                                if (string.IsNullOrEmpty(outlookContact.BusinessAddressCity) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessAddressCity = field.value;
                                }
                                break;

                            case "primary_address_state":
                                if (string.IsNullOrEmpty(outlookContact.BusinessAddressState) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessAddressState = field.value;
                                }
                                break;

                            case "primary_address_postalcode":
                                if (string.IsNullOrEmpty(outlookContact.BusinessAddressPostalCode) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessAddressPostalCode = field.value;
                                }
                                break;

                            case "primary_address_country":
                                if (string.IsNullOrEmpty(outlookContact.BusinessAddressCountry) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.BusinessAddressCountry = field.value;
                                }
                                break;

                            case "alt_address_street":
                                if (string.IsNullOrEmpty(outlookContact.HomeAddressStreet) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.HomeAddressStreet = field.value;
                                }
                                break;

                            case "alt_address_city":
                                if (string.IsNullOrEmpty(outlookContact.HomeAddressCity) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.HomeAddressCity = field.value;
                                }
                                break;

                            case "alt_address_state":
                                if (string.IsNullOrEmpty(outlookContact.HomeAddressState) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.HomeAddressState = field.value;
                                }
                                break;

                            case "alt_address_postalcode":
                                if (string.IsNullOrEmpty(outlookContact.HomeAddressPostalCode) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.HomeAddressPostalCode = field.value;
                                }
                                break;

                            case "alt_address_country":
                                if (string.IsNullOrEmpty(outlookContact.HomeAddressCountry) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.HomeAddressCountry = field.value;
                                }
                                break;

                            // Assistant
                            case "assistant":
                                if (string.IsNullOrEmpty(outlookContact.AssistantName) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.AssistantName = field.value;
                                }
                                break;

                            case "assistant_phone":
                                if (string.IsNullOrEmpty(outlookContact.AssistantTelephoneNumber) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.AssistantTelephoneNumber = field.value;
                                }
                                break;

                            // Mail
                            case "email1":
                                if (string.IsNullOrEmpty(outlookContact.Email1Address) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.Email1Address = field.value;
                                }
                                break;

                            case "email2":
                                if (string.IsNullOrEmpty(outlookContact.Email2Address) && !string.IsNullOrEmpty(field.value))
                                {
                                    outlookContact.Email2Address = field.value;
                                }
                                break;

                            // Unlike the text fields, the birthday follows CRM: whenever the
                            // parsed date converted with ToLocalTime differs from Outlook's, it
                            // replaces it. A failure is reported per contact as
                            // err_sync_in_contact_birthday instead of aborting.
                            case "birthdate":
                                if (!string.IsNullOrEmpty(field.value))
                                {
                                    DateTime birthdy = DateTime.MinValue;
                                    
                                    // Birthday in format yyyy-mm-dd -> not mm-dd-yyyy.
                                    if (DateTime.TryParse(field.value, out birthdy)
                                        && birthdy > DateTime.MinValue && birthdy < DateTime.MaxValue
                                        && birthdy.ToLocalTime() < DateTime.Now)
                                    {
                                        try
                                        {
                                            // http://www.mycsharp.de/forum/showthread.php?98677-Zeitzonen-Problem
                                            if (outlookContact.Birthday != birthdy.ToLocalTime())
                                            {
                                                outlookContact.Birthday = birthdy.ToLocalTime(); // Fix with time by localtime.
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            Log.Error(string.Format("Error by converting birthday {0} from crm item with id {1}.", field.value, crmId), exc);
                                            StatusProvider.Instance.AddStatusText("err_sync_in_contact_birthday", new object[] { outlookContact.FullNameAndCompany });
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                result = CompareAndUpdateResultType.RecordNotExist;
            }

            return result;
        }
        #endregion

        #region Delete CRM and Outlook objekts
        /// <summary>
        /// Deletes from Outlook each contact whose collection entry is flagged ReplaceInOutlook,
        /// finding it by the entry's stored Outlook EntryID and marking the entry
        /// IsDeletedInOutlook. The flagged entries are copied into a list before the loop. An entry
        /// whose contact cannot be found is only logged.
        /// </summary>
        private void DeleteChangedContactsInOutlook()
        {
            if (synchroItemCollection != null)
            {
                foreach (SynchronizationObject item in synchroItemCollection.Where(i => i.ReplaceInOutlook).ToList())
                {
                    ContactItem contact = ThisAddIn.application.Session.GetItemFromID(item.OutlookId, Type.Missing) as ContactItem;
                    if (contact != null)
                    {
                        StatusProvider.Instance.AddStatusText("sCremoveSpecificOutlook", new object[] { contact.FullName });

                        Log.DebugFormat("Deleting changed contact {0} in outlook.", contact.EntryID);
                        contact.Delete();
                        item.IsDeletedInOutlook = true;
                    }
                    else
                    {
                        Log.WarnFormat("Cannot found contact {0}.", item.OutlookId);
                    }
                }
            }
        }
        #endregion

        #region Get another properties

        /// <summary>
        /// Gets crm contact from outlook contact's user properties. The crm contact could not exist.
        /// </summary>
        /// <returns>null when cannot get crm id.</returns>
        public static Guid? GetCrmIdFromOutlookContact(ContactItem contact)
        {
            // Reads the CRMID user property without checking the id against CRM. The Guid
            // constructor throws when the value is not a GUID.
            if (contact == null)
            {
                throw new ArgumentNullException("Contact");
            }

            UserProperty prop = contact.UserProperties.Find("CRMID", true);
            if (prop != null && prop.Value != null)
            {
                return new Guid(prop.Value);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get contact id by crm email id.
        /// </summary>
        /// <returns>Contact id or empty string if relation between contact and email in crm not exist.</returns>
        public static string GetCrmContactIdbyCrmEmailId(string crmEmailId)
        {
            // Finds the CRM contact linked to an email-address record through
            // QueryStrings.queryGetContactIDbyEmailID, with single quotes doubled and one record
            // requested. An empty id throws ArgumentNullException.
            if (crmEmailId.Equals(string.Empty))
            {
                throw new ArgumentNullException("CRM email ID");
            }

            StringBuilder query = new StringBuilder();
            query.AppendFormat(QueryStrings.queryGetContactIDbyEmailID, crmEmailId.Replace("'", "''"));
            string[] fields = { "id" };
            link_name_to_fields_array[] linkNameToFieldsArray = { };

            try
            {
                var result = SingletonServiceCRM.Instance.GetEntryList(
                    Properties.Settings.Default.SugarSessionID, ModuleType.Contacts.ToString(),
                    query.ToString(), string.Empty, 0, fields, linkNameToFieldsArray, 1, 0, false);
                if (result.entry_list.Length > 0)
                {
                    return result.entry_list[0].name_value_list[0].value;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by getting contact by email id {0}.", crmEmailId), exc);
                throw exc;
            }
        }

        /// <summary>
        /// Resolves a CRM user to a contact in two steps: first the user's email record through
        /// EmailSynchronization.GetCrmEmailIdForCrmUserId, then the contact tied to that record.
        /// Either step finding nothing gives an empty string; errors are logged and rethrown.
        /// </summary>
        public static string GetCrmContactIdForCrmUserId(string crmUserId)
        {
            if (string.IsNullOrEmpty(crmUserId))
            {
                throw new ArgumentNullException("Crm user id");
            }

            try
            {
                string crmEmailId = EmailSynchronization.GetCrmEmailIdForCrmUserId(crmUserId);

                // If crm email id doesn't exist for user than should be returned string.Empty.
                if (!string.IsNullOrEmpty(crmEmailId))
                {
                    return GetCrmContactIdbyCrmEmailId(crmEmailId);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by getting contact for user id {0}.", crmUserId), exc);
                throw exc;
            }
        }

        #endregion
    }
}
