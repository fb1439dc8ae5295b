/*
 * Looks up CRM contacts through the web service held by SingletonServiceCRM.
 * GetContactIdForEmailAddress checks an address, builds its query inline and returns the first
 * contact id found. GetUserContacts fills a query template with a user id and returns the raw
 * entries sorted by last name. Both double single quotes in values before placing them into query
 * text.
 */
using System;
using log4net;
using System.Text;
using Torratia.cz.crmserver;

namespace Torratia
{
    public class ContactHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ContactHelper));

        public static string GetContactIdForEmailAddress(string email)
        {
            if (String.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException("Contact email address is undefined.");
            }

            if (!Helper.IsValidEmailAddress(email))
            {
                throw new ArgumentException($"Contact email address {email} has bad format.");
            }

            string query = "contacts.assigned_user_id = '" + Properties.Settings.Default.SugarUserID?.Replace("'", "''") +
                "' AND contacts.deleted = 0 AND contacts.id IN (SELECT bean_id FROM email_addr_bean_rel eabr JOIN email_addresses ea ON (eabr.email_address_id = ea.id) "
                + "WHERE bean_module = 'Contacts' AND ea.email_address_caps = '" + email.Replace("'", "''") + "' AND eabr.deleted=0)";
            var nameValueList = new[]
                {
                    "id"
                };
            link_name_to_fields_array[] linkArray = new link_name_to_fields_array[0];
            cz.crmserver.get_entry_list_result_version2 nres = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID,
                ModuleType.Contacts.ToString(), query, "",
                0, nameValueList, linkArray, Int32.MaxValue, 0, false);


            // Only id is requested, but every field of every entry is scanned. The first id found
            // wins, so with two matching contacts the one the server lists first is returned. Null
            // means no match or no result.
            if (nres != null && nres.entry_list != null && nres.entry_list.Length != 0)
            {
                for (int i = 0; i < nres.entry_list.Length; i++)
                {
                    for (int j = 0; j < nres.entry_list[i].name_value_list.Length; j++)
                    {
                        if (nres.entry_list[i].name_value_list[j].name == "id")
                        {
                            return nres.entry_list[i].name_value_list[j].value;
                        }
                    }
                }
            }
            return null;
        }

        public static entry_value[] GetUserContacts(string userId, string[] columns)
        {
            // An empty id returns null without calling the service.
            if (userId.Equals(string.Empty))
            {
                return null;
            }
            try
            {
                StringBuilder queryGetUserContacts = new StringBuilder();
                queryGetUserContacts.AppendFormat(
                    QueryStrings.queryGetUserContacts,
                    userId.Replace("'", "''"));

                link_name_to_fields_array[] linkArray = new link_name_to_fields_array[0];
                cz.crmserver.get_entry_list_result_version2 nres = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID,
                    ModuleType.Contacts.ToString(), queryGetUserContacts.ToString(), "last_name", 0, columns, linkArray, 0, 0, false);

                // Null comes back both for an empty list and, through the catch, for any failure
                // after logging it, so callers cannot tell the two apart.
                if (nres.entry_list.Length != 0)
                {
                    return nres.entry_list;
                }
                else return null;
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

    }
}
