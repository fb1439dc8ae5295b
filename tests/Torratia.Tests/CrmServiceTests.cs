/*
 * Exercises the add-in's CRM client singleton and licence client against the server the shared
 * fixture provides, through the same Settings.Default values the add-in itself reads and writes.
 * Nearly every test calls Connect first, because Connect puts the session into
 * Settings.Default.SugarSessionID and the Session property reads it back for each later call.
 * Records a test creates are removed in finally blocks through Delete, and settings a test changes
 * are put back there too. The restore matters because all classes in the "AddIn" collection share
 * one fixture and one set of settings, and xUnit runs them one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Services.Protocols;
using Torratia.com.sugarcrm_addons;
using Torratia.cz.crmserver;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The CRM and licence clients as the add-in uses them (SingletonServiceCRM, SugarREST, License_server),
    /// against the stand-in server that AddInFixture starts.
    /// </summary>
    [Collection("AddIn")]
    public class CrmServiceTests
    {
        private readonly AddInFixture fixture;

        public CrmServiceTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Read on every access rather than cached, so it always reflects the most recent Connect.
        /// </summary>
        private static string Session
        {
            get { return Settings.Default.SugarSessionID; }
        }

        [Fact]
        public void ConnectLogsInAndKeepsTheSessionAndUserId()
        {
            // Clearing both values first means the assertions below can pass only if Connect
            // writes them itself.
            Settings.Default.SugarSessionID = string.Empty;
            Settings.Default.SugarUserID = string.Empty;

            Assert.True(SingletonServiceCRM.Instance.Connect());

            Assert.False(string.IsNullOrEmpty(Session));
            Assert.Equal(AddInFixture.UserId, Settings.Default.SugarUserID);
            // The singleton's own sessionID and the stored setting must hold the same value after
            // a login.
            Assert.Equal(Session, SingletonServiceCRM.Instance.sessionID);
        }

        [Fact]
        public void ConnectRefusesAWrongPasswordAndLeavesTheSessionAlone()
        {
            // A valid session is needed first, so there is something to compare after the refused
            // login.
            Assert.True(SingletonServiceCRM.Instance.Connect());
            string session = Session;
            string password = Settings.Default.SugarPassword;
            try
            {
                Settings.Default.SugarPassword = AddInFixture.Md5("not the password");

                Assert.False(SingletonServiceCRM.Instance.Connect());
                // A refused login must neither clear nor replace the session from the earlier
                // successful Connect.
                Assert.Equal(session, Session);
            }
            finally
            {
                // Restored even when an assertion fails, since later tests log in with this
                // setting.
                Settings.Default.SugarPassword = password;
            }
        }

        [Fact]
        public void AContactSavedWithAnAddressIsFoundByTheAddressQuery()
        {
            Assert.True(SingletonServiceCRM.Instance.Connect());
            // The apostrophe exercises quote doubling, the mixed case exercises the upper-cased
            // query, and the "N" format adds 32 hex digits without hyphens, so a contact left over
            // from an earlier run cannot make Assert.Single below fail.
            string address = "O'Neil." + Guid.NewGuid().ToString("N") + "@Example.org";
            string contactId = SingletonServiceCRM.Instance.SetEntry(Session, ModuleType.Contacts.ToString(), new[]
            {
                Helper.Get_name_value("first_name", "Shaun"),
                Helper.Get_name_value("last_name", "O'Neil"),
                Helper.Get_name_value("email1", address),
                Helper.Get_name_value("assigned_user_id", Settings.Default.SugarUserID)
            }).id;
            try
            {
                // As Helper.GetContactsForEmail builds it: the address in upper case, quotes doubled.
                string query = string.Format(QueryStrings.queryGetContactIdsByEmailAddresses, "'" + address.ToUpper().Replace("'", "''") + "'");
                // Only the three listed fields are selected, and the assertions below expect them
                // back in exactly that order.
                get_entry_list_result_version2 result = SingletonServiceCRM.Instance.GetEntryList(Session, ModuleType.Contacts.ToString(), query, "", 0,
                    new[] { "id", "last_name", "email1" }, new link_name_to_fields_array[0], int.MaxValue, 0, false);

                entry_value contact = Assert.Single(result.entry_list);
                Assert.Equal(new[] { "id", "last_name", "email1" }, contact.name_value_list.Select(nv => nv.name));
                // The stored address keeps its original case, even though the query compared it in
                // upper case.
                Assert.Equal(new[] { contactId, "O'Neil", address }, contact.name_value_list.Select(nv => nv.value));
            }
            finally
            {
                // Runs even when an assertion fails, so the contact does not linger and match a
                // later query.
                Delete(ModuleType.Contacts, contactId);
            }
        }

        [Fact]
        public void SetRelationshipLinksAndUnlinksWhatGetRelationshipsReads()
        {
            Assert.True(SingletonServiceCRM.Instance.Connect());
            string accountName = "Relations " + Guid.NewGuid().ToString("N");
            string accountId = SingletonServiceCRM.Instance.SetEntry(Session, ModuleType.Accounts.ToString(),
                new[] { Helper.Get_name_value("name", accountName) }).id;
            string contactId = SingletonServiceCRM.Instance.SetEntry(Session, ModuleType.Contacts.ToString(),
                new[] { Helper.Get_name_value("last_name", "Related") }).id;
            try
            {
                // As ContactSynchronization links a contact to its account, and later unlinks it.
                new_set_relationship_list_result linked = SingletonServiceCRM.Instance.SetRelationship(Session, ModuleType.Accounts.ToString(), accountId,
                    ModuleType.contacts.ToString(), new[] { contactId }, null, 0);
                // created counts the links the call added: one contact id gives 1.
                Assert.Equal(1, linked.created);
                // AccountsOf yields each related account as an {id, name} pair, so exactly one
                // pair is expected after linking.
                Assert.Equal(new[] { new[] { accountId, accountName } }, AccountsOf(contactId));

                // The link is removed from the contact side, with 1 as the last argument; deleted
                // then counts the one removed link.
                new_set_relationship_list_result unlinked = SingletonServiceCRM.Instance.SetRelationship(Session, ModuleType.Contacts.ToString(), contactId,
                    ModuleType.accounts.ToString(), new[] { accountId }, new[] { Helper.Get_name_value("id", accountId) }, 1);
                Assert.Equal(1, unlinked.deleted);
                Assert.Empty(AccountsOf(contactId));
            }
            finally
            {
                // Both records are marked deleted whether or not the link steps succeeded.
                Delete(ModuleType.Contacts, contactId);
                Delete(ModuleType.Accounts, accountId);
            }
        }

        [Fact]
        public void SetEntryAnswersNullWhenAccessIsDeniedAndRethrowsOtherFaults()
        {
            Assert.True(SingletonServiceCRM.Instance.Connect());

            // The seed makes Bugs read-only for every user.
            Assert.Null(SingletonServiceCRM.Instance.SetEntry(Session, ModuleType.Bugs.ToString(),
                new[] { Helper.Get_name_value("name", "Refused") }));
            // A module the server does not know raises a SoapException instead of yielding null,
            // so SetEntry turns only some faults into null.
            SoapException fault = Assert.Throws<SoapException>(() => SingletonServiceCRM.Instance.SetEntry(Session, "NoSuchModule",
                new[] { Helper.Get_name_value("name", "Refused") }));
            Assert.Equal("20", fault.Code.Name);
        }

        [Fact]
        public void TheLicenceServiceRefusesTheKey()
        {
            License_server server = new License_server();

            // The key is one the licence service does not accept, so the call has to return a
            // refusal result rather than throw.
            CheckLicense_return result = server.CheckLicense("outlook_plugin", "TORRATIA-TEST-KEY", Settings.Default.SugarUrl,
                Settings.Default.SugarUser, "Torratia tests");

            Assert.False(result.Status);
            Assert.Equal("NO_LIC", result.Message);
        }

        [Fact]
        public void ModulesAndDocumentCategoriesAreLoadedInTheFormTheEmailsWindowReads()
        {
            // Both values are kept because LoadModules and LoadDocumentCategories overwrite them,
            // and the finally block puts them back.
            string modules = Settings.Default.AvailableModules;
            string categories = Settings.Default.DocumentCategories;
            try
            {
                Assert.True(SingletonServiceCRM.Instance.Connect());

                Helper.LoadModules();
                Helper.LoadDocumentCategories();

                // The settings are parsed by EmailsWindow's own GetModules / GetDocumentCategories.
                var window = (EmailsWindow)FormatterServices.GetUninitializedObject(typeof(EmailsWindow));
                // GetUninitializedObject skips every constructor, so no controls exist;
                // suppressing finalization keeps the garbage collector from running the form's
                // finalizer on an object whose fields were never set.
                GC.SuppressFinalize(window);
                // Invoke calls the window's private parameterless methods; their results are used
                // as string-to-string dictionaries.
                var loadedModules = (IDictionary<string, string>)Invoke(window, "GetModules");
                var loadedCategories = (IDictionary<string, string>)Invoke(window, "GetDocumentCategories");

                // The stored list is semicolon-separated, and its last entry is All-All.
                Assert.EndsWith(";All-All", Settings.Default.AvailableModules);
                Assert.Equal("Accounts", loadedModules["Accounts"]);
                Assert.Equal("Project Tasks", loadedModules["ProjectTask"]);
                // Assert.Equal compares the dictionaries by their keys and values, so extra or
                // missing categories fail it as well.
                Assert.Equal(new Dictionary<string, string>
                {
                    { "Marketing", "Marketing" },
                    { "Knowledge Base", "Knowledege Base" },
                    { "Sales", "Sales" }
                }, loadedCategories);
            }
            finally
            {
                Settings.Default.AvailableModules = modules;
                Settings.Default.DocumentCategories = categories;
                // Saving writes the restored values back to the persisted user settings, not only
                // to the in-memory copy.
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Reads the accounts link of a contact with fields id and name and turns each entry into
        /// an array of its values in field order. ToList runs the query once at call time, so each
        /// call reflects the links as they stand at that moment.
        /// </summary>
        private static IEnumerable<string[]> AccountsOf(string contactId)
        {
            get_entry_result_version2 result = SingletonServiceCRM.Instance.GetRelationships(Session, ModuleType.Contacts.ToString(), contactId,
                ModuleType.accounts.ToString(), "", new[] { "id", "name" }, new link_name_to_fields_array[0], 0, "");
            return result.entry_list.Select(entry => entry.name_value_list.Select(nv => nv.value).ToArray()).ToList();
        }

        /// <summary>
        /// Marks a record deleted through the same SetEntry call used to create it, addressing the
        /// record by its id; the returned value is ignored.
        /// </summary>
        private static void Delete(ModuleType module, string id)
        {
            SingletonServiceCRM.Instance.SetEntry(Session, module.ToString(),
                new[] { Helper.Get_name_value("id", id), Helper.Get_name_value("deleted", "1") });
        }

        /// <summary>
        /// Calls a private instance method without arguments; a misspelled name makes GetMethod
        /// return null and the call throw NullReferenceException.
        /// </summary>
        private static object Invoke(object target, string method)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
        }
    }
}
