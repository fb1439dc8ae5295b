/*
 * Static helpers shared by the add-in's synchronisations and windows. They build and read SugarCRM
 * name_value pairs, map EntityType values to CRM module names and localized labels, format dates
 * for the CRM, edit Outlook category texts, and derive SMTP addresses from Outlook address
 * entries. They also encrypt and decrypt stored text with AES keyed from a passphrase, and run CRM
 * queries through SingletonServiceCRM. Every CRM call passes the session id kept in
 * Properties.Settings.Default.SugarSessionID, so a session must exist first; LoadModules and
 * LoadDocumentCategories call Connect themselves. Some failures are logged and turned into a
 * default (null, empty, 0), while the relation helpers log and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using ObjectDumper;
using Microsoft.Office.Interop.Outlook;
using Torratia.cz.crmserver;
using Exception = System.Exception;

namespace Torratia
{
    /// <summary>
    /// Shared helpers of the synchronisations and windows: CRM values and look-ups, e-mail addresses, dates, texts.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Logger for every message this class writes; most catch blocks log here before returning
        /// their default.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Helper));

        /// <summary>
        /// Property tag read through PropertyAccessor.GetProperty in GetEmailAddress, to get the
        /// SMTP address of an Exchange entry whose Address is not an SMTP address.
        /// </summary>
        internal const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

        /// <summary>
        /// Resource keys of the localized labels for nine entity types, used both ways: type to
        /// label in GetSearchEntityTypeText and label to type in GetEntityType. Target and User
        /// have no key here, so those two directions never yield them.
        /// </summary>
        private static readonly Dictionary<EntityType, string> EntityTypeTextKeys = new Dictionary<EntityType, string>
        {
            { EntityType.AccountEntityType, "cbAccounts" },
            { EntityType.BugEntityType, "cbBugs" },
            { EntityType.CaseEntityType, "cbCases" },
            { EntityType.ContactEntityType, "cbContacts" },
            { EntityType.LeadEntityType, "cbLeads" },
            { EntityType.OpportunityEntityType, "cbOpport" },
            { EntityType.ProjectEntityType, "cbProjects" },
            { EntityType.ProjectTaskEntityType, "cbProjectTasks" },
            { EntityType.TaskEntityType, "cbTasks" }
        };

        /// <summary>
        /// CRM module names for eleven entity types, read by GetCrmEntityTypeText; the names are
        /// the server's module keys exactly as written, so they are not all plural.
        /// </summary>
        private static readonly Dictionary<EntityType, string> EntityTypeModules = new Dictionary<EntityType, string>
        {
            { EntityType.AccountEntityType, "Accounts" },
            { EntityType.BugEntityType, "Bugs" },
            { EntityType.CaseEntityType, "Cases" },
            { EntityType.ContactEntityType, "Contacts" },
            { EntityType.LeadEntityType, "Leads" },
            { EntityType.OpportunityEntityType, "Opportunities" },
            { EntityType.ProjectEntityType, "Project" },
            { EntityType.ProjectTaskEntityType, "ProjectTask" },
            { EntityType.TargetEntityType, "Prospects" },
            { EntityType.TaskEntityType, "Tasks" },
            { EntityType.UserEntityType, "Users" }
        };

        #region CRM values

        /// <summary>
        /// Builds one field of a SugarCRM request; a null value is passed on as null.
        /// </summary>
        public static name_value Get_name_value(string name, string value)
        {
            return new name_value { name = name, value = value };
        }

        /// <summary>
        /// A CRM date: date and time in UTC ("yyyy-MM-dd HH:mm:ss"), or the date alone ("yyyy-MM-dd").
        /// </summary>
        public static name_value Get_name_value(string name, DateTime value, bool withTime)
        {
            // With time, ToUniversalTime treats an Unspecified kind as local, so 09:30 at UTC+2 is
            // sent as 07:30. Without time, the date is written as given, with no conversion to
            // UTC.
            return Get_name_value(name, withTime
                ? value.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                : value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns the value of the first pair with exactly this name (case-sensitive), or null
        /// when the list is null or has no such pair.
        /// </summary>
        public static string Get_value_by_name(name_value[] list, string name)
        {
            if (list == null)
            {
                return null;
            }

            // Null entries in the list are skipped rather than dereferenced.
            name_value found = list.FirstOrDefault(nv => nv != null && nv.name == name);
            return found != null ? found.value : null;
        }

        /// <summary>
        /// Replaces the characters that XML (and so the SOAP request) cannot carry.
        /// </summary>
        public static string RemoveSpecialChars(string text, string replacement)
        {
            // Null and empty text come back unchanged rather than as the replacement.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // A character beyond the basic plane is a pair of surrogates, which XML carries; a surrogate alone is replaced.
            return Regex.Replace(text, @"[^\u0009\u000A\u000D\u0020-\uFFFD]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]", replacement);
        }

        /// <summary>
        /// The categories of an Outlook item (one text, the names separated by the list separator) with the category added
        /// once or taken away; the other categories stay.
        /// </summary>
        public static string ChangeCategory(string categories, string category, bool add)
        {
            // The separator comes from the current culture, so the same stored text can split
            // differently under another regional setting.
            string delimiter = GetDelimiter();
            // Null categories count as empty. Every existing copy of the category is dropped
            // first, so adding never duplicates it and removing clears all copies. Example with
            // ";": "A; CRM; B", "CRM", add gives "A; B; CRM" (the category moves to the end).
            List<string> names = (categories ?? string.Empty).Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => name.Trim()).Where(name => name.Length > 0 && name != category).ToList();
            if (add)
            {
                names.Add(category);
            }

            // Joins with separator plus space, the form Outlook shows; the trimming above lets
            // either form be read back.
            return string.Join(delimiter + " ", names);
        }

        public static string ConvertCollectionToString(IEnumerable<string> collection)
        {
            // Comma-joined without spaces or quoting; an empty collection gives an empty string.
            return string.Join(",", collection);
        }

        public static string ToUppercaseFirst(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Uses the current culture's upper-casing for the first character only; the rest stays
            // as given.
            return char.ToUpper(text[0]) + text.Substring(1);
        }

        public static string GetCountryKey(string countryName)
        {
            string key;
            // ThisAddIn.countryCollection maps a country name to its key; the empty check keeps a
            // null name away from TryGetValue.
            if (!string.IsNullOrEmpty(countryName) && ThisAddIn.countryCollection.TryGetValue(countryName, out key))
            {
                return key;
            }

            // An unknown or empty name is returned as it came, so the caller still gets some
            // value.
            return countryName;
        }

        public static string GetCrmReccurenceType(RecurrencePattern pattern)
        {
            switch (pattern.RecurrenceType)
            {
                case OlRecurrenceType.olRecursDaily:
                    return "Daily";
                case OlRecurrenceType.olRecursWeekly:
                    return "Weekly";
                case OlRecurrenceType.olRecursMonthly:
                // Both monthly Outlook patterns (by day of month and by nth weekday) become
                // "Monthly"; the detail of which day is not carried in this value.
                case OlRecurrenceType.olRecursMonthNth:
                    return "Monthly";
                default:
                    // Every other type, including both yearly patterns, falls here, so any
                    // unlisted recurrence type is also reported as "Yearly".
                    return "Yearly";
            }
        }

        public static string GetCrmEntityTypeText(EntityType entityType)
        {
            string module;
            // Types missing from EntityTypeModules, such as UnknownEntityType, give an empty
            // string, not an exception.
            return EntityTypeModules.TryGetValue(entityType, out module) ? module : string.Empty;
        }

        public static EntityType GetEntityType(string localizedName, CultureInfo culture, ResourceManager resources)
        {
            // Compares the label text in the given culture with each entry's localized string and
            // returns the first type whose label matches. A label not found, or one from another
            // culture, gives UnknownEntityType.
            foreach (KeyValuePair<EntityType, string> textKey in EntityTypeTextKeys)
            {
                if (resources.GetString(textKey.Value, culture) == localizedName)
                {
                    return textKey.Key;
                }
            }

            return EntityType.UnknownEntityType;
        }

        public static string GetSearchEntityTypeText(EntityType entityType, CultureInfo culture, ResourceManager resources)
        {
            string textKey;
            // Types without a label key give an empty string without asking the resources.
            return EntityTypeTextKeys.TryGetValue(entityType, out textKey) ? resources.GetString(textKey, culture) : string.Empty;
        }

        #endregion

        #region Settings, culture, dates

        public static CultureInfo GetCulture()
        {
            string language = Properties.Settings.Default.Language;
            // An empty Language setting falls back to Czech; CreateSpecificCulture turns a neutral
            // name like "cs" into a specific culture.
            return CultureInfo.CreateSpecificCulture(string.IsNullOrEmpty(language) ? "cs" : language);
        }

        /// <summary>
        /// The date a synchronisation starts from: the date of its last run, else the legacy date, else the date chosen in the configuration.
        /// </summary>
        public static DateTime GetLatestSyncDate(DateTime lastSynchronization, DateTime legacyLastSynchronization, DateTime configuredDate)
        {
            // DateTime.MinValue marks a date that was never stored, so each source is used only
            // when it holds a real value.
            if (!lastSynchronization.Equals(DateTime.MinValue))
            {
                return lastSynchronization;
            }

            if (!legacyLastSynchronization.Equals(DateTime.MinValue))
            {
                return legacyLastSynchronization;
            }

            return configuredDate;
        }

        /// <summary>
        /// Seconds that the CRM server's clock is ahead of this computer's.
        /// </summary>
        public static double GetTimeDifference()
        {
            try
            {
                // Read before the server call, so the time the call takes is counted in the
                // difference too.
                DateTime localTime = DateTime.UtcNow;
                get_server_info_result serverInfo = SingletonServiceCRM.Instance.GetServerInfo();
                // gmt_time is parsed as UTC with the exact format; any other format throws and
                // lands in the catch.
                DateTime serverTime = DateTime.SpecifyKind(
                    DateTime.ParseExact(serverInfo.gmt_time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), DateTimeKind.Utc);

                // The server's time has whole seconds: only whole seconds of difference count.
                return Math.Truncate((serverTime - localTime).TotalSeconds);
            }
            catch (Exception ex)
            {
                Log.Warn("Cannot get the time of the CRM server, no time difference is used.", ex);
                // Any failure, whether of connection or parsing, gives 0, which looks the same as
                // clocks in step.
                return 0;
            }
        }

        public static string GetDelimiter()
        {
            // The list separator of the current culture, e.g. ";" or ",", as Outlook uses it
            // between category names.
            return CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }

        public static string Encrypt(string plainText, string key)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                // Null and empty text are returned without encryption, and Decrypt passes them
                // back the same way.
                return plainText;
            }

            using (SymmetricAlgorithm cipher = CreateCipher(key))
            using (ICryptoTransform encryptor = cipher.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                // Text is encrypted as UTF-8 and the cipher bytes are stored as Base64, the form
                // Decrypt expects.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return cipherText;
            }

            try
            {
                using (SymmetricAlgorithm cipher = CreateCipher(key))
                using (ICryptoTransform decryptor = cipher.CreateDecryptor())
                {
                    byte[] encrypted = Convert.FromBase64String(cipherText);
                    // Only succeeds with the same key string that Encrypt was given, since both
                    // derive key and IV from it alone.
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
                }
            }
            catch (Exception ex)
            {
                Log.Error("Cannot decrypt the stored password.", ex);
                // A wrong key, bad Base64 or damaged data gives an empty string after logging;
                // callers cannot tell this from an empty stored value.
                return string.Empty;
            }
        }

        private static SymmetricAlgorithm CreateCipher(string key)
        {
            // Aes.Create defaults to CBC mode with PKCS7 padding, so Encrypt and Decrypt need no
            // mode settings of their own.
            SymmetricAlgorithm cipher = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 of the UTF-8 key yields 32 bytes, making this a 256-bit AES key for any
                // length of passphrase.
                cipher.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }

            using (MD5 md5 = MD5.Create())
            {
                // MD5 yields 16 bytes, the AES block size an IV needs; it depends only on the key,
                // so the same key and text always give the same output.
                cipher.IV = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            }

            return cipher;
        }

        #endregion

        #region E-mail addresses

        public static bool IsValidEmailAddress(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static string GetEmailAddress(AddressEntry addressEntry)
        {
            if (addressEntry == null)
            {
                return string.Empty;
            }

            // "EX" entries hold an Exchange address in Address, so the SMTP address is read from
            // the property instead. The "as" cast gives null if the property is not a string.
            if (addressEntry.Type == "EX")
            {
                return addressEntry.PropertyAccessor.GetProperty(PR_SMTP_ADDRESS) as string;
            }

            return addressEntry.Address;
        }

        public static string GetSenderEmailAddress(MailItem mailItem)
        {
            // When Outlook gives no Sender entry, the raw SenderEmailAddress is used, which may be
            // in a non-SMTP form.
            return mailItem.Sender != null ? GetEmailAddress(mailItem.Sender) : mailItem.SenderEmailAddress;
        }

        public static string GetCurrentUserEmailAddress()
        {
            // Needs ThisAddIn.application to be set, so it only works once the add-in has started.
            return GetEmailAddress(ThisAddIn.application.Session.CurrentUser.AddressEntry);
        }

        /// <summary>
        /// All three ref outputs are always overwritten, with an empty string for a kind that has
        /// no recipients.
        /// </summary>
        public static void DecodeEmailRecipients(Recipients recipients, ref string toAddr, ref string ccAddr, ref string bccAddr)
        {
            var to = new List<string>();
            var cc = new List<string>();
            var bcc = new List<string>();
            foreach (Recipient recip in recipients)
            {
                // Recipients without an address are skipped. The others are added with Address as
                // Outlook reports it, without the Exchange lookup of GetEmailAddress.
                if (string.IsNullOrEmpty(recip.Address))
                {
                    continue;
                }

                if (recip.Type == (int)OlMailRecipientType.olTo)
                    to.Add(recip.Address);

                if (recip.Type == (int)OlMailRecipientType.olCC)
                    cc.Add(recip.Address);

                if (recip.Type == (int)OlMailRecipientType.olBCC)
                    bcc.Add(recip.Address);
            }

            // Addresses are comma-joined in Outlook's recipient order, the same form as
            // ConvertCollectionToString.
            toAddr = string.Join(",", to);
            ccAddr = string.Join(",", cc);
            bccAddr = string.Join(",", bcc);
        }

        #endregion

        #region CRM look-ups

        public static ICollection<string> GetUserIdCollectionByEmail(string email)
        {
            // An empty address returns an empty list without asking the CRM.
            if (string.IsNullOrEmpty(email))
            {
                return new List<string>();
            }

            // The address is upper-cased to match the email_address_caps column, and single quotes
            // are doubled so the value stays one SQL literal. Deleted users and deleted links are
            // excluded.
            string query = "users.deleted = 0 AND users.id IN (SELECT bean_id FROM email_addr_bean_rel eabr JOIN email_addresses ea ON (eabr.email_address_id = ea.id) "
                + "WHERE bean_module = 'Users' AND ea.email_address_caps = '" + email.ToUpper().Replace("'", "''") + "' AND eabr.deleted=0)";
            return GetEntryIds(ModuleType.Users.ToString(), query);
        }

        public static ICollection<string> GetCrmContactIdsForEmail(string email)
        {
            // Each contact's id field only; a contact missing "id" adds null to the list.
            return GetContactsForEmail(email, new[] { "id" }).Select(contact => Get_value_by_name(contact, "id")).ToList();
        }

        /// <summary>
        /// The CRM contacts having the address; when there are several, the user chooses among them.
        /// </summary>
        public static ICollection<string> GetDuplicitySelectContactId(string email)
        {
            // Names are requested as well so that several matches can be shown to the user.
            IList<name_value[]> contacts = GetContactsForEmail(email, new[] { "id", "first_name", "last_name" });
            List<string> ids = contacts.Select(contact => Get_value_by_name(contact, "id")).ToList();
            // With zero or one contact no window is shown and the list is returned as is.
            if (ids.Count < 2)
            {
                return ids;
            }

            using (var duplicityWindow = new ContactDuplicityWindow())
            {
                duplicityWindow.SetLabel(email);
                foreach (name_value[] contact in contacts)
                {
                    // Items are added in the same order as ids, so an index chosen in the window
                    // maps straight back to ids. Trim drops the space when a first or last name is
                    // missing.
                    duplicityWindow.checkedListBox1.Items.Add(
                        string.Format("{0} {1}", Get_value_by_name(contact, "first_name"), Get_value_by_name(contact, "last_name")).Trim());
                }

                duplicityWindow.ShowDialog();
                if (duplicityWindow.ReturnValue == null)
                {
                    // A null ReturnValue gives null, not an empty list, so callers must handle
                    // both results.
                    return null;
                }

                // Example: three matches with the first and third checked give ids[0] and ids[2].
                return duplicityWindow.ReturnValue.Select(index => ids[index]).ToList();
            }
        }

        public static string GetAccountIdForContactId(string contactId)
        {
            // Null when the contact has no account; an empty contactId throws from
            // GetCrmContactRelationToAccounts.
            return Get_value_by_name(GetContactRelatedAccount(contactId), "id");
        }

        public static name_value[] GetContactRelatedAccount(string contactId)
        {
            get_entry_result_version2 accounts = GetCrmContactRelationToAccounts(contactId);
            if (accounts == null || accounts.entry_list == null || accounts.entry_list.Length == 0)
            {
                return null;
            }

            // Only the first related account is returned, even when the contact has several.
            return accounts.entry_list[0].name_value_list;
        }

        public static void SetContactUserRelationship(string contactId)
        {
            // Links the contact to the signed-in user, whose id is kept in settings, through the
            // "user_sync" link.
            CreateCrmRelationBetweenContactAndUser(contactId, new[] { Properties.Settings.Default.SugarUserID });
        }

        /// <summary>
        /// The link from the module's records to their account.
        /// </summary>
        public static string GetRelationshipName(string moduleName)
        {
            switch (moduleName)
            {
                case "Contacts":
                case "Opportunities":
                    return "accounts";
                case "Quotes":
                    return "billing_accounts";
                default:
                    // Modules with no known account link give null, and the caller must not query
                    // with it.
                    return null;
            }
        }

        public static string GetRelatedAccountName(string moduleName, string recordId, string relationshipName)
        {
            try
            {
                get_entry_result_version2 accounts = SingletonServiceCRM.Instance.GetRelationships(Properties.Settings.Default.SugarSessionID,
                    moduleName, recordId, relationshipName, "", new[] { "id", "name" }, new link_name_to_fields_array[0], 0, "");
                if (accounts != null && accounts.entry_list != null && accounts.entry_list.Length > 0)
                {
                    return Get_value_by_name(accounts.entry_list[0].name_value_list, "name");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the method returns null, the same result as a record with
                // no account.
                Log.Error(string.Format("Error by getting the account of {0} {1}.", moduleName, recordId), ex);
            }

            return null;
        }

        /// <summary>
        /// Fills Settings.AvailableModules with "key-label;..." of the CRM's modules; the last entry stands for all of them.
        /// </summary>
        public static void LoadModules()
        {
            try
            {
                if (!SingletonServiceCRM.Instance.Connect())
                {
                    // When Connect fails the stored setting is left unchanged rather than cleared.
                    return;
                }

                module_list moduleList = SingletonServiceCRM.Instance.GetAvailableModules(Properties.Settings.Default.SugarSessionID, "default");
                // "-" separates key from label and ";" separates entries, so dashes in labels
                // become spaces; keys are written unchanged. A key "Accounts" with label
                // "Accounts" becomes "Accounts-Accounts".
                IEnumerable<string> modules = moduleList.modules.Select(module => module.module_key + "-" + module.module_label.Replace("-", " "));
                // The last entry "All-All" stands for all modules.
                Properties.Settings.Default.AvailableModules = string.Join(";", modules.Concat(new[] { "All-All" }));
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Error("Error by loading the modules of CRM.", ex);
            }
        }

        /// <summary>
        /// Fills Settings.DocumentCategories with "label-key;..." of the CRM's document categories.
        /// </summary>
        public static void LoadDocumentCategories()
        {
            try
            {
                if (!SingletonServiceCRM.Instance.Connect())
                {
                    return;
                }

                new_module_fields fields = SingletonServiceCRM.Instance.GetModuleFields(Properties.Settings.Default.SugarSessionID,
                    ModuleType.Documents.ToString(), new[] { "category_id" });
                // First throws when the server sends no category_id field; the catch below logs it
                // and the settings stay unchanged.
                field categoryField = fields.module_fields.First(f => f.name == "category_id");
                IEnumerable<string> categories = categoryField.options
                    .Where(option => !string.IsNullOrEmpty(option.name))
                    .Select(option => option.value.Replace("-", " ") + "-" + option.name);
                Properties.Settings.Default.DocumentCategories = string.Join(";", categories);
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Error("Error by loading the document categories of CRM.", ex);
            }
        }

        public static get_entry_result_version2 GetCrmContactRelationToAccounts(string crmContactId)
        {
            if (string.IsNullOrEmpty(crmContactId))
            {
                // An empty contact id is refused before any server call.
                throw new ArgumentNullException();
            }

            string[] selectFields = { "id", "name" };
            link_name_to_fields_array[] linkNameToFields = { };

            try
            {
                return SingletonServiceCRM.Instance.GetRelationships(Properties.Settings.Default.SugarSessionID,
                    ModuleType.Contacts.ToString(), crmContactId, ModuleType.accounts.ToString(),"",
                    selectFields, linkNameToFields, 0, "");
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Error by getting crm account relations to crm contact with id {0}.", crmContactId), exc);
                // The error is logged here and then passed on, so callers see the failure as well.
                throw exc;
            }
        }

        /// <summary>
        /// Create CRM relation between contact and user.
        /// </summary>
        public static void CreateCrmRelationBetweenContactAndUser(string crmContactId, string[] crmUserIds)
        {
            #region Precondition
            if (string.IsNullOrEmpty(crmContactId) || crmUserIds == null)
            {
                // Only a null array is refused; an empty array of user ids reaches the server.
                throw new ArgumentNullException();
            }
            #endregion

            // Set user contact relation.
            try
            {
                SingletonServiceCRM.Instance.SetRelationship(
                    Properties.Settings.Default.SugarSessionID,
                    ModuleType.Contacts.ToString(),
                    crmContactId,
                    "user_sync",
                    crmUserIds,
                    null, 0);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Error by setting relation between contact id {0} and user id's {1}.",
                    crmContactId, crmUserIds.DumpToString("crmUserIds")), e);
                throw e;
            }
        }

        private static IList<name_value[]> GetContactsForEmail(string email, string[] selectFields)
        {
            if (string.IsNullOrEmpty(email))
            {
                return new List<name_value[]>();
            }

            // The same quoted, upper-cased address fills both uses of the placeholder, so it is
            // compared with the upper-case column and with the stored address.
            string query = string.Format(QueryStrings.queryGetContactIdsByEmailAddresses, "'" + email.ToUpper().Replace("'", "''") + "'");
            // Offset 0 and Int32.MaxValue as maximum ask for all matching contacts in one call;
            // deleted contacts are not asked for.
            get_entry_list_result_version2 result = SingletonServiceCRM.Instance.GetEntryList(Properties.Settings.Default.SugarSessionID,
                ModuleType.Contacts.ToString(), query, "", 0, selectFields, new link_name_to_fields_array[0], Int32.MaxValue, 0, false);
            if (result == null || result.entry_list == null)
            {
                return new List<name_value[]>();
            }

            // Each contact is returned as its own field list, in the server's order.
            return result.entry_list.Select(entry => entry.name_value_list).ToList();
        }

        private static ICollection<string> GetEntryIds(string moduleName, string query)
        {
            get_entry_list_result_version2 result = SingletonServiceCRM.Instance.GetEntryList(Properties.Settings.Default.SugarSessionID,
                moduleName, query, "", 0, new[] { "id" }, new link_name_to_fields_array[0], Int32.MaxValue, 0, false);
            if (result == null || result.entry_list == null)
            {
                return new List<string>();
            }

            // Entries without an "id" field add null to the result.
            return result.entry_list.Select(entry => Get_value_by_name(entry.name_value_list, "id")).ToList();
        }

        #endregion
    }
}
