/*
 * Copies Outlook e-mails into the CRM Emails module and marks each copied item in Outlook. The
 * constructor fixes the start date once. SynchronizeEmails reads the input and output folder
 * tables from settings and gathers mails received after that date. SynchronizeEmailsToCrm stores
 * each one with SetEntry, tags the Outlook item, links contacts and an account, and uploads
 * attachments as notes. A failure in any of these steps marks the run as failed, and that stops
 * the saved last-synchronization date from moving forward. SynchronizeSelectedEmails takes the
 * explorer selection instead and hands it to EmailsWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Text;
using System.Collections;
using System.Data;
using System.IO;
using Torratia.cz.crmserver;
using Microsoft.Office.Interop.Outlook;
using ObjectDumper;


namespace Torratia
{

    public class EmailSynchronization : SynchronizationBase
    {
        /// <summary>
        /// Lower bound for the ReceivedTime filter, set only in the constructor. A long-lived
        /// instance keeps this date even after SynchronizeEmails saves a newer
        /// EmailsLastSynchronization.
        /// </summary>
        private DateTime _synchronizateFrom;

        /// <summary>
        /// Set by SynchronizeEmailsToCrm when any mail throws. No member here clears it, so after
        /// one failure this instance never again advances the saved date.
        /// </summary>
        private bool _someEmailFailed;

        private static ILog Log = LogManager.GetLogger(typeof(EmailSynchronization));

        public EmailSynchronization()
        {
            InitializeSynchronizationStart();
        }

        /// <summary>
        /// E-mails are synchronised from the folders of the settings; the default folder is the inbox.
        /// </summary>
        protected override Folder GetFolder()
        {
            return ThisAddIn.application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox) as Folder;
        }


        /// <summary>
        /// Setting of start synchronization date depending on GUI settings.
        /// If email last synchronization date is set then synchronization 
        /// is starting from this date, otherwise GUI settings are used.
        /// </summary>
        private void InitializeSynchronizationStart()
        {
            DateTime lastSynch = Properties.Settings.Default.EmailsLastSynchronization;
            // DateTime.MinValue marks that no run has been saved yet. Any saved time takes
            // priority over the GUI choices below.
            if (lastSynch != DateTime.MinValue)
            {
                _synchronizateFrom = Properties.Settings.Default.EmailsLastSynchronization;
                return;
            }

            if (Properties.GUI.Default.rbMailfrom)
            {
                _synchronizateFrom = Properties.GUI.Default.dtPickerEmail.Date;
            }
            else if (Properties.GUI.Default.rbMailBack)
            {
                // An empty or unparsable day count falls back to 0. For example, "7" gives
                // midnight seven days before today, and "" gives today's midnight.
                int numberOfDaysBack = 0;
                if (!String.IsNullOrEmpty(Properties.GUI.Default.tbMailDays))
                {
                    if (!Int32.TryParse(Properties.GUI.Default.tbMailDays, out numberOfDaysBack))
                    {
                        numberOfDaysBack = 0;
                    }
                }

                _synchronizateFrom = DateTime.Now.Date.AddDays(numberOfDaysBack * (-1));
            }
            else
            {
                // With neither option chosen, MinValue lets the filter pass mails of any age.
                _synchronizateFrom = DateTime.MinValue;
            }
        }

        /// <summary>
        /// This method synchronize all selected emails to CRM.
        /// </summary>
        public void SynchronizeSelectedEmails()
        {
            List<MailItem> emailList;
            Selection selection = null;
            try
            {
                Log.Debug("Start selected emails synchronization");
                StatusProvider.Instance.AddStatusText("sMailsstartSynch");

                selection = ThisAddIn.application.ActiveExplorer().Selection;
                if (selection.Count <= 0 || selection == null)
                {
                    StatusProvider.Instance.AddStatusText("err_noSel_emails");
                    return;
                }

                emailList = new List<MailItem>();
                foreach (object selectedItem in selection)
                {
                    if (selectedItem is MailItem)
                    {
                        MailItem mailItem = selectedItem as MailItem;
                        // In ISO mode a mail is queued only when GetEntry on Emails with its
                        // Outlook EntryID returns an empty entry_list.
                        if (Properties.Settings.Default.IsoEmailsStoreActive) // ISO9001 uses special email storage
                        {
                            if (SingletonServiceCRM.Instance.GetEntry(Properties.Settings.Default.SugarSessionID, ModuleType.Emails.ToString(), mailItem.EntryID, new string[] { "id" }, null, false).entry_list.Length <= 0)
                            {
                                emailList.Add(mailItem);
                            }
                        }
                        else
                        {
                            emailList.Add(mailItem);
                        }
                    }
                }

                if (emailList.Count > 0)
                {
                    //Email Popup and synchronize
                    EmailsWindow eWindow = new EmailsWindow();
                    // ShowDialog is modal, so the finished status below is written only after the
                    // window closes.
                    eWindow.SetOutlookEmails(null, emailList);
                    eWindow.SetGUIContent();
                    eWindow.ShowDialog();
                }
                else
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sMailNoMailForSynch");
                }


                // The finished status is written whether or not any mail was offered.
                StatusProvider.Instance.AddStatusText("sSeparator");
                StatusProvider.Instance.AddStatusText("sMailsynchFinished");

                Log.Debug("End selected emails synchronization");
            }
            catch (Exception ex)
            {
                Log.Error("Error by synchronization selected emails.", ex);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }
        }

        /// <summary>
        /// This method synchronize emails to CRM.
        /// </summary>
        public void SynchronizeEmails()
        {
            try
            {
                Log.Debug("Start email synchronization");
                // Taken before any mail is loaded, so mails that arrive during the run have a
                // later ReceivedTime and are picked up next time.
                DateTime lastSynchronization = DateTime.Now;
                StatusProvider.Instance.AddStatusText("sMailsstartSynch");

                // Each table becomes a dictionary keyed by folder EntryID, which GetOutlookEmails
                // resolves.
                var inputFolders = GetDictionaryFromDataTable(Properties.Settings.Default.MailsInputFolders);
                var outputFolders = GetDictionaryFromDataTable(Properties.Settings.Default.MailsOutputFolders);


                StatusProvider.Instance.AddStatusText("sSeparator");
                StatusProvider.Instance.AddStatusText("sMailsLoadFromOL");

                ICollection<MailItem> receiveEmailCollection = null;
                ICollection<MailItem> sentEmailCollection = null;

                //Loading emails from outlook inbox
                if (inputFolders != null && inputFolders.Count > 0)
                {
                    receiveEmailCollection = GetOutlookEmails(inputFolders, _synchronizateFrom);
                }

                //Loading emails from outlook sent box
                if (outputFolders != null && outputFolders.Count > 0)
                {
                    sentEmailCollection = GetOutlookEmails(outputFolders, _synchronizateFrom);
                }

                // The latest inbox received time is only logged here. The saved date comes from
                // lastSynchronization instead.
                DateTime latestInboxEmailReceivedTimeUsedForFiltering = DateTime.MinValue;

                if ((receiveEmailCollection != null && receiveEmailCollection.Count > 0) || (sentEmailCollection != null && sentEmailCollection.Count > 0))
                {
                    if (receiveEmailCollection != null && receiveEmailCollection.Count > 0)
                    {
                        latestInboxEmailReceivedTimeUsedForFiltering = SynchronizeEmailsToCrm(receiveEmailCollection, EmailTypeEnum.ReceiveEmailType);
                        Log.DebugFormat("Last synchronized inbox email has received time {0}", latestInboxEmailReceivedTimeUsedForFiltering);
                    }

                    if (sentEmailCollection != null && sentEmailCollection.Count > 0)
                    {
                        SynchronizeEmailsToCrm(sentEmailCollection, EmailTypeEnum.SendEmailType);
                        Log.DebugFormat("Last synchronized outbox email has received time {0}", latestInboxEmailReceivedTimeUsedForFiltering);
                    }
                }
                else
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sMailNoMailForSynch");
                }

                StatusProvider.Instance.AddStatusText("sSeparator");
                StatusProvider.Instance.AddStatusText("sMailsynchFinished");


                // A mail that failed is tried again from the same date by the next synchronization.
                if (!_someEmailFailed)
                {
                    // Only a run without failures moves the date. Otherwise the next run starts
                    // from the old date again, and mails already tagged with CRMID are filtered
                    // out in GetOutlookEmails.
                    Properties.Settings.Default.EmailsLastSynchronization = lastSynchronization;
                }
                Log.DebugFormat("Next emails synchronization from {0} in local time.",
                    Properties.Settings.Default.EmailsLastSynchronization);

                // Settings are saved even when the date did not change.
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Error("Error by email synchronization.", ex);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }
            Log.Debug("End email synchronization");
        }

        /// <summary>
        /// This method leads to start email synchronization with CRM.
        /// </summary>
        /// <param name="emailCollection"></param>
        /// <param name="emailType"></param>
        /// <returns></returns>
        private DateTime SynchronizeEmailsToCrm(ICollection<MailItem> emailCollection, EmailTypeEnum emailType)
        {
            if (emailCollection == null)
            {
                throw new ArgumentNullException("Email collection");
            }
            DateTime receivedTimeOfLastSynchronizedEmail = DateTime.MinValue;
            // Each mail runs in its own try block, so one failure is logged and flagged while the
            // remaining mails still go through.
            foreach (var email in emailCollection)
            {
                string strTo = string.Empty;
                string strCc = string.Empty;
                string strBcc = string.Empty;

                try
                {
                    Helper.DecodeEmailRecipients(email.Recipients, ref strTo, ref strCc, ref strBcc);

                    // True takes subject and body from the mail itself. Passing emailType sets the
                    // sent or received type.
                    var emailValues = GetMailValues(email, true, null, null, emailType);

                    new_set_entry_result response;
                    try
                    {
                        // The inner catch logs the EntryID and rethrows to the per-mail catch
                        // below. Nothing after it runs for that mail, so there is no tag, no
                        // relations and no attachments.
                        response = SingletonServiceCRM.Instance.SetEntry(Properties.Settings.Default.SugarSessionID,
                            ModuleType.Emails.ToString(), emailValues.ToArray());
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Error by saving email {email.EntryID} to CRM", ex);
                        throw ex;
                    }

                    StatusProvider.Instance.AddStatusText("sMailAdded", email.Subject);
                    // Writes the CRM id into the Outlook item. The CRMID property is what
                    // GetOutlookEmails later uses to skip the item.
                    UpdateMailItemProperties(email.EntryID, response.id);
                    if (email.Recipients.Count > 0)
                    {
                        StringBuilder addrs = new StringBuilder();
                        if (email.Sender != null)
                        {
                            string senderAddress = Helper.GetSenderEmailAddress(email);
                            if (!string.IsNullOrEmpty(senderAddress))
                            {
                                addrs.Append(string.Format("'{0}'", senderAddress.Replace("'", "''")));
                            }
                        }

                        foreach (Recipient recipient in email.Recipients)
                        {
                            string recipientAddess = Helper.GetEmailAddress(recipient.AddressEntry);
                            if (!string.IsNullOrEmpty(recipientAddess))
                            {
                                if (addrs.Length > 0)
                                {
                                    addrs.Append(", ");
                                }
                                addrs.Append(string.Format("'{0}'", recipientAddess.ToUpper().Replace("'", "''")));
                            }
                        }

                        SetRelationsToEmail(email, response.id, addrs.ToString());
                    }

                    if (email.Attachments.Count > 0)
                    {
                        ImportMailAttachmentToCrmNote(email.Attachments.Cast<Attachment>().ToArray(), response.id);
                    }

                    // Only mails that reach this point count, because an exception skips it. The
                    // result is the newest ReceivedTime among successfully stored mails, or
                    // MinValue if none succeeded.
                    if (email.ReceivedTime > receivedTimeOfLastSynchronizedEmail)
                    {
                        receivedTimeOfLastSynchronizedEmail = email.ReceivedTime;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(
                        $"Error by processing email with id {email.EntryID}, with subject {email.Subject}, created at {email.CreationTime}, from {(email.Sender != null ? Helper.GetEmailAddress(email.Sender) : email.SenderEmailAddress)} to CRM",
                        ex);
                    StatusProvider.Instance.AddStatusText("err_sync_out_email", email.Subject, email.CreationTime,
                        (email.Sender != null ? Helper.GetEmailAddress(email.Sender) : email.SenderEmailAddress));
                    // Marks the whole run so SynchronizeEmails keeps the previous start date.
                    _someEmailFailed = true;
                }
            }
            return receivedTimeOfLastSynchronizedEmail;
        }


        public IDictionary<string, string> GetDictionaryFromDataTable(DataTable dataTable)
        {
            // The folders that still exist, as the add-in's start and the e-mail window read them; none without a table.
            return EmailHelper.GetDictionaryFromDataTable(dataTable) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// This method generate Collection of Outlook folder based on given dictionary. 
        /// Dictionary contains of entryId and stroreId of folders and every synchronized folder is added into the collection.  
        /// </summary>
        /// <param name="mailFolders">each Key is folder.EntryID, each Value is folder.StoreID</param>
        /// <param name="fromDateTime">date from wich emails need to be synchronized</param>
        /// <returns></returns>
        private ICollection<MailItem> GetOutlookEmails(IDictionary<string, string> mailFolders, DateTime fromDateTime)
        {
            // Takes only each Key, the folder EntryID, and looks the folder up with
            // GetFolderFromID. Folders that return null are passed over.
            if (mailFolders == null)
            {
                throw new ArgumentNullException();
            }

            var emailList = new List<MailItem>();
            foreach (var folderId in mailFolders)
            {
                Folder folder = (Folder)ThisAddIn.application.Session.GetFolderFromID(folderId.Key);
                if (folder != null)
                {
                    // Format "g" has no seconds, so Restrict compares at minute precision and can
                    // let through mails from earlier in the same minute as fromDateTime. The check
                    // below removes them.
                    var filter = String.Format("[ReceivedTime] > '{0}'", fromDateTime.ToString("g"));
                    Items fromDateItems = folder.Items.Restrict(filter);
                    Log.DebugFormat("Filtering outlook emails with definition: {0}, records: {1}", filter, fromDateItems?.Count ?? 0);

                    if (fromDateItems != null)
                    {
                        foreach (var obj in fromDateItems)
                        {
                            if (obj is MailItem)
                            {
                                MailItem mailItem = obj as MailItem;

                                // Skips mails no more than one second after the start, or before
                                // it. For example, with a start of 10:15:30 the filter uses 10:15.
                                // A mail at 10:15:10 gives -20 s and is skipped, 10:15:31 gives 1
                                // s and is skipped, and 10:15:32 is kept unless it already has a
                                // CRMID.
                                TimeSpan sinceLastSync = mailItem.ReceivedTime - fromDateTime;
                                bool emailCategorizedAsAlreadySynchronized = sinceLastSync.TotalSeconds <= 1 || mailItem.UserProperties.Find("CRMID") != null;
                                if (emailCategorizedAsAlreadySynchronized)
                                {
                                    Log.DebugFormat("Email with subject {0} and received time {1} was skipped.", mailItem.Subject, mailItem.ReceivedTime);
                                    continue;
                                }

                                emailList.Add(mailItem);
                            }
                        }
                    }
                }
            }
            return emailList;
        }

        private void SetRelationsToEmail(MailItem exportEmail, string emailID, string sqlListEmailAddresses)
        {
            try
            {
                // The quoted address list from SynchronizeEmailsToCrm is placed into the
                // QueryStrings template, and only contact ids are requested.
                var queryContactIdsByEmailAdresses = String.Format(QueryStrings.queryGetContactIdsByEmailAddresses, sqlListEmailAddresses);
                var nameValueList = new[]
                {
                    "id"
                };
                cz.crmserver.link_name_to_fields_array[] linkArray = new cz.crmserver.link_name_to_fields_array[0];
                cz.crmserver.get_entry_list_result_version2 nres = null;
                try
                {
                    nres = SingletonServiceCRM.Instance.GetEntryList(Properties.Settings.Default.SugarSessionID,
                        ModuleType.Contacts.ToString(), queryContactIdsByEmailAdresses, "", 0, nameValueList,
                        linkArray, Int32.MaxValue, 0, false);
                }
                catch (Exception ex)
                {
                    Log.Error("Error by getting contacts by email addresses.", ex);
                    throw ex;
                }

                var contactIdList = new List<string>();
                // Every contact id is collected for the relation below. Only "id" is requested, so
                // name_value_list[0] is taken as the id.
                if (nres != null && nres.entry_list.Length != 0)
                {
                    bool currentContactOnlyISSetToAccount = false;
                    for (int i = 0; i < nres.entry_list.Length; i++)
                    {
                        contactIdList.Add(nres.entry_list[i].name_value_list[0].value);
                        // Contacts are checked one by one until the first that has an account.
                        // That account's first id becomes the mail's parent, and later contacts
                        // are not checked.
                        if (!currentContactOnlyISSetToAccount)
                        {
                            var nameValueListRelations = new[]
                            {
                                "id"
                            };
                            get_entry_result_version2 entryResult = null;
                            try
                            {
                                entryResult = SingletonServiceCRM.Instance.GetRelationships(Properties.Settings.Default.SugarSessionID, ModuleType.Contacts.ToString(), nres.entry_list[i].name_value_list[0].value,
                                    ModuleType.accounts.ToString(), "", nameValueListRelations,
                                    null, 0, "");
                            }
                            catch (Exception ex)
                            {
                                Log.Error($"Error by getting account relation to contact id {nres.entry_list[i].name_value_list[0].value}.", ex);
                                throw ex;
                            }
                            if (entryResult != null &&
                                entryResult.entry_list != null && entryResult.entry_list.Length != 0)
                            {
                                currentContactOnlyISSetToAccount = true; //edit only first ID
                                // Passing id equal to emailID makes SetEntry update the stored
                                // mail instead of creating a new entry.
                                var namValueListToSet = new List<name_value>();
                                namValueListToSet.Add(Helper.Get_name_value("id", emailID));
                                namValueListToSet.Add(Helper.Get_name_value("parent_type", "Accounts"));
                                namValueListToSet.Add(Helper.Get_name_value("parent_id", entryResult.entry_list[0].name_value_list[0].value));
                                try
                                {
                                    SingletonServiceCRM.Instance.SetEntry(Properties.Settings.Default.SugarSessionID,
                                        ModuleType.Emails.ToString(), namValueListToSet.ToArray());
                                }
                                catch (Exception ex)
                                {
                                    Log.Error($"Error by setting relation between email {emailID} and account {entryResult.entry_list[0].name_value_list[0].value}", ex);
                                    throw ex;
                                }
                            }
                        }
                    }
                }

                // Links the mail to every collected contact, and runs even when no contact was
                // found.
                try
                {
                    SingletonServiceCRM.Instance.SetRelationship(Properties.Settings.Default.SugarSessionID, ModuleType.Emails.ToString(),
                        emailID, ModuleType.contacts.ToString(), contactIdList.ToArray(), null, 0);
                }
                catch (Exception ex)
                {
                    Log.Error($"Error by setting relation betweent email {emailID} and contacts {contactIdList.DumpToString("contactIds")}.", ex);
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // Every error here is logged and rethrown to SynchronizeEmailsToCrm, which flags
                // the mail as failed.
                Log.Error($"Error by setting relation to email {emailID}", ex);
                throw ex;
            }
        }

        /// <summary>
        /// This method updates Outlook email object properties depending on result of email synchronization.
        /// </summary>
        /// <param name="entryId"></param>
        /// <param name="crmMailId"></param>
        public static void UpdateMailItemProperties(string entryId, string crmMailId)
        {
            if (string.IsNullOrEmpty(entryId))
            {
                return;
            }

            try
            {
                // The item is fetched again by EntryID, and only a mail item with an EntryID is
                // changed.
                var mailItem = ThisAddIn.application.Session.GetItemFromID(entryId) as MailItem;


                if (mailItem != null && !string.IsNullOrEmpty(mailItem.EntryID))
                {
                    // The CRMID text property is created only once, and its value is overwritten
                    // on each call.
                    if (mailItem.UserProperties.Find("CRMID") == null)
                    {
                        mailItem.UserProperties.Add("CRMID", OlUserPropertyType.olText);
                    }

                    mailItem.UserProperties["CRMID"].Value = crmMailId;

                    UserProperty syncProperty = mailItem.UserProperties.Find("SYNC");
                    var categoryName = StatusProvider.Instance.GetLocalizedStatusText("lblCategorySyncName");
                    // The category name is localized. A missing category is created green before
                    // it is passed to Helper.ChangeCategory with true.
                    if (ThisAddIn.application.Session.Categories[categoryName] == null)
                    {
                        ThisAddIn.application.Session.Categories.Add(categoryName, OlCategoryColor.olCategoryColorGreen);
                    }
                    mailItem.Categories = Helper.ChangeCategory(mailItem.Categories, categoryName, true);

                    if (syncProperty == null)
                    {
                        mailItem.UserProperties.Add("SYNC", OlUserPropertyType.olText);
                    }

                    // Save writes the properties and the category back to Outlook. Without it, the
                    // CRMID check in GetOutlookEmails would not find the mark.
                    mailItem.UserProperties["SYNC"].Value = true;
                    mailItem.Save();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller goes on and the mail does not count as
                // failed even if it stays untagged.
                Log.Error("Error while updating email properties.", ex);
            }
        }

        public static List<name_value> GetMailValues(MailItem mailItem, bool isConversationItem, string subject,
            string body, EmailTypeEnum? emailType = null)
        {
            if (mailItem == null)
            {
                throw new ArgumentNullException();
            }
            string strTo = string.Empty;
            string strCc = string.Empty;
            string strBcc = string.Empty;

            Helper.DecodeEmailRecipients(mailItem.Recipients, ref strTo, ref strCc, ref strBcc);

            var emailValuesToSet = new List<name_value>();

            // isConversationItem chooses between the mail's own subject and body and the passed
            // subject and body. Either way, RemoveSpecialChars gets "?" as its second argument.
            emailValuesToSet.Add(Helper.Get_name_value("name", isConversationItem
                    ? Helper.RemoveSpecialChars(mailItem.Subject, "?")
                    : Helper.RemoveSpecialChars(subject, "?")));

            emailValuesToSet.Add(Helper.Get_name_value("description", isConversationItem
                    ? Helper.RemoveSpecialChars(mailItem.Body, "?")
                    : Helper.RemoveSpecialChars(body, "?")));

            // Newlines become <BR>, and the result is wrapped in HTML and body tags.
            StringBuilder HTMLBody = new StringBuilder(mailItem.HTMLBody.Replace("\n", "<BR>"));

            emailValuesToSet.Add(Helper.Get_name_value("description_html",
                    "<HTML><body>" + Helper.RemoveSpecialChars(HTMLBody.ToString(), "?") + "</body></HTML>"));
            if (mailItem.Sender != null)
            {
                emailValuesToSet.Add(Helper.Get_name_value("from_addr", Helper.GetEmailAddress(mailItem.Sender)));
            }
            emailValuesToSet.Add(Helper.Get_name_value("from_name", mailItem.SenderName));
            // To and Cc are sent only when not empty, and Bcc is not sent.
            if (!string.IsNullOrEmpty(strTo))
            {
                emailValuesToSet.Add(Helper.Get_name_value("to_addrs", strTo));
            }
            if (!string.IsNullOrEmpty(strCc))
            {
                emailValuesToSet.Add(Helper.Get_name_value("cc_addrs", strCc));
            }
            emailValuesToSet.Add(Helper.Get_name_value("assigned_user_id", Properties.Settings.Default.SugarUserID));
            // Both values come from CreationTime. For example, a mail created at 14:05 gives
            // time_start "14:05".
            emailValuesToSet.Add(Helper.Get_name_value("date_start", mailItem.CreationTime.ToString("yyyy/MM/dd")));
            emailValuesToSet.Add(Helper.Get_name_value("time_start", mailItem.CreationTime.ToString("HH:mm")));
            // Type "Archived" is always added. When emailType is set, a second type pair ("sent"
            // or "recieve") follows it in the list.
            emailValuesToSet.Add(Helper.Get_name_value("type", "Archived"));
            if (emailType.HasValue)
            {
                switch (emailType)
                {
                    case EmailTypeEnum.SendEmailType:
                        emailValuesToSet.Add(Helper.Get_name_value("type", "sent"));
                        break;
                    case EmailTypeEnum.ReceiveEmailType:
                        emailValuesToSet.Add(Helper.Get_name_value("type", "recieve"));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                emailValuesToSet.Add(Helper.Get_name_value("type", "Archived"));
            }
            emailValuesToSet.Add(Helper.Get_name_value("status", "Archived"));
            // SentOn goes through a string and is parsed back, both in the current culture. A
            // failed parse leaves out date_sent and date_entered.
            if (mailItem.Sent)
            {
                DateTime sentOn = DateTime.Now;
                if (DateTime.TryParse(mailItem.SentOn.ToString(), out sentOn))
                {
                    emailValuesToSet.Add(Helper.Get_name_value("date_sent", sentOn, true));
                    emailValuesToSet.Add(Helper.Get_name_value("date_entered", sentOn, true));
                }
            }
            return emailValuesToSet;
        }

        public static string GetCrmEmailIdForCrmUserId(string crmUserId)
        {
            if (string.IsNullOrEmpty(crmUserId))
            {
                throw new ArgumentNullException("Crm user id");
            }

            // The user id goes into the QueryStrings template with its quotes doubled, and the
            // query runs against EmailAddresses.
            try
            {
                StringBuilder queryGetUserEmailId = new StringBuilder();
                queryGetUserEmailId.AppendFormat(
                    QueryStrings.queryGetUserEmailId, crmUserId.Replace("'", "''"));

                var nameValueList = new[]
                {
                    "id"
                };
                cz.crmserver.link_name_to_fields_array[] linkArray = new cz.crmserver.link_name_to_fields_array[0];
                cz.crmserver.get_entry_list_result_version2 nres = SingletonServiceCRM.Instance.GetEntryList(Properties.Settings.Default.SugarSessionID,
                    ModuleType.EmailAddresses.ToString(), queryGetUserEmailId.ToString(), "", 0, nameValueList,
                    linkArray, Int32.MaxValue, 0, false);

                // Returns the first field of the first entry. An empty string means no row was
                // found, while service errors are logged and rethrown.
                if (nres != null && nres.entry_list.Length != 0)
                {
                    return nres.entry_list[0].name_value_list[0].value;
                }
                return String.Empty;
            }
            catch (Exception ex)
            {
                Log.Error($"Error by getting email for user id {crmUserId}.", ex);
                throw ex;
            }
        }

        public static void ImportMailAttachmentToCrmNote(Attachment[] attachments, string crmMailId)
        {
            // Each attachment becomes a note in three calls: SetEntry creates the note with
            // parent_id set to the mail, SetNoteAttachment uploads the content, and
            // SetRelationship links the note to the mail.
            foreach (var attachment in attachments)
            {
                var note = new new_note_attachment();

                var namValueListToSet = new List<name_value>();
                namValueListToSet.Add(Helper.Get_name_value("assigned_user_id", Properties.Settings.Default.SugarUserID));
                namValueListToSet.Add(Helper.Get_name_value("name", attachment.FileName));
                namValueListToSet.Add(Helper.Get_name_value("parent_id", crmMailId));
                try
                {
                    var response = SingletonServiceCRM.Instance.SetEntry(Properties.Settings.Default.SugarSessionID, ModuleType.Notes.ToString(), namValueListToSet.ToArray());
                    // A null response skips just this attachment.
                    if (response == null)
                    {
                        continue;
                    }

                    note.id = response.id;
                    note.filename = attachment.FileName;
                    // The file is written to the temp folder under its own name, read back as
                    // Base64, and deleted before the upload.
                    var path = Path.GetTempPath() + attachment.FileName;
                    attachment.SaveAsFile(path);
                    byte[] fileData = File.ReadAllBytes(path);
                    string base64String = Convert.ToBase64String(fileData);
                    Log.Debug($"Importing attachment name: {attachment.FileName}\nsize: {fileData.Length} bytes");
                    File.Delete(path);
                    note.file = base64String;
                    var result = SingletonServiceCRM.Instance.SetNoteAttachment(Properties.Settings.Default.SugarSessionID, note);

                    var rel = new[]
                        {
                            crmMailId
                        };
                    SingletonServiceCRM.Instance.SetRelationship(Properties.Settings.Default.SugarSessionID, ModuleType.Notes.ToString(), result.id,
                        ModuleType.emails.ToString(), rel, new name_value[0], 0);
                }
                catch (Exception ex)
                {
                    // Any failure stops the remaining attachments. Rethrowing makes
                    // SynchronizeEmailsToCrm flag the mail as failed.
                    Log.Error($"Error import email {crmMailId} note {attachment.FileName} to CRM", ex);
                    throw ex;
                }
            }
        }
    }
}
