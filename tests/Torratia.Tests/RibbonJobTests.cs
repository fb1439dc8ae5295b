/*
 * Tests here call the add-in's ribbon jobs on Outlook items created for each test, then check the
 * CRM side through the base class's CrmIdOf, CrmGet, CrmFind and CrmSet. Jobs that run on the
 * ribbon's own thread report in a message box. A test captures its text with
 * ModalWindows.MessageText and, inside the shown action, pumps the test thread's messages with
 * PumpWhileTheRibbonWorks until that thread ends. Links are read through RibbonTests.BrowserUrl.
 * Options in GUI.Default and Settings.Default are set before the ribbon call that reads them, and
 * most tests delete their items or close their windows in finally blocks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The ribbon's jobs from an open e-mail's sender and from a contact card, synchronise all and the
    /// automatic synchronisation, and the CRM's pages to create a task or a meeting, called as the ribbon
    /// calls them.
    /// </summary>
    [Collection("AddIn")]
    public class RibbonJobTests : SynchronizationTestBase
    {
        /// <summary>
        /// xUnit hands in the AddInFixture shared by the "AddIn" collection. Tests in one
        /// collection do not run in parallel, which matters here because they change shared
        /// settings.
        /// </summary>
        public RibbonJobTests(AddInFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void TheSenderOfAnOpenMailIsSynchronisedAndOpenedInTheCrm()
        {
            // The sender must be a saved Outlook contact so that the sync button finds a contact
            // for the mail's address.
            OutlookContactItem contact = SenderContact("Sender", Unique("Synced"));
            OutlookInspector inspector = Fixture.Outlook.OpenInspector(MailFrom(contact));
            try
            {
                // The ribbon shows its message box from its worker thread. ModalWindows' WinForms
                // timer ticks only while the test thread pumps messages, which
                // PumpWhileTheRibbonWorks does through DoEvents.
                string message = ModalWindows.MessageText(() =>
                {
                    // RibbonControl pairs the control id with the open inspector as its context,
                    // as Outlook passes it to a callback.
                    Fixture.Ribbon.btn_One_KontaktEmail_Sync(new RibbonControl("rib_btn_KontaktEmail_Sync", inspector));
                    PumpWhileTheRibbonWorks();
                });

                Assert.Equal(Ui.Lang("sConeOk"), message);
                // After the job the Outlook contact carries a CRM id, and the CRM record under
                // that id holds the same e-mail address.
                string crmId = CrmIdOf(contact);
                Assert.NotNull(crmId);
                Assert.Equal(contact.Email1Address, CrmGet("Contacts", crmId, "email1")["email1"]);

                // The link is read after the sync because the expected URL below is built from the
                // CRM id just checked.
                string url = RibbonTests.BrowserUrl(Fixture.Ribbon,
                    () => Fixture.Ribbon.btn_KontaktEmail_openURL(new RibbonControl("rib_btn_KontaktEmail_WebURL", inspector)));

                Assert.Equal(Fixture.CrmUrl + "/index.php?action=DetailView&module=Contacts&record=" + crmId, url);
            }
            finally
            {
                // The inspector is closed before its contact is deleted, also when an assertion
                // above has failed.
                Fixture.Outlook.CloseInspector(inspector);
                contact.Delete();
            }
        }

        [Fact]
        public void TheSenderOfAnOpenMailIsConnectedToTheCrmContactFoundByName()
        {
            // The last name is unique, so the name search below can match exactly one CRM contact.
            string lastName = Unique("Connected");
            // The CRM contact gets a different address from the Outlook contact's, so only the
            // name can connect the two.
            string crmId = CrmSet("Contacts", "first_name", "Sender", "last_name", lastName, "email1", "other.address@example.net");
            OutlookContactItem contact = SenderContact("Sender", lastName);
            OutlookInspector inspector = Fixture.Outlook.OpenInspector(MailFrom(contact));
            ContactConnectWindow window = null;
            try
            {
                // The connect button opens a window that is not modal. Single then fails if that
                // window is not the one ContactConnectWindow open.
                Fixture.Ribbon.btn_KontaktEmail_connect(new RibbonControl("rib_btn_KontaktEmail_Connect", inspector));
                window = System.Windows.Forms.Application.OpenForms.OfType<ContactConnectWindow>().Single();

                Ui.Get<TextBox>(window, "tbSearchName").Text = "Sender";
                Ui.Get<TextBox>(window, "tbSearchSurname").Text = lastName;
                Ui.Click(window, "btnSearchContacts");
                ListView found = Ui.Get<ListView>(window, "lviewContacts");
                // A search by first and last name lists each match as "first last", so exactly one
                // row is expected.
                Assert.Equal(new[] { "Sender " + lastName }, found.Items.Cast<ListViewItem>().Select(item => item.Text));
                found.Items[0].Selected = true;
                // The row must be selected before OK is pressed. The box shown after OK is
                // captured.
                string message = ModalWindows.MessageText(() => Ui.Click(window, "btn_Ok"));

                Assert.Equal(Ui.Lang("sConeOk"), message);
                // The Outlook contact now holds the id of the CRM contact created above, not that
                // of a new record.
                Assert.Equal(crmId, CrmIdOf(contact));
            }
            finally
            {
                // The window is not modal, so it is closed here when it was found, or it would
                // stay open for later tests.
                if (window != null)
                {
                    window.Close();
                }

                Fixture.Outlook.CloseInspector(inspector);
                contact.Delete();
            }
        }

        [Fact]
        public void AnOutlookContactIsCreatedFromTheSenderOrItsContactShown()
        {
            // Spaces from Unique become dots so the result is usable as the local part of an
            // address.
            string address = Unique("new.sender").Replace(" ", ".") + "@example.org";
            OutlookMailItem mail = MailSamples.Received(Fixture, "Who am I", "Nora Newcomer", address);
            OutlookInspector inspector = Fixture.Outlook.OpenInspector(mail);
            ContactItem created = null;
            try
            {
                // The sender has no Outlook contact, so the button opens a new contact, filled
                // from the sender, in a new active inspector.
                Fixture.Ribbon.btn_create_email_contact(new RibbonControl("rib_btn_create_email_contact", inspector));

                // The cast through "as" yields null when the active item is not a contact, and the
                // NotNull check then fails.
                created = Fixture.Outlook.ActiveInspector().CurrentItem as ContactItem;
                Assert.NotNull(created);
                Assert.Equal(address, created.Email1Address);
                Assert.Equal("Nora Newcomer", created.FullName);
                // The contact is saved so that the second press finds it by address instead of
                // creating another.
                created.Save();
                Fixture.Outlook.CloseInspector(Fixture.Outlook.ActiveInspector());

                Fixture.Outlook.OpenInspector(mail);
                // A second press for the same sender is expected to show the saved contact:
                // Assert.Same checks it is the very object created above.
                Fixture.Ribbon.btn_create_email_contact(new RibbonControl("rib_btn_create_email_contact", inspector));

                Assert.Same(created, Fixture.Outlook.ActiveInspector().CurrentItem);
            }
            finally
            {
                // Every inspector still open is closed, whichever step failed, before the created
                // contact is deleted.
                while (Fixture.Outlook.ActiveInspector() != null)
                {
                    Fixture.Outlook.CloseInspector(Fixture.Outlook.ActiveInspector());
                }

                if (created != null)
                {
                    created.Delete();
                }
            }
        }

        [Fact]
        public void ASenderWithoutAnOutlookContactIsAskedToCreateOne()
        {
            OutlookMailItem mail = MailSamples.Received(Fixture, "Stranger", "Sam Stranger", Unique("sam").Replace(" ", ".") + "@example.org");
            OutlookInspector inspector = Fixture.Outlook.OpenInspector(mail);
            try
            {
                // Each job gets a null control while the mail's inspector is open. Each of the
                // three is expected to show the message asking for an Outlook contact.
                Assert.Equal(Ui.Lang("err_create_contact_OL"), ModalWindows.MessageText(() => Fixture.Ribbon.btn_One_KontaktEmail_Sync(null)));
                Assert.Equal(Ui.Lang("err_create_contact_OL"), ModalWindows.MessageText(() => Fixture.Ribbon.btn_KontaktEmail_openURL(null)));
                Assert.Equal(Ui.Lang("err_create_contact_OL"), ModalWindows.MessageText(() => Fixture.Ribbon.btn_KontaktEmail_connect(null)));
                // The refused connect must not leave its window open.
                Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<ContactConnectWindow>());
            }
            finally
            {
                Fixture.Outlook.CloseInspector(inspector);
            }
        }

        [Fact]
        public void TheContactCardOfAnAddressKeepsToOneOutlookContact()
        {
            string address = Unique("card").Replace(" ", ".") + "@example.org";
            // The control's context is a ContactCard for the address, as for a right-click on a
            // contact card.
            var card = new RibbonControl("ContextContactCardSync", new ContactCard(address));
            // The card is synchronised twice. The second run must reuse the contact the first one
            // created, which Assert.Single checks below.
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(Ui.Lang("sConeOk"), ModalWindows.MessageText(() =>
                {
                    Fixture.Ribbon.ContextContactCardSync(card);
                    PumpWhileTheRibbonWorks();
                }));
            }

            // Exactly one contact in the Contacts folder may carry the address. The contact is
            // deleted only when the checks pass.
            OutlookContactItem contact = Assert.Single(Contacts.Contents.OfType<OutlookContactItem>(), item => item.Email1Address == address);
            Assert.Equal(address, CrmGet("Contacts", CrmIdOf(contact), "email1")["email1"]);
            contact.Delete();
        }

        [Fact]
        public void SynchroniseAllCarriesContactsMeetingsAndTasks()
        {
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.LastName = Unique("All contact");
            contact.Save();
            OutlookAppointmentItem meeting = Meeting(Unique("All meeting"));
            OutlookTaskItem task = Task(Unique("All task"));

            // The assertions follow at once, so All_sync is expected to finish its work before it
            // returns.
            Fixture.Ribbon.All_sync();

            Assert.Equal(contact.LastName, CrmGet("Contacts", CrmIdOf(contact), "last_name")["last_name"]);
            Assert.Equal(meeting.Subject, CrmGet("Meetings", CrmIdOf(meeting), "name")["name"]);
            Assert.Equal(task.Subject, CrmGet("Tasks", CrmIdOf(task), "name")["name"]);
        }

        [Fact]
        public void TheAutomaticSynchronisationCarriesTheChosenKindsAndNotesItsTime()
        {
            // Contacts and tasks are chosen; meetings and e-mails are not.
            GUI.Default.cbAutContacts = true;
            GUI.Default.cbAutMeetings = false;
            GUI.Default.cbAutTasks = true;
            GUI.Default.cbAutEmail = false;
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.LastName = Unique("Automatic contact");
            contact.Save();
            OutlookAppointmentItem meeting = Meeting(Unique("Automatic meeting"));
            OutlookTaskItem task = Task(Unique("Automatic task"));
            // One second of slack below the lower bound of the InRange check further down.
            DateTime before = DateTime.Now.AddSeconds(-1);

            // The automatic job is called directly on the test thread, not through its timer.
            Fixture.Ribbon.AutomaticSync_Start();

            Assert.NotNull(CrmIdOf(contact));
            Assert.NotNull(CrmIdOf(task));
            // The meeting gets no CRM id and no CRM meeting with its subject exists. The subject
            // goes into the query as a quoted literal, so it must contain no apostrophe.
            Assert.Null(CrmIdOf(meeting));
            Assert.Empty(CrmFind("Meetings", "meetings.name = '" + meeting.Subject + "'", "id"));
            Assert.InRange(Settings.Default.AutomaticLastSynchronization, before, DateTime.Now);
        }

        [Fact]
        public void TheAutomaticSynchronisationIsScheduledOnADayNotChosenAndForALongPeriod()
        {
            // The licence flag is saved here and restored in finally. The GUI options set below
            // are not restored.
            bool licence = ThisAddIn.licenceValidate;
            try
            {
                // Behind the licence check; daily synchronisation on no day of the week, so not today.
                ThisAddIn.licenceValidate = true;
                GUI.Default.cbAutomat = true;
                GUI.Default.cbAutMinutes = false;
                GUI.Default.rbAutDaily = true;
                GUI.Default.rbAutPeriod = false;
                GUI.Default.cbAutPo = GUI.Default.cbAutUt = GUI.Default.cbAutSt = GUI.Default.cbAutCt = false;
                GUI.Default.cbAutPa = GUI.Default.cbAutSo = GUI.Default.cbAutNe = false;
                // The timer is stopped first, so the assertion below shows that SetTimer started
                // it, even with no weekday chosen.
                ThisAddIn.timer.Stop();

                ThisAddIn.SetTimer(false);

                Assert.True(ThisAddIn.IsTimerRunning());

                // Every 30 days, set again as after each tick of the timer: more milliseconds than an int holds.
                GUI.Default.rbAutDaily = false;
                GUI.Default.rbAutPeriod = true;
                GUI.Default.tbAutPerDays = "30";

                // StopTimer is expected to leave the timer running, set for the 30-day period.
                ThisAddIn.StopTimer();

                Assert.True(ThisAddIn.IsTimerRunning());
            }
            finally
            {
                ThisAddIn.licenceValidate = licence;
                ThisAddIn.timer.Stop();
            }
        }

        [Fact]
        public void TheAutomaticSynchronisationArchivesTheMailsOfTheChosenFoldersThatStillExistKeepingTheirCategories()
        {
            // The helper creates the folder and sets the settings so that only e-mails of that
            // folder are archived.
            OutlookFolder folder = MailFolderOfTheAutomaticSynchronisation();
            OutlookMailItem mail = MailIn(folder, "Invoice");
            // The category is saved before the sync, so the check below shows it was kept beside
            // the sync category.
            mail.Categories = "Customer";
            mail.Save();

            Fixture.Ribbon.AutomaticSync_Start();

            // Archiving writes a CRMID user property onto the mail and adds the category named by
            // lblCategorySyncName.
            Assert.NotNull(mail.UserProperties.Find("CRMID"));
            Assert.Contains("Customer", mail.Categories);
            Assert.Contains(Ui.Lang("lblCategorySyncName"), mail.Categories);
        }

        [Fact]
        public void AMailThatCannotBeArchivedDoesNotStopTheAutomaticSynchronisationOfTheOthers()
        {
            OutlookFolder folder = MailFolderOfTheAutomaticSynchronisation();
            // The attachment name is unique, with dashes for spaces, so the blocking directory
            // below has a fresh name in the temporary folder.
            string attachment = Unique("blocked").Replace(" ", "-") + ".pdf";
            OutlookMailItem failing = MailIn(folder, "Blocked attachment");
            ((OutlookAttachments)failing.Attachments).AddContent(attachment, new byte[] { 1 });
            failing.Save();
            // A second mail in the same folder; only its archiving is checked.
            OutlookMailItem next = MailIn(folder, "After the blocked one");
            // The attachment cannot be written to the temporary folder: a folder of its name stands there.
            string blocked = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), attachment)).FullName;
            try
            {
                Fixture.Ribbon.AutomaticSync_Start();
            }
            finally
            {
                // The blocking directory is removed even if the job throws. It is empty, so a
                // non-recursive delete suffices.
                Directory.Delete(blocked);
            }

            Assert.NotNull(next.UserProperties.Find("CRMID"));
        }

        [Fact]
        public void TheCrmPagesToCreateATaskAndAMeetingGoToTheBrowser()
        {
            // Creating a task or a meeting needs no item, so the control's context is null and the
            // URL is the CRM's EditView page for the module.
            Assert.Equal(Fixture.CrmUrl + "/index.php?module=Tasks&action=EditView&return_module=Tasks&return_action=DetailView",
                RibbonTests.BrowserUrl(Fixture.Ribbon, () => Fixture.Ribbon.btn_create_task(new RibbonControl("btn_create_task", null))));
            Assert.Equal(Fixture.CrmUrl + "/index.php?module=Meetings&action=EditView&return_module=Meetings&return_action=DetailView",
                RibbonTests.BrowserUrl(Fixture.Ribbon, () => Fixture.Ribbon.btn_create_meeting(new RibbonControl("btn_create_meeting", null))));
        }

        /// <summary>A saved Outlook contact with an address of its own, the sender of the mails below.</summary>
        private OutlookContactItem SenderContact(string firstName, string lastName)
        {
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.FirstName = firstName;
            contact.LastName = lastName;
            // The address comes from Unique in lower case with dots for spaces, under a fixed
            // domain.
            contact.Email1Address = Unique(firstName).Replace(" ", ".").ToLowerInvariant() + "@sender.example.com";
            contact.Save();
            return contact;
        }

        private OutlookMailItem MailFrom(OutlookContactItem contact)
        {
            // The subject and display name are built from the contact, and the sender address is
            // the contact's Email1Address, so the ribbon can match the mail to it.
            return MailSamples.Received(Fixture, "Hello from " + contact.LastName, contact.FirstName + " " + contact.LastName, contact.Email1Address);
        }

        /// <summary>
        /// A new mail folder that the automatic synchronisation alone archives, listed in the settings after a folder that
        /// no longer exists.
        /// </summary>
        private OutlookFolder MailFolderOfTheAutomaticSynchronisation()
        {
            // The new mail folder sits under the Inbox, and its name comes from Unique.
            OutlookFolder folder = ((OutlookFolder)Fixture.Folder(OlDefaultFolders.olFolderInbox)).AddFolder(Unique("Archived"), OlItemType.olMailItem);
            // The table has the shape stored in MailsInputFolders: one EntryID and StoreID pair
            // per chosen folder.
            var folders = new DataTable("dt1");
            folders.Columns.Add("EntryID");
            folders.Columns.Add("StoreID");
            // The first row's entry id has no folder behind it, so the job must pass over it and
            // still reach the real folder in the next row.
            folders.Rows.Add("00000000DE1E7ED0", folder.StoreID);
            folders.Rows.Add(folder.EntryID, folder.StoreID);
            Settings.Default.MailsInputFolders = folders;
            // Only e-mails are chosen, so the automatic job touches no contacts, meetings or
            // tasks.
            GUI.Default.cbAutContacts = false;
            GUI.Default.cbAutMeetings = false;
            GUI.Default.cbAutTasks = false;
            GUI.Default.cbAutEmail = true;
            return folder;
        }

        private OutlookMailItem MailIn(OutlookFolder folder, string subject)
        {
            // The mail is received and then moved. Move returns the moved item, which is the one
            // returned.
            return (OutlookMailItem)MailSamples.Received(Fixture, Unique(subject), "John Smith", "john.smith@acme.example.com").Move(folder);
        }

        private OutlookAppointmentItem Meeting(string subject)
        {
            OutlookAppointmentItem meeting = Calendar.CreateItem<OutlookAppointmentItem>();
            meeting.Subject = subject;
            // Four days ahead at 11:00, lasting 30 minutes.
            meeting.Start = DateTime.Today.AddDays(4).AddHours(11);
            meeting.Duration = 30;
            meeting.Save();
            return meeting;
        }

        private OutlookTaskItem Task(string subject)
        {
            OutlookTaskItem task = Tasks.CreateItem<OutlookTaskItem>();
            task.Subject = subject;
            // Due four days ahead.
            task.DueDate = DateTime.Today.AddDays(4);
            task.Save();
            return task;
        }

        /// <summary>
        /// Lets the test thread handle its windows (a message box shown by the ribbon's thread is closed from here) until
        /// the ribbon's thread for one item has ended.
        /// </summary>
        private void PumpWhileTheRibbonWorks()
        {
            // The private field tOneItem holds the ribbon's thread for one item. It is null when
            // no thread was started, and then the loop is skipped.
            Thread thread = (Thread)typeof(Ribbon).GetField("tOneItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fixture.Ribbon);
            // The wait is capped at 60 seconds.
            DateTime until = DateTime.Now.AddSeconds(60);
            while (thread != null && thread.IsAlive && DateTime.Now < until)
            {
                // DoEvents lets the test thread's WinForms timers tick, so ModalWindows finds and
                // closes the box.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }

            // The assertion fails only when the thread is still alive after the cap.
            Assert.False(thread != null && thread.IsAlive, "The ribbon's thread did not end.");
            // The job's status display is hidden so it does not carry over into the next test.
            StatusProvider.Instance.HideStatus();
        }
    }
}
