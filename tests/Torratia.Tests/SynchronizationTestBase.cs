/*
 * Shared setup for the synchronisation tests. The constructor snapshots every property of
 * Settings.Default and GUI.Default, and Dispose writes back the changed ones and saves, so each
 * test starts from the same settings. Folders come from the fixture or from the static folders the
 * add-in holds, and items are matched to CRM records through their CRMID user property. Each CRM
 * helper logs in first and returns the SOAP entries as field dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.cz.crmserver;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// What the synchronisation tests share: the settings they change are put back after each test (the add-in is
    /// shared by all tests), and the CRM is read and written through the add-in's own SOAP client.
    /// </summary>
    public abstract class SynchronizationTestBase : IDisposable
    {
        /// <summary>
        /// Each setting's value at the start of the test, keyed by setting name. Dispose compares
        /// the current values against these.
        /// </summary>
        private readonly Dictionary<string, object> savedSettings = new Dictionary<string, object>();
        private readonly Dictionary<string, object> savedGui = new Dictionary<string, object>();

        protected SynchronizationTestBase(AddInFixture fixture)
        {
            Fixture = fixture;
            Save(Settings.Default, savedSettings);
            Save(GUI.Default, savedGui);
            // This setting changes after the snapshot is taken, so Dispose puts the earlier value
            // back.
            Settings.Default.OLcontactsEntryID = ((OutlookFolder)fixture.Folder(OlDefaultFolders.olFolderContacts)).EntryID;
        }

        protected AddInFixture Fixture { get; private set; }

        protected OutlookFolder Contacts
        {
            get { return (OutlookFolder)Fixture.Folder(OlDefaultFolders.olFolderContacts); }
        }

        protected OutlookFolder Calendar
        {
            // The add-in's own calendar and tasks folders, so tests create items where the
            // synchronisation reads them.
            get { return (OutlookFolder)ThisAddIn.calendarFolder; }
        }

        protected OutlookFolder Tasks
        {
            get { return (OutlookFolder)ThisAddIn.tasksFolder; }
        }

        /// <summary>A name no other test uses.</summary>
        protected static string Unique(string prefix)
        {
            // The first eight hex digits of a new GUID, so "Order anvils" becomes "Order anvils"
            // followed by a space and eight characters.
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        protected static string CrmIdOf(object item)
        {
            // dynamic lets any item type be passed. The second argument of Find limits the search
            // to custom properties. The result is null when the property is missing or its value
            // is not a string.
            UserProperty property = ((dynamic)item).UserProperties.Find("CRMID", true);
            return property != null ? property.Value as string : null;
        }

        protected static T FindByCrmId<T>(OutlookFolder folder, string crmId) where T : OutlookItem
        {
            // Scans the whole folder and returns the first item of type T whose CRMID matches,
            // ignoring case, or null if none matches.
            return folder.Contents.OfType<T>().FirstOrDefault(item => string.Equals(CrmIdOf(item), crmId, StringComparison.OrdinalIgnoreCase));
        }

        #region CRM

        protected static void Connect()
        {
            // Every CRM helper calls this first, then passes the session id held in
            // Settings.Default.SugarSessionID.
            Assert.True(SingletonServiceCRM.Instance.Connect(), "Cannot log in to the stand-in CRM.");
        }

        /// <summary>The records of the module that the query selects, as field dictionaries.</summary>
        protected static IList<IDictionary<string, string>> CrmFind(string module, string query, params string[] fields)
        {
            return CrmFind(module, query, false, fields);
        }

        protected static IList<IDictionary<string, string>> CrmFind(string module, string query, bool deleted, params string[] fields)
        {
            Connect();
            // The call uses no order, offset 0, no linked fields and at most 1000 records. deleted
            // is sent as 1 or 0 to include or leave out records marked deleted.
            get_entry_list_result_version2 result = SingletonServiceCRM.Instance.GetEntryList(Settings.Default.SugarSessionID, module, query, "", 0,
                fields, new link_name_to_fields_array[0], 1000, deleted ? 1 : 0, false);
            return result.entry_list.Select(ToDictionary).ToList();
        }

        protected static IDictionary<string, string> CrmGet(string module, string id, params string[] fields)
        {
            Connect();
            get_entry_result_version2 result = SingletonServiceCRM.Instance.GetEntry(Settings.Default.SugarSessionID, module, id, fields,
                new link_name_to_fields_array[0], false);
            // Single throws unless exactly one entry comes back.
            return result.entry_list.Select(ToDictionary).Single();
        }

        protected static IList<IDictionary<string, string>> CrmRelated(string module, string id, string link, params string[] fields)
        {
            Connect();
            get_entry_result_version2 result = SingletonServiceCRM.Instance.GetRelationships(Settings.Default.SugarSessionID, module, id, link, "",
                fields, new link_name_to_fields_array[0], 0, "");
            return result.entry_list.Select(ToDictionary).ToList();
        }

        /// <summary>Creates or (with an "id") updates a record; returns its id.</summary>
        protected static string CrmSet(string module, params string[] namesAndValues)
        {
            Connect();
            var values = new List<name_value>();
            // Names and values alternate, so ("id", x, "name", y) gives two pairs. An odd count
            // throws an IndexOutOfRangeException on the last name.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                values.Add(new name_value { name = namesAndValues[i], value = namesAndValues[i + 1] });
            }

            return SingletonServiceCRM.Instance.SetEntry(Settings.Default.SugarSessionID, module, values.ToArray()).id;
        }

        protected static void CrmRelate(string module, string id, string link, params string[] relatedIds)
        {
            Connect();
            SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID, module, id, link, relatedIds, new name_value[0], 0);
        }

        protected static string CrmDate(DateTime time)
        {
            // Converts to UTC and formats to the second with the invariant culture. For example,
            // 09:00 local at UTC+1 gives 08:00:00.
            return time.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static IDictionary<string, string> ToDictionary(entry_value entry)
        {
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (name_value field in entry.name_value_list)
            {
                // If a field name repeats, the last value is kept. Lookups ignore case.
                fields[field.name] = field.value;
            }

            return fields;
        }

        #endregion

        /// <summary>
        /// Runs after each test, so the next test in the shared add-in sees the snapshot values.
        /// </summary>
        public void Dispose()
        {
            Restore(Settings.Default, savedSettings);
            Restore(GUI.Default, savedGui);
        }

        /// <summary>
        /// Reads the current value of every property of the settings class.
        /// </summary>
        private static void Save(ApplicationSettingsBase settings, Dictionary<string, object> values)
        {
            foreach (SettingsProperty property in settings.Properties)
            {
                values[property.Name] = settings[property.Name];
            }
        }

        private static void Restore(ApplicationSettingsBase settings, Dictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
            {
                // Only the settings that differ from the snapshot are assigned. Save then persists
                // the whole set.
                if (!Equals(settings[value.Key], value.Value))
                {
                    settings[value.Key] = value.Value;
                }
            }

            settings.Save();
        }
    }
}
