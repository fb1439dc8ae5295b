/*
 * Checks the ribbon's customUI XML against Ribbon by reflection and calls its enable, visible,
 * label, drop-down, deletion and link callbacks directly with RibbonControl objects. Xml parses
 * the explorer's markup afresh on each read, so EnabledByRule and VisibleGroups reflect the XML as
 * Ribbon returns it at that moment. WithLicence sets the connection test, the licence flag and the
 * allowed functions around one action and restores them afterwards. BrowserUrl, also used by
 * RibbonJobTests, points the chosen browser at a shell script that writes its argument to a file,
 * then returns that file's text. Tests that create Outlook items close their inspectors and delete
 * the items in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The ribbon: its XML against Ribbon's callbacks, the enable rules behind the licence check, the meeting status
    /// drop-down, the deletion of CRM ids, marking an open mail as synchronised and the web links handed to the browser.
    /// </summary>
    [Collection("AddIn")]
    public class RibbonTests
    {
        /// <summary>
        /// Elements of the markup are in this namespace, so Descendants calls by element name must
        /// qualify it.
        /// </summary>
        private static readonly XNamespace CustomUI = "http://schemas.microsoft.com/office/2009/07/customui";

        /// <summary>The callbacks of the customUI schema: attribute (dropDown's onAction apart) and its signature.</summary>
        private static readonly Dictionary<string, Type[]> Signatures = new Dictionary<string, Type[]>
        {
            { "onLoad", new[] { typeof(void), typeof(IRibbonUI) } },
            { "getLabel", new[] { typeof(string), typeof(IRibbonControl) } },
            { "getVisible", new[] { typeof(bool), typeof(IRibbonControl) } },
            { "getEnabled", new[] { typeof(bool), typeof(IRibbonControl) } },
            { "onAction", new[] { typeof(void), typeof(IRibbonControl) } },
            { "dropDown.onAction", new[] { typeof(void), typeof(IRibbonControl), typeof(string), typeof(int) } },
            { "getItemCount", new[] { typeof(int), typeof(IRibbonControl) } },
            { "getItemLabel", new[] { typeof(string), typeof(IRibbonControl), typeof(int) } },
            { "getSelectedItemIndex", new[] { typeof(int), typeof(IRibbonControl) } }
        };

        /// <summary>
        /// The fixture holds the shared Ribbon and Outlook session. The licence and settings
        /// changed in these tests are global, so WithLicence and BrowserUrl restore them.
        /// </summary>
        private readonly AddInFixture fixture;

        public RibbonTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        private XDocument Xml
        {
            // Each read calls GetCustomUI and parses the string again, so later lookups see no
            // cached document.
            get { return XDocument.Parse(fixture.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer")); }
        }

        /// <summary>The ids of the controls that take Ribbon_Button_Enabled.</summary>
        private IEnumerable<string> EnabledByRule
        {
            get
            {
                // ToList evaluates the XML once per call instead of once per enumeration in the
                // Assert.All loops.
                return Xml.Descendants().Where(e => (string)e.Attribute("getEnabled") == "Ribbon_Button_Enabled")
                    .Select(e => (string)e.Attribute("id")).ToList();
            }
        }

        [Fact]
        public void EveryCallbackOfTheXmlIsOnRibbonWithItsSignature()
        {
            // The callbacks are all attributes whose local name is a key of Signatures. NotEmpty
            // keeps the loop from passing on a document with no callbacks.
            List<XAttribute> callbacks = Xml.Descendants().Attributes().Where(a => Signatures.ContainsKey(a.Name.LocalName)).ToList();
            Assert.NotEmpty(callbacks);
            foreach (XAttribute callback in callbacks)
            {
                // A dropDown's onAction also receives the selected item's id and index, so it is
                // looked up under its own key.
                string key = callback.Parent.Name.LocalName == "dropDown" && callback.Name.LocalName == "onAction"
                    ? "dropDown.onAction" : callback.Name.LocalName;
                Type[] signature = Signatures[key];
                // GetMethod matches on parameter types only: Skip(1) drops the return type held in
                // element 0, which is compared separately below.
                MethodInfo method = typeof(Ribbon).GetMethod(callback.Value, BindingFlags.Public | BindingFlags.Instance, null, signature.Skip(1).ToArray(), null);
                Assert.True(method != null && method.ReturnType == signature[0], key + "=\"" + callback.Value + "\" has no callback of that signature");
            }
        }

        [Fact]
        public void EveryControlHasAUniqueIdAndALabel()
        {
            // The controls checked are those with getLabel. Comparing Count with
            // Distinct().Count() fails on any duplicate id.
            List<string> ids = Xml.Descendants().Where(e => e.Attribute("getLabel") != null).Select(e => (string)e.Attribute("id")).ToList();
            Assert.Equal(ids.Count, ids.Distinct().Count());
            Assert.All(ids, id => Assert.False(string.IsNullOrEmpty(fixture.Ribbon.GetLabel(new RibbonControl(id, null))), id));
            // Every item index from 0 up to GetItemCount(null) must have a non-empty label in the
            // status drop-down.
            Assert.All(Enumerable.Range(0, fixture.Ribbon.GetItemCount(null)),
                i => Assert.False(string.IsNullOrEmpty(fixture.Ribbon.getItemLabel(new RibbonControl("statusComboBox", null), i))));
        }

        [Fact]
        public void OnlyConfigurationAndAboutEscapeTheLicenceCheck()
        {
            // Buttons with no getEnabled are always enabled. The list keeps document order, so
            // exactly these two must appear, in this order.
            List<string> free = Xml.Descendants(CustomUI + "button").Where(e => e.Attribute("getEnabled") == null)
                .Select(e => (string)e.Attribute("id")).ToList();
            Assert.Equal(new[] { "btn_Konfigurace", "btn_About" }, free);
        }

        [Fact]
        public void WithTheLicenceRefusedEveryRuledButtonIsDisabled()
        {
            // This assertion requires the fixture to start with the licence refused. The second
            // pass then shows that a full allow string does not help while the flag is false.
            Assert.False(ThisAddIn.licenceValidate);
            Assert.All(EnabledByRule, id => Assert.False(fixture.Ribbon.Ribbon_Button_Enabled(new RibbonControl(id, null)), id));

            WithLicence("1111", () =>
            {
                ThisAddIn.licenceValidate = false;
                Assert.All(EnabledByRule, id => Assert.False(fixture.Ribbon.Ribbon_Button_Enabled(new RibbonControl(id, null)), id));
            });
        }

        [Fact]
        public void BehindTheLicenceTheAllowedFunctionsEnableTheirButtons()
        {
            WithLicence("1111", () =>
            {
                // With "1111" every ruled control is enabled except the debug button, which stays
                // off.
                Assert.All(EnabledByRule.Where(id => id != "rib_btn_Debug"), id => Assert.True(Enabled(id), id));
                Assert.False(Enabled("rib_btn_Debug"));
            });
            // With "0000" the sync, status and web controls are off, while creating a task and
            // connecting a contact remain available.
            WithLicence("0000", () =>
            {
                Assert.False(Enabled("rib_btn_Kontakty"));
                Assert.False(Enabled("rib_btn_Schuzky"));
                Assert.False(Enabled("rib_btn_Ukoly"));
                Assert.False(Enabled("rib_btn_Synchronizovat"));
                Assert.False(Enabled("sync_contact_context"));
                Assert.False(Enabled("statusComboBox"));
                Assert.False(Enabled("ContextTaskWeb"));
                Assert.False(Enabled("web_email"));
                Assert.True(Enabled("btn_create_task"));
                Assert.True(Enabled("rib_btn_Kontakt_Connect"));
            });
            WithLicence("0100", () =>
            {
                Assert.True(Enabled("rib_btn_Schuzky"));
                Assert.False(Enabled("rib_btn_Kontakty"));
            });
            // rib_btn_All is expected off under "1101" and on under "1110".
            WithLicence("1101", () => Assert.False(Enabled("rib_btn_All")));
            WithLicence("1110", () => Assert.True(Enabled("rib_btn_All")));
            // A three-character allow string disables every ruled control.
            WithLicence("111", () => Assert.All(EnabledByRule, id => Assert.False(Enabled(id), id)));
        }

        [Fact]
        public void ButtonsOfANewItemStayDisabledUntilItIsSaved()
        {
            // The contact is created but not saved. Its item buttons must stay off until Save and
            // turn on right after it.
            ContactItem contact = fixture.Outlook.CreateItem(OlItemType.olContactItem);
            contact.LastName = "Unsaved";
            OutlookInspector inspector = fixture.Outlook.OpenInspector(contact);
            try
            {
                WithLicence("1111", () =>
                {
                    Assert.False(Enabled("rib_btn_Kontakty_unique"));
                    Assert.False(Enabled("rib_btn_Kontakt_WebURL"));
                    contact.Save();
                    Assert.True(Enabled("rib_btn_Kontakty_unique"));
                    Assert.True(Enabled("rib_btn_Kontakt_WebURL"));
                });
            }
            finally
            {
                inspector.Close();
                contact.Delete();
            }
        }

        [Fact]
        public void EachWindowShowsItsGroups()
        {
            // With no inspector open, the explorer shows these four groups, in XML order.
            Assert.Equal(new[] { "grp_Synchronizace", "grp_Emails", "grp_CreateCrmRecord", "grp_Setting" }, VisibleGroups());

            TaskItem task = fixture.Outlook.CreateItem(OlItemType.olTaskItem);
            OutlookInspector inspector = fixture.Outlook.OpenInspector(task);
            try
            {
                // With a task's inspector open, only the task group remains visible.
                Assert.Equal(new[] { "grp_Ukoly_one" }, VisibleGroups());
            }
            finally
            {
                inspector.Close();
            }
        }

        [Fact]
        public void TheMailMenuShowsWhenTheSelectionHasAMail()
        {
            OutlookMailItem mail = fixture.Outlook.Session.DefaultFolder(OlDefaultFolders.olFolderInbox).CreateItem<OutlookMailItem>();
            OutlookContactItem contact = fixture.Outlook.Session.DefaultFolder(OlDefaultFolders.olFolderContacts).CreateItem<OutlookContactItem>();
            RibbonControl menu = new RibbonControl("sync_mails_contexts", null);
            try
            {
                // A selection with at least one mail shows the menu. A contact alone or an empty
                // selection hides it.
                fixture.Outlook.SetSelection(contact, mail);
                Assert.True(fixture.Ribbon.IsVisibleMailsContextMenu(menu));
                fixture.Outlook.SetSelection(contact);
                Assert.False(fixture.Ribbon.IsVisibleMailsContextMenu(menu));
                fixture.Outlook.SetSelection();
                Assert.False(fixture.Ribbon.IsVisibleMailsContextMenu(menu));
            }
            finally
            {
                // The selection is cleared so later tests do not inherit it.
                fixture.Outlook.SetSelection();
            }
        }

        [Fact]
        public void TheStatusOfAMeetingIsChosenInTheDropDown()
        {
            AppointmentItem meeting = Meeting("Status meeting");
            OutlookInspector inspector = fixture.Outlook.OpenInspector(meeting);
            RibbonControl status = new RibbonControl("statusComboBox", inspector);
            try
            {
                // A new meeting's drop-down has three items and starts at index 0.
                Assert.Equal(3, fixture.Ribbon.GetItemCount(status));
                Assert.Equal(0, fixture.Ribbon.GetSelectedItemIndex(status));

                // Choosing index 1 stores "Held" in the meetingStatus user property and saves the
                // meeting.
                fixture.Ribbon.OnAction(status, "item1", 1);

                Assert.Equal("Held", (string)meeting.UserProperties["meetingStatus"].Value);
                Assert.True(meeting.Saved);
                Assert.Equal(1, fixture.Ribbon.GetSelectedItemIndex(status));
                fixture.Ribbon.OnAction(status, "item2", 2);
                Assert.Equal(2, fixture.Ribbon.GetSelectedItemIndex(status));
                // With an unknown id and an index beyond the three items, "Planned" ends up
                // stored.
                fixture.Ribbon.OnAction(status, "other", 7);
                Assert.Equal("Planned", (string)meeting.UserProperties["meetingStatus"].Value);
            }
            finally
            {
                inspector.Close();
                meeting.Delete();
            }
        }

        [Fact]
        public void DeleteIdsRemovesTheCrmIdsOfTheSelectedMeetingWhenConfirmed()
        {
            AppointmentItem meeting = Meeting("Meeting with ids");
            // Both CRM ids are written as text user properties and saved before the meeting is
            // selected.
            meeting.UserProperties.Add("CRMID", OlUserPropertyType.olText).Value = Guid.NewGuid().ToString();
            meeting.UserProperties.Add("ACMID", OlUserPropertyType.olText).Value = "ACM-1";
            meeting.Save();
            fixture.Outlook.SetSelection(meeting);
            // The control's context is the explorer's current selection, the source of the items
            // whose ids are deleted.
            RibbonControl control = new RibbonControl("delete_meeting_ids", fixture.Outlook.ActiveExplorer().Selection);
            try
            {
                // Answering No must leave both ids in place; only Yes removes them.
                ModalWindows.Handle<Form>(() => fixture.Ribbon.DeleteIds(control), box => Answer(box, DialogResult.No));
                Assert.NotNull(meeting.UserProperties.Find("CRMID", true));
                Assert.NotNull(meeting.UserProperties.Find("ACMID", true));

                ModalWindows.Handle<Form>(() => fixture.Ribbon.DeleteIds(control), box => Answer(box, DialogResult.Yes));
                // The in-memory copy is discarded and the meeting is reloaded by EntryID, so the
                // check reads what was saved.
                meeting.Close(OlInspectorClose.olDiscard);
                meeting = (AppointmentItem)fixture.Outlook.Session.GetItemFromID(meeting.EntryID);
                Assert.Null(meeting.UserProperties.Find("CRMID", true));
                Assert.Null(meeting.UserProperties.Find("ACMID", true));
            }
            finally
            {
                fixture.Outlook.SetSelection();
                meeting.Delete();
            }
        }

        [Fact]
        public void TheWebLinkOfASynchronisedContactGoesToTheBrowser()
        {
            MAPIFolder contacts = fixture.Folder(OlDefaultFolders.olFolderContacts);
            // The contact is saved without a CRM id. Pressing the link button gives it one, and
            // the URL must contain that id.
            ContactItem contact = contacts.Items.Add(OlItemType.olContactItem);
            contact.FirstName = "Wendy";
            contact.LastName = "Weblink";
            contact.Email1Address = "wendy.weblink@example.org";
            contact.Save();
            OutlookInspector inspector = fixture.Outlook.OpenInspector(contact);
            try
            {
                string url = BrowserUrl(fixture.Ribbon, () => fixture.Ribbon.btn_Kontakt_openURL(new RibbonControl("rib_btn_Kontakt_WebURL", inspector)));

                UserProperty crmId = contact.UserProperties.Find("CRMID", true);
                Assert.NotNull(crmId);
                Assert.Equal(fixture.CrmUrl + "/index.php?action=DetailView&module=Contacts&record=" + crmId.Value, url);
            }
            finally
            {
                inspector.Close();
                contact.Delete();
            }
        }

        [Fact]
        public void TheWebLinksOfAnOpenMailAndTaskUseTheirCrmIds()
        {
            MailItem mail = fixture.Folder(OlDefaultFolders.olFolderInbox).Items.Add(OlItemType.olMailItem);
            mail.Subject = "Archived mail";
            // Fixed CRM ids, so the expected URLs can be written out in full.
            mail.UserProperties.Add("CRMID", OlUserPropertyType.olText).Value = "e0000000-0000-4000-8000-000000000001";
            mail.Save();
            TaskItem task = fixture.Folder(OlDefaultFolders.olFolderTasks).Items.Add(OlItemType.olTaskItem);
            task.Subject = "Synchronised task";
            task.UserProperties.Add("CRMID", OlUserPropertyType.olText).Value = "7a000000-0000-4000-8000-000000000001";
            task.Save();
            // Both front-end settings are saved here and restored in finally.
            bool coripo = Settings.Default.CoripoFrontEnd;
            string front = Settings.Default.SugarUrlFront;
            try
            {
                fixture.Outlook.OpenInspector(mail);
                // The control's context is null, so the mail must come from the inspector just
                // opened.
                Assert.Equal(fixture.CrmUrl + "/index.php?action=DetailView&module=Emails&record=e0000000-0000-4000-8000-000000000001",
                    BrowserUrl(fixture.Ribbon, () => fixture.Ribbon.btn_Email_openURL(new RibbonControl("rib_btn_Email_WebURL", null))));

                // With the front end on, the task link takes the form front URL +
                // "/#detail/Tasks/" + id.
                Settings.Default.CoripoFrontEnd = true;
                Settings.Default.SugarUrlFront = "http://front.example.com";
                fixture.Outlook.OpenInspector(task);
                Assert.Equal("http://front.example.com/#detail/Tasks/7a000000-0000-4000-8000-000000000001",
                    BrowserUrl(fixture.Ribbon, () => fixture.Ribbon.btn_Ukol_openURL(new RibbonControl("rib_btn_Ukol_WebURL", null))));

                // Without a CRMID no browser call is expected. Passing false cuts the wait in
                // BrowserUrl to one second, and null is returned.
                task.UserProperties.Find("CRMID", true).Delete();
                Assert.Null(BrowserUrl(fixture.Ribbon, () => fixture.Ribbon.btn_Ukol_openURL(new RibbonControl("rib_btn_Ukol_WebURL", null)), false));
            }
            finally
            {
                Settings.Default.CoripoFrontEnd = coripo;
                Settings.Default.SugarUrlFront = front;
                // Each item is opened and closed again before it is deleted.
                fixture.Outlook.OpenInspector(mail).Close();
                fixture.Outlook.OpenInspector(task).Close();
                ((OutlookItem)mail).Delete();
                task.Delete();
            }
        }

        [Fact]
        public void MarkingAnOpenMailAsSynchronisedKeepsItsOtherCategories()
        {
            OutlookMailItem mail = MailSamples.Received(fixture, "Categorised mail", "Cat Owner", "cat.owner@example.org");
            mail.Categories = "Customer";
            OutlookInspector inspector = fixture.Outlook.OpenInspector(mail);
            try
            {
                // Under Mono both end in Marshal.FinalReleaseComObject's ArgumentException (README), after the mail is saved.
                Assert.Throws<ArgumentException>(() => fixture.Ribbon.btn_SetSynch_one(new RibbonControl("btn_SetSynch_one", inspector)));
                // The sync category is appended after ", " and "Customer" stays. Unsetting removes
                // only that category.
                Assert.Equal("Customer, Synchronized", mail.Categories);

                Assert.Throws<ArgumentException>(() => fixture.Ribbon.btn_UnsetSynch_one(new RibbonControl("btn_UnsetSynch_one", inspector)));
                Assert.Equal("Customer", mail.Categories);
            }
            finally
            {
                fixture.Outlook.CloseInspector(inspector);
                mail.Delete();
            }
        }

        private bool Enabled(string id)
        {
            // The context is null, so only the control id and the global licence state can decide
            // the answer.
            return fixture.Ribbon.Ribbon_Button_Enabled(new RibbonControl(id, null));
        }

        private IEnumerable<string> VisibleGroups()
        {
            // The groups are taken in XML order, keeping those whose GetVisible callback returns
            // true.
            return Xml.Descendants(CustomUI + "group").Select(e => (string)e.Attribute("id"))
                .Where(id => fixture.Ribbon.GetVisible(new RibbonControl(id, null))).ToList();
        }

        private AppointmentItem Meeting(string subject)
        {
            AppointmentItem meeting = fixture.Folder(OlDefaultFolders.olFolderCalendar).Items.Add(OlItemType.olAppointmentItem);
            meeting.Subject = subject;
            // Three days ahead at 10:00, lasting one hour.
            meeting.Start = DateTime.Today.AddDays(3).AddHours(10);
            meeting.Duration = 60;
            meeting.Save();
            return meeting;
        }

        /// <summary>Runs the action past the licence check (as after a successful test of the connection and the licence) with these allowed functions.</summary>
        private static void WithLicence(string allow, System.Action action)
        {
            // All three values are saved before any change, so the finally block restores them
            // even if the action throws.
            bool testConnection = Settings.Default.TestConnection;
            bool licence = ThisAddIn.licenceValidate;
            string allowed = Settings.Default.Allow;
            try
            {
                // A passed connection test and a valid licence flag, with the allowed functions
                // given as an allow string such as "1111".
                Settings.Default.TestConnection = true;
                ThisAddIn.licenceValidate = true;
                Settings.Default.Allow = allow;
                action();
            }
            finally
            {
                Settings.Default.TestConnection = testConnection;
                ThisAddIn.licenceValidate = licence;
                Settings.Default.Allow = allowed;
            }
        }

        /// <summary>Presses the button of the message box that gives this answer (Mono's buttons carry it in their text).</summary>
        private static void Answer(Form box, DialogResult answer)
        {
            // Button texts may carry "&" mnemonic markers, which are stripped before the compare.
            // First throws when no button matches.
            box.Controls.OfType<Button>().First(b => b.Text.Replace("&", string.Empty) == answer.ToString()).PerformClick();
        }

        /// <summary>
        /// The URL that the action hands to the browser, or null: the browser chosen in the settings is a script that
        /// writes down its argument. The ribbon's thread (if the action starts one) is waited for.
        /// </summary>
        internal static string BrowserUrl(Ribbon ribbon, System.Action action, bool expected = true)
        {
            // A fresh directory per call keeps the URL file from one call apart from any other.
            string directory = Path.Combine(Path.GetTempPath(), "torratia-browser-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            string script = Path.Combine(directory, "browser.sh");
            string output = Path.Combine(directory, "url.txt");
            // The script writes to a .part file and renames it, so the polling loop below never
            // reads a half-written URL.
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s' \"$1\" > \"" + output + ".part\" && mv \"" + output + ".part\" \"" + output + "\"\n");
            // The script must be executable before the ribbon can start it.
            using (System.Diagnostics.Process chmod = System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\""))
            {
                chmod.WaitForExit();
            }

            string browser = GUI.Default.cbBrowser;
            // The script path is registered under a browser name, and cbBrowser selects the
            // browser by that name.
            Configuration.browsers[script] = "Stand-in browser";
            try
            {
                GUI.Default.cbBrowser = "Stand-in browser";
                action();
                // If the action started the ribbon's thread, the test waits up to 60 seconds for
                // it to end.
                Thread thread = (Thread)typeof(Ribbon).GetField("tOneItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ribbon);
                if (thread != null)
                {
                    Assert.True(thread.Join(TimeSpan.FromSeconds(60)));
                }

                // The wait is 10 seconds when a URL is expected and one second when none is.
                DateTime until = DateTime.Now.AddSeconds(expected ? 10 : 1);
                while (!File.Exists(output) && DateTime.Now < until)
                {
                    Thread.Sleep(50);
                }

                // Null means the browser was never started within the wait.
                return File.Exists(output) ? File.ReadAllText(output) : null;
            }
            finally
            {
                // The browser choice, the registered script and the status display are all undone,
                // then the directory is deleted recursively.
                GUI.Default.cbBrowser = browser;
                Configuration.browsers.Remove(script);
                StatusProvider.Instance.HideStatus();
                Directory.Delete(directory, true);
            }
        }
    }
}
