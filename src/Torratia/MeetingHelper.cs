/*
 * Links Outlook calendar items to CRM meeting records through an "ACMID" user property and a
 * "CRMID" user property on each appointment. CheckAppointmentId makes sure the calendar folder
 * defines ACMID and gives an appointment, or a meeting's associated appointment, a new GUID when
 * it has none, saving only when asked. The two lookup methods query the CRM Meetings module
 * through the shared SingletonServiceCRM connection and session id, turning one identifier into
 * the other, and MeetingExistsInCRM checks a record's deleted flag. IsHoliday matches appointment
 * categories against a fixed list of words, and CalendarItem_Deleted appends a line to a local
 * file for appointments not moved into the configured meetings folder.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;
using System.IO;
using Torratia.cz.crmserver;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using log4net;

namespace Torratia
{
    public static class MeetingHelper
    {
        private static ILog Log = LogManager.GetLogger(typeof(MeetingHelper));
        /// <summary>
        /// Holiday words in several languages, which IsHoliday compares case-insensitively.
        /// </summary>
        private static string[] _holidays = { "svátek", "holiday", "sviatok", "wakacje", "vacanza", "vacaciones", "urlaub" };
        /// <summary>
        /// Returns the same array instance, so a caller that writes into it changes what IsHoliday
        /// matches.
        /// </summary>
        public static string[] Holidays { get { return MeetingHelper._holidays; } }

        /// <summary>
        /// Doubles each single quote, e.g. a'b becomes a''b, the usual escaping for a value inside
        /// a single-quoted SQL literal; null stays null.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the CRM id of the first meeting matched by the ACM id query, or an empty string
        /// when Connect fails, the call throws, or nothing matches.
        /// </summary>
        public static string GetMeetingCrmIdByAcmId(string acmId)
        {
            get_entry_list_result_version2 result = null;
            string[] select_fields = { "id" };
            link_name_to_fields_array[] link_array = new link_name_to_fields_array[0];

            // When Connect returns false, result stays null and the method falls through to the
            // empty-string return.
            if (SingletonServiceCRM.Instance.Connect())
            {
                StringBuilder query = new StringBuilder(string.Format(QueryStrings.queryGetMeetingIdByAcm, EscapeQueryValue(acmId)));
                try
                {
                    result = SingletonServiceCRM.Instance.GetEntryList(
                             Torratia.Properties.Settings.Default.SugarSessionID,
                             ModuleType.Meetings.ToString(),
                             query.ToString(),
                             "",
                             0,
                             select_fields,
                             link_array,
                             Int32.MaxValue,
                             0,
                             false);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex);
                    return string.Empty;
                }
            }

            // When several meetings match, only the first entry is used.
            if (result != null && result.entry_list != null && result.entry_list.Count() > 0)
            {
                return Helper.Get_value_by_name(result.entry_list[0].name_value_list, "id");
            }

            return string.Empty;
        }

        /// <summary>
        /// Mirror of GetMeetingCrmIdByAcmId: reads acm_id_c of the first matching meeting, with the
        /// same empty-string results on failure or no match.
        /// </summary>
        public static string GetMeetingAcmIdByCrmId(string crmId)
        {
            get_entry_list_result_version2 result = null;
            string[] select_fields = { "acm_id_c" };
            link_name_to_fields_array[] link_array = new link_name_to_fields_array[0];

            if (SingletonServiceCRM.Instance.Connect())
            {
                StringBuilder query = new StringBuilder(string.Format(QueryStrings.queryGetMeetingAcmIdByCrm, EscapeQueryValue(crmId)));
                try
                {

                    result = SingletonServiceCRM.Instance.GetEntryList(
                         Torratia.Properties.Settings.Default.SugarSessionID,
                         ModuleType.Meetings.ToString(),
                         query.ToString(),
                         "",
                         0,
                         select_fields,
                         link_array,
                         Int32.MaxValue,
                         0,
                         false);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex);
                    return string.Empty;
                }
            }

            if (result != null && result.entry_list != null && result.entry_list.Count() > 0)
            {
                return Helper.Get_value_by_name(result.entry_list[0].name_value_list, "acm_id_c");
            }

            return string.Empty;
        }

        /// <summary>
        /// eventName is not used; returns null when ACMID is missing or has no value, otherwise the
        /// value's string form.
        /// </summary>
        public static string GetAppointmentCustomId(AppointmentItem appointment, string eventName)
        {
            UserProperty idProp = appointment.UserProperties.Find("ACMID", true);
            if (idProp != null && idProp.Value != null)
            {
                return idProp.Value.ToString();
            }
            return null;
        }

        /// <summary>
        /// Stores newId, or a fresh GUID string when newId is null or empty; the item is not saved
        /// here, so the caller must Save for the value to persist.
        /// </summary>
        public static void SetAppointmentCustomId(AppointmentItem appointment, string eventName, string newId = null)
        {
            appointment.UserProperties.Add("ACMID", OlUserPropertyType.olText, true, Type.Missing);
            appointment.UserProperties["ACMID"].Value = !String.IsNullOrEmpty(newId) ? newId : Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns an empty string for any object that is neither an AppointmentItem nor a
        /// MeetingItem.
        /// </summary>
        public static string CheckAppointmentId(Object item, string eventName, Folder calendarFolder, bool synch = false)
        {
            AppointmentItem appointment = null;
            if (item is AppointmentItem)
            {
                appointment = item as AppointmentItem;
            }
            else if (item is MeetingItem)
            {
                // Passing false to GetAssociatedAppointment asks Outlook not to add the meeting to
                // the calendar just to get its appointment.
                appointment = (item as MeetingItem).GetAssociatedAppointment(false);
            }
            if (appointment != null)
            {
                // Registers ACMID as a folder-level field once, only when the folder lacks it.
                if (calendarFolder.UserDefinedProperties.Find("ACMID") == null)
                {
                    calendarFolder.UserDefinedProperties.Add("ACMID", OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
                UserProperty crmIdProp = appointment.UserProperties.Find("CRMID", true);
                // The CRMID value is used only for the debug log line below.
                string crmID = crmIdProp != null ? crmIdProp.Value : "N/A";
                Log.Debug(eventName + " - crmId: " + crmID);
                if (string.IsNullOrEmpty(GetAppointmentCustomId(appointment, eventName)))
                {
                    // id entering here
                    SetAppointmentCustomId(appointment, eventName);
                    // Without synch the new id stays on the in-memory item until something else
                    // saves it.
                    if (synch) appointment.Save();
                }
                // Reads the property back, so the caller gets the stored value, whether it existed
                // already or was just created.
                return GetAppointmentCustomId(appointment, eventName);
            }
            return string.Empty;
        }

        public static bool IsHoliday(AppointmentItem appointment)
        {
            var delimiter = Helper.GetDelimiter();
            var subject = appointment.Subject;
            var categories = appointment.Categories;
            // Splits categories on Helper.GetDelimiter and drops empty parts; with delimiter ","
            // the categories "Work,Urlaub" give "work" and "urlaub", and "urlaub" is in the list,
            // so the result is true.
            bool isHoliday = !String.IsNullOrEmpty(appointment.Categories)
                && appointment.Categories.Split(new String[] { delimiter }, StringSplitOptions.RemoveEmptyEntries)
                .Select(cat => cat.ToLower())
                .Intersect(Holidays, StringComparer.InvariantCultureIgnoreCase)
                .Count() > 0;
            Log.Debug(string.Format("IsHoliday: delimiter: {0} subject: {1} categories: {2}, result: {3}", delimiter, subject, categories, isHoliday));
            return isHoliday;
        }

        public static bool MeetingExistsInCRM(Guid meetingId)
        {
            bool result = false;
            // Guid.Empty skips the CRM call and reports false.
            if (meetingId != Guid.Empty)
            {
                get_entry_result_version2 rs;
                try
                {
                    if (SingletonServiceCRM.Instance.Connect())
                    {
                        rs = SingletonServiceCRM.Instance.GetEntry(Torratia.Properties.Settings.Default.SugarSessionID,
                            ModuleType.Meetings.ToString(), meetingId.ToString(), null, new link_name_to_fields_array[0], false);
                        // True only when the first returned record's deleted field equals "0"; an
                        // exception from a missing field or list is caught below and yields false.
                        result = rs != null && rs.entry_list.Length > 0 && rs.entry_list.First().name_value_list.First(v => v.name == "deleted").value == "0";
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error(string.Format("Error determining if meeting id {0} exists in crm, returning false", meetingId), ex);
                    return false;
                }
            }
            Log.Debug(string.Format("Meeting id {0} exists in CRM: {1}", meetingId, result));
            return result;
        }

        /// <summary>
        /// Has the shape of Outlook's BeforeItemMove handler, where MoveTo is null for a permanent
        /// delete; Cancel is never set, so the move always goes ahead.
        /// </summary>
        public static void CalendarItem_Deleted(object Item, MAPIFolder MoveTo, ref bool Cancel)
        {
            Log.Debug("CalendarItem_Deleted MoveTo: " + (MoveTo != null ? MoveTo.EntryID : "null"));
            try
            {
                if (Item is AppointmentItem)
                {
                    AppointmentItem appointment = Item as AppointmentItem;

                    // Moves into the configured meetings folder are ignored; permanent deletes and
                    // moves to any other folder are recorded.
                    if (MoveTo == null || !MoveTo.EntryID.Equals(Torratia.Properties.Settings.Default.OLmeetingsEntryID))
                    {
                        // Records go under the user's roaming application data folder, created on
                        // first use.
                        string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\RENROLIA";
                        Log.Debug("delete item folder path: " + folderPath);

                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }

                        string crmid = string.Empty;
                        UserProperty crmIdProp = appointment.UserProperties.Find("CRMID", true);
                        if (crmIdProp != null)
                        {
                            crmid = crmIdProp.Value;
                        }

                        // Each record is one line "crmid;EntryID;Subject;start date", with crmid
                        // empty when the appointment has no CRMID; the short date follows the
                        // current culture.
                        using (StreamWriter w = File.AppendText(Path.Combine(folderPath, "dm.data")))
                        {
                            w.WriteLine(String.Format("{0};{1};{2};{3}", crmid, appointment.EntryID, appointment.Subject, appointment.Start.ToShortDateString()));
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Errors are only logged, so a failed write never stops the delete.
                Log.Error("CalendarItem_Deleted error", e);
            }
        }
    }
}
