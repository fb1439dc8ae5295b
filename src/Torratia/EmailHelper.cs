/*
 * Looks up email-related records in two places: Outlook folders, through the add-in's session, and
 * CRM entries, through SingletonServiceCRM with the session id kept in the application settings.
 * Each CRM lookup fills a format-string query from QueryStrings with a value passed through
 * EscapeQueryValue, then reads only the first matching entry. GetCrmEmailId yields the email
 * record id that GetContactIdByEmailCrmId and GetContactByEmailId take as input, so they are meant
 * to be chained in that order. On failure these lookups log the exception and return an empty
 * string or null rather than throwing.
 */
using Torratia.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Torratia
{
    public class EmailHelper
    {
        private static log4net.ILog Log = log4net.LogManager.GetLogger(typeof(EmailHelper));

        // Create a dictionary<EntryID , StoreID> from a datatable
        public static Dictionary<string, string> GetDictionaryFromDataTable(DataTable dataTable)
        {
            // A null table gives null, while a table with no usable rows gives an empty
            // dictionary, so callers can tell the two apart.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (dataTable != null)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    try
                    {
                        // A row is kept only if Outlook resolves its folder. If an EntryID
                        // repeats, the first row's StoreID wins and later ones are dropped.
                        if (ThisAddIn.application.Session.GetFolderFromID(dataRow["EntryID"].ToString(), dataRow["StoreID"].ToString()) != null
                            && !dictionary.ContainsKey(dataRow["EntryID"].ToString()))
                        {
                            dictionary.Add(dataRow["EntryID"].ToString(), dataRow["StoreID"].ToString());
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException exc)
                    {
                        // The folder no longer exists or its store is not open: it is left out.
                        Log.Error(exc);
                    }
                }
                return dictionary;
            }
            return null;
        }

        //Get CrmEmailID by EmailAddress
        public static string GetCrmEmailId(string emailAddress)
        {
            StringBuilder query_string = new StringBuilder();
            try
            {
                // The address is upper-cased before escaping, so the query matches on the
                // upper-case form. A null address throws inside the try, so it also ends in an
                // empty string.
                query_string.AppendFormat(QueryStrings.queryGetEmailCRMID, EscapeQueryValue(emailAddress.ToUpper()));
                string[] selectFields = new string[1] { "id" };
                cz.crmserver.link_name_to_fields_array[] linkNameFields = new cz.crmserver.link_name_to_fields_array[0];
                // The request asks for at most one entry and only the id field.
                cz.crmserver.get_entry_list_result_version2 entry_list_result = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.EmailAddresses.ToString(),
                    query_string.ToString(), "", 0,
                    selectFields, linkNameFields,
                    1, 0, false);
                if (entry_list_result != null && entry_list_result.entry_list.Length != 0)
                {
                    // Because "id" is the only selected field, the first name_value of the first
                    // entry holds the email record id.
                    return entry_list_result.entry_list[0].name_value_list[0].value;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
            return string.Empty;
        }

        //Get ContactID By EmailID
        public static string GetContactIdByEmailCrmId(string emailCrmId)
        {
            // An empty id skips the CRM call. A null id throws here because Equals is called on
            // it, so callers must pass a non-null value.
            if (emailCrmId.Equals(string.Empty))
            {
                return string.Empty;
            }

            StringBuilder query_string = new StringBuilder();
            query_string.AppendFormat(QueryStrings.queryGetContactIDbyEmailID, EscapeQueryValue(emailCrmId));
            string[] selectFields = new string[] { "id" };
            cz.crmserver.link_name_to_fields_array[] linkNameFields = new cz.crmserver.link_name_to_fields_array[0];
            cz.crmserver.get_entry_list_result_version2 entry_list_result = null;
            try
            {
                entry_list_result = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID,
                    ModuleType.Contacts.ToString(), query_string.ToString(),
                    "", 0, selectFields, linkNameFields, 1, 0, false);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                return string.Empty;
            }
            // Only the first contact linked to the email id is returned, even if several exist.
            if (entry_list_result.entry_list.Length != 0)
            {
                return entry_list_result.entry_list[0].name_value_list[0].value;
            }
            return string.Empty;
        }

        //Get contact by email id
        public static cz.crmserver.name_value[] GetContactByEmailId(string emailCrmId)
        {
            if (emailCrmId.Equals(string.Empty))
            {
                return null;
            }

            StringBuilder query_string = new StringBuilder();
            query_string.AppendFormat(QueryStrings.queryGetContactIDbyEmailID, EscapeQueryValue(emailCrmId));
            // The same query as GetContactIdByEmailCrmId, but with names added, so the returned
            // array holds id, first_name and last_name pairs.
            string[] selectFields = new string[] { "id","first_name","last_name" };
            cz.crmserver.link_name_to_fields_array[] linkNameFields = new cz.crmserver.link_name_to_fields_array[0];
            cz.crmserver.get_entry_list_result_version2 entry_list_result = null;
            try
            {
                entry_list_result = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID,
                    ModuleType.Contacts.ToString(), query_string.ToString(),
                    "", 0, selectFields, linkNameFields, 1, 0, false);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                return null;
            }
            if (entry_list_result.entry_list.Length != 0)
            {
                return entry_list_result.entry_list[0].name_value_list;
            }
            return null;
        }

        // Returns a dictionary<id,ModuleType>
        public static Dictionary<string, string> GetRelationsForEmail(string emailCrmId)
        {
            Dictionary<string, string> dictRelations = new Dictionary<string, string>();
            // If the connection fails, an empty dictionary is returned, the same as an email with
            // no relations.
            if (SingletonServiceCRM.Instance.Connect())
            {
                cz.crmserver.link_name_to_fields_array[] linkNameFields = new cz.crmserver.link_name_to_fields_array[0];
                string[] selectFields = new string[1] { "id" };
                // The modules are queried one by one in this order. Exceptions from
                // GetRelationships are not caught here and reach the caller.
                foreach (string moduleType in new List<string>() { ModuleType.contacts.ToString(),ModuleType.accounts.ToString(),ModuleType.cases.ToString(),ModuleType.bugs.ToString(),ModuleType.leads.ToString(),ModuleType.opportunities.ToString(),ModuleType.project.ToString(),ModuleType.projecttask.ToString(),ModuleType.tasks.ToString(),ModuleType.users.ToString()})
                {
                    cz.crmserver.get_entry_result_version2 result = SingletonServiceCRM.Instance.GetRelationships(Torratia.Properties.Settings.Default.SugarSessionID,
                        ModuleType.Emails.ToString(), emailCrmId,
                        moduleType, "", selectFields, linkNameFields, 0,
                        "");
                    if (result != null && result.entry_list != null)
                    {
                        for (int i = 0; i < result.entry_list.Length; i++)
                        {
                            // With only "id" selected, each value is a related record id.
                            foreach (cz.crmserver.name_value value in result.entry_list[i].name_value_list)
                            {
                                // If the same id comes back from more than one module, the first
                                // module in the list keeps it.
                                if (!dictRelations.ContainsKey(value.value))
                                {
                                    dictRelations.Add(value.value, moduleType);
                                }
                            }
                        }
                    }
                }
            }
            return dictRelations;
        }

        // Escapes a value before it is placed inside a quoted query literal
        private static string EscapeQueryValue(string value)
        {
            // Null passes through unchanged, so AppendFormat inserts nothing for it.
            if (value == null)
            {
                return null;
            }
            // Backslashes are doubled and single quotes are doubled, so the value cannot end the
            // quoted literal early. For example, a\b'c becomes a\\b''c.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
