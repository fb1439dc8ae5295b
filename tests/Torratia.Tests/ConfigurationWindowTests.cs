/*
 * Drives the configuration window, the admin password prompt shown before it, and the licence test
 * and release inside it. The tests use the window's own controls and non-public handlers, which Ui
 * reaches by reflection. Every test wraps its changes in SavedSettings, so the shared add-in's
 * settings and licence flag return to their earlier values afterwards. Tests that choose folders
 * take them from TestStore, so the default folders stay untouched. Modal dialogs are answered
 * through ModalWindows or Ui.MessageBoxTexts, so that the call that shows them can return.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The configuration window, the admin password asked before it and the licence check and release
    /// in it, driven through the window's own handlers against the stand-in Outlook, CRM and licence service.
    /// </summary>
    [Collection("AddIn")]
    public class ConfigurationWindowTests
    {
        private readonly AddInFixture fixture;

        public ConfigurationWindowTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SettingsOnSeveralTabsAreSavedWithOkAndLoadedAgain()
        {
            using (new SavedSettings())
            {
                // Kept so the test can show that saving with OK leaves the CRM password as it was.
                string sugarPassword = Settings.Default.SugarPassword;

                // The callback sets controls on several tabs and ends with btnOK, so the asserts
                // below see what OK saved.
                ModalWindows.Handle<Configuration>(() => fixture.Ribbon.btn_Konfigurace_Click(null), configuration =>
                {
                    Ui.Get<RadioButton>(configuration, "rbMfromCRM").Checked = true;
                    Ui.Get<CheckBox>(configuration, "cbC_CreateFirm").Checked = true;
                    Ui.Get<RadioButton>(configuration, "rbMailBack").Checked = true;
                    Ui.Get<TextBox>(configuration, "tbMailDays").Text = "14";
                    Ui.Get<CheckBox>(configuration, "cbAutomat").Checked = true;
                    Ui.Get<RadioButton>(configuration, "rbAutPeriod").Checked = true;
                    Ui.Get<TextBox>(configuration, "tbAutPerDays").Text = "3";
                    Ui.Get<RadioButton>(configuration, "rbTfromOutlook").Checked = true;
                    Ui.Get<ComboBox>(configuration, "cbLanguage").SelectedItem = "Deutsch";
                    Ui.Get<RadioButton>(configuration, "rbCoripo").Checked = true;
                    Ui.Get<TextBox>(configuration, "tbUrlFront").Text = "http://front.example.com";
                    Ui.Get<CheckBox>(configuration, "cbProxy").Checked = true;
                    Ui.Get<TextBox>(configuration, "tbProxyUrl").Text = "proxy.example.com";
                    Ui.Get<TextBox>(configuration, "tbProxyPort").Text = "3128";
                    Ui.Get<TextBox>(configuration, "tbProxyPwd").Text = "proxy secret";
                    Ui.Get<CheckBox>(configuration, "cbAllowTasks").Checked = false;
                    Ui.Click(configuration, "btnOK");
                });

                // These are read from the settings after the window has gone. The proxy password
                // is expected to be kept in some other form than the text that was typed.
                Assert.True(GUI.Default.rbMfromCRM);
                Assert.True(Settings.Default.CoripoFrontEnd);
                Assert.Equal("de", Settings.Default.Language);
                Assert.Equal("1101", Settings.Default.Allow);
                Assert.NotEqual("proxy secret", Settings.Default.tbProxyPwd);
                Assert.Equal(sugarPassword, Settings.Default.SugarPassword);

                // A freshly built window must show every value entered above, so the save and the
                // load round-trip. The proxy password box gets the typed text back, although the
                // stored setting differs from it.
                using (var configuration = new Configuration())
                {
                    Assert.True(Ui.Get<RadioButton>(configuration, "rbMfromCRM").Checked);
                    Assert.True(Ui.Get<CheckBox>(configuration, "cbC_CreateFirm").Checked);
                    Assert.True(Ui.Get<RadioButton>(configuration, "rbMailBack").Checked);
                    Assert.Equal("14", Ui.Get<TextBox>(configuration, "tbMailDays").Text);
                    Assert.True(Ui.Get<CheckBox>(configuration, "cbAutomat").Checked);
                    Assert.True(Ui.Get<RadioButton>(configuration, "rbAutPeriod").Checked);
                    Assert.Equal("3", Ui.Get<TextBox>(configuration, "tbAutPerDays").Text);
                    Assert.True(Ui.Get<RadioButton>(configuration, "rbTfromOutlook").Checked);
                    Assert.Equal("Deutsch", Ui.Get<ComboBox>(configuration, "cbLanguage").SelectedItem);
                    Assert.True(Ui.Get<RadioButton>(configuration, "rbCoripo").Checked);
                    Assert.Equal("http://front.example.com", Ui.Get<TextBox>(configuration, "tbUrlFront").Text);
                    Assert.True(Ui.Get<CheckBox>(configuration, "cbProxy").Checked);
                    Assert.Equal("proxy.example.com", Ui.Get<TextBox>(configuration, "tbProxyUrl").Text);
                    Assert.Equal("proxy secret", Ui.Get<TextBox>(configuration, "tbProxyPwd").Text);
                    Assert.False(Ui.Get<CheckBox>(configuration, "cbAllowTasks").Checked);
                    // This box was not touched above and is expected to stay checked.
                    Assert.True(Ui.Get<CheckBox>(configuration, "cbAllowContacts").Checked);
                }
            }
        }

        [Fact]
        public void TestConnectionLogsInToTheCrmAndTheStandInRefusesTheLicence()
        {
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                // The flag is cleared and the session id emptied first, so the asserts show that a
                // new login set the session id and that the refused licence left TestConnection
                // false.
                Settings.Default.TestConnection = false;
                Settings.Default.SugarSessionID = string.Empty;
                Ui.Get<TextBox>(configuration, "tbUser").Text = AddInFixture.User;
                Ui.Get<TextBox>(configuration, "tbPassword").Text = AddInFixture.Password;
                Ui.Get<TextBox>(configuration, "tbUrlCRM").Text = fixture.CrmUrl;
                Ui.Get<TextBox>(configuration, "tbLicenseKey").Text = "TORRATIA-TEST-KEY";

                string message = TestConnection(configuration);

                // The login succeeds, since the session and user ids are filled in, yet the
                // licence key is refused. So the message is the no-licence text and
                // licenceValidate stays false.
                Assert.Equal(Ui.Lang("msgLicens_NO_LIC"), message);
                Assert.NotEqual(string.Empty, Settings.Default.SugarSessionID);
                Assert.Equal(AddInFixture.UserId, Settings.Default.SugarUserID);
                Assert.Equal("TORRATIA-TEST-KEY", Settings.Default.LicenseKey);
                Assert.False(Settings.Default.TestConnection);
                Assert.False(ThisAddIn.licenceValidate);
            }
        }

        [Fact]
        public void TestConnectionLogsInWithThePasswordEncryptedByTheLdapKey()
        {
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                Settings.Default.TestConnection = false;
                // With LDAP on and a key given, the password is also kept in LdapPassword, which
                // is checked below to be non-empty.
                Ui.Get<CheckBox>(configuration, "cbLDAP").Checked = true;
                Ui.Get<TextBox>(configuration, "tbLDAP").Text = "torratia-ldap-key";
                Ui.Get<TextBox>(configuration, "tbPassword").Text = AddInFixture.Password;
                Ui.Get<TextBox>(configuration, "tbLicenseKey").Text = "TORRATIA-TEST-KEY";

                string message = TestConnection(configuration);

                // The no-licence text means the login itself worked, because a wrong password
                // fails before the licence is asked (see
                // AWrongCrmPasswordFailsBeforeTheLicenceIsAsked).
                Assert.Equal(Ui.Lang("msgLicens_NO_LIC"), message);
                Assert.True(GUI.Default.cbLDAP);
                Assert.NotEqual(string.Empty, Settings.Default.LdapPassword);

                // Only the LDAP key changed: the password box shows its placeholder, which is not the password.
                string ldapPassword = Settings.Default.LdapPassword;
                using (var again = new Configuration())
                {
                    Assert.Equal(Settings.Default.FakePassword, Ui.Get<TextBox>(again, "tbPassword").Text);
                    Ui.Get<TextBox>(again, "tbLDAP").Text = "another-ldap-key";
                    // SaveLoginProperties is non-public and is reached through Ui.Call.
                    Ui.Call(again, "SaveLoginProperties");
                }

                // The stored value must equal the one from before this second save.
                Assert.Equal(ldapPassword, Settings.Default.LdapPassword);
            }
        }

        [Fact]
        public void AWrongCrmPasswordFailsBeforeTheLicenceIsAsked()
        {
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                // Starts true, so the assert shows that a failed login clears it.
                Settings.Default.TestConnection = true;
                Ui.Get<TextBox>(configuration, "tbPassword").Text = "not the password";
                Ui.Get<TextBox>(configuration, "tbLicenseKey").Text = "TORRATIA-TEST-KEY";

                string message = TestConnection(configuration);

                Assert.Equal(Ui.Lang("msgTestPripojeniFail"), message);
                // Even the wrong password is stored, as its MD5 hash, when the login is saved.
                Assert.Equal(Configuration.GetMD5Hash("not the password"), Settings.Default.SugarPassword);
                Assert.Equal(-1, Settings.Default.RepeatConnect);
                Assert.False(Settings.Default.TestConnection);
            }
        }

        [Fact]
        public void ReleasingTheLicenceAsksTheLicenceServiceAndEndsTheTestedConnection()
        {
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                // Set true first, because the release is seen only through TestConnection turning
                // false.
                Settings.Default.TestConnection = true;

                // The release goes to the licence server URL that the fixture pointed at the CRM
                // server's /license/soap.php.
                Ui.Click(configuration, "btnRemoveLicense");

                Assert.False(Settings.Default.TestConnection);
            }
        }

        [Fact]
        public void WhenTheLicenceServiceCannotBeReachedTheLicenceIsNotReleased()
        {
            using (new SavedSettings())
            {
                // Changed before the window is built, to a path on the CRM server other than the
                // licence service's. The release request then fails and TestConnection must stay
                // true.
                Settings.Default.Torratia_com_sugarcrm_addons_License_server = fixture.CrmUrl + "/no-such-service/soap.php";
                using (var configuration = new Configuration())
                {
                    Settings.Default.TestConnection = true;

                    Ui.Click(configuration, "btnRemoveLicense");

                    Assert.True(Settings.Default.TestConnection);
                }
            }
        }

        [Fact]
        public void TheOutlookFoldersAreChosenWithPickFolder()
        {
            // TestStore reuses folders by name, so these five are the same objects in every run of
            // this test within one process.
            OutlookFolder calendar = TestStore.Folder(fixture, "Team calendar", OlItemType.olAppointmentItem);
            OutlookFolder contacts = TestStore.Folder(fixture, "Team contacts", OlItemType.olContactItem);
            OutlookFolder tasks = TestStore.Folder(fixture, "Team tasks", OlItemType.olTaskItem);
            OutlookFolder mailIn = TestStore.Folder(fixture, "Archive in", OlItemType.olMailItem);
            OutlookFolder mailOut = TestStore.Folder(fixture, "Archive out", OlItemType.olMailItem);
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                try
                {
                    // Each hook answers the folder dialog opened by the next click, so it is set
                    // before every click. The finally clears it so that it cannot answer dialogs
                    // in later tests.
                    fixture.Outlook.Session.PickFolderHook = () => calendar;
                    Ui.Click(configuration, "btnMeetingFolder");
                    fixture.Outlook.Session.PickFolderHook = () => contacts;
                    Ui.Click(configuration, "btnContactsFolder");
                    fixture.Outlook.Session.PickFolderHook = () => tasks;
                    Ui.Click(configuration, "btnTasksFolder");
                    fixture.Outlook.Session.PickFolderHook = () => mailIn;
                    Ui.Click(configuration, "btnInAdd");
                    fixture.Outlook.Session.PickFolderHook = () => mailOut;
                    Ui.Click(configuration, "btnOutAdd");
                }
                finally
                {
                    fixture.Outlook.Session.PickFolderHook = null;
                }

                // Calendar, contacts and tasks are kept by EntryID (the calendar also by StoreID),
                // with the folder name kept in GUI. Mail folders become rows with an EntryID
                // column, and the input list box shows each folder's FolderPath.
                Assert.Equal(calendar.EntryID, Settings.Default.OLmeetingsEntryID);
                Assert.Equal(calendar.StoreID, Settings.Default.OLmeetingsStoreID);
                Assert.Equal("Team calendar", GUI.Default.tbMFolderText);
                Assert.Equal(contacts.EntryID, Settings.Default.OLcontactsEntryID);
                Assert.Equal("Team contacts", GUI.Default.tbCFolderText);
                Assert.Equal(tasks.EntryID, Settings.Default.OLtasksEntryID);
                Assert.Equal("Team tasks", GUI.Default.tbTfolderText);
                Assert.Equal(new[] { mailIn.EntryID }, Settings.Default.MailsInputFolders.Rows.Cast<DataRow>().Select(row => (string)row["EntryID"]));
                Assert.Equal(new[] { mailOut.EntryID }, Settings.Default.MailsOutputFolders.Rows.Cast<DataRow>().Select(row => (string)row["EntryID"]));
                Assert.Contains(mailIn.FolderPath, Ui.Get<ListBox>(configuration, "lbInputMails").Items.Cast<string>());
            }
        }

        [Fact]
        public void MailFoldersDeletedInOutlookArePassedOverAndTheOthersStillRemoved()
        {
            // An eight-character random suffix keeps these names unique, because TestStore hands
            // back any existing folder of the same name and these folders get deleted.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            OutlookFolder goneIn = TestStore.Folder(fixture, "Gone in " + name, OlItemType.olMailItem);
            OutlookFolder keptIn = TestStore.Folder(fixture, "Kept in " + name, OlItemType.olMailItem);
            OutlookFolder goneOut = TestStore.Folder(fixture, "Gone out " + name, OlItemType.olMailItem);
            OutlookFolder keptOut = TestStore.Folder(fixture, "Kept out " + name, OlItemType.olMailItem);
            using (new SavedSettings())
            {
                using (var configuration = new Configuration())
                {
                    try
                    {
                        // Each tuple pairs a folder with the button that adds it: first two input
                        // folders, then two output folders.
                        foreach (var pick in new[] { Tuple.Create(goneIn, "btnInAdd"), Tuple.Create(keptIn, "btnInAdd"), Tuple.Create(goneOut, "btnOutAdd"), Tuple.Create(keptOut, "btnOutAdd") })
                        {
                            fixture.Outlook.Session.PickFolderHook = () => pick.Item1;
                            Ui.Click(configuration, pick.Item2);
                        }
                    }
                    finally
                    {
                        fixture.Outlook.Session.PickFolderHook = null;
                    }

                    // The gone folders are deleted in Outlook while the settings still list them;
                    // only after that are the kept folders removed through the list boxes.
                    goneIn.Delete();
                    goneOut.Delete();
                    Ui.Get<ListBox>(configuration, "lbInputMails").SelectedItem = keptIn.FolderPath;
                    Ui.Click(configuration, "btnInDel");
                    Ui.Get<ListBox>(configuration, "lbOutputMails").SelectedItem = keptOut.FolderPath;
                    Ui.Click(configuration, "btnOutDel");
                }

                // The kept folders have left the tables. The deleted input folder's row stays in
                // its table, yet GetDictionaryFromDataTable leaves it out and a new window does
                // not list it.
                Assert.DoesNotContain(keptIn.EntryID, Settings.Default.MailsInputFolders.Rows.Cast<DataRow>().Select(row => (string)row["EntryID"]));
                Assert.DoesNotContain(keptOut.EntryID, Settings.Default.MailsOutputFolders.Rows.Cast<DataRow>().Select(row => (string)row["EntryID"]));
                Assert.Contains(goneIn.EntryID, Settings.Default.MailsInputFolders.Rows.Cast<DataRow>().Select(row => (string)row["EntryID"]));
                Assert.False(EmailHelper.GetDictionaryFromDataTable(Settings.Default.MailsInputFolders).ContainsKey(goneIn.EntryID));
                using (var configuration = new Configuration())
                {
                    Assert.DoesNotContain(goneIn.FolderPath, Ui.Get<ListBox>(configuration, "lbInputMails").Items.Cast<string>());
                }
            }
        }

        [Fact]
        public void AFolderOfAnotherKindIsRefusedWithAWarning()
        {
            OutlookFolder tasks = TestStore.Folder(fixture, "Team tasks", OlItemType.olTaskItem);
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                // Remembered so the test can show that the refused folder did not replace the
                // calendar setting.
                string calendarId = Settings.Default.OLmeetingsEntryID;
                fixture.Outlook.Session.PickFolderHook = () => tasks;
                try
                {
                    // Picking a tasks folder for the meeting folder shows a warning instead of
                    // saving it; MessageText returns the warning's text.
                    string message = ModalWindows.MessageText(() => Ui.Click(configuration, "btnMeetingFolder"));

                    Assert.Equal(Ui.Lang("err_pick_Mfolder"), message);
                    Assert.Equal(calendarId, Settings.Default.OLmeetingsEntryID);
                }
                finally
                {
                    fixture.Outlook.Session.PickFolderHook = null;
                }
            }
        }

        [Fact]
        public void TheAdminPasswordStoredByTheConfigurationIsAskedBeforeItOpens()
        {
            using (new SavedSettings())
            {
                using (var configuration = new Configuration())
                {
                    Ui.Get<TextBox>(configuration, "tbAdminPassword").Text = "admin lock";
                    // SaveGUISettings stores the admin password as a hash in Hash, MD5 here as the
                    // assert shows.
                    configuration.SaveGUISettings();
                }

                Assert.Equal(Configuration.GetMD5Hash("admin lock"), Settings.Default.Hash);
                // The outer Handle types the right password into the prompt. The inner Handle
                // expects the configuration window to open after that. No message box may appear
                // at any point.
                List<string> messages = Ui.MessageBoxTexts(() => ModalWindows.Handle<InsertPasswordWindow>(
                    () => ModalWindows.Handle<Configuration>(() => fixture.Ribbon.btn_Konfigurace_Click(null), configuration => { }),
                    window => EnterPassword(window, "admin lock")));

                Assert.Empty(messages);
            }
        }

        [Fact]
        public void TheAdminPasswordIsHashedWithTheAlgorithmSavedWithIt()
        {
            using (new SavedSettings())
            using (var configuration = new Configuration())
            {
                // SHA-256 chosen, the question to delete the saved passwords not confirmed, an admin password set.
                Assert.Equal(new[] { Ui.Lang("msgHashPrompt") }, Ui.MessageBoxTexts(() => Ui.Get<RadioButton>(configuration, "rbSHA").Checked = true));
                Ui.Get<TextBox>(configuration, "tbAdminPassword").Text = "admin lock";
                configuration.SaveGUISettings();

                // UseSHA is saved together with the hash, so the typed password is later hashed
                // with the same algorithm.
                Assert.True(Settings.Default.UseSHA);
                Assert.Equal(Configuration.GetSHA256Hash("admin lock"), Settings.Default.Hash);
            }
        }

        [Fact]
        public void AWrongAdminPasswordKeepsTheConfigurationClosed()
        {
            using (new SavedSettings())
            {
                // The lock is set straight in the settings, without opening the window first.
                Settings.Default.Hash = Configuration.GetMD5Hash("zámek");

                // Wrong in one accented letter only.
                List<string> messages = Ui.MessageBoxTexts(() => ModalWindows.Handle<InsertPasswordWindow>(
                    () => fixture.Ribbon.btn_Konfigurace_Click(null),
                    window => EnterPassword(window, "zúmek")));

                // The only message box shown is the wrong-password one.
                Assert.Equal(new[] { Ui.Lang("err_wrong_admin_password") }, messages);
            }
        }

        /// <summary>
        /// What btnTestConnect does, on the test's thread: saves the login, then runs TestConnection (there on a thread of
        /// its own); returns the text of the message box that it shows.
        /// </summary>
        private static string TestConnection(Configuration configuration)
        {
            Ui.Call(configuration, "SaveLoginProperties");
            return ModalWindows.MessageText(configuration.TestConnection);
        }

        /// <summary>
        /// Types the password and clicks whichever button the window has as its AcceptButton, as
        /// pressing Enter would.
        /// </summary>
        private static void EnterPassword(InsertPasswordWindow window, string password)
        {
            Ui.Get<TextBox>(window, "tbPassword").Text = password;
            ((Button)window.AcceptButton).PerformClick();
        }
    }

    /// <summary>
    /// A form's controls and handlers as the user reaches them, and the texts it shows.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Reads the add-in's own language resources, so tests compare against the same localized
        /// texts that the windows show.
        /// </summary>
        private static readonly ResourceManager Texts = new ResourceManager("Torratia.Language.Lang", typeof(ThisAddIn).Assembly);

        /// <summary>
        /// Finds a designer field by name, public or not, on the form's run-time type. A misspelled
        /// name fails the assert rather than returning null, and a control of another type makes
        /// the cast throw.
        /// </summary>
        public static T Get<T>(Form form, string name) where T : Control
        {
            FieldInfo field = form.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.NotNull(field);
            return (T)field.GetValue(form);
        }

        /// <summary>Clicks the button: raises its Click event, with whatever handler the designer wired to it.</summary>
        public static void Click(Form form, string button)
        {
            // OnClick is protected, so it is invoked by reflection. It raises Click directly,
            // whether or not the button is enabled or visible.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Button>(form, button), new object[] { EventArgs.Empty });
        }

        public static void Call(Form form, string method)
        {
            // Only non-public instance methods are looked up, and they are called with no
            // arguments. A public or misspelled name makes GetMethod return null, and the call
            // then throws.
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[0]);
        }

        public static string Lang(string key)
        {
            // Uses the culture that Helper.GetCulture returns, so the text matches the window
            // language even after a test has changed Language.
            return Texts.GetString(key, Helper.GetCulture());
        }

        /// <summary>
        /// The texts of the message boxes that the action shows, each closed when shown; other modal windows are left to
        /// ModalWindows (whose MessageText takes the first modal window of any kind).
        /// </summary>
        public static List<string> MessageBoxTexts(Action show)
        {
            // The nested form type and its text field are looked up by their private names, as
            // Mono's MessageBox implementation has them.
            Type messageBox = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
            FieldInfo text = messageBox.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            var texts = new List<string>();
            // A WinForms timer ticks on the UI thread while the message box's modal loop runs.
            // Every 50 ms a tick reads and closes each visible box, which lets show continue. The
            // timer is disposed once show returns.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList copies the matches first, because Close changes OpenForms during the
                    // loop.
                    foreach (Form window in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(form => messageBox.IsInstanceOfType(form) && form.Visible).ToList())
                    {
                        texts.Add((string)text.GetValue(window));
                        window.Close();
                    }
                };
                timer.Start();
                show();
            }

            return texts;
        }
    }

    /// <summary>
    /// Folders of a store of their own, for the tests that choose folders (the default folders stay as the add-in uses them).
    /// </summary>
    internal static class TestStore
    {
        /// <summary>
        /// One store for the whole process, created on first use and shared by every test.
        /// </summary>
        private static OutlookFolder root;

        public static OutlookFolder Folder(AddInFixture fixture, string name, OlItemType type)
        {
            root = root ?? fixture.Outlook.Session.AddStore("Window tests");
            // A folder already present under the name is returned as it is, whatever its item
            // type; otherwise it is created with the given type.
            return root.SubFolders.FirstOrDefault(folder => folder.Name == name) ?? root.AddFolder(name, type);
        }
    }

    /// <summary>
    /// Keeps the add-in's settings (Settings, GUI) and its licence state, and puts them back: the add-in is shared by all tests.
    /// </summary>
    internal sealed class SavedSettings : IDisposable
    {
        /// <summary>
        /// Field initializers take the snapshot when the object is created, that is, at the start
        /// of each using block.
        /// </summary>
        private readonly Dictionary<string, object> settings = Keep(Settings.Default);
        private readonly Dictionary<string, object> gui = Keep(GUI.Default);
        private readonly bool licenceValidate = ThisAddIn.licenceValidate;

        public void Dispose()
        {
            Restore(Settings.Default, settings);
            Restore(GUI.Default, gui);
            ThisAddIn.licenceValidate = licenceValidate;
            // The culture is reapplied after Language may have been restored.
            ThisAddIn.ribbon.SetCultureInfo();
        }

        private static Dictionary<string, object> Keep(ApplicationSettingsBase store)
        {
            var values = new Dictionary<string, object>();
            foreach (SettingsProperty property in store.Properties)
            {
                object value = store[property.Name];
                DataTable table = value as DataTable;
                // DataTables are copied, so that rows added to or removed from the live table
                // later do not reach the snapshot. Other values are kept as they are.
                values[property.Name] = table != null ? table.Copy() : value;
            }

            return values;
        }

        private static void Restore(ApplicationSettingsBase store, Dictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
            {
                store[value.Key] = value.Value;
            }

            // Saved, so the stored user settings match the restored values and not only the values
            // in memory.
            store.Save();
        }
    }
}
