namespace Torratia
{
    /// <summary>
    /// WHERE fragments of the SugarCRM queries (get_entry_list, get_relationships).
    /// The callers escape the values they put into the placeholders.
    /// </summary>
    public static class QueryStrings
    {
        // {0} = e-mail address in upper case
        public const string queryGetEmailCRMID =
            "email_addresses.email_address_caps = '{0}' AND email_addresses.deleted = 0";

        // {0} = id of the e-mail address record
        public const string queryGetContactIDbyEmailID =
            "contacts.id IN (SELECT bean_id FROM email_addr_bean_rel WHERE email_address_id = '{0}' AND bean_module = 'Contacts' AND deleted = 0)";

        // {0} = list of quoted e-mail addresses: 'a@b.cz', 'C@D.CZ'
        public const string queryGetContactIdsByEmailAddresses =
            "contacts.id IN (SELECT bean_id FROM email_addr_bean_rel eabr JOIN email_addresses ea ON (eabr.email_address_id = ea.id) "
            + "WHERE bean_module = 'Contacts' AND (ea.email_address_caps IN ({0}) OR ea.email_address IN ({0})) AND eabr.deleted = 0)";

        // {0} = user id
        public const string queryGetUserContacts =
            "contacts.id IN (SELECT contact_id FROM contacts_users WHERE user_id = '{0}' AND deleted = 0)";

        // {0} = user id
        public const string queryGetUserEmailId =
            "email_addresses.id IN (SELECT email_address_id FROM email_addr_bean_rel WHERE bean_id = '{0}' AND bean_module = 'Users' AND deleted = 0)";

        // {0} = meeting id of the add-in (acm_id_c: a custom field, which SugarCRM keeps in meetings_cstm, joined to meetings)
        public const string queryGetMeetingIdByAcm = "acm_id_c = '{0}'";

        // {0} = meeting id in CRM
        public const string queryGetMeetingAcmIdByCrm = "meetings.id = '{0}'";

        // {0} = UTC date 'yyyy-MM-dd HH:mm:ss', {1} = user id
        public const string queryLoadMeetingChangesFromCRM =
            "meetings.date_modified > '{0}' AND (meetings.assigned_user_id = '{1}' OR meetings.id IN (SELECT meeting_id FROM meetings_users WHERE user_id = '{1}'))";

        // {0} = UTC date 'yyyy-MM-dd HH:mm:ss', {1} = user id
        public const string queryLoadMeetingStartedFromCRM =
            "meetings.date_start >= '{0}' AND (meetings.assigned_user_id = '{1}' OR meetings.id IN (SELECT meeting_id FROM meetings_users WHERE user_id = '{1}'))";

        public const string queryLoadMeetingDeletedFromCRM = "meetings.deleted = 1";

        // {0} = UTC date 'yyyy-MM-dd HH:mm:ss'
        public const string queryLoadTaskChangesFromCRM = "tasks.date_modified > '{0}'";

        // {0} = UTC date 'yyyy-MM-dd HH:mm:ss'
        public const string queryLoadTaskStartedFromCRM =
            "(tasks.date_start >= '{0}' OR (tasks.date_start IS NULL AND tasks.date_entered >= '{0}'))";

        // {0} = user id
        public const string queryLoadTaskDeletedFromCRM = "tasks.deleted = 1 AND tasks.assigned_user_id = '{0}'";

        // {0} = user id
        public const string queryGetTasksForCRMUser = "tasks.assigned_user_id = '{0}'";

        // {0} = UTC date 'yyyy-MM-dd HH:mm:ss'
        public const string queryLoadContactChangesFromCRM = "contacts.date_modified > '{0}'";

        // {0} = list of quoted meeting ids
        public const string queryImportSelectedMeetingsToOutlook = "meetings.id IN ({0})";

        // {0} = list of quoted task ids
        public const string queryImportSelectedTasksToOutlook = "tasks.id IN ({0})";
    }
}
