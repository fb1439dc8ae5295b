using log4net;
using Microsoft.Office.Interop.Outlook;
using ObjectDumper;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Web.Services.Protocols;
using Torratia.Properties;
using Torratia.cz.crmserver;
using Exception = System.Exception;
#if OUTLOOK2013
using OlSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity;
#endif

namespace Torratia
{
    public class MeetingSynchronization : SynchronizationBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MeetingSynchronization));

        #region constructors

        public MeetingSynchronization() : base()
        {
            this.InitializeSynchronizationStart();
        }
        #endregion
        #region privateMethods

        protected MeetingSynchronizationObject GetSynchroObject(Guid crmId)
        {
            return base.GetSynchroObject(crmId) as MeetingSynchronizationObject;
        }
        protected MeetingSynchronizationObject GetSynchroObject(string outlookId)
        {
            return base.GetSynchroObject(outlookId) as MeetingSynchronizationObject;
        }
        protected MeetingSynchronizationObject GetSynchroObject(Guid crmId, string outlookId)
        {
            return base.GetSynchroObject(crmId, outlookId) as MeetingSynchronizationObject;
        }
        protected MeetingSynchronizationObject GetSynchroObject(string crmId, string outlookId)
        {
            return base.GetSynchroObject(crmId, outlookId) as MeetingSynchronizationObject;
        }

        private void InitializeSynchronizationStart()
        {
            DateTime configuredDate = DateTime.MinValue;
            if (GUI.Default.rbMeetFrom)
            {
                configuredDate = GUI.Default.dtPickerMeeting.Date;
            }
            else if (GUI.Default.rbMeetBack)
            {
                var backdays = 0;
                if (!String.IsNullOrEmpty(GUI.Default.tbMeetDays))
                {
                    if (!int.TryParse(GUI.Default.tbMeetDays, out backdays))
                    {
                        backdays = 0;
                    }
                }
                configuredDate = DateTime.Now.Date.AddDays(-1 * backdays);
            }
            this.synchronizeOutlookFrom = Helper.GetLatestSyncDate(
                Settings.Default.MeetingsLastSynchronizationDateInOutlook,
                Settings.Default.MeetingsLastSynchronizationDate,
                configuredDate);
            this.synchronizeCrmFromUTC = Helper.GetLatestSyncDate(
                Settings.Default.MeetingsLastSynchronizationDateInCrm,
                Settings.Default.MeetingsLastSynchronizationDate,
                configuredDate.ToUniversalTime());
            Log.Debug($"synchronizeOutlookFrom: {synchronizeOutlookFrom}, synchronizeCrmFromUTC: {synchronizeCrmFromUTC}");
        }

        protected override Folder GetFolder()
        {
            try
            {
                return ThisAddIn.application.Session.GetFolderFromID(Settings.Default.OLmeetingsEntryID) as Folder;
            }
            catch (COMException e)
            {
                StatusProvider.Instance.AddStatusText("err_pick_Mfolder");
                Log.Error($"Error by getting meeting folder {Settings.Default.OLmeetingsEntryID}.", e);
                throw e;
            }
        }

        /// <summary>
        /// Find exsiting meetings in crm.
        /// </summary>
        /// 
        private void GetCrmExistingMeetings()
        {
            List<string> attributes = new List<string> { "id", "repeat_parent_id", "date_modified" };
            if (GUI.Default.cbMeetingCustomIds)
            {
                attributes.Add("acm_id_c");
            }
            string[] select_fields = attributes.ToArray();
            link_name_to_fields_array[] link_name_to_fields = new link_name_to_fields_array[0];

            get_entry_result_version2 result = null;
            var queryExistingMeeting = new StringBuilder();
            if (!Settings.Default.MeetingsLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                queryExistingMeeting.AppendFormat(QueryStrings.queryLoadMeetingChangesFromCRM,
                synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"), Settings.Default.SugarUserID);
            }
            else
            {
                queryExistingMeeting.AppendFormat(QueryStrings.queryLoadMeetingStartedFromCRM,
                synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"), Settings.Default.SugarUserID);
            }
            {
                try
                {
                    result = SingletonServiceCRM.Instance.GetRelationships(Settings.Default.SugarSessionID,
                        ModuleType.Users.ToString(), Settings.Default.SugarUserID,
                        "meetings", queryExistingMeeting.ToString(), select_fields, link_name_to_fields, 0, "");
                }
                catch (Exception ex)
                {
                    Log.Error("Error by getting existing meetings in CRM.", ex);
                    throw ex;
                }
            }
            if (result != null && result.entry_list != null)
            {
                foreach (entry_value ev in result.entry_list)
                {
                    if (ev.name_value_list == null || ( GUI.Default.cbMeetingCustomIds && ev.name_value_list.Length != 4 ) || ( !GUI.Default.cbMeetingCustomIds && ev.name_value_list.Length != 3 ))
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.",
                            select_fields != null ? select_fields.Length : 0, ev.name_value_list != null ? ev.name_value_list.Length : 0));

                    var synchroItem = new MeetingSynchronizationObject(this.timeDifference);
                    foreach (name_value name_value in ev.name_value_list)
                    {
                        switch (name_value.name)
                        {
                            case "id":
                                synchroItem.CrmIdAsText = name_value.value;
                                break;
                            case "date_modified":
                                synchroItem.LastModifiedInCrmAsText = name_value.value;
                                break;
                            case "repeat_parent_id":
                                synchroItem.RepeatParentId = name_value.value;
                                break;
                            case "acm_id_c":
                                synchroItem.AcmId = name_value.value;
                                break;
                        }
                    }
                    synchroItem.IsDeletedInCrm = false;
                    if (GetSynchroObject(synchroItem.CrmId.HasValue ? synchroItem.CrmId.Value : Guid.Empty) == null)
                    {
                        this.synchroItemCollection.Add(synchroItem);
                        Log.DebugFormat("CRM changed meeting was added {0}.", synchroItem.DumpToString("synchroItem"));
                    }
                }
            }
        }

        private void GetCrmDeletedMeetings()
        {
            List<string> attributes = new List<string> { "id", "repeat_parent_id", "date_modified", "deleted" };
            if (GUI.Default.cbMeetingCustomIds)
            {
                attributes.Add("acm_id_c");
            }
            string[] select_fields = attributes.ToArray();
            link_name_to_fields_array[] link_name_to_fields = new link_name_to_fields_array[0];


            var queryDeletedMeetings = new StringBuilder("(");
            if (!Settings.Default.MeetingsLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                queryDeletedMeetings.AppendFormat(QueryStrings.queryLoadMeetingChangesFromCRM,
                    synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"), Settings.Default.SugarUserID);
            }
            else
            {
                queryDeletedMeetings.AppendFormat(QueryStrings.queryLoadMeetingStartedFromCRM,
                    synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"), Settings.Default.SugarUserID);
            }
            queryDeletedMeetings.AppendFormat(" AND {0}) OR (", QueryStrings.queryLoadMeetingDeletedFromCRM);
            if (!Settings.Default.MeetingsLastSynchronizationDateInCrm.Equals(DateTime.MinValue))
            {
                queryDeletedMeetings.AppendFormat(QueryStrings.queryLoadMeetingChangesFromCRM,
                    synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"), Settings.Default.SugarUserID);
            }
            else
            {
                queryDeletedMeetings.AppendFormat(QueryStrings.queryLoadMeetingStartedFromCRM,
                    synchronizeCrmFromUTC.ToString("yyyy-MM-dd HH:mm:ss"), Settings.Default.SugarUserID);
            }
            queryDeletedMeetings.Append(")");
            get_entry_list_result_version2 result = null;
            {
                try
                {
                    result = SingletonServiceCRM.Instance.GetEntryList(Settings.Default.SugarSessionID,
                        ModuleType.Meetings.ToString(), queryDeletedMeetings.ToString(), "", 0,
                        select_fields, link_name_to_fields, int.MaxValue, 1, false);
                }
                catch (Exception ex)
                {
                    Log.Error("Error in getting deleted meetings in CRM.", ex);
                    throw ex;
                }
            }
            if (result != null && result.entry_list != null)
            {
                foreach (entry_value ev in result.entry_list)
                {
                    if (ev.name_value_list == null || ( GUI.Default.cbMeetingCustomIds && ev.name_value_list.Length != 5 ) || ( !GUI.Default.cbMeetingCustomIds && ev.name_value_list.Length != 4 ))
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.",
                            select_fields != null ? select_fields.Length : 0, ev.name_value_list != null ? ev.name_value_list.Length : 0));

                    var synchroItem = new MeetingSynchronizationObject(this.timeDifference);
                    foreach (name_value name_value in ev.name_value_list)
                    {
                        switch (name_value.name)
                        {
                            case "id":
                                synchroItem.CrmIdAsText = name_value.value;
                                break;
                            case "date_modified":
                                synchroItem.LastModifiedInCrmAsText = name_value.value;
                                break;
                            case "repeat_parent_id":
                                synchroItem.RepeatParentId = name_value.value;
                                break;
                            case "deleted":
                                if (!String.IsNullOrEmpty(name_value.value))
                                {
                                    synchroItem.IsDeletedInCrm = name_value.value.Equals("1");
                                }
                                break;
                            case "acm_id_c":
                                synchroItem.AcmId = name_value.value;
                                break;
                        }
                    }
                    var existItem = GetSynchroObject(synchroItem.CrmId.HasValue ? synchroItem.CrmId.Value : Guid.Empty);
                    if (existItem == null)
                    {
                        if (this.Folder != null)
                        {
                            var query = string.Format("[CRMID] = '{0}'", synchroItem.CrmIdAsText);
                            AppointmentItem appointment = this.Folder.Items.Find(query) as AppointmentItem;
                            if (appointment != null)
                            {
                                if (!synchroItem.IsDeletedInCrm.HasValue || !synchroItem.IsDeletedInCrm.Value)
                                {
                                    synchroItem.IsDeletedInCrm = true;
                                }
                                this.synchroItemCollection.Add(synchroItem);
                                Log.DebugFormat("CRM deleted meeting not exist and was added {0}.", synchroItem.DumpToString("synchroItem"));
                            }
                        }
                    }
                    else
                    {
                        existItem.IsDeletedInCrm = synchroItem.IsDeletedInCrm;
                        Log.DebugFormat("CRM deleted meeting exist and was updated {0}.", synchroItem.DumpToString("synchroItem"));
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void GetOutlookExistingMeetings()
        {
            try
            {
                if (this.Folder != null)
                {
                    Log.DebugFormat("Getting meetings for synchronization from {0} all records.", this.Folder.Items.Count);
                    string filterDefinition = string.Empty;
                    if (Settings.Default.MeetingsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
                    {
                        filterDefinition = string.Format("[Start] >= '{0}'", synchronizeOutlookFrom.ToString("g"));
                    }
                    else
                    {
                        filterDefinition = string.Format(
                            "[LastModificationTime] > '{0}'", synchronizeOutlookFrom.ToString("g"));
                    }
                    this.Folder.Items.IncludeRecurrences = true;
                    this.Folder.Items.Sort("[Start]");
                    Items calendarItems = this.Folder.Items.Restrict(filterDefinition);
                    Log.DebugFormat("Filtering outlook meeting with definition: {0}, records: {1}", filterDefinition, calendarItems != null ? calendarItems.Count : 0);
                    if (calendarItems != null)
                    {
                        foreach (object obj in calendarItems)
                        {
                            if (obj is AppointmentItem)
                            {
                                AppointmentItem appointment = obj as AppointmentItem;
                                Log.Debug(string.Format("appointment subject: {0}\ncategories: {1}\nGlobalAppointmentID: {2}\nstatus: {3}",
                                    appointment.Subject, appointment.Categories, appointment.GlobalAppointmentID, appointment.MeetingStatus));
                                if (MeetingHelper.IsHoliday(appointment))
                                {
                                    continue;
                                }
                                bool dntSync = (
                                        appointment.Sensitivity == OlSensitivity.olPrivate
                                        && !GUI.Default.rbMprivateSynch && !GUI.Default.rbMprivatePartSynch);
                                if (Settings.Default.MeetingsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
                                {
                                    dntSync = ( appointment.Start - synchronizeOutlookFrom ).TotalSeconds <= 1d || dntSync;
                                }
                                else
                                {
                                    dntSync = ( appointment.LastModificationTime - synchronizeOutlookFrom ).TotalSeconds <= 1d || dntSync;
                                }
                                if (dntSync)
                                {
                                    continue;
                                }

                                MeetingSynchronizationObject synchroItem = null;

                                Guid itemCrmId = Guid.Empty;
                                var crmIdProperty = appointment.UserProperties.Find("CRMID", true);
                                if (crmIdProperty != null && crmIdProperty.Value != null && !Guid.TryParse(crmIdProperty.Value.ToString(), out itemCrmId))
                                {
                                    Log.ErrorFormat("Error by parsing CRM Id value {0} by appointment with subject {1}.", crmIdProperty.Value, appointment.Subject);
                                    StatusProvider.Instance.AddStatusText("err_sync_in_appointment", appointment.Subject, appointment.Start);

                                }
                                Log.Debug($"Appointment CRM ID: {itemCrmId}");

                                string customId = null;
                                if(GUI.Default.cbMeetingCustomIds)
                                {
                                    customId = MeetingHelper.GetAppointmentCustomId(appointment, nameof(GetOutlookExistingMeetings));
                                    if (itemCrmId != Guid.Empty && String.IsNullOrEmpty(customId))
                                    {
                                        customId = MeetingHelper.GetMeetingAcmIdByCrmId(itemCrmId.ToString());
                                    }
                                    else if (itemCrmId == Guid.Empty && !String.IsNullOrEmpty(customId))
                                    {
                                        Guid.TryParse(MeetingHelper.GetMeetingCrmIdByAcmId(customId), out itemCrmId);
                                    }
                                    if (String.IsNullOrEmpty(customId))
                                    {
                                        customId = MeetingHelper.CheckAppointmentId(
                                            obj, 
                                            nameof(GetOutlookExistingMeetings), 
                                            Folder, 
                                            true);
                                    }
                                }

                                if (itemCrmId != Guid.Empty)
                                {
                                    synchroItem = this.GetSynchroObject(itemCrmId);
                                }
                                if (synchroItem != null)
                                {
                                    synchroItem.OutlookId = appointment.EntryID;
                                    if (GUI.Default.cbMeetingCustomIds)
                                    {
                                        synchroItem.AcmId = customId;
                                    }
                                    synchroItem.LastModifiedInOutlook = appointment.LastModificationTime;
                                    Log.DebugFormat("Outlook changed meeting exist and was updated {0}.", synchroItem.DumpToString("synchroItem"));
                                }
                                else
                                {
                                    synchroItem = new MeetingSynchronizationObject(this.timeDifference)
                                    {
                                        CrmIdAsText = itemCrmId == default(Guid) ? null : itemCrmId.ToString(),
                                        OutlookId = appointment.EntryID,
                                        IsDeletedInOutlook = false,
                                        LastModifiedInOutlook = appointment.LastModificationTime
                                    };
                                    if(GUI.Default.cbMeetingCustomIds && !String.IsNullOrEmpty(customId))
                                    {
                                        synchroItem.AcmId = customId;
                                    }
                                    this.synchroItemCollection.Add(synchroItem);
                                    Log.DebugFormat("Outlook changed meeting not exist and was added {0}.", synchroItem.DumpToString("synchroItem"));
                                }
                            }
                        }//end of sync foreach
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Error while reading outlook meetings.", ex);
                throw ex;
            }
        }

        #endregion

        #region puplicMethods

        /// <summary>
        /// Synchronizes meeting present in Item to CRM according to user settings
        /// </summary>
        /// <param name="appointment">Meeting to synchronize</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void SynchronizeSelectedMeetingToCrm(AppointmentItem appointment)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("appointment");
            }
            Log.Debug("Start selected meeting synchronization");
            try
            {
                Guid? itemCrmId = GetCrmIdFromOutlookAppointment(appointment);
                Log.Debug($"Appointment CRM ID: {itemCrmId}");

                if (!(appointment.Sensitivity == OlSensitivity.olPrivate
                    && !GUI.Default.rbMprivateSynch && !GUI.Default.rbMprivatePartSynch))
                {
                    this.SynchronizeMeetingToCrm(appointment, itemCrmId.HasValue ? itemCrmId.Value : Guid.Empty, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Error by synchronization selected meeting {appointment.EntryID}.", ex);
                throw ex;
            }
            Log.Debug("End selected meeting synchronization");
        }

        public void SynchronizeMeetings()
        {
            try
            {
                Log.Debug("Start meeting synchronization");
                StatusProvider.Instance.AddStatusText("sMstartSynchFrom", synchronizeOutlookFrom.ToString());

                this.GetCrmExistingMeetings();
                this.GetCrmDeletedMeetings();

                if (!GUI.Default.rbMfromOutlook && !GUI.Default.cbMoutlookLet)
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sMremoveOutdateOutlook");
                    this.DeleteOutlookMeetingsDeletedInCrm();
                }

                this.GetOutlookExistingMeetings();

                if (!GUI.Default.rbMfromCRM && !GUI.Default.cbMCrmLet)
                {
                    this.DeleteCrmMeetingsDeletedInOutlook();
                }

                if (!GUI.Default.rbMfromCRM)
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sMaktualCRM");
                    try
                    {
                        this.SynchronizeMeetingsToCrm();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error while synchronize meetings to CRM.", ex);
                        StatusProvider.Instance.AddStatusText("err_import_MCRM");
                        throw ex;
                    }
                }
                else if (GUI.Default.rbMfromCRM && !GUI.Default.cbMoutlookLet)
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sMremoveAllFromOutlook", synchronizeOutlookFrom.ToString());
                    this.DeleteChangedMeetingsInOutlook();
                }

                if (!GUI.Default.rbMfromOutlook)
                {
                    StatusProvider.Instance.AddStatusText("sSeparator");
                    StatusProvider.Instance.AddStatusText("sMactualOutlook");
                    try
                    {
                        this.SynchronizeMeetingsToOutlook();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error while synchronize meetings to Outlook.", ex);
                        StatusProvider.Instance.AddStatusText("err_import_MOutlook");
                        throw ex;
                    }
                }

                StatusProvider.Instance.AddStatusText("sSeparator");
                StatusProvider.Instance.AddStatusText("sMsynchFinished");

                if (this.synchroItemCollection.Count > 0)
                {
                    if (this.synchroItemCollection.Any(i => i.LastModifiedInOutlook.HasValue))
                    {
                        Settings.Default.MeetingsLastSynchronizationDateInOutlook = this.synchroItemCollection.Where(i => i.LastModifiedInOutlook.HasValue).Max(i => i.LastModifiedInOutlook.Value);
                    }
                    else
                    {
                        Settings.Default.MeetingsLastSynchronizationDateInOutlook = synchronizeOutlookFrom;
                    }
                }
                else
                {
                    Settings.Default.MeetingsLastSynchronizationDateInOutlook = synchronizeOutlookFrom;
                }
                Log.DebugFormat("Next meetings synchronization from Outlook from {0} in local time.", Settings.Default.MeetingsLastSynchronizationDateInOutlook);

                if (this.synchroItemCollection.Count > 0)
                {
                    if (this.synchroItemCollection.Any(i => i.LastModifiedInCrm.HasValue))
                    {
                        Settings.Default.MeetingsLastSynchronizationDateInCrm = this.synchroItemCollection.Where(i => i.LastModifiedInCrm.HasValue).Max(i => i.LastModifiedInCrm.Value);
                    }
                    else
                    {
                        Settings.Default.MeetingsLastSynchronizationDateInCrm = this.synchronizeCrmFromUTC;
                    }
                }
                else
                {
                    Settings.Default.MeetingsLastSynchronizationDateInCrm = this.synchronizeCrmFromUTC;
                }
                Log.DebugFormat("Next meetings synchronization from CRM from {0} in local time.", Settings.Default.MeetingsLastSynchronizationDateInCrm.ToLocalTime());
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Error("Error while synchronize meetings.", ex);
                StatusProvider.Instance.AddStatusText("err_synchronize");
            }
            Log.Debug("End meeting synchronization");
        }

        private void DeleteChangedMeetingsInOutlook()
        {
            if (this.synchroItemCollection != null)
            {
                var toDelete = this.synchroItemCollection.Where(i => i.ReplaceInOutlook).ToList();
                foreach (MeetingSynchronizationObject synchroItem in toDelete)
                {
                    AppointmentItem existAppointment = ThisAddIn.application.Session.GetItemFromID(synchroItem.OutlookId) as AppointmentItem;
                    if (existAppointment != null)
                    {
                        StatusProvider.Instance.AddStatusText("sMremoveSpecificOutlook", existAppointment.Subject, existAppointment.Start.Date.ToString());
                        Log.DebugFormat("Deleting changed meeting {0} in outlook.", existAppointment.EntryID);
                        existAppointment.Delete();
                        synchroItem.IsDeletedInOutlook = true;
                    }
                    else
                    {
                        Log.WarnFormat("Cannot found appointment {0}.", synchroItem.OutlookId);
                    }
                }//end of delete foreach
            }
        }
        private void DeleteOutlookMeetingsDeletedInCrm()
        {
            if (this.Folder != null)
            {
                var delMeetings = this.synchroItemCollection.Where(i => i.IsDeletedInCrm.HasValue && i.IsDeletedInCrm.Value).ToList();
                if (delMeetings != null)
                {
                    foreach (MeetingSynchronizationObject synchroItem in delMeetings)
                    {
                        string query = string.Format("[CRMID] = '{0}'", synchroItem.CrmIdAsText);
                        AppointmentItem existAppointment = this.Folder.Items.Find(query) as AppointmentItem;
                        if (existAppointment != null)
                        {
                            try
                            {
                                if (existAppointment.StartUTC > synchronizeOutlookFrom
                                    && synchroItem.LastModifiedInCrm > existAppointment.LastModificationTime.ToUniversalTime())
                                {
                                    StatusProvider.Instance.AddStatusText("sMremoveSpecificOutlook", existAppointment.Subject, existAppointment.LastModificationTime.Date.ToString());
                                    existAppointment.Delete();
                                    synchroItem.IsDeletedInOutlook = true;
                                }
                                else if (!Settings.Default.MeetingsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue)
                                    && existAppointment.LastModificationTime < Settings.Default.MeetingsLastSynchronizationDateInOutlook
                                    && synchroItem.LastModifiedInCrm > existAppointment.LastModificationTime.ToUniversalTime())
                                {
                                    StatusProvider.Instance.AddStatusText("sMremoveSpecificOutlook", existAppointment.Subject, existAppointment.LastModificationTime.Date.ToString());
                                    existAppointment.Delete();
                                    synchroItem.IsDeletedInOutlook = true;
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Error($"Error by deleting appointment {existAppointment.EntryID}", e);
                                throw e;
                            }
                        }
                    }
                }
            }
        }

        private void DeleteCrmMeetingsDeletedInOutlook()
        {
            try
            {
                string fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\RENROLIA", "dm.data");
                if (File.Exists(fileName))
                {
                    string[] deletedMeetings = File.ReadAllLines(fileName);
                    List<string> failedRows = new List<string>();
                    if (deletedMeetings != null)
                    {
                        foreach (string item in deletedMeetings)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                string[] meetingProperties = item.Split(';');
                                if (meetingProperties != null && meetingProperties.Count() == 4)
                                {
                                    string crmId = meetingProperties[0];
                                    string outlookId = meetingProperties[1];
                                    string subject = meetingProperties[2];
                                    string date = meetingProperties[3];
                                    Log.DebugFormat("Processing deleted meeting from outlook with params: crmid={0}, outlookid={1}, subject={2}, start date={3}.", crmId, outlookId, subject, date);

                                    try
                                    {
                                        if (!string.IsNullOrEmpty(crmId))
                                        {
                                            var synchroItem = this.GetSynchroObject(crmId, outlookId);
                                            if (synchroItem == null)
                                            {
                                                synchroItem = new MeetingSynchronizationObject(this.timeDifference)
                                                {
                                                    CrmIdAsText = crmId,
                                                    OutlookId = outlookId,
                                                    IsDeletedInOutlook = true,
                                                };
                                                this.synchroItemCollection.Add(synchroItem);
                                            }
                                            if (synchroItem != null)
                                            {
                                                if (synchroItem.IsDeletedInCrm.HasValue)
                                                {
                                                    if (synchroItem.IsDeletedInCrm.Value)
                                                    {
                                                        synchroItem.IsDeletedInOutlook = true;
                                                        continue;
                                                    }
                                                }
                                                this.DeleteCrmMeetingByCrmId(crmId);
                                                synchroItem.IsDeletedInCrm = true;
                                                synchroItem.IsDeletedInOutlook = true;
                                                StatusProvider.Instance.AddStatusText("sMremoveFromCRM", subject, date);
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(outlookId))
                                        {
                                            var synchroItem = this.GetSynchroObject(outlookId);
                                            if (synchroItem != null)
                                            {
                                                synchroItem.IsDeletedInOutlook = true;
                                            }
                                        }
                                        else
                                        {
                                            Log.WarnFormat("Cannot identified meeten deleted in Outlook with saved params: crmid={0}, outlookid={1}, subject={2}, start date={3}.", crmId, outlookId, subject, date);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error($"Error while deleting meeting with crmId {crmId}, EntryID {outlookId}", ex);
                                        failedRows.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    if (failedRows.Count > 0)
                    {
                        // Tried again by the next synchronization.
                        File.WriteAllLines(fileName, failedRows);
                    }
                    else
                    {
                        File.Delete(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while processing deleted meetings in outlook.", ex);
                throw ex;
            }
        }
        private void DeleteCrmMeetingByCrmId(string crmId)
        {
            if (string.IsNullOrEmpty(crmId))
            {
                throw new ArgumentNullException("Crm ID");
            }
            try
            {
                List<name_value> meeting = new List<name_value>();
                meeting.Add(Helper.Get_name_value("id", crmId));
                meeting.Add(Helper.Get_name_value("deleted", "1"));
                SingletonServiceCRM.Instance.SetEntry(Settings.Default.SugarSessionID,
                    ModuleType.Meetings.ToString(), meeting.ToArray());
                Log.DebugFormat("Successfully deleted CRM meeting with id {0}", crmId);
            }
            catch (Exception ex)
            {
                Log.Error($"Error by deleting CRM meeting with id {crmId}.", ex);
                throw ex;
            }
        }



        private void SynchronizeMeetingsToCrm()
        {
            ICollection<string> toSync = this.synchroItemCollection
                            .Where(i => i.CopyToCRM && (!i.IsDeletedInOutlook.HasValue || !i.IsDeletedInOutlook.Value))
                            .Select(i => i.OutlookId)
                            .ToList();
            if (toSync.Count == 0)
            {
                return;
            }
            foreach (string outlookId in toSync)
            {
                AppointmentItem appointment = null;
                try
                {
                    appointment = ThisAddIn.application.Session.GetItemFromID(outlookId) as AppointmentItem;
                }
                catch (Exception e) { Log.Warn("No appointment with outlookId " + outlookId + " found in outlook, skipping...", e); }
                if (appointment != null)
                {
                    if (!(appointment.Sensitivity == OlSensitivity.olPrivate
                        && !GUI.Default.rbMprivateSynch && !GUI.Default.rbMprivatePartSynch))
                    {
                        MeetingSynchronizationObject synchroItem = this.GetSynchroObject(appointment.EntryID);
                        if (synchroItem != null)
                        {
                            this.SynchronizeMeetingToCrm(appointment, synchroItem.CrmId.HasValue ? synchroItem.CrmId.Value : Guid.Empty, synchroItem);
                        }
                    }
                }
            }//end of sync foreach
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void SynchronizeMeetingToCrm(AppointmentItem appointment, Guid crmId, MeetingSynchronizationObject synchroItem)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("appointment");
            }
            try
            {
                if (!appointment.Saved)
                {
                    Log.DebugFormat("Appointment {0} not saved => saving.", appointment.EntryID);
                    appointment.Save();
                    Log.DebugFormat("Appointment {0} saved successfully.", appointment.EntryID);
                }

                var organizerId = Helper.GetUserIdCollectionByEmail(Helper.GetEmailAddress(appointment.GetOrganizer())).FirstOrDefault();

                if (!string.IsNullOrEmpty(organizerId))
                {
                    organizerId = organizerId.TrimStart('{').TrimEnd('}');
                }

                if (GUI.Default.cbMeetingCustomIds
                        && !Guid.Empty.Equals(crmId)
                        && !String.Equals(organizerId,
                            Settings.Default.SugarUserID.TrimStart('{').TrimEnd('}'), StringComparison.InvariantCultureIgnoreCase)
                         && !String.IsNullOrEmpty(organizerId))
                {
                    return;
                }


                ICollection<name_value> meeting = new List<name_value>();
                if (!crmId.Equals(Guid.Empty) && MeetingHelper.MeetingExistsInCRM(crmId))
                {
                    meeting.Add(Helper.Get_name_value("id", crmId.ToString()));
                }
                else
                {
                    crmId = Guid.Empty;
                    meeting.Add(Helper.Get_name_value("created_by", organizerId ?? Settings.Default.SugarUserID));
                }
                meeting.Add(Helper.Get_name_value("date_entered", appointment.CreationTime, true));
                meeting.Add(Helper.Get_name_value("assigned_user_id", organizerId ?? Settings.Default.SugarUserID));
                meeting.Add(Helper.Get_name_value("modified_user_id", Settings.Default.SugarUserID));
                meeting.Add(Helper.Get_name_value("deleted", "0"));
                meeting.Add(Helper.Get_name_value("duration_hours", (appointment.Duration / 60).ToString()));
                meeting.Add(Helper.Get_name_value("duration_minutes", (appointment.Duration % 60).ToString()));
                meeting.Add(Helper.Get_name_value("date_start", appointment.Start, true));
                meeting.Add(Helper.Get_name_value("reminder_time", (appointment.ReminderMinutesBeforeStart * 60).ToString()));
                // Custom fields
                if (GUI.Default.cbMeetingCustomIds)
                {
                    meeting.Add(Helper.Get_name_value("acm_id_c", MeetingHelper.GetAppointmentCustomId(appointment, nameof(SynchronizeMeetingToCrm))));
                }

                var subject = string.Empty;
                if ((appointment.Sensitivity == OlSensitivity.olPrivate && GUI.Default.rbMprivateSynch)
                    || appointment.Sensitivity != OlSensitivity.olPrivate)
                {
                    if (!GUI.Default.cbMdescription)
                    {
                        meeting.Add(Helper.Get_name_value("description", Helper.RemoveSpecialChars(appointment.Body, "?")));
                    }
                    meeting.Add(Helper.Get_name_value("location", appointment.Location));
                    subject = appointment.Subject;
                }
                else
                {
                    subject = GUI.Default.tbMSubject;
                    Log.DebugFormat("Appointment {0} is private and should not sync.", appointment.EntryID);
                }

                meeting.Add(Helper.Get_name_value("name", Helper.RemoveSpecialChars(subject, "?")));

                this.GetAppointmentStatus(ref appointment);
                meeting.Add(Helper.Get_name_value("status", appointment.UserProperties["meetingStatus"].Value));

                Tuple<ICollection<string>, ICollection<string>> recipientCrmIdCollection = null;
                if (appointment.Recipients.Count > 0)
                {
                    string parentAccountId;
                    recipientCrmIdCollection = this.ProcessRecipients(appointment, crmId, out parentAccountId);
                    if (!string.IsNullOrEmpty(parentAccountId))
                    {
                        meeting.Add(Helper.Get_name_value("parent_type", "Accounts"));
                        meeting.Add(Helper.Get_name_value("parent_id", parentAccountId));
                        meeting.Add(Helper.Get_name_value("account", parentAccountId));
                    }
                }

                var isPrivatePsynch = appointment.Sensitivity == OlSensitivity.olPrivate
                    && GUI.Default.rbMprivatePartSynch;

                if (isPrivatePsynch && recipientCrmIdCollection != null)
                {
                    recipientCrmIdCollection = null;
                }

                if (GUI.Default.cbMeetingCustomIds && !isPrivatePsynch && recipientCrmIdCollection != null)
                {
                    var contactIds = String.Join("|", recipientCrmIdCollection.Item1);
                    meeting.Add(Helper.Get_name_value("ss", contactIds));
                }

                var result = string.Empty;
                if (appointment.IsRecurring)
                {
                    Log.DebugFormat("Appointment {0} is recurring.", appointment.EntryID);
                    if (appointment.RecurrenceState == OlRecurrenceState.olApptMaster)
                    {
                        result = this.SaveAllMeetingOccurenciesToCrm(appointment, meeting, Settings.Default.SugarUserID, recipientCrmIdCollection);
                    }
                }
                else
                {
                    result = this.SaveMeetingToCrm(meeting, Settings.Default.SugarUserID, recipientCrmIdCollection);
                }

                if (!string.IsNullOrEmpty(result))
                {
                    ActualizeOutlookMeetingMetadata(appointment, result, synchroItem);

                    if (crmId.Equals(Guid.Empty))
                    {
                        StatusProvider.Instance.AddStatusText("sMadded", subject, appointment.Start.Date.ToShortDateString());
                    }
                    else
                    {
                        StatusProvider.Instance.AddStatusText("sMactual", subject, appointment.Start.Date.ToShortDateString());
                    }
                }
                else
                {
                    Log.WarnFormat("Appointment with id {0} and subject {1} was not saved to CRM.", appointment.EntryID, appointment.Subject);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by synchronizing meeting with EntryID {0}.", appointment.EntryID), ex);
                StatusProvider.Instance.AddStatusText("err_sync_out_appointment", appointment.Subject, appointment.Start);
            }
        }

        private Tuple<ICollection<string>, ICollection<string>>
            ProcessRecipients(AppointmentItem appointment, Guid crmMeetingId, out string parentAccountId)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            parentAccountId = null;
            List<string> recipientCrmIds = new List<string>(); //Contact recipient CRM IDs
            List<string> userRecipientCrmIds = new List<string>(); //User recipient CRM IDs
            List<string> validatedRecipientEmails = new List<string>();

            ICollection<string> crmMeetingContactsRecipientEmails = crmMeetingId.Equals(Guid.Empty)
                ? new List<string>()
                : this.GetCrmMeetingRecipientEmails(crmMeetingId.ToString());

            if (appointment.Recipients.Count > 0)
            {
                //Processing recipients
                try
                {
                    ContactSynchronization contactSynchronization = new ContactSynchronization();

                    string currentUserEmail = Helper.GetCurrentUserEmailAddress();
                    string currentUserName = ThisAddIn.application.Session.CurrentUser.Name;
                    bool isUserAnOrganizer = appointment.Organizer != null && (appointment.Organizer.Equals(currentUserEmail) || appointment.Organizer.Equals(currentUserName));

                    //Check first for ACM users and get it IDs
                    foreach (Recipient recipient in appointment.Recipients)
                    {
                        try
                        {
                            var recipientEmail = Helper.GetEmailAddress(recipient.AddressEntry);
                            if (!string.IsNullOrEmpty(recipientEmail))
                            {
                                Log.DebugFormat("Appointment id {0} with subject {1} currently processing recipient with address {2} (address type: {3}).",
                                    appointment.EntryID, appointment.Subject, recipientEmail, recipient.AddressEntry.AddressEntryUserType);
                                validatedRecipientEmails.Add(recipientEmail);
                                if (crmMeetingContactsRecipientEmails.Contains(recipientEmail))
                                {
                                    continue;
                                }
                                //Is it a known ACM/CRM User
                                var users = Helper.GetUserIdCollectionByEmail(recipientEmail);

                                if (users != null && users.Count > 0)
                                {
                                    foreach (var id in users)
                                    {
                                        if (!userRecipientCrmIds.Contains(id))
                                        {
                                            userRecipientCrmIds.Add(id);
                                        }
                                    }
                                    continue; //No need to process CRM contact or try to create new contact
                                }

                                //If it is not a known ACM/CRM user, search for known contact
                                ICollection<string> contactIds = Helper.GetCrmContactIdsForEmail(recipientEmail);
                                if (contactIds != null && contactIds.Count > 0)
                                {
                                    foreach (string id in contactIds)
                                    {
                                        if (!recipientCrmIds.Contains(id))
                                        {
                                            recipientCrmIds.Add(id);
                                        }
                                        //Try if there is a parent account for first contact
                                        if (String.IsNullOrEmpty(parentAccountId))
                                        {
                                            if (appointment.Organizer == null
                                                || (isUserAnOrganizer && !appointment.Organizer.Equals(recipient.Name))
                                                || (!isUserAnOrganizer && appointment.Organizer.Equals(recipient.Name))
                                               )
                                            {
                                                //Active directory user does not have a parent account id -> must catch the exception
                                                try
                                                {
                                                    parentAccountId = Helper.GetAccountIdForContactId(id);
                                                }
                                                catch (SoapException ex)
                                                {
                                                    Log.Warn("No parent account found", ex);
                                                }
                                            }
                                        }
                                    }
                                }
                                //Contact does not exists in CRM -> Resolve email address
                                else if (recipient.Resolve())
                                {
                                    //Saving contact email addresses
                                    string newContactId = null;
                                    ContactItem contact = null;
                                    try
                                    {
                                        contact = recipient.AddressEntry.GetContact();
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Error($"Cannot get contact from outlook (address: {recipient.Address}, entry user type {recipient.AddressEntry.AddressEntryUserType}, display type {recipient.AddressEntry.DisplayType}, ID {recipient.EntryID}, name {recipient.Name}, type {recipient.AddressEntry.Type}.", e);
                                    }
                                    if (contact == null)
                                    {
                                        Log.DebugFormat("Cannot resolve contact object from address book with email address {0} and name {1}.", recipientEmail, recipient.Name);
                                        if (GUI.Default.cbC_SyncNew_checked)
                                        {
                                            contact = contactSynchronization.CreateNewOutlookContact();
                                            contact.Email1Address = recipientEmail;
                                            contact.LastName = recipientEmail;
                                        }
                                        else
                                        {
                                            Log.Debug("cbC_SyncNew_checked is false, " + recipientEmail + " not being saved to outlook nor synced to crm");
                                        }
                                    }
                                    if (contact != null)
                                    {
                                        if (GUI.Default.cbC_SyncNew_checked)
                                        {
                                            contactSynchronization.SynchronizeSelectedContactToCrm(contact);
                                            if (contact.UserProperties.Find("CRMID", true) !=null)
                                            {
                                                newContactId = contact.UserProperties["CRMID"].Value;
                                                if (!string.IsNullOrEmpty(newContactId))
                                                {
                                                    if (!recipientCrmIds.Contains(newContactId))
                                                    {
                                                        recipientCrmIds.Add(newContactId);
                                                    }
                                                }
                                                else
                                                {
                                                    Log.WarnFormat("Cannot resolve crm id from new created contact with id {0} and name {1}.", contact.EntryID, contact.FullName);
                                                }
                                            }
                                            else
                                            {
                                                Log.WarnFormat("Cannot resolve crm id from user properties new created contact with id {0} and name {1}.", contact.EntryID, contact.FullName);
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug("cbC_SyncNew_checked is false, " + recipientEmail + " not being saved nor synced");
                                        }
                                    }
                                    else
                                    {
                                        Log.DebugFormat("Cannot resolve contact object from address book with email address {0} and name {1}.", recipientEmail, recipient.Name);
                                    }
                                    if (String.IsNullOrEmpty(parentAccountId) && !String.IsNullOrEmpty(newContactId))
                                    {
                                        if (appointment.Organizer == null
                                            || (isUserAnOrganizer && !appointment.Organizer.Equals(recipient.Name))
                                            || (!isUserAnOrganizer && appointment.Organizer.Equals(recipient.Name))
                                           )
                                        {
                                            try
                                            {
                                                parentAccountId = Helper.GetAccountIdForContactId(newContactId);
                                            }
                                            catch (SoapException ex)
                                            {
                                                Log.Warn("No parent account found", ex);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Log.WarnFormat("Recipient have empty or null email address (id: {0}, name:{1}).", recipient.EntryID, recipient.Name);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Error by processing recipient with address {0} (address type: {1}).",
                                recipient.AddressEntry.Address, recipient.AddressEntry.AddressEntryUserType), e);
                            StatusProvider.Instance.AddStatusText("err_sync_out_appointment_recipient", recipient.AddressEntry.Address, recipient.AddressEntry.AddressEntryUserType);
                            throw e;
                        }
                    }
                    List<string> crmMeetingRecipientsToDelete = new List<string>();
                    foreach (string email in crmMeetingContactsRecipientEmails)
                    {
                        if (!validatedRecipientEmails.Contains(email))
                        {
                            ICollection<string> contactIds = Helper.GetCrmContactIdsForEmail(email);
                            if (contactIds != null && contactIds.Count > 0)
                            {
                                crmMeetingRecipientsToDelete.AddRange(contactIds);
                            }
                        }
                    }
                    if (crmMeetingRecipientsToDelete.Count > 0 && !crmMeetingId.Equals(Guid.Empty))
                    {
                        try
                        {
                            var syncRelRes = SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID,
                                ModuleType.Meetings.ToString(), crmMeetingId.ToString(), ModuleType.contacts.ToString(),
                                crmMeetingRecipientsToDelete.ToArray(), new name_value[0], 1);
                            Log.DebugFormat("Deleting connection between crm meeting with id {0} and recipients(count {1}) has results: created={2}, deleted={3}, failed={4} records.",
                                new object[] { crmMeetingId, crmMeetingRecipientsToDelete.Count, syncRelRes.created, syncRelRes.deleted, syncRelRes.failed });
                        }
                        catch (Exception ex)
                        {
                            Log.Error(string.Format("Error by deleting recipients(count {0}) from meeting with CRM id {1}.",
                                crmMeetingRecipientsToDelete.Count, crmMeetingId), ex);
                            throw ex;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Error by processing recipients for appointment {0}.", appointment.EntryID), e);
                    throw e;
                }
            }
            return new Tuple<ICollection<string>, ICollection<string>>(userRecipientCrmIds, recipientCrmIds);
        }

        private bool IsUserMeetingOrganizer(AppointmentItem appointment, string currentUserEmail, string currentUserName)
        {
            return appointment.Organizer != null && (appointment.Organizer.Equals(currentUserEmail) || appointment.Organizer.Equals(currentUserName));
        }

        private void GetAppointmentStatus(ref AppointmentItem appointment)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            if (appointment.UserProperties.Find("meetingStatus", true) == null)
            {
                appointment.UserProperties.Add("meetingStatus", OlUserPropertyType.olText, Type.Missing, Type.Missing);

                appointment.UserProperties["meetingStatus"].Value = "Planned";
                appointment.Save();
            }
        }

        /// <summary>
        /// This method only saves master recurring appointment to crm, but with all recurring options. Method used for contacts assignment.
        /// </summary>
        /// <param name="appointment">Outlook appointment</param>
        /// <param name="meeting">Crm meeting data</param>
        /// <param name="recipientCrmIdCollection">Collection of recipient crm ids</param>
        /// <returns>Saved crm requency id</returns>
        [Obsolete("Must be rewrite")]
        private string SaveAllMeetingOccurenciesToCrm(AppointmentItem appointment, ICollection<name_value> meeting, string userId, Tuple<ICollection<string>, ICollection<string>> recipientCrmIdCollection)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            if (meeting == null)
            {
                throw new ArgumentNullException("Meeting");
            }

            string reqID = string.Empty;
            RecurrencePattern pattern = appointment.GetRecurrencePattern();

            meeting.Add(Helper.Get_name_value("repeat_type", Helper.GetCrmReccurenceType(pattern)));
            meeting.Add(Helper.Get_name_value("repeat_interval", pattern.Interval.ToString()));
            meeting.Add(Helper.Get_name_value("repeat_dow", ""));
            meeting.Add(Helper.Get_name_value("repeat_count", pattern.Occurrences.ToString()));
            DateTime fromDate = pattern.PatternStartDate;
            fromDate = fromDate.AddHours(appointment.Start.Hour);
            fromDate = fromDate.AddMinutes(appointment.Start.Minute);
            fromDate = fromDate.AddSeconds(appointment.Start.Second);
            DateTime toDate = DateTime.MinValue;
            if (!pattern.NoEndDate)
            {
                toDate = pattern.PatternEndDate;
                toDate = toDate.AddHours(appointment.Start.Hour);
                toDate = toDate.AddMinutes(appointment.Start.Minute);
                toDate = toDate.AddSeconds(appointment.Start.Second);
                meeting.Add(Helper.Get_name_value("repeat_until", pattern.PatternEndDate, false));
            }
            else
            {
                toDate = DateTime.Now.AddYears(1);
                meeting.Add(Helper.Get_name_value("repeat_until", toDate, true));
            }

            appointment.Close(OlInspectorClose.olDiscard);
            for (DateTime d = fromDate; d <= toDate; d = d.AddDays(1))
            {
                AppointmentItem occurrence = null;
                try
                {
                    occurrence = pattern.GetOccurrence(d) as AppointmentItem;
                }
                catch (Exception)
                {
                    continue;
                }
                var id = string.Empty;
                if (occurrence != null)
                {
                    meeting.Add(Helper.Get_name_value("date_start", occurrence.Start, true));
                    meeting.Add(Helper.Get_name_value("date_end", occurrence.End, true));
                    id = this.SaveMeetingToCrm(meeting, userId, recipientCrmIdCollection);
                }
                if (string.IsNullOrEmpty(reqID))
                {
                    reqID = id;
                    // The other occurrences are new records of the same series.
                    meeting.Remove(meeting.FirstOrDefault(field => field.name == "id"));
                    meeting.Add(Helper.Get_name_value("repeat_parent_id", reqID));
                    meeting.Add(Helper.Get_name_value("recurring_source", "Sugar"));
                }
            }
            return reqID;
        }

        private string SaveMeetingToCrm(ICollection<name_value> meeting, string userId, Tuple<ICollection<string>, ICollection<string>> recipientCrmIdCollection)
        {
            if (SingletonServiceCRM.Instance.Connect())
            {
                if (meeting == null)
                {
                    throw new ArgumentNullException("Meeting");
                }
                new_set_entry_result result = null;
                try
                {
                    Log.DebugFormat("Saving meeting to CRM {0}.", meeting.DumpToString("meeting"));
                    result = SingletonServiceCRM.Instance.SetEntry(Settings.Default.SugarSessionID,
                        ModuleType.Meetings.ToString(), meeting.ToArray<name_value>());
                    if (result == null || string.IsNullOrEmpty(result.id))
                    {
                        throw new Exception("Result is empty or have undefined id value.");
                    }
                    Log.DebugFormat("Meeting saved successfully to CRM with id {0}.", result.id);
                }
                catch (Exception ex)
                {
                    Log.Error("Error by saving meeting to CRM", ex);
                    throw ex;
                }

                try
                {
                    string[] userCollection = { userId };
                    var syncRelRes = SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID,
                        ModuleType.Meetings.ToString(), result.id, ModuleType.users.ToString(),
                        userCollection, new name_value[0], 0);
                    Log.DebugFormat("Creating connection between crm meeting with id {0} and user(owner) with id {1} has results: created={2}, deleted={3}, failed={4} records.",
                        new object[] { result.id, userId, syncRelRes.created, syncRelRes.deleted, syncRelRes.failed });
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Error by assign meeting with CRM id {0} to user(owner) with id {1}.",
                        result.id, userId), ex);
                    throw ex;
                }
                try
                {
                    if (recipientCrmIdCollection != null && recipientCrmIdCollection.Item1.Count > 0)
                    {
                        var syncRelRes = SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID,
                            ModuleType.Meetings.ToString(), result.id, ModuleType.users.ToString(),
                            recipientCrmIdCollection.Item1.ToArray(), new name_value[0], 0);
                        Log.DebugFormat("Creating connection between crm meeting with id {0} and users(recipients count {1}) has results: created={2}, deleted={3}, failed={4} records.",
                            new object[] { result.id, recipientCrmIdCollection.Item1.Count, syncRelRes.created, syncRelRes.deleted, syncRelRes.failed });
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Error by assign meeting with CRM id {0} to user(owner) with id {1}.",
                        result.id, userId), ex);
                    throw ex;
                }

                try
                {
                    if (recipientCrmIdCollection != null && recipientCrmIdCollection.Item2.Count > 0)
                    {
                        var syncRelRes = SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID,
                            ModuleType.Meetings.ToString(), result.id, ModuleType.contacts.ToString(),
                            recipientCrmIdCollection.Item2.ToArray(), new name_value[0], 0);
                        Log.DebugFormat("Creating connection between crm meeting with id {0} and recipients(count {1}) has results: created={2}, deleted={3}, failed={4} records.",
                            new object[] { result.id, recipientCrmIdCollection.Item2.Count, syncRelRes.created, syncRelRes.deleted, syncRelRes.failed });
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Error by assign meeting with CRM id {0} to recipients(count {1}).",
                        result.id, recipientCrmIdCollection.Item2.Count), ex);
                    throw ex;
                }
                return result.id;
            }
            throw new Exception("Cant connect to sugarcrm service.");
        }

        private void SetMeetingContactSharing(string crmMeetingId, ICollection<string> contacts)
        {
            if (string.IsNullOrEmpty(crmMeetingId))
            {
                throw new ArgumentNullException("CRM meeting id.");
            }
            if (contacts == null)
            {
                throw new ArgumentNullException("Contacts");
            }
            try
            {
                if (contacts.Count > 0)
                {
                    var syncRelRes = SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID,
                        ModuleType.Meetings.ToString(), crmMeetingId, ModuleType.contacts.ToString(),
                        contacts.ToArray(), new name_value[0], 0);
                    Log.DebugFormat("Creating connection between crm meeting with id {0} and contacts are results: created={1}, deleted={2}, failed={3} records.",
                        new object[] {crmMeetingId, syncRelRes.created, syncRelRes.deleted, syncRelRes.failed });
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by creating connections between crm meeting with od {0} and contacts.",
                    crmMeetingId), ex);
                throw ex;
            }
        }

        private void ActualizeOutlookMeetingMetadata(AppointmentItem appointment, string crmMeetingId, MeetingSynchronizationObject synchroItem)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            if (string.IsNullOrEmpty(crmMeetingId))
            {
                throw new ArgumentNullException("Crm meeting id");
            }
            link_name_to_fields_array[] linkNameToFieldsArray = new link_name_to_fields_array[0];
            string[] selectFields = { "date_modified" };

            get_entry_result_version2 result = null;
            try
            {
                result = SingletonServiceCRM.Instance.GetEntry(Settings.Default.SugarSessionID, ModuleType.Meetings.ToString(), crmMeetingId, selectFields, linkNameToFieldsArray, false);
            }
            catch (Exception ex)
            {
                Log.Error($"Error by getting crm meeting with id {crmMeetingId}.", ex);
                throw ex;
            }
            if (result.entry_list.Length > 0)
            {
                if (synchroItem == null)
                {
                    synchroItem = new MeetingSynchronizationObject(this.timeDifference) { CrmIdAsText = crmMeetingId, OutlookId = appointment.EntryID, LastModifiedInOutlook = appointment.LastModificationTime };
                    this.synchroItemCollection.Add(synchroItem);
                }

                if (string.IsNullOrEmpty(synchroItem.CrmIdAsText))
                {
                    synchroItem.CrmIdAsText = crmMeetingId;
                }

                synchroItem.LastModifiedInCrmAsText = result.entry_list[0].name_value_list[0].value;

                var crmIdProp = appointment.UserProperties.Find("CRMID", true);
                if (crmIdProp == null || !string.Equals((string)crmIdProp.Value, crmMeetingId, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (crmIdProp == null)
                    {
                        appointment.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);
                    }
                    appointment.UserProperties["CRMID"].Value = crmMeetingId;
                    try
                    {
                        appointment.Save();
                        Log.DebugFormat("Appointment {0} successfully actualized with CRM data.", appointment.EntryID);
                        if (synchroItem != null)
                        {
                            synchroItem.CreatedInCrm = true;
                            synchroItem.LastModifiedInOutlook = appointment.LastModificationTime;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Error by updating outlook meeting with id {appointment.EntryID}.", e);
                        throw e;
                    }
                }
                else
                {
                    synchroItem.UpdatedInCRM = true;
                }
            }
        }

        #region importmethods


        private void SynchronizeMeetingsToOutlook()
        {
            ICollection<Tuple<string, AppointmentItem>> appointments = this.GetConvertedCrmMeetingsToOutlookImport();
            if (appointments == null)
            {
                return;
            }
            foreach (Tuple<string, AppointmentItem> record in appointments)
            {
                try
                {
                    bool isCustomId = GUI.Default.cbMeetingCustomIds;

                    string crmId = record.Item1;
                    Microsoft.Office.Interop.Outlook.AppointmentItem importItem = record.Item2;

                    string acmId = null;
                    if (isCustomId)
                    {
                        acmId = MeetingHelper.GetAppointmentCustomId(importItem, "sync crm -> out");
                        if (string.IsNullOrEmpty(acmId))
                        {
                            acmId = MeetingHelper.GetMeetingAcmIdByCrmId(crmId);
                        }
                    }
                    MeetingSynchronizationObject synchroItem = null;
                    if (!string.IsNullOrEmpty(crmId))
                    {
                        synchroItem = this.GetSynchroObject(new Guid(crmId));
                        if (synchroItem == null)
                        {
                            var dateModified = importItem.UserProperties.Find("dateModification", true);
                            synchroItem = new MeetingSynchronizationObject(this.timeDifference)
                            {
                                CrmIdAsText = crmId,
                                LastModifiedInCrmAsText = dateModified == null ? string.Empty : dateModified.Value,
                                IsDeletedInCrm = false
                            };
                            if (isCustomId && !String.IsNullOrEmpty(acmId))
                            {
                                synchroItem.AcmId = acmId;
                            }
                        }
                        if (synchroItem != null)
                        {
                            if (synchroItem.CopyToOutlook || synchroItem.ReplaceInOutlook)
                            {
                                if (this.UpdateOutlookMeetingFromCrmByCrmId(importItem, crmId, synchroItem))
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    //If there is no item with sync properties
                    try
                    {
                        importItem.Save();
                        StatusProvider.Instance.AddStatusText("sMadded", importItem.Subject, importItem.Start);
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Error by saving new appointment {importItem.EntryID} from CRM.", e);
                        throw e;
                    }
                    if (synchroItem != null)
                    {
                        synchroItem.LastModifiedInOutlook = importItem.LastModificationTime;
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"Error by processing new appointment {record.Item1} from CRM.", e);
                    StatusProvider.Instance.AddStatusText("err_sync_in_appointment", record.Item2.Subject, record.Item2.Start);
                }
            }
        }

        /// <summary>
        /// Converts CRM meetings from CRM that should be imported to Outlook into Outlook Item objects.
        /// </summary>
        /// <returns></returns>
        private ICollection<Tuple<string, AppointmentItem>> GetConvertedCrmMeetingsToOutlookImport()
        {
            var crmIds = this.synchroItemCollection
                .Where(i => i.CopyToOutlook || i.ReplaceInOutlook)
                .Select(i => string.Format("'{0}'", i.CrmIdAsText))
                .ToList();
            if (crmIds.Count == 0)
            {
                return null;
            }
            link_name_to_fields_array[] link_name_to_fields = new link_name_to_fields_array[0];
            StringBuilder query = new StringBuilder();
            query.AppendFormat(QueryStrings.queryImportSelectedMeetingsToOutlook,
                Helper.ConvertCollectionToString(crmIds));
            get_entry_list_result_version2 result = null;
            try
            {
                result = SingletonServiceCRM.Instance.GetEntryList(Settings.Default.SugarSessionID,
                    ModuleType.Meetings.ToString(), query.ToString(), string.Empty, 0,
                    new string[0], link_name_to_fields, int.MaxValue, 0, false);
            }
            catch (Exception e)
            {
                Log.Error("Error by getting meetings from CRM.", e);
                throw e;
            }
            if (result == null || result.entry_list == null)
            {
                Log.ErrorFormat("Cannot get meetings {0} from CRM.", query.ToString());
                throw new Exception(String.Format("Cannot get meetings {0} from CRM.", query.ToString()));
            }
            Log.InfoFormat("Read {0} meetings from CRM.", result.entry_list.Length);
            List<Tuple<string, AppointmentItem>> importItems = new List<Tuple<string, AppointmentItem>>();
            for (int i = 0; i < result.entry_list.Length; i++)
            {
                bool isRecurring = false;
                string id = string.Empty;
                bool repeatType = false;
                DateTime? repeat_until = null;
                int? repeat_interval = null;
                int? repeat_count = null;
                try
                {
                    AppointmentItem ai = (AppointmentItem)this.Folder.Items.Add(OlItemType.olAppointmentItem);
                    OlRecurrenceType rtype = OlRecurrenceType.olRecursDaily;
                    foreach (name_value name_value in result.entry_list[i].name_value_list)
                    {
                        if (name_value.value == null)
                        {
                            name_value.value = string.Empty;
                        }
                        DateTime tmpDate = DateTime.MinValue;
                        var tmpInt = 0;
                        switch (name_value.name)
                        {
                            case "id":
#pragma warning disable S1121 // Assignments should not be made from within sub-expressions
                                id = name_value.value;
                                if (ai.UserProperties.Find("CRMID", true) == null)
                                {
                                    ai.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);
                                }
                                ai.UserProperties["CRMID"].Value = id;
#pragma warning restore S1121 // Assignments should not be made from within sub-expressions
                                break;
                            case "acm_id_c":
                                if (GUI.Default.cbMeetingCustomIds && string.IsNullOrEmpty(MeetingHelper.GetAppointmentCustomId(ai, "synch crm > outlook")))
                                {
                                    MeetingHelper.SetAppointmentCustomId(ai, "synch crm > outlook", name_value.value);
                                }
                                break;
                            case "name":
                                ai.Subject = name_value.value;
                                break;
                            case "description":
                                if (!GUI.Default.cbMdescription)
                                {
                                    ai.Body = name_value.value;
                                }
                                break;
                            case "location":
                                ai.Location = name_value.value;
                                break;
                            case "duration_minutes":
                                if (int.TryParse(name_value.value, out tmpInt) && tmpInt >= 0)
                                {
                                    ai.Duration = tmpInt;
                                }
                                break;
                            case "reminder_time":
                                if (name_value.value != null && !name_value.value.Equals(string.Empty) && int.TryParse(name_value.value, out tmpInt) && tmpInt >= 0)
                                {
                                    ai.ReminderSet = true;
                                    ai.ReminderMinutesBeforeStart = tmpInt / 60;
                                }
                                break;
                            case "date_start":
                                if (DateTime.TryParse(name_value.value, out tmpDate))
                                {
                                    if (tmpDate.Year < 3000)
                                    {
                                        ai.Start = tmpDate.ToLocalTime();
                                    }
                                    if (tmpDate < DateTime.Now.Date)
                                    {
                                        ai.ReminderSet = false;
                                    }
                                }
                                break;
                            case "date_end":
                                if (DateTime.TryParse(name_value.value, out tmpDate))
                                {
                                    if (tmpDate.Year < 3000)
                                    {
                                        ai.End = tmpDate.ToLocalTime();
                                    }
                                    if (tmpDate < DateTime.Now.Date)
                                    {
                                        ai.ReminderSet = false;
                                    }
                                }
                                break;
                            case "date_modified":
                                if (ai.UserProperties.Find("dateModification", true) == null)
                                {
                                    ai.UserProperties.Add("dateModification", OlUserPropertyType.olText, Type.Missing, Type.Missing);
                                }
                                ai.UserProperties["dateModification"].Value = name_value.value;
                                break;
                            case "status":
                                if (ai.UserProperties.Find("meetingStatus", true) == null)
                                {
                                    ai.UserProperties.Add("meetingStatus", OlUserPropertyType.olText, Type.Missing, Type.Missing);
                                }
                                ai.UserProperties["meetingStatus"].Value = name_value.value;
                                break;

                            case "parent_type":
                                break;
                            case "parent_id":
                                break;
                            case "recurring_source":
                                if (!string.IsNullOrEmpty(name_value.value))
                                {
                                    isRecurring = true;
                                }
                                break;
                            case "repeat_until":
                                if (string.IsNullOrEmpty(name_value.value))
                                    break;

                                if (DateTime.TryParse(name_value.value, out tmpDate) && !tmpDate.Equals(DateTime.FromFileTimeUtc(0)))
                                {
                                    repeat_until = tmpDate.ToLocalTime();
                                }
                                break;
                            case "repeat_interval":
                                if (string.IsNullOrEmpty(name_value.value))
                                    break;

                                repeat_interval = int.Parse(name_value.value);
                                break;
                            case "repeat_count":
                                if (string.IsNullOrEmpty(name_value.value))
                                    break;

                                repeat_count = int.Parse(name_value.value);
                                break;
                            case "repeat_type":
                                if (!string.IsNullOrEmpty(name_value.value))
                                {
                                    repeatType = true;
                                    switch (name_value.value)
                                    {
                                        case "Daily":
                                            rtype = OlRecurrenceType.olRecursDaily;
                                            break;
                                        case "Weekly":
                                            rtype = OlRecurrenceType.olRecursWeekly;
                                            break;
                                        case "Monthly":
                                            rtype = OlRecurrenceType.olRecursMonthly;
                                            break;
                                    }
                                }
                                break;
                        }
                    }

                    if (isRecurring)
                    {
                        continue;
                    }
                    if (repeatType)
                    {
                        RecurrencePattern rp = ai.GetRecurrencePattern();
                        if (repeat_interval != null)
                        {
                            rp.Interval = (int)repeat_interval;
                        }
                        if (repeat_count != null)
                        {
                            rp.Occurrences = (int)repeat_count;
                        }
                        if (repeat_until != null)
                        {
                            rp.EndTime = (DateTime)repeat_until;
                        }
                        rp.RecurrenceType = rtype;
                    }

                    string matchString = "{/.*/}";
                    string replaceString = string.Empty;
                    Regex rgx = new Regex(matchString);
                    if (ai.Subject != null)
                    {
                        string newSubject = rgx.Replace(ai.Subject, replaceString);
                        if (!( string.IsNullOrEmpty(newSubject) ))
                        {
                            ai.Subject = newSubject;
                        }
                    }


                    ICollection<string> recipientEails = this.GetCrmMeetingRecipientEmails(id);
                    foreach (string email in recipientEails)
                    {
                        AddressEntry ae = ai.Recipients.Add(email).AddressEntry;
                        ae.Address = email;
                    }
                    ai.MeetingStatus = ai.Recipients.Count > 0 ? OlMeetingStatus.olMeeting : OlMeetingStatus.olNonMeeting;
                    importItems.Add(new Tuple<string, AppointmentItem>(id, ai));
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Error by converting CRM item {0} => appointment.", id));
                    throw e;
                }
            }
            return importItems;
        }

        private ICollection<string> GetCrmMeetingRecipientEmails(string crmMeetingId)
        {
            List<string> emails = new List<string>();
            ICollection<string> contactEmails = this.GetCrmMeetingContactRecipientEmails(crmMeetingId);

            if (contactEmails != null && contactEmails.Count > 0)
            {
                emails.AddRange(contactEmails);
            }
            var userEmails = this.GetCrmMeetingUserRecipientEmails(crmMeetingId);
            if (userEmails != null)
            {
                foreach (string email in userEmails)
                {
                    if (!emails.Contains(email))
                    {
                        emails.Add(email);
                    }
                }
            }
            return emails;
        }

        private ICollection<string> GetCrmMeetingContactRecipientEmails(string crmMeetingId)
        {
            List<string> emails = new List<string>();
            string[] selectFields = { "id", "email1" };
            get_entry_result_version2 result = null;
            try
            {
                result = SingletonServiceCRM.Instance.GetRelationships(Settings.Default.SugarSessionID,
                    ModuleType.Meetings.ToString(), crmMeetingId, ModuleType.contacts.ToString(),
                    string.Empty, selectFields,
                    new link_name_to_fields_array[0], 0, "");
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by getting contacts for meeting {0}.", crmMeetingId), ex);
                throw ex;
            }
            if (result != null && result.entry_list.Length > 0)
            {
                foreach (entry_value ev in result.entry_list)
                {
                    if (ev.name_value_list == null || ev.name_value_list.Length != 2)
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.",
                            selectFields != null ? selectFields.Length : 0, ev.name_value_list.Length));
                    var email = Helper.Get_value_by_name(ev.name_value_list, "email1");
                    if (!string.IsNullOrEmpty(email))
                    {
                        emails.Add(email);
                    }
                }
            }
            return emails;
        }
        private ICollection<string> GetCrmMeetingUserRecipientEmails(string crmMeetingId)
        {
            List<string> emails = new List<string>();
            string[] selectFields = { "id", "email1" };
            get_entry_result_version2 result = null;
            try
            {
                result = SingletonServiceCRM.Instance.GetRelationships(Settings.Default.SugarSessionID,
                    ModuleType.Meetings.ToString(), crmMeetingId, ModuleType.users.ToString(),
                    string.Empty, selectFields,
                    null, 0, "");
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by getting users for meeting {0}.", crmMeetingId), ex);
                throw ex;
            }
            if (result != null && result.entry_list.Length > 0)
            {
                foreach (entry_value ev in result.entry_list)
                {
                    if (ev.name_value_list == null || ev.name_value_list.Length != 2)
                        throw new Exception(string.Format("SOAP result has invalid structure. Should return {0} attributes, but returned {1} attributes.",
                            selectFields != null ? selectFields.Length : 0, ev.name_value_list.Length));
                    var email = Helper.Get_value_by_name(ev.name_value_list, "email1");
                    if (!string.IsNullOrEmpty(email))
                    {
                        emails.Add(email);
                    }
                }
            }
            return emails;
        }

        private void UpdateOutlookMeetingFromCrmByOutlookId(Microsoft.Office.Interop.Outlook.AppointmentItem appointment, string outlookId, MeetingSynchronizationObject synchroItem)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            if (string.IsNullOrEmpty(outlookId))
            {
                throw new ArgumentNullException("Outlook ID");
            }
            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }

            AppointmentItem existingAppointment = ThisAddIn.application.Session.GetItemFromID(outlookId) as AppointmentItem;
            if (existingAppointment != null)
            {
                this.UpdateOutlookMeetingFromCrm(existingAppointment, appointment, synchroItem);
                var lmp = existingAppointment.UserProperties.Find("dateModification", true);
                synchroItem.LastModifiedInCrmAsText = lmp != null ? lmp.Value : string.Empty;
                synchroItem.UpdatedInOutlook = true;
            }
            else
            {
                Log.WarnFormat("Cannot found outlook meeting by outlook id {0}.", outlookId);
            }
        }
        private bool UpdateOutlookMeetingFromCrmByCrmId(Microsoft.Office.Interop.Outlook.AppointmentItem appointment, string crmId, MeetingSynchronizationObject synchroItem)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            if (string.IsNullOrEmpty(crmId))
            {
                throw new ArgumentNullException("CRM meeting ID");
            }
            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }

            if (this.Folder != null)
            {
                var query = String.Format(@"[CRMID] = '{0}'", crmId);
                AppointmentItem existAppointment = Folder.Items.Find(query) as AppointmentItem;
                if (existAppointment != null)
                {
                    if (string.IsNullOrEmpty(synchroItem.OutlookId))
                    {
                        synchroItem.OutlookId = existAppointment.EntryID;
                    }
                    this.UpdateOutlookMeetingFromCrm(existAppointment, appointment, synchroItem);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            throw new Exception("Meeting folder is not defined.");
        }

        private bool UpdateOutlookMeetingFromCrmByAcmId(Microsoft.Office.Interop.Outlook.AppointmentItem appointment, string acmId, MeetingSynchronizationObject synchroItem)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            if (string.IsNullOrEmpty(acmId))
            {
                throw new ArgumentNullException("ACM meeting ID");
            }
            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }

            if (this.Folder != null)
            {
                string query = string.Format(@"[ACMID] = '{0}'", acmId);
                AppointmentItem existAppointment = Folder.Items.Find(query) as AppointmentItem;
                if (existAppointment != null)
                {
                    if (string.IsNullOrEmpty(synchroItem.OutlookId))
                    {
                        synchroItem.OutlookId = existAppointment.EntryID;
                    }
                    this.UpdateOutlookMeetingFromCrm(existAppointment, appointment, synchroItem);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            throw new Exception("Meeting folder is not defined.");
        }

        private void UpdateOutlookMeetingFromCrm(Microsoft.Office.Interop.Outlook.AppointmentItem outlookAppointment, Microsoft.Office.Interop.Outlook.AppointmentItem appointment, MeetingSynchronizationObject synchroItem)
        {
            if (outlookAppointment == null)
            {
                throw new ArgumentNullException("Existing appointment");
            }
            if (appointment == null)
            {
                throw new ArgumentNullException("Importing appointment");
            }
            if (synchroItem == null)
            {
                throw new ArgumentNullException("Synchro object");
            }
            if ((outlookAppointment.Sensitivity == OlSensitivity.olPrivate && GUI.Default.rbMprivateSynch)
                || outlookAppointment.Sensitivity != OlSensitivity.olPrivate)
            {
                for (int j = outlookAppointment.Recipients.Count; j > 0; j--)
                {
                    outlookAppointment.Recipients[j].Delete();
                }
                foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in appointment.Recipients)
                {
                    if (recipient.AddressEntry != null)
                    {
                        Log.Debug("Attendee " + recipient.Name + ", address type: " + recipient.AddressEntry.Type);
                        Microsoft.Office.Interop.Outlook.Recipient rcp = outlookAppointment.Recipients.Add(Helper.GetEmailAddress(recipient.AddressEntry));
                        if (rcp.Resolve())
                        {
                            rcp.AddressEntry.Address = recipient.Address;
                        }
                    }
                    else
                    {
                        Log.Warn("Attendee " + recipient.Name + " has no address defined! The Attendee won't be synchronized to CRM.");
                        StatusProvider.Instance.AddStatusText("sNoRecipientAddress", recipient.Name);
                    }
                }

                outlookAppointment.Subject = appointment.Subject;
                if (!GUI.Default.cbMdescription)
                {
                    outlookAppointment.Body = appointment.Body;
                }
                outlookAppointment.Location = appointment.Location;
            }

            outlookAppointment.MeetingStatus = appointment.Recipients.Count > 0 ? OlMeetingStatus.olMeeting : OlMeetingStatus.olNonMeeting;
            outlookAppointment.Duration = appointment.Duration;
            outlookAppointment.ReminderSet = !outlookAppointment.ReminderSet && outlookAppointment.Start == appointment.Start
                ? outlookAppointment.ReminderSet
                : appointment.ReminderSet;
            outlookAppointment.ReminderMinutesBeforeStart = appointment.ReminderMinutesBeforeStart;

            if (!outlookAppointment.IsRecurring)
            {
                outlookAppointment.Start = appointment.Start;
                outlookAppointment.End = appointment.End;
            }

            if (outlookAppointment.UserProperties.Find("meetingStatus", true) == null)
            {
                outlookAppointment.UserProperties.Add("meetingStatus", OlUserPropertyType.olText, Type.Missing, Type.Missing);
            }
            if (outlookAppointment.UserProperties.Find("meetingStatus", true) == null)
            {
                outlookAppointment.UserProperties["meetingStatus"].Value = "Planned";
            }
            else
            {
                outlookAppointment.UserProperties["meetingStatus"].Value = appointment.UserProperties["meetingStatus"].Value;
            }
            try
            {
                outlookAppointment.Save();
                StatusProvider.Instance.AddStatusText("sMactual", outlookAppointment.Subject, outlookAppointment.Start.ToString());
                synchroItem.LastModifiedInOutlook = outlookAppointment.LastModificationTime;
                synchroItem.UpdatedInOutlook = true;
            }
            catch (Exception e)
            {
                Log.Error($"Error by updatig outlook meeting {outlookAppointment.EntryID} from crm {outlookAppointment.UserProperties.Find("CRMID", true)}.", e);
                throw e;
            }
        }

        #endregion

        public static Guid GetCrmIdFromOutlookAppointment(AppointmentItem appointment, string acmId = null)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("Appointment");
            }
            var crmidProperty = appointment.UserProperties.Find("CRMID", true);
            if (crmidProperty != null && crmidProperty.Value != null)
            {
                return new Guid(crmidProperty.Value);
            }
            else if (GUI.Default.cbMeetingCustomIds)
            {
                acmId = acmId ?? MeetingHelper.GetAppointmentCustomId(appointment, "Checking id in crm");
                if (!String.IsNullOrEmpty(acmId))
                {
                    string itemCrmId = MeetingHelper.GetMeetingCrmIdByAcmId(acmId);
                    if(!String.IsNullOrEmpty(itemCrmId))
                    {
                        try
                        {
                            return new Guid(itemCrmId);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Error converting CRM id from string to guid!", e);
                        }
                    }
                }
            }
                return default(Guid);
        }
        #endregion


    }
}
