/*
 * Drives TaskFromEmailWindow the way a user would. A mail is made in the inbox and opened in an
 * inspector, and the ribbon's private CreateTaskFromMail is called by reflection. ModalWindows
 * hands the modal window, and the search form it opens, to callbacks, where MailSamples reads
 * private fields and invokes click handlers by reflection. Each test records what the window
 * showed and saves. It then reads back the new CRM task, its related notes and, where enabled, its
 * Outlook copy. The inspector is closed and the GUI setting is reset in finally blocks, because
 * the fixture is shared.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.cz.crmserver;
using Torratia.Forms;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// A CRM task made from an e-mail in TaskFromEmailWindow, as the ribbon opens it (CreateTaskFromMail on the opened mail).
    /// </summary>
    [Collection("AddIn")]
    public class TaskFromMailTests
    {
        /// <summary>
        /// Ids of an opportunity, a contact and a user that the CRM already holds. The tests create
        /// none of them.
        /// </summary>
        private const string Opportunity = "0b000000-0000-4000-8000-000000000001";
        private const string JohnSmith = "c0000000-0000-4000-8000-000000000001";
        private const string Sally = "1a000000-0000-4000-8000-000000000002";

        private readonly AddInFixture fixture;

        public TaskFromMailTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ATaskIsCreatedFromAMailWithTheRelatedRecordFoundByTheSearch()
        {
            // The sender's address matches a contact in the CRM. A text attachment is added before
            // saving.
            OutlookMailItem mail = MailSamples.Received(fixture, "Anvils for spring", "John Smith", "john.smith@acme.example.com");
            ((OutlookAttachments)mail.Attachments).AddContent("offer.txt", Encoding.UTF8.GetBytes("100 anvils"));
            mail.Save();
            fixture.Outlook.OpenInspector(mail);
            // With this set, saving also creates the task in Outlook. This class keeps no settings
            // snapshot, so finally turns the setting off again.
            GUI.Default.cbTaskCreateInOutlook = true;
            string[] shown = null;
            string message = null;
            try
            {
                // The callback receives the window while it is shown. CreateTaskFromOpenedMail is
                // what opens it.
                ModalWindows.Handle<TaskFromEmailWindow>(CreateTaskFromOpenedMail, window =>
                {
                    RichTextBox relateTo = MailSamples.Field<RichTextBox>(window, "rtbRelateTo");
                    // These are the values the window filled in from the sender before any change.
                    // The third slot is filled after the search.
                    shown = new[] { MailSamples.Field<RichTextBox>(window, "rtbContact").Text, relateTo.Text, null };
                    ComboBox parentType = MailSamples.Field<ComboBox>(window, "cbParentType");
                    // Chooses Opportunities as the parent type, then types a partial name for the
                    // search to complete.
                    parentType.SelectedIndex = parentType.FindStringExact("Opportunities");
                    relateTo.Text = "anvils";
                    // The search form is modal too, so it is handled by a nested callback.
                    ModalWindows.Handle<SearchForm>(() => MailSamples.Click(window, "btnSearchRelation_Click"), search =>
                    {
                        MailSamples.Click(search, "btnSearch_Click");
                        // Takes the first result of the search.
                        search.Controls.OfType<ListBox>().Single().SelectedIndex = 0;
                        MailSamples.Click(search, "btnOk_Click");
                    });
                    shown[2] = relateTo.Text;
                    // Captures the text of the message box that saving shows.
                    message = ModalWindows.MessageText(() => MailSamples.Click(window, "btnSave_Click"));
                });
            }
            finally
            {
                GUI.Default.cbTaskCreateInOutlook = false;
                // Closes the inspector opened for this mail, so the next test's ActiveInspector is
                // its own.
                fixture.Outlook.CloseInspector(fixture.Outlook.ActiveInspector());
            }

            // The contact and the related account came from the sender, last name first. The
            // search replaced the typed text with the opportunity's full name.
            Assert.Equal(new[] { "Smith John", "Acme Corporation", "Acme - 100 anvils" }, shown);
            Assert.Equal("The task has been created in the CRM.", message);
            entry_value task = MailSamples.Crm("Tasks", "tasks.name = 'Anvils for spring'", "id", "parent_type", "parent_id", "contact_id", "assigned_user_id").Single();
            // Skip(1) drops the id, which comes first. The test relies on the remaining values
            // following the order the fields were requested in.
            Assert.Equal(new[] { "Opportunities", Opportunity, JohnSmith, AddInFixture.UserId }, task.name_value_list.Skip(1).Select(field => field.value));
            string taskId = task.name_value_list[0].value;
            // The mail itself becomes a note named after its subject with .msg, next to one note
            // per attachment. The names are sorted so the order they come back in does not matter.
            Assert.Equal(new[] { "Anvils for spring.msg", "offer.txt" }, MailSamples.Related("Tasks", taskId, "notes", "name").OrderBy(name => name));
            // The Outlook copy, found by its CRMID, carries both notes' contents as attachments.
            TaskItem outlookTask = ThisAddIn.tasksFolder.Items.Find("[CRMID] = '" + taskId + "'") as TaskItem;
            Assert.Equal("Anvils for spring", outlookTask.Subject);
            Assert.Equal(2, outlookTask.Attachments.Count);
        }

        [Fact]
        public void TheTaskOfAMailFromAnUnknownSenderIsAssignedToTheUserFoundByTheSearch()
        {
            // The sender's address matches nothing in the CRM.
            OutlookMailItem mail = MailSamples.Received(fixture, "Please call back", "Nobody", "nobody@example.org");
            mail.Save();
            fixture.Outlook.OpenInspector(mail);
            string[] shown = null;
            try
            {
                ModalWindows.Handle<TaskFromEmailWindow>(CreateTaskFromOpenedMail, window =>
                {
                    RichTextBox assigned = MailSamples.Field<RichTextBox>(window, "rtbAssigned");
                    shown = new[] { MailSamples.Field<RichTextBox>(window, "rtbContact").Text, MailSamples.Field<RichTextBox>(window, "rtbRelateTo").Text, null };
                    // Typing a partial user name and searching fills the assigned field.
                    assigned.Text = "sally";
                    ModalWindows.Handle<SearchForm>(() => MailSamples.Click(window, "btnSearchUser_Click"), search =>
                    {
                        MailSamples.Click(search, "btnSearch_Click");
                        search.Controls.OfType<ListBox>().Single().SelectedIndex = 0;
                        MailSamples.Click(search, "btnOk_Click");
                    });
                    shown[2] = assigned.Text;
                    ModalWindows.MessageText(() => MailSamples.Click(window, "btnSave_Click"));
                });
            }
            finally
            {
                fixture.Outlook.CloseInspector(fixture.Outlook.ActiveInspector());
            }

            // An unknown sender leaves the contact and related fields empty. The user search fills
            // the assigned field, last name first.
            Assert.Equal(new[] { string.Empty, string.Empty, "Bronsen Sally" }, shown);
            entry_value task = MailSamples.Crm("Tasks", "tasks.name = 'Please call back'", "assigned_user_id", "contact_id", "parent_id").Single();
            // contact_id and parent_id come back as empty strings, not missing.
            Assert.Equal(new[] { Sally, string.Empty, string.Empty }, task.name_value_list.Select(field => field.value));
        }

        [Fact]
        public void ASearchThatCannotReachTheCrmIsToldToTheUser()
        {
            string url = Settings.Default.SugarUrl;
            string message = null;
            using (var search = new SearchForm(EntityType.UserEntityType, "sally"))
            {
                search.Show();
                // The URL is changed after the form is shown, so only the search click meets the
                // unreachable server. finally puts the URL back.
                Settings.Default.SugarUrl = "http://127.0.0.1:1";
                try
                {
                    message = ModalWindows.MessageText(() => MailSamples.Click(search, "btnSearch_Click"));
                }
                finally
                {
                    Settings.Default.SugarUrl = url;
                }
            }

            // The message shown is the localised text for err_connection_fail.
            Assert.Equal(Ui.Lang("err_connection_fail"), message);
        }

        private void CreateTaskFromOpenedMail()
        {
            // This is null if the inspector's current item is not a mail.
            MailItem opened = fixture.Outlook.ActiveInspector().CurrentItem as MailItem;
            // CreateTaskFromMail is a private instance method of Ribbon, so it is invoked by
            // reflection on the fixture's ribbon.
            typeof(Ribbon).GetMethod("CreateTaskFromMail", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fixture.Ribbon, new object[] { opened });
        }
    }

    /// <summary>
    /// Mails in the stand-in Outlook, the windows' private members, and what the CRM holds, for the mail tests.
    /// </summary>
    internal static class MailSamples
    {
        /// <summary>
        /// The mail is marked sent, sent five minutes ago and received four, with one To recipient.
        /// It is not saved, so callers can add attachments before saving.
        /// </summary>
        public static OutlookMailItem Received(AddInFixture fixture, string subject, string senderName, string senderAddress)
        {
            OutlookFolder inbox = (OutlookFolder)fixture.Folder(OlDefaultFolders.olFolderInbox);
            OutlookMailItem mail = inbox.CreateItem<OutlookMailItem>();
            mail.Subject = subject;
            mail.Body = subject + "\r\nBest regards\r\n" + senderName;
            mail.SenderName = senderName;
            mail.SenderEmailAddress = senderAddress;
            mail.Sent = true;
            mail.SentOn = DateTime.Now.AddMinutes(-5);
            mail.ReceivedTime = DateTime.Now.AddMinutes(-4);
            ((OutlookRecipients)mail.Recipients).Add("Admin", "admin@example.com", (int)OlMailRecipientType.olTo);
            return mail;
        }

        public static T Field<T>(object window, string name)
        {
            // GetField returns null when no such private instance field exists, and the cast call
            // then throws.
            return (T)window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        public static void Click(object window, string handler, object sender = null)
        {
            // Handlers get a null sender unless one is passed, and EventArgs.Empty.
            window.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { sender, EventArgs.Empty });
        }

        public static entry_value[] Crm(string module, string query, params string[] fields)
        {
            Assert.True(SingletonServiceCRM.Instance.Connect());
            // No result limit in practice (int.MaxValue), and records marked deleted are left out.
            return SingletonServiceCRM.Instance.GetEntryList(Settings.Default.SugarSessionID, module, query, "", 0, fields,
                new link_name_to_fields_array[0], int.MaxValue, 0, false).entry_list;
        }

        /// <param name="connect">false: in the session of the last login (while the add-in works on another thread).</param>
        public static string[] Related(string module, string id, string link, string field, bool connect = true)
        {
            Assert.True(!connect || SingletonServiceCRM.Instance.Connect());
            // Each entry contributes its first field, which is the one field requested.
            return SingletonServiceCRM.Instance.GetRelationships(Settings.Default.SugarSessionID, module, id, link, "", new[] { field },
                new link_name_to_fields_array[0], 0, "").entry_list.Select(entry => entry.name_value_list[0].value).ToArray();
        }
    }
}
