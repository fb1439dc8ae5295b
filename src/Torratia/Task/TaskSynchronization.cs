/*
 * Keeps Outlook tasks and CRM task records in step through the CRM's SOAP service, in one pass
 * driven by SynchronizeTasks. The constructor fixes a local start point for Outlook and a UTC
 * start point for the CRM from saved settings. The pass first collects changed CRM tasks, then CRM
 * deletions, then changed Outlook tasks into the shared synchroItemCollection, matching them by
 * the CRMID user property; each later step merges into entries the earlier ones added. Deletions,
 * uploads and downloads then run as the GUI settings allow, and the latest modification times
 * found in the collection are saved as the next start points.
 */
using Torratia.cz.crmserver;
using log4net;
using Microsoft.Office.Interop.Outlook;
using ObjectDumper;

using Exception = System.Exception;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using System.Text;


namespace Torratia
{
    /// <summary>
    /// Synchronizace úloh mezi Outlook a CRM
    /// Created 2.4.2012
    /// </summary>
    public class TaskSynchronization : SynchronizationBase
    {
        /// <summary>
        /// One log4net logger shared by every instance; most failures below are written here before
        /// they are rethrown or shown through StatusProvider.
        /// </summary>
        private static ILog Log = LogManager.GetLogger(typeof(TaskSynchronization));

        /// <summary>
        /// Vytváří instanci třídy s nastavením počátečních parametrů
        /// </summary>
        public TaskSynchronization():base()
        {
            // The start points are fixed once here, so a settings change made after construction
            // only affects a new instance; settings written during this step reach disk only when
            // SynchronizeTasks saves at the end of a successful pass.
            this.InitializeSynchronizationStart();
        }

        /// <summary>
        /// Initial synchronization start
        /// </summary>
        private void InitializeSynchronizationStart()
        {

            // Rules are tried in order and the first match wins: stored last-run watermarks, then
            // a one-off synchronization date, then the GUI's fixed date, then the GUI's days-back
            // count, and otherwise DateTime.MinValue, which makes the later queries take
            // everything. Both watermarks must be set for the first rule; if either is MinValue
            // the stored pair is ignored.
            if (!(Properties.Settings.Default.TasksLastSynchronizationDateInOutlook.Equals(DateTime.MinValue) ||
                  Properties.Settings.Default.TasksLastSynchronizationDateInCrm.Equals(DateTime.MinValue)))
            {
                // The Outlook point is kept in local time and the CRM point is stored already in
                // UTC, so neither is converted here.
                this.synchronizeOutlookFrom = Properties.Settings.Default.TasksLastSynchronizationDateInOutlook;
                this.synchronizeCrmFromUTC =  Properties.Settings.Default.TasksLastSynchronizationDateInCrm;
                return;
            }

            // A configured TasksSynchronizationDate seeds both watermarks in memory, with the same
            // value on both sides and no UTC conversion; once saved after a successful pass, the
            // first rule applies on the next run.
            if (!Properties.Settings.Default.TasksSynchronizationDate.Equals(DateTime.MinValue))
            {
                Properties.Settings.Default.TasksLastSynchronizationDateInOutlook =  Properties.Settings.Default.TasksSynchronizationDate;
                Properties.Settings.Default.TasksLastSynchronizationDateInCrm =  Properties.Settings.Default.TasksSynchronizationDate;
                this.synchronizeOutlookFrom =  Properties.Settings.Default.TasksLastSynchronizationDateInOutlook;
                this.synchronizeCrmFromUTC =  Properties.Settings.Default.TasksLastSynchronizationDateInCrm;
                return;
            }

            // The chosen date is cut to local midnight; the CRM copy is that midnight in UTC, so
            // on a machine at UTC+2 it becomes 22:00 of the previous day.
            if (Properties.GUI.Default.rbTaskFrom)
            {
                this.synchronizeOutlookFrom =  Properties.Settings.Default.TasksSynchronizateFrom.Date;
                this.synchronizeCrmFromUTC =  Properties.Settings.Default.TasksSynchronizateFrom.Date.ToUniversalTime();
                return;
            }

            if (Properties.GUI.Default.rbTaskBack)
            {
                // Days stay 0 when the text box is empty or not a number, so the start becomes
                // today at midnight. With "7" the start is midnight seven days before today,
                // converted to UTC for the CRM side; a negative number moves the start into the
                // future.
                int days = 0;
                if (!string.IsNullOrEmpty(Properties.GUI.Default.tbTaskDays))
                {
                    if (!int.TryParse(Properties.GUI.Default.tbTaskDays, out days))
                        days = 0;
                }

                this.synchronizeOutlookFrom = DateTime.Now.Date.AddDays(-1 * days);
                this.synchronizeCrmFromUTC = DateTime.Now.Date.AddDays(-1 * days).ToUniversalTime();
                return;
            }

            // No rule matched: MinValue on both sides selects tasks from the earliest possible
            // date.
            this.synchronizeOutlookFrom = DateTime.MinValue;
            this.synchronizeCrmFromUTC = DateTime.MinValue;
        }

        /// <summary>
        /// Returns folder for synchronize tasks.
        /// </summary>
        /// <returns>Synchronize task folder.</returns>
        protected override Folder GetFolder()
        {
            // Resolves the task folder from the stored entry ID and makes sure it defines CRMID as
            // text and CUSTFROM and CUSTTO as dates, so the [CRMID] filters passed to Find
            // elsewhere in this class can refer to a folder field. When the cast yields null the
            // setup is skipped and null is returned.
            try
            {
                var folder = ThisAddIn.application.Session.GetFolderFromID(Properties.Settings.Default.OLtasksEntryID) as Folder;
                if (folder != null)
                {
                    if (folder.UserDefinedProperties.Find("CRMID") == null)
                    {
                        folder.UserDefinedProperties.Add("CRMID", OlUserPropertyType.olText);
                    }

                    if (folder.UserDefinedProperties.Find("CUSTFROM") == null)
                    {
                        folder.UserDefinedProperties.Add("CUSTFROM", OlUserPropertyType.olDateTime);
                    }

                    if (folder.UserDefinedProperties.Find("CUSTTO") == null)
                    {
                        folder.UserDefinedProperties.Add("CUSTTO", OlUserPropertyType.olDateTime);
                    }
                }
                return folder;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // A COM failure is reported to the status window and logged with the stored entry
                // ID before it is rethrown to the caller.
                StatusProvider.Instance.AddStatusText("err_pick_Tfolder");
                Log.Error(string.Format("Error by getting task folder {0}.", Properties.Settings.Default.OLtasksEntryID), ex);
                throw ex;
            }
        }

        /// <summary>
        /// Synchronize tasks between CRM and Outlook.
        /// </summary>
        public void SynchronizeTasks()
        {
            try
            {
                // Collection order matters: CRM changes come first, CRM deletions then update or
                // extend those entries, and Outlook changes are merged last by CRMID, so each
                // later step can find entries added by the earlier ones.
                Log.Debug("Start task synchronization");
                StatusProvider.Instance.AddStatusText("sTstartSynch");
                // Get existing IDs from CRM.
                this.GetCrmExistingTasks();
                this.GetCrmDeletedTasks();
                // Get existing or deleted tasks in Outlook.
                this.GetOutlookExistingTasks();

                // Remove outdated outlook task marked as deleted in crm.
                if (!Properties.GUI.Default.rbTfromOutlook)
                {
                    // Skipped when rbTfromOutlook is set, so deletions made in CRM are then not
                    // applied to Outlook.
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sTremoveOutdateOutlook");
                    this.DeleteOutlookTasksDeletedInCrm();
                }

                // CRM records are soft-deleted for tasks removed in Outlook only when neither
                // rbTfromCRM nor cbTcrmLet is set; otherwise the file of Outlook deletions is not
                // read and stays in place for a later run.
                if (!Properties.GUI.Default.rbTfromCRM && !Properties.GUI.Default.cbTcrmLet)
                {
                    this.DeleteCrmTasksDeletedInOutlook();
                }

                // Synchronize tasks from Outlook to CRM.
                if (!Properties.GUI.Default.rbTfromCRM)
                {
                    // Upload runs before the download; for each uploaded task
                    // ActualizeOutlookTaskMetadata stores the CRM ID and CRM modification time in
                    // the collection, which the later download steps read from that same
                    // collection.
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sTaktualCRM");
                    try
                    {
                        this.SynchronizeTasksToCrm();
                    }
                    catch (Exception ex)
                    {
                        // An upload failure is rethrown to the outer handler, which skips the
                        // download and the saving of watermarks.
                        Log.Error("Error while synchronize tasks to CRM.", ex);
                        StatusProvider.Instance.AddStatusText("err_import_TCRM");
                        throw ex;
                    }
                }

                // Remove tasks which was changed in crm and are updated in Outlook.
                if (Properties.GUI.Default.rbTfromCRM && !Properties.GUI.Default.cbToutlookLet)
                {
                    // Only in the CRM-to-Outlook mode and unless cbToutlookLet is set, tasks
                    // flagged ReplaceInOutlook are deleted from the folder first; the download
                    // then finds no task by CRMID and saves the imported copy as new.
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sTremoveAllFromOutlook", synchronizeOutlookFrom.ToString());
                    this.DeleteChangedTasksInOutlook();
                }

                // Synchronize task to Outlook item.
                if (!Properties.GUI.Default.rbTfromOutlook)
                {
                    // Download failures are likewise rethrown, leaving the previous watermarks on
                    // disk.
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sTactualOutlook");
                    try
                    {
                        this.SynchronizeTasksToOutlook();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error while synchronize tasks to Outlook.", ex);
                        StatusProvider.Instance.AddStatusText("err_import_TOutlook");
                        throw ex;
                    }
                }

                StatusProvider.Instance.AddStatusText("sSeparator");
                StatusProvider.Instance.AddStatusText("sTsynchFinished");

                // Save synchronize times
                if ((synchroItemCollection.Count > 0) && synchroItemCollection.Any(i => i.LastModifiedInOutlook.HasValue))
                {
                    // The next Outlook start point is the latest LastModifiedInOutlook among
                    // entries that have one; entries without a value are ignored. With values
                    // 10:05 and 10:40 the watermark becomes 10:40; with no value at all it stays
                    // at this run's start point.
                    Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook = (from i in synchroItemCollection
                                                                                                  where i.LastModifiedInOutlook.HasValue
                                                                                                  select i.LastModifiedInOutlook.Value).Max();
                }
                else
                {
                    Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook = this.synchronizeOutlookFrom;
                }
                Log.DebugFormat("Next tasks synchronization from Outlook from {0} in local time.", Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook);

                // The CRM watermark is taken the same way from LastModifiedInCrm; the log line
                // converts it to local time, while the Outlook watermark above is logged as
                // stored.
                if ((this.synchroItemCollection.Count > 0) && this.synchroItemCollection.Any(i => i.LastModifiedInCrm.HasValue))
                {
                    Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInCrm = (from i in this.synchroItemCollection
                                                                                               where i.LastModifiedInCrm.HasValue
                                                                                               select i.LastModifiedInCrm.Value).Max();
                }
                else
                {
                    Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInCrm = this.synchronizeCrmFromUTC;
                }
                Log.DebugFormat("Next tasks synchronization from CRM from {0} in local time.", Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInCrm.ToLocalTime());

                // Settings are saved only here, so a failure anywhere above leaves the previous
                // watermarks on disk and the next pass repeats the same window.
                Torratia.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // Errors from the whole pass end here and are not rethrown, so a caller of
                // SynchronizeTasks learns of a failure only from the log and the status text.
                Log.Error("Error while synchronize tasks.", ex);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }
            Log.Debug("End task synchronization");
        }

        /// <summary>
        /// Synchronize tasks to CRM
        /// </summary>
        private void SynchronizeTasksToCrm()
        {
            // The Entry IDs of entries flagged CopyToCRM are gathered into a list before any
            // upload, so the loop walks a fixed list while the uploads update those entries.
            var outlookIds = this.synchroItemCollection.Where(i => i.CopyToCRM).Select(i => i.OutlookId).ToList();
            if (outlookIds.Count == 0)
                return;

            // Whether the CRM offers the notification field is checked once per pass, not once per
            // task.
            bool isNotificationFieldInCrm = TaskHelper.CrmContainsNotificationTime();

            foreach (var outlookId in outlookIds)
            {
                var task = ThisAddIn.application.Session.GetItemFromID(outlookId) as TaskItem;

                // Private tasks are skipped unless cbPrivatTask allows them, the same rule
                // GetOutlookExistingTasks and SynchronizeSelectedTaskToCrm apply.
                if (task.Sensitivity == OlSensitivity.olPrivate && !Properties.GUI.Default.cbPrivatTask)
                    continue;

                // The collection entry is looked up by EntryID; its CRM ID, or Guid.Empty when it
                // has none, decides between update and create inside SynchronizeTaskToCrm. A
                // failure there is rethrown and stops the remaining uploads.
                var itemInfo = this.GetSynchroObject(task.EntryID);
                if (itemInfo != null)
                    this.SynchronizeTaskToCrm(task, itemInfo.CrmId != null ? itemInfo.CrmId.Value : Guid.Empty, itemInfo, isNotificationFieldInCrm);
            }

        }

        /// <summary>
        /// Synchronize selected tasks to CRM
        /// </summary>
        /// <param name="task">Selected Outlook task.</param>
        public void SynchronizeSelectedTaskToCrm(TaskItem task)
        {
            // Uploads one task outside the full pass: its CRM ID comes from the CRMID property
            // instead of the collection, and null is passed as the entry so
            // ActualizeOutlookTaskMetadata creates and adds one. A CRMID that is not a GUID makes
            // the Guid constructor throw; that and any other error is logged and reported here
            // instead of propagating.
            if (task == null)
                throw new ArgumentNullException("task");
            Log.Debug("Start selected task synchronization");
            try
            {
                var crmId = TaskSynchronization.GetCrmIdFromOutlookTask(task);

                if (task.Sensitivity == OlSensitivity.olPrivate && !Properties.GUI.Default.cbPrivatTask)
                    return;

                this.SynchronizeTaskToCrm(task, crmId != null ? crmId.Value : Guid.Empty, null, TaskHelper.CrmContainsNotificationTime());
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by synchronization selected task {0}.", task.EntryID), ex);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }
            Log.Debug("End selected task synchronization");
        }

        /// <summary>
        /// Synchronize task to CRM
        /// </summary>
        /// <param name="task">Source Outlook task</param>
        /// <param name="crmId">CRM task ID</param>
        /// <param name="synchroItem">Synchronization collection object</param>
        /// <param name="isNotificationFieldInCrm">Flag is to signal whether CRM instance has added separate fields notitication_date and notification_type or not.</param>
        private void SynchronizeTaskToCrm(TaskItem task, Guid crmId, SynchronizationObject synchroItem, bool isNotificationFieldInCrm)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            try
            {
                // Unsaved edits are saved first so the item has an EntryID and the values sent to
                // CRM match what is stored in Outlook.
                if (!task.Saved)
                {
                    Log.DebugFormat("Task {0} not saved => saving.", task.EntryID);
                    task.Save();
                    Log.DebugFormat("Task {0} saved successfully.", task.EntryID);
                }

                var nvl = new List<name_value>();

                // CRM task ID - if sets it is update task otherwise it is new task
                if (!crmId.Equals(Guid.Empty))
                {
                    nvl.Add(Helper.Get_name_value("id", crmId.ToString()));
                }

                // Subject and body pass through Helper.RemoveSpecialChars with "?" as its second
                // argument; the creation time uses the Get_name_value overload with the true flag,
                // as every date field below does.
                nvl.Add(Helper.Get_name_value("name", Helper.RemoveSpecialChars(task.Subject, "?")));
                nvl.Add(Helper.Get_name_value("date_entered", task.CreationTime, true));
                // The configured CRM user is written as modifier, creator and assignee, which is
                // also the user GetCrmExistingTasks filters on when reading tasks back.
                nvl.Add(Helper.Get_name_value("modified_user_id", Properties.Settings.Default.SugarUserID));
                nvl.Add(Helper.Get_name_value("created_by", Properties.Settings.Default.SugarUserID));
                nvl.Add(Helper.Get_name_value("description", Helper.RemoveSpecialChars(task.Body, "?")));
                nvl.Add(Helper.Get_name_value("deleted", "0"));
                nvl.Add(Helper.Get_name_value("assigned_user_id", Properties.Settings.Default.SugarUserID));
                // An Outlook status outside the five mapped values is sent as an empty string.
                nvl.Add(Helper.Get_name_value("status", TaskSynchronization.ConvertOutlookTaskStatusToCrm(task.Status)));

                // Set contact's ID (if inclued and if exist in outlook)
                var contactId = ContactSynchronization.GetCrmContactIdForCrmUserId(Properties.Settings.Default.SugarUserID);
                // The contact linked to the configured user is attached only to tasks without a
                // TaskFromEmail user property, and only when such a contact id exists. That
                // contact's related accounts are then read and the first becomes the task's parent
                // with type Accounts; with no related account no parent fields are sent.
                if (task.UserProperties.Find("TaskFromEmail", true) == null
                    && !string.IsNullOrEmpty(contactId))
                {
                    nvl.Add(Helper.Get_name_value("contact_id", contactId));
                    var select_fields = new string[] { "id" };
                    get_entry_result_version2 entry = null;
                    try
                    {
                        entry = SingletonServiceCRM.Instance.GetRelationships(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Contacts.ToString(), contactId,
                                                                              ModuleType.accounts.ToString(), "", select_fields, new link_name_to_fields_array[] { }, 0, "");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("Error by getting account for contact {0}.", contactId), ex);
                        throw ex;
                    }

                    if (entry.entry_list != null && entry.entry_list.Length > 0)
                    {
                        // Otherwise parent relationship will be stored with not existing contact"s id.
                        nvl.Add(Helper.Get_name_value("parent_type", "Accounts"));
                        // Only id was selected, so the first value of the first related account is
                        // its id; with several accounts, the one the service lists first wins.
                        nvl.Add(Helper.Get_name_value("parent_id", entry.entry_list[0].name_value_list[0].value));
                    }
                }

                // Get custom dates from description.
                var customDates = TaskHelper.GetTaskCustomDates(task);

                // Outlook uses a far-future year for a task with no date, so a year of 3000 or
                // more sends flag 1 and no date. Otherwise the date sent is taken from the custom
                // dates, not from DueDate or StartDate, and converted to UTC.
                if (task.DueDate.Year < 3000)
                {
                    nvl.Add(Helper.Get_name_value("date_due", customDates.To.ToUniversalTime(), true));
                    nvl.Add(Helper.Get_name_value("date_due_flag", "0"));
                }
                else
                {
                    nvl.Add(Helper.Get_name_value("date_due_flag", "1"));
                }

                if (task.StartDate.Year < 3000)
                {
                    nvl.Add(Helper.Get_name_value("date_start", customDates.From.ToUniversalTime(), true));
                    nvl.Add(Helper.Get_name_value("date_start_flag", "0"));
                }
                else
                {
                    nvl.Add(Helper.Get_name_value("date_start_flag", "1"));
                }

                nvl.Add(Helper.Get_name_value("priority", TaskSynchronization.ConvertOutlookPriorityToCrm(task.Importance)));

                // Set notification time (if sets in Outlook).
                if (task.ReminderSet && isNotificationFieldInCrm)
                {
                    // The reminder time is sent only when a reminder is set in Outlook and the CRM
                    // has the notification field; with no reminder no notification value is sent.
                    nvl.Add(Helper.Get_name_value("notification_date", task.ReminderTime, true));
                }

                // Insert or update task to CRM.
                new_set_entry_result result = null;
                try
                {
                    Log.DebugFormat("Saving task to CRM {0}.", task.DumpToString("task"));
                    // SetEntry creates or updates the record; a null result or an empty id becomes
                    // an exception, so no Outlook metadata is written for a failed save.
                    result = SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), nvl.ToArray());
                    if ((result == null) || (string.IsNullOrEmpty(result.id)))
                    {
                        throw new Exception("Result is empty or have undefined id value.");
                    }
                    Log.DebugFormat("Task saved successfully to CRM with id {0}.", result.id);
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Error by saving task {0} to crm.", task.EntryID), ex);
                    throw ex;
                }

                // Update outlook task with CRM ID and mark as synchronized.
                this.ActualizeOutlookTaskMetadata(task, result.id, synchroItem);

                // Write down to status
                if (crmId.Equals(Guid.Empty))
                {
                    // The status text says added when no CRM ID was passed in and updated
                    // otherwise, showing subject and short start date.
                    StatusProvider.Instance.AddStatusText("sTadded", task.Subject, task.StartDate.ToShortDateString());
                }
                else
                {
                    StatusProvider.Instance.AddStatusText("sTactual", task.Subject, task.StartDate.ToShortDateString());
                }
            }
            catch (Exception ex)
            {
                // Each failure for this task is logged with its EntryID, shown with subject and
                // start date, and rethrown, so a bulk upload stops at the first failing task.
                Log.Error(string.Format("Error by synchronizing task with EntryID {0}.", task.EntryID), ex);
                StatusProvider.Instance.AddStatusText("err_sync_out_task", task.Subject, task.StartDate);
                throw ex;
            }
        }

        /// <summary>
        /// Actualize Outlook task with CRM related metadata.
        /// </summary>
        /// <param name="task">Outlook task to synchronize</param>
        /// <param name="crmTaskId">CRM task ID</param>
        /// <param name="synchroItem">Synchronization colleciton object</param>
        private void ActualizeOutlookTaskMetadata(TaskItem task, string crmTaskId, SynchronizationObject synchroItem)
        {
            // Reads the saved record's date_modified back from CRM so the collection holds the
            // server's own modification time for the task just written, then records the CRM ID on
            // the entry and, when missing, in the task's CRMID property. When the CRM returns no
            // entry nothing is updated.
            if (task == null)
                throw new ArgumentNullException("Task");

            if (string.IsNullOrEmpty(crmTaskId))
                throw new ArgumentNullException("Crm task id");

            var link_array = new link_name_to_fields_array[0];
            var select_field_list = new string[] { "date_modified" };

            get_entry_result_version2 result = null;
            try
            {
                result = SingletonServiceCRM.Instance.GetEntry(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), crmTaskId, select_field_list, link_array, false);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by getting crm task with id {0}.", crmTaskId), ex);
                throw ex;
            }

            if (result.entry_list.Length > 0)
            {
                // A null entry, as SynchronizeSelectedTaskToCrm passes, is built from the task and
                // added to the collection, so the watermark step in SynchronizeTasks can see it.
                if (synchroItem == null)
                {
                    synchroItem = new SynchronizationObject(this.timeDifference)
                    {
                        CrmIdAsText = crmTaskId,
                        OutlookId = task.EntryID,
                        LastModifiedInOutlook = task.LastModificationTime
                    };
                    this.synchroItemCollection.Add(synchroItem);
                }

                if (string.IsNullOrEmpty(synchroItem.CrmIdAsText))
                {
                    synchroItem.CrmIdAsText = crmTaskId;
                }
                // Only date_modified was requested, so the first value of the returned entry is
                // that timestamp.
                synchroItem.LastModifiedInCrmAsText = result.entry_list[0].name_value_list[0].value;

                // Write CRM ID to outlook task if if do not exist.
                if (task.UserProperties.Find("CRMID", true) == null)
                {
                    // The property is added with the folder-field flag set, so the folder's
                    // [CRMID] filters can match this task.
                    task.UserProperties.Add("CRMID", OlUserPropertyType.olText, true);
                    task.UserProperties["CRMID"].Value = crmTaskId;
                    try
                    {
                        // Saving changes LastModificationTime, so the entry takes the new value;
                        // the Outlook watermark then lies at or after this save, and the next pass
                        // does not pick the task up again only because its CRMID was written.
                        task.Save();
                        Log.DebugFormat("Task {0} successfully actualized with CRM data.", task.EntryID);
                        if (synchroItem != null)
                        {
                            // Update synchronize collection item.
                            synchroItem.CreatedInCrm = true;
                            synchroItem.LastModifiedInOutlook = task.LastModificationTime;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("Error by updating outlook task with id {0}.", task.EntryID), ex);
                        throw ex;
                    }
                }
                else
                {
                    // Update synchronize collection item.
                    synchroItem.UpdatedInCRM = true;
                }
            }
        }

        /// <summary>
        /// Retrieve currently existing tasks from CRM and check against Synchronization collection.
        /// </summary>
        private void GetCrmExistingTasks()
        {
            // On the first run, with no CRM watermark, the started-from template is used, later
            // the changed-since template, both filled with the UTC start point as yyyy-MM-dd
            // HH:mm:ss and joined with AND to the clause for the configured user, whose id has its
            // quotes doubled first.
            var queryText = new StringBuilder();
            if (!Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                queryText.AppendFormat(QueryStrings.queryLoadTaskChangesFromCRM, this.synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                queryText.AppendFormat(QueryStrings.queryLoadTaskStartedFromCRM, this.synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            queryText.AppendLine(" AND ");
            queryText.AppendFormat(QueryStrings.queryGetTasksForCRMUser, EscapeQueryValue(Torratia.Properties.Settings.Default.SugarUserID));
            var entryLinkArray = new link_name_to_fields_array[0];
            var selectedItems = new string[] { "id", "date_modified" };

            get_entry_list_result_version2 result = null;
            try
            {
                // Only id and date_modified are requested, from offset 0 with int.MaxValue as the
                // limit, so all matching rows come in one response.
                result = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), queryText.ToString(), "", 0,
                                                                 selectedItems, entryLinkArray, int.MaxValue, 0, false);
            }
            catch (Exception ex)
            {
                Log.Error("Error by getting existing meetings in CRM.", ex);
                throw ex;
            }


            if ((result != null) && (result.entry_list != null))
            {
                foreach (var entry in result.entry_list)
                {
                    // Each row must carry exactly the two requested fields; any other shape aborts
                    // the whole collection step with an exception.
                    if ((entry.name_value_list == null) || (entry.name_value_list.Length != 2))
                    {
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.",
                            selectedItems != null ? selectedItems.Length : 0, entry.name_value_list != null ? entry.name_value_list.Length : 0));
                    }

                    var synchroItem = new SynchronizationObject(this.timeDifference);

                    foreach (var nvItem in entry.name_value_list)
                    {
                        switch (nvItem.name)
                        {
                            case "id":
                                synchroItem.CrmIdAsText = nvItem.value;
                                break;

                            case "date_modified":
                                synchroItem.LastModifiedInCrmAsText = nvItem.value;
                                break;
                        }
                    }
                    // Found in CRM => is not deleted.
                    synchroItem.IsDeletedInCrm = false;

                    // If not exist in synchro collection then insert and load. Otherwise nothing to do, it is processing task from Outlook later.
                    if (this.GetSynchroObject(synchroItem.CrmId != null ? synchroItem.CrmId.Value : Guid.Empty) == null)
                    {
                        // A row is added only when no entry with the same CRM ID exists; when
                        // CrmId is null the lookup uses Guid.Empty.
                        this.synchroItemCollection.Add(synchroItem);
                        Log.DebugFormat("CRM changed task was added {0}.", synchroItem.DumpToString("synchroItem"));
                    }
                }

            }
        }

        /// <summary>
        /// Retrieve deleted tasks from CRM, and check them with Synchronization collection.
        /// </summary>
        private void GetCrmDeletedTasks()
        {
            // Check against deleted items in CRM.
            var select_field_list = new string[] { "id", "date_modified", "deleted" };
            // The query is (window AND deleted clause for the user) OR (window alone), asking for
            // id, date_modified and deleted, and 1 is passed where GetCrmExistingTasks passes 0.
            var link_array = new link_name_to_fields_array[0];
            get_entry_list_result_version2 result = null;

            // Prepare query
            var queryText = new StringBuilder("(");
            if (!Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                queryText.AppendFormat(QueryStrings.queryLoadTaskChangesFromCRM, this.synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                queryText.AppendFormat(QueryStrings.queryLoadTaskStartedFromCRM, this.synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            queryText.AppendLine(" AND ");
            queryText.AppendFormat(QueryStrings.queryLoadTaskDeletedFromCRM, EscapeQueryValue(Torratia.Properties.Settings.Default.SugarUserID));
            queryText.AppendLine(" ) OR ( ");
            if (!Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                queryText.AppendFormat(QueryStrings.queryLoadTaskChangesFromCRM, this.synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                queryText.AppendFormat(QueryStrings.queryLoadTaskStartedFromCRM, this.synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            queryText.AppendLine(" )");

            try
            {
                result = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), queryText.ToString(), "", 0,
                                                                 select_field_list, link_array, int.MaxValue, 1, false);
            }
            catch (Exception ex)
            {
                Log.Error("Error in getting deleted tasks in CRM.", ex);
                throw ex;
            }

            if ((result != null) && (result.entry_list != null))
            {
                foreach (var entry in result.entry_list)
                {
                    // Exactly three fields are required per row, matching select_field_list; any
                    // other shape aborts the step.
                    if ((entry.name_value_list == null) || (entry.name_value_list.Length != 3))
                    {
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.",
                            select_field_list != null ? select_field_list.Length : 0, entry.name_value_list != null ? entry.name_value_list.Length : 0));
                    }

                    var synchroItem = new SynchronizationObject(this.timeDifference);

                    foreach (var nvItem in entry.name_value_list)
                    {
                        switch (nvItem.name)
                        {
                            case "id":
                                synchroItem.CrmIdAsText = nvItem.value;
                                break;

                            case "date_modified":
                                synchroItem.LastModifiedInCrmAsText = nvItem.value;
                                break;

                            case "deleted":
                                // Only "1" counts as deleted; any other non-empty value means not
                                // deleted, and an empty value leaves IsDeletedInCrm null.
                                if (!string.IsNullOrEmpty(nvItem.value))
                                {
                                    synchroItem.IsDeletedInCrm = nvItem.value.Equals("1");
                                }
                                break;
                        }
                    }
                    var existingItem = this.GetSynchroObject(synchroItem.CrmId != null ? synchroItem.CrmId.Value : Guid.Empty);
                    // If not exist in synchro collection and exists in outlook then insert.
                    if (existingItem == null)
                    {
                        // A row unknown to the collection is kept only when a task with that CRMID
                        // is still in the Outlook folder, and it is then marked deleted in CRM
                        // whether its field said true, false or nothing; rows with no Outlook copy
                        // are dropped.
                        if (this.Folder != null)
                        {
                            string filter = string.Format("[CRMID] = '{0}'", synchroItem.CrmIdAsText);
                            if (this.Folder.Items.Find(filter) is TaskItem)
                            {
                                if ((!synchroItem.IsDeletedInCrm.HasValue) || (!synchroItem.IsDeletedInCrm.Value))
                                {
                                    synchroItem.IsDeletedInCrm = true;
                                }
                                this.synchroItemCollection.Add(synchroItem);
                                Log.DebugFormat("CRM deleted task not exist and was added {0}.", synchroItem.DumpToString("synchroItem"));
                            }
                        }
                    }
                    else
                    {
                        // If exist then update IsDeletedInCrm field.
                        existingItem.IsDeletedInCrm = synchroItem.IsDeletedInCrm;
                        // A known entry takes the row's deleted state, including null for an empty
                        // field, replacing the false set by GetCrmExistingTasks.
                        Log.DebugFormat("CRM deleted task exist and was updated {0}.", synchroItem.DumpToString("synchroItem"));
                    }
                }
            }

        }

        /// <summary>
        /// Gets existing tasks from Outlook and check against Synchronization collection.
        /// </summary>
        private void GetOutlookExistingTasks()
        {
            try
            {
                // Outlook tasks are selected by start date on the first run and by modification
                // time afterwards, both relative to synchronizeOutlookFrom.
                if (this.Folder != null)
                {
                    Log.DebugFormat("Getting tasks for synchronization from {0} all records.", this.Folder.Items.Count);

                    // Filter only modified or new tasks
                    string filterDef = string.Empty;
                    if (Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook.Equals(DateTime.MinValue) == true)
                    {
                        // The "g" format has no seconds, so Restrict matches at minute precision
                        // and the one-second check in the loop trims the edge. For a start point
                        // of 10:15:42 the filter reads 10:15, admits a task modified at 10:15:30,
                        // and the loop skips it because the difference is negative.
                        filterDef = string.Format("[StartDate] >= '{0}'", this.synchronizeOutlookFrom.ToString("g"));
                    }
                    else
                    {
                        filterDef = string.Format("[LastModificationTime] > '{0}'", this.synchronizeOutlookFrom.ToString("g"));
                    }

                    var folderItems = this.Folder.Items;
                    folderItems.IncludeRecurrences = true;

                    // Set items sorting by start date.
                    folderItems.Sort("[StartDate]");

                    var outlookTasks = folderItems.Restrict(filterDef);
                    Log.DebugFormat("Filtering outlook task with definition: {0}, records: {1}", filterDef, outlookTasks != null ? outlookTasks.Count : 0);
                    if (outlookTasks != null)
                    {
                        foreach (var item in outlookTasks)
                        {
                            if (item is TaskItem)
                            {
                                var task = item as TaskItem;

                                // Skip tasks in past.
                                // Skip if task is set or previously had set flag private and vice versa.
                                bool isSkip = (task.Sensitivity == OlSensitivity.olPrivate && !Properties.GUI.Default.cbPrivatTask);
                                // Tasks at or within one second after the start point count as
                                // already handled; on later runs this includes the task whose save
                                // set the watermark, since its difference is 0.
                                if (Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
                                {
                                    isSkip = ((task.StartDate - this.synchronizeOutlookFrom).TotalSeconds <= 1) || isSkip;
                                }
                                else
                                {
                                    isSkip = ((task.LastModificationTime - this.synchronizeOutlookFrom).TotalSeconds <= 1) || isSkip;
                                }
                                if (!isSkip)
                                {
                                    SynchronizationObject itemInfo = null;
                                    var udfId = task.UserProperties.Find("CRMID", true);
                                    // A CRMID value that is not a GUID makes the Guid constructor
                                    // throw, which ends the whole read through the rethrow below.
                                    if ((udfId != null) && (udfId.Value != null))
                                    {
                                        itemInfo = this.GetSynchroObject(new Guid(udfId.Value));
                                    }

                                    // Tasks already known by CRM ID get their EntryID and
                                    // modification time merged in; others, including new tasks
                                    // without CRMID, become fresh entries with a null CRM ID.
                                    if (itemInfo != null)
                                    {
                                        // Update exsist object with Outlook data.
                                        itemInfo.OutlookId = task.EntryID;
                                        itemInfo.LastModifiedInOutlook = task.LastModificationTime;
                                        Log.DebugFormat("Outlook changed task exist and was updated {0}.", itemInfo.DumpToString("synchroItem"));
                                    }
                                    else
                                    {
                                            itemInfo = new SynchronizationObject(this.timeDifference)
                                            {
                                                CrmIdAsText = udfId != null ? udfId.Value : null,
                                                OutlookId = task.EntryID,
                                                IsDeletedInOutlook = false,
                                                LastModifiedInOutlook = task.LastModificationTime,
                                            };
                                            this.synchroItemCollection.Add(itemInfo);
                                            Log.DebugFormat("Outlook changed task not exist and was added {0}.", itemInfo.DumpToString("synchroItem"));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while reading outlook tasks.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Remove outlook tasks marked as deleted in CRM.
        /// </summary>
        private void DeleteOutlookTasksDeletedInCrm()
        {
            if (this.Folder != null)
            {
                // Only entries marked deleted in CRM are processed; null counts as not deleted.
                var deleted = this.synchroItemCollection.Where(i => i.IsDeletedInCrm != null && i.IsDeletedInCrm.Value == true).ToList();

                if (deleted != null)
                {
                    foreach (var item in deleted)
                    {
                        var filterDef = string.Format("[CRMID] = '{0}'", item.CrmIdAsText);
                        // Each is located in the folder by its CRMID; entries without a linked
                        // Outlook task are passed over.
                        var task = this.Folder.Items.Find(filterDef) as TaskItem;
                        if (task != null)
                        {
                            try
                            {
                                // A linked task is deleted only when the CRM change is newer than
                                // its last Outlook edit, compared in UTC, and it either starts
                                // after the Outlook start point or, on later runs, was last edited
                                // before the saved Outlook watermark. A task edited in Outlook
                                // after the CRM change is kept, and a null CRM time makes both
                                // comparisons false and keeps it too.
                                if ((task.StartDate > this.synchronizeOutlookFrom) && item.LastModifiedInCrm > task.LastModificationTime.ToUniversalTime())
                                {
                                    // Logs deleted tasks.
                                    StatusProvider.Instance.AddStatusText("sTremoveSpecificOutlook", task.Subject, task.LastModificationTime.Date.ToString());

                                    // Delete existing item in Outlok.
                                    task.Delete();
                                    item.IsDeletedInOutlook = true;
                                }
                                else if ((!Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook.Equals(DateTime.MinValue)) &&
                                         (task.LastModificationTime < Torratia.Properties.Settings.Default.TasksLastSynchronizationDateInOutlook) &&
                                         (item.LastModifiedInCrm > task.LastModificationTime.ToUniversalTime()))
                                {
                                    // Logs deleted tasks.
                                    StatusProvider.Instance.AddStatusText("sTremoveSpecificOutlook", task.Subject, task.LastModificationTime.Date.ToString());

                                    // Delete existing item in Outlok.
                                    task.Delete();
                                    item.IsDeletedInOutlook = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed delete is rethrown; this step runs outside the inner
                                // try blocks of SynchronizeTasks, so the outer handler ends the
                                // pass without saving watermarks.
                                Log.Error(string.Format("Error by deleting task {0}", task.EntryID), ex);
                                throw ex;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes tasks in Outlook which were changed in CRM.
        /// </summary>
        private void DeleteChangedTasksInOutlook()
        {
            // Remove tasks which changed on CRM side.
            if (this.synchroItemCollection != null)
            {
                // Entries flagged ReplaceInOutlook are located by their Outlook EntryID, not by
                // CRMID, and deleted so the download step saves the CRM version as a new task.
                var changed = this.synchroItemCollection.Where(i => i.ReplaceInOutlook == true).ToList();
                foreach (var item in changed)
                {
                    var task = ThisAddIn.application.Session.GetItemFromID(item.OutlookId) as TaskItem;
                    if (task != null)
                    {
                        // Log.
                        StatusProvider.Instance.AddStatusText("sTremoveSpecificOutlook", task.Subject, task.StartDate.Date.ToString());

                        Log.DebugFormat("Deleting changed task {0} in outlook.", task.EntryID);
                        task.Delete();
                        item.IsDeletedInOutlook = true;
                    }
                    else
                    {
                        // An entry that does not resolve to a task is only logged; its flags stay
                        // unchanged.
                        Log.WarnFormat("Cannot found task {0}.", item.OutlookId);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes CRM tasks marked as deleted locally and uploaded CRM ids to server.
        /// </summary>
        private void DeleteCrmTasksDeletedInOutlook()
        {
            try
            {
                // The file of Outlook deletions sits in a RENROLIA folder under the user's
                // application data, one crmId;outlookId;subject;startDate line per task; without
                // the file nothing happens.
                var path = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "RENROLIA", "dt.data");
                if (System.IO.File.Exists(path))
                {
                    var outlooks_tasks = System.IO.File.ReadAllLines(path);
                    var failedRows = new List<string>();

                    if (outlooks_tasks != null)
                    {
                        foreach (var row in outlooks_tasks)
                        {
                            if (!string.IsNullOrEmpty(row))
                            {
                                // Split task
                                string[] splited_row = row.Split(new char[] { ';' });
                                // Lines that do not split into exactly four parts, for example
                                // when the subject contains a semicolon, are skipped and are not
                                // kept when the file is rewritten or deleted.
                                if ((splited_row != null) && (splited_row.Count() == 4))
                                {
                                    string crmId = splited_row[0];
                                    string outlookId = splited_row[1];
                                    string subject = splited_row[2];
                                    string startDate = splited_row[3];

                                    Log.DebugFormat("Processing deleted tasks from outlook with params: crmid={0}, outlookid={1}, subject={2}, start date={3}.", crmId, outlookId, subject, startDate);
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(crmId))
                                        {
                                            // With a CRM ID the entry is found by both IDs or
                                            // created and added; a record already deleted in CRM
                                            // is only marked deleted in Outlook, and any other is
                                            // soft-deleted in CRM with both flags set.
                                            var itemByCrm = this.GetSynchroObject(crmId, outlookId);
                                            if (itemByCrm == null)
                                            {
                                                itemByCrm = new SynchronizationObject(this.timeDifference)
                                                {
                                                    CrmIdAsText = crmId,
                                                    OutlookId = outlookId,
                                                    IsDeletedInOutlook = true
                                                };
                                                this.synchroItemCollection.Add(itemByCrm);
                                            }

                                            if (itemByCrm != null)
                                            {
                                                if (itemByCrm.IsDeletedInCrm != null)
                                                {
                                                    if (itemByCrm.IsDeletedInCrm.Value)
                                                    {
                                                        // Task already was deleted in CRM and in outlook is marked as deleted, nothing to do
                                                        itemByCrm.IsDeletedInOutlook = true;
                                                        continue;
                                                    }
                                                }
                                                this.DeleteCrmTaskByCrmId(crmId);
                                                itemByCrm.IsDeletedInCrm = true;
                                                itemByCrm.IsDeletedInOutlook = true;
                                                StatusProvider.Instance.AddStatusText("sTremoveFromCRM", subject, startDate);
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(outlookId))
                                        {
                                            // Without a CRM ID only an existing entry found by
                                            // Outlook ID is marked deleted; when none exists the
                                            // row just ends.
                                            var itemByOutlook = this.GetSynchroObject(outlookId);
                                            if (itemByOutlook != null)
                                            {
                                                itemByOutlook.IsDeletedInOutlook = true;
                                            }
                                        }
                                        else
                                        {
                                            // Lines with neither ID are logged and dropped.
                                            Log.WarnFormat("Cannot identified task deleted in Outlook with saved params: crmid={0}, outlookid={1}, subject={2}, start date={3}.", crmId, outlookId, subject, startDate);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(string.Format("Error while deleting task with crmId {0}, EntryID {1}", crmId, outlookId), ex);
                                        // Rows whose processing throws are kept for the next run.
                                        failedRows.Add(row);
                                    }
                                }
                            }
                        }
                    }

                    // The file is rewritten with only the failed rows, or deleted when none
                    // failed; of five well-formed rows with one failure, one line remains.
                    if (failedRows.Count > 0)
                    {
                        // Tried again by the next synchronization.
                        System.IO.File.WriteAllLines(path, failedRows);
                    }
                    else
                    {
                        System.IO.File.Delete(path);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while processing deleted tasks in outlook.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Mark CRM task as deleted
        /// </summary>
        /// <param name="crmId">CRM task ID</param>
        private void DeleteCrmTaskByCrmId(string crmId)
        {
            // Marks the CRM record deleted through SetEntry by sending its id with deleted set to
            // 1; an empty id is rejected before any call.
            if (string.IsNullOrEmpty(crmId))
                throw new ArgumentNullException("Crm ID");

            try
            {
                var nvl = new List<name_value>();
                nvl.Add(Helper.Get_name_value("id", crmId));
                nvl.Add(Helper.Get_name_value("deleted", "1"));
                SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), nvl.ToArray());
                Log.DebugFormat("Successfully deleted CRM task with id {0}", crmId);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by deleting CRM task with id {0}.", crmId), ex);
                throw ex;
            }
        }

        /// <summary>
        /// Synchronize new or updated tasks from CRM to Outlook.
        /// </summary>
        private void SynchronizeTasksToOutlook()
        {
            // Each pair holds a CRM ID and a new, still unsaved TaskItem filled from CRM; null
            // means no entry was flagged for Outlook.
            var changedTasks = this.GetConvertedCrmTasksToOutlookImport();
            if (changedTasks == null)
                return;

            foreach (var item in changedTasks)
            {
                try
                {
                    var crmId = item.Item1;
                    var importTask = item.Item2;
                    SynchronizationObject itemInfo = null;

                    if (!string.IsNullOrEmpty(crmId))
                    {
                        // A non-GUID CRM ID throws here and stops the import through the catch
                        // below. When no entry matches, a temporary one is built from the CRM ID
                        // and the import's dateModification text; it is not added to the
                        // collection.
                        itemInfo = this.GetSynchroObject(new Guid(crmId));
                        if (itemInfo == null)
                        {
                            // Not found but exist on CRM => should be created.
                            var udfModifiedDate = importTask.UserProperties.Find("dateModification", true);
                            itemInfo = new SynchronizationObject(this.timeDifference)
                            {
                                CrmIdAsText = crmId,
                                LastModifiedInCrmAsText = udfModifiedDate != null ? udfModifiedDate.Value : string.Empty,
                                IsDeletedInCrm = false
                            };
                        }

                        if (itemInfo != null)
                        {
                            // Entries flagged CopyToOutlook or ReplaceInOutlook first try to
                            // update an existing task; when that succeeds the import item stays
                            // unsaved and the next row begins.
                            if (itemInfo.CopyToOutlook || itemInfo.ReplaceInOutlook)
                            {
                                if (this.UpdateOutlookTaskFromCrmByCrmId(importTask, crmId, itemInfo))
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    // In othe cases create new task.
                    try
                    {
                        // Reached without a CRM ID, without a matching Outlook task, or without
                        // either flag: the import is saved as a new task in the folder, keeping
                        // the CRMID it was given.
                        importTask.Save();
                        StatusProvider.Instance.AddStatusText("sTadded", importTask.Subject, importTask.StartDate.Date.ToString());
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("Error by saving new task {0}.", importTask.EntryID), ex);
                        throw ex;
                    }

                    if (itemInfo != null)
                    {
                        // The save changed the modification time, so the entry takes the new value
                        // and the Outlook watermark moves past this write.
                        itemInfo.LastModifiedInOutlook = importTask.LastModificationTime;
                    }

                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Error by processing new task {0} from CRM.", item.Item1), ex);
                    // One failed row stops the rest of the import; rows not yet reached are not
                    // saved.
                    StatusProvider.Instance.AddStatusText("err_sync_in_task", item.Item2.Subject, item.Item2.StartDate);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Retrieve and convert CRM tasks to Outlook
        /// </summary>
        /// <returns>Collection of converted tasks from CRM ready for copy to Outlook.</returns>
        private ICollection<Tuple<string, TaskItem>> GetConvertedCrmTasksToOutlookImport()
        {
            // Entries flagged for Outlook give a quoted, quote-escaped id list, so an id abc
            // becomes 'abc', which the import query template receives through
            // Helper.ConvertCollectionToString.
            var crmIdList = this.synchroItemCollection.Where(i => i.CopyToOutlook || i.ReplaceInOutlook).Select(i => string.Format("'{0}'", EscapeQueryValue(i.CrmIdAsText))).ToList();
            if (crmIdList.Count == 0)
            {
                return null;
            }

            var link_array = new link_name_to_fields_array[0];

            var queryText = new StringBuilder();
            queryText.AppendFormat(QueryStrings.queryImportSelectedTasksToOutlook, Helper.ConvertCollectionToString(crmIdList));

            get_entry_list_result_version2 result = null;
            try
            {

                // No field names are given in the select argument, and offset 0 with int.MaxValue
                // as the limit requests all listed ids in one response.
                result = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), queryText.ToString(), "", 0,
                                                                 new string[0], link_array, int.MaxValue, 0, false);
            }
            catch (Exception ex)
            {
                Log.Error("Error by getting tasks from CRM.", ex);
                throw ex;
            }

            // A missing result or list is raised as an exception here instead of being treated as
            // an empty answer.
            if ((result == null) || (result.entry_list == null))
            {
                Log.ErrorFormat("Cannot get tasks {0} from CRM.", queryText.ToString());
                throw new Exception(string.Format("Cannot get tasks {0} from CRM.", queryText.ToString()));
            }

            Log.InfoFormat("Read {0} tasks from CRM.", result.entry_list.Length);

            var convertedItems = new List<Tuple<string, TaskItem>>();
            for (int i = 0; i < result.entry_list.Length; i++)
            {
                string crmId = string.Empty;
                try
                {
                    // Each row becomes a new item added to the task folder; it stays unsaved until
                    // SynchronizeTasksToOutlook saves it, or is left unsaved after an existing
                    // task was updated instead.
                    TaskItem outlookTask = (TaskItem)Folder.Items.Add(OlItemType.olTaskItem);

                    DateTime withoutTimeCrmStartDate = DateTime.MinValue;
                    DateTime withoutTimeCrmEndDate = DateTime.MinValue;
                    foreach (var beanItem in result.entry_list[i].name_value_list)
                    {
                        // Null values become empty strings, so text fields get empty text and the
                        // status and priority mappings return Not Started and Normal.
                        if (beanItem.value == null) beanItem.value = string.Empty;

                        DateTime crmDate = DateTime.MinValue;

                        switch (beanItem.name)
                        {
                            case "id":
                                crmId = beanItem.value;
                                // CRMID is created with the folder-field flag so later [CRMID]
                                // Find calls can match the saved task.
                                if (outlookTask.UserProperties.Find("CRMID", true) == null)
                                {
                                    outlookTask.UserProperties.Add("CRMID", OlUserPropertyType.olText, true);
                                }
                                outlookTask.UserProperties["CRMID"].Value = crmId;
                                break;

                            case "name":
                                outlookTask.Subject = beanItem.value;
                                break;

                            case "description":
                                outlookTask.Body = beanItem.value;
                                break;

                            case "status":
                                outlookTask.Status = TaskSynchronization.ConvertCrmTaskStatusToOutlook(beanItem.value);
                                break;

                            case "date_start":
                                // Unparseable dates are skipped. Parsed text carries no time zone,
                                // and ToLocalTime treats such a value as UTC, so 08:00 from CRM
                                // becomes 10:00 on a machine at UTC+2. The local values also feed
                                // the custom dates below and stay MinValue when the field is
                                // missing.
                                if (DateTime.TryParse(beanItem.value, out crmDate))
                                {
                                    outlookTask.StartDate = crmDate.ToLocalTime();
                                    withoutTimeCrmStartDate = crmDate.ToLocalTime();
                                }
                                break;

                            case "date_due":
                                if (DateTime.TryParse(beanItem.value, out crmDate))
                                {
                                    outlookTask.DueDate = crmDate.ToLocalTime();
                                    withoutTimeCrmEndDate = crmDate.ToLocalTime();
                                }
                                break;

                            case "priority":
                                outlookTask.Importance = TaskSynchronization.ConvertCrmPriorityToOutlook(beanItem.value);
                                break;

                            case "date_modified":
                                // The raw CRM modification text is kept on the task so
                                // SynchronizeTasksToOutlook can fill the CRM time of an entry it
                                // has to build.
                                if (outlookTask.UserProperties.Find("dateModification", true) == null)
                                {
                                    outlookTask.UserProperties.Add("dateModification", OlUserPropertyType.olText);
                                }
                                outlookTask.UserProperties["dateModification"].Value = beanItem.value;
                                break;

                            case "notification_date":
                                if (DateTime.TryParse(beanItem.value, out crmDate))
                                {
                                    outlookTask.ReminderSet = true;
                                    // A parseable notification date switches the reminder on and
                                    // is used as the reminder time as parsed.
                                    outlookTask.ReminderTime = crmDate;
                                }
                                break;
                        }
                    }

                    // Custom dates are written after the loop because the start and due fields may
                    // arrive in any order.
                    TaskHelper.SetTaskCustomDates(outlookTask, withoutTimeCrmStartDate, withoutTimeCrmEndDate);
                    convertedItems.Add(new Tuple<string, TaskItem>(crmId, outlookTask));
                }
                catch (Exception ex)
                {
                    // The logged id is empty when the failure happens before the row's id field
                    // was read.
                    Log.Error(string.Format("Error by converting CRM item {0} => task.", crmId));
                    throw ex;
                }
            }

            return convertedItems;
        }

        /// <summary>
        /// Updates Outlook task specified by ID. 
        /// </summary>
        /// <param name="task">Task with new data.</param>
        /// <param name="crmId">CRM task ID</param>
        /// <param name="synchroItem">Synchronization collection object</param>
        /// <returns>True if update was succesfful.</returns>
        private bool UpdateOutlookTaskFromCrmByCrmId(TaskItem task, string crmId, SynchronizationObject synchroItem)
        {
            // Finds the folder task carrying this CRMID, fills in the entry's Outlook ID if it had
            // none, and copies the imported data onto it. False means no such task, and the caller
            // saves the import as new; a missing folder is an exception, not false.
            if (task == null)
                throw new ArgumentNullException("Task");

            if (string.IsNullOrEmpty(crmId))
                throw new ArgumentNullException("CRM task ID");

            if (synchroItem == null)
                throw new ArgumentNullException("Synchro object");

            if (this.Folder != null)
            {
                string filter = string.Format("[CRMID] = '{0}'", crmId);

                var existingTask = this.Folder.Items.Find(filter) as TaskItem;
                if (existingTask != null)
                {
                    if (string.IsNullOrEmpty(synchroItem.OutlookId))
                    {
                        synchroItem.OutlookId = existingTask.EntryID;
                    }
                    this.UpdateOutlookTaskFromCrm(existingTask, task, synchroItem);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            throw new Exception("Task folder is not defined.");
        }

        /// <summary>
        /// Update one Outlook task with CRM data.
        /// </summary>
        /// <param name="outlookTask">Current Outlook Task.</param>
        /// <param name="task">Task with new data.</param>
        /// <param name="synchroItem">Synchronization collection object</param>
        private void UpdateOutlookTaskFromCrm(TaskItem outlookTask, TaskItem task, SynchronizationObject synchroItem)
        {
            if (outlookTask == null)
                throw new ArgumentNullException("Existing task");

            if (task == null)
                throw new ArgumentNullException("Importing task");

            if (synchroItem == null)
                throw new ArgumentNullException("Synchro object");

            // The synchronized fields are copied from the import onto the existing item, which
            // keeps its EntryID and CRMID while the CRM content replaces the old. The reminder
            // time is copied only when a reminder is set.
            outlookTask.Subject = task.Subject;
            outlookTask.Body = task.Body;
            outlookTask.Status = task.Status;
            outlookTask.StartDate = task.StartDate;
            outlookTask.DueDate = task.DueDate;
            outlookTask.Importance = task.Importance;
            outlookTask.ReminderSet = task.ReminderSet;
            if (outlookTask.ReminderSet)
            {
                outlookTask.ReminderTime = task.ReminderTime;
            }
            // Custom dates are read from the import and written to the existing task through
            // TaskHelper instead of being copied as properties.
            var customDates = TaskHelper.GetTaskCustomDates(task);
            TaskHelper.SetTaskCustomDates(outlookTask, customDates.From, customDates.To);

            try
            {
                outlookTask.Save();
                StatusProvider.Instance.AddStatusText("sTactual", outlookTask.Subject, outlookTask.StartDate.ToString());

                // Taking the post-save modification time keeps this update from counting as a new
                // Outlook change on the next pass.
                synchroItem.LastModifiedInOutlook = outlookTask.LastModificationTime;
                synchroItem.UpdatedInOutlook = true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by updatig outlook task {0} from crm {1}.", outlookTask.EntryID, outlookTask.UserProperties.Find("CRMID", true)), ex);
                throw ex;
            }

        }

        /// <summary>
        /// Gets CRM ID from outlook item or null.
        /// </summary>
        /// <param name="task">Outlook task checked.</param>
        /// <returns>Task CRM ID or null.</returns>
        public static Guid? GetCrmIdFromOutlookTask(TaskItem task)
        {
            // Returns null when CRMID is missing or has no value; text that is not a GUID makes
            // the Guid constructor throw FormatException.
            if (task == null)
                throw new ArgumentNullException("Task");

            var udfCrmId = task.UserProperties.Find("CRMID", true);
            if ((udfCrmId != null) && (udfCrmId.Value != null))
            {
                return new Guid(udfCrmId.Value);
            }
            return null;
        }


        /// <summary>
        /// Convert Outlook OlTaskStatus to CRM task status value.
        /// </summary>
        public static string ConvertOutlookTaskStatusToCrm(OlTaskStatus outlookTaskStatus)
        {
            // Maps the five Outlook statuses to CRM status text and anything else to an empty
            // string; ConvertCrmTaskStatusToOutlook reverses the mapping, so olTaskWaiting goes
            // out as Pending Input and comes back unchanged.
            switch (outlookTaskStatus)
            {
                case OlTaskStatus.olTaskComplete:
                    return "Completed";                    
                case OlTaskStatus.olTaskDeferred:
                    return "Deferred";                    
                case OlTaskStatus.olTaskInProgress:
                    return "In Progress";                    
                case OlTaskStatus.olTaskNotStarted:
                    return "Not Started";                    
                case OlTaskStatus.olTaskWaiting:
                    return "Pending Input";                    
                default:
                    return string.Empty;                    
            }
        }

        /// <summary>
        /// Convert Outlook OlImportance to CRM task priority value.
        /// </summary>
        public static string ConvertOutlookPriorityToCrm(OlImportance outlookPriority)
        {
            // High and Low keep their names while Normal maps to Medium; any other value yields an
            // empty string.
            switch (outlookPriority)
            {
                case OlImportance.olImportanceHigh:
                    return "High";                    
                case OlImportance.olImportanceLow:
                    return "Low";                    
                case OlImportance.olImportanceNormal:
                    return "Medium";                    
                default:
                    return string.Empty;                    
            }
        }

        /// <summary>
        /// Convert CRM task status to Outlook OlTaskStatus
        /// </summary>
        public static OlTaskStatus ConvertCrmTaskStatusToOutlook(string crmTaskStatus)
        {
            // Null, empty and unknown status text all become Not Started, so a CRM status outside
            // these five arrives in Outlook as Not Started.
            if (!string.IsNullOrEmpty(crmTaskStatus))
            {
                switch (crmTaskStatus)
                {
                    case "Completed":
                        return OlTaskStatus.olTaskComplete;
                    case "Deferred":
                        return OlTaskStatus.olTaskDeferred;
                    case "In Progress":
                        return OlTaskStatus.olTaskInProgress;
                    case "Not Started":
                        return OlTaskStatus.olTaskNotStarted;
                    case "Pending Input":
                        return OlTaskStatus.olTaskWaiting;
                    default:
                        return OlTaskStatus.olTaskNotStarted;
                }
            }
            return OlTaskStatus.olTaskNotStarted;
        }

        /// <summary>
        /// Convert CRM task importance to Outlook OlImportance
        /// </summary>
        public static OlImportance ConvertCrmPriorityToOutlook(string crmPriority)
        {
            // Medium, unknown and empty priorities all become Normal.
            if (!string.IsNullOrEmpty(crmPriority))
            {
                switch (crmPriority)
                {
                    case "High":
                        return OlImportance.olImportanceHigh;
                    case "Low":
                        return OlImportance.olImportanceLow;
                    case "Medium":
                        return OlImportance.olImportanceNormal;
                    default:
                        return OlImportance.olImportanceNormal;
                }
            }
            return OlImportance.olImportanceNormal;
        }

        /// <summary>
        /// Escapes single quotes in a value inserted into a CRM query.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted query literal: it's
            // becomes it''s. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
