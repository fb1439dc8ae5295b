/*
 * Tests the automatic import of incoming mails into the CRM when their conversation was archived
 * before. Each test names the inbox as the only input folder, in a DataTable whose row holds the
 * folder's EntryID and StoreID, and switches the conversation option on; Dispose switches it off
 * and clears the folders. ArchivedConversation creates an earlier mail, an Emails record related
 * to a fixed case, and the link between them, so that a later reply in that conversation can find
 * it. The import is run either by calling ImportIncomingMailItemToCrm directly or through the
 * ItemAdd handlers that InitializeEmailEvents attaches, in which case the test polls the CRM until
 * results appear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// EmailsWindow.ImportIncomingMailItemToCrm: a new mail of a conversation whose mail was archived before goes to the
    /// CRM with that mail's relations. It needs the mail folders of the configuration (Settings.MailsInputFolders) and its
    /// switch GUI.cbAutomaticMailConversation, which ThisAddIn turns off at every start (the user turns it on again).
    /// </summary>
    [Collection("AddIn")]
    public class IncomingMailTests : IDisposable
    {
        private const string Case = "ca000000-0000-4000-8000-000000000001";
        private const string JohnSmith = "c0000000-0000-4000-8000-000000000001";
        private const string JanaNovakova = "c0000000-0000-4000-8000-000000000002";

        private readonly AddInFixture fixture;
        private readonly OutlookFolder inbox;

        public IncomingMailTests(AddInFixture fixture)
        {
            this.fixture = fixture;
            inbox = (OutlookFolder)fixture.Folder(OlDefaultFolders.olFolderInbox);
            var folders = new DataTable("dt1");
            folders.Columns.Add("EntryID");
            folders.Columns.Add("StoreID");
            folders.Rows.Add(inbox.EntryID, inbox.StoreID);
            Settings.Default.MailsInputFolders = folders;
            GUI.Default.cbAutomaticMailConversation = true;
        }

        public void Dispose()
        {
            GUI.Default.cbAutomaticMailConversation = false;
            Settings.Default.MailsInputFolders = null;
        }

        [Fact]
        public void AMailArrivingInAConversationArchivedBeforeIsImportedWithTheConversationsRelations()
        {
            // Two conversations are archived, each related to the same case, so that two replies
            // can arrive together.
            ArchivedConversation("Delivery date", "Jana Nováková", "jana.novakova@globex.example.com");
            ArchivedConversation("Price list", "John Smith", "john.smith@acme.example.com");
            OutlookMailItem reply = MailSamples.Received(fixture, "RE: Delivery date", "Jana Nováková", "jana.novakova@globex.example.com");
            ((OutlookAttachments)reply.Attachments).AddContent("delivery-note.pdf", Encoding.UTF8.GetBytes("%PDF note"));
            // A second reply, of another conversation, arriving together with the first: each runs on its own thread.
            OutlookMailItem secondReply = MailSamples.Received(fixture, "RE: Price list", "John Smith", "john.smith@acme.example.com");
            // What the start does when the connection was tested (Settings.TestConnection): ItemAdd of the mail folders → IncomingMail.
            typeof(ThisAddIn).GetMethod("InitializeEmailEvents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fixture.AddIn, null);
            string[] notes = null;
            try
            {
                // The saves come after the handlers were attached, so landing in the inbox raises
                // ItemAdd for both replies.
                reply.Save();
                secondReply.Save();
                // Waits up to 20000 ms for both replies to get a CRMID; the import threads write
                // it, not this thread.
                Assert.True(SpinWait.SpinUntil(() => reply.UserProperties.Find("CRMID") != null && secondReply.UserProperties.Find("CRMID") != null, 20000));
                string id = (string)reply.UserProperties.Find("CRMID").Value;
                string secondId = (string)secondReply.UserProperties.Find("CRMID").Value;
                // The result of this wait is not checked; it only gives the note and the second
                // reply's case relation time to appear, and notes keeps the last value read for
                // the assertion below.
                SpinWait.SpinUntil(() => (notes = MailSamples.Related("Emails", id, "notes", "name", connect: false)).Length > 0
                    && MailSamples.Related("Emails", secondId, "cases", "id", connect: false).Length > 0, 20000);
            }
            finally
            {
                // Delegates compare equal by target and method, so a new one built for
                // IncomingMail on the same add-in instance removes the handler that
                // InitializeEmailEvents attached.
                var incomingMail = (ItemsEvents_ItemAddEventHandler)Delegate.CreateDelegate(typeof(ItemsEvents_ItemAddEventHandler), fixture.AddIn, "IncomingMail");
                foreach (Items items in ThisAddIn.items)
                {
                    items.ItemAdd -= incomingMail;
                }

                // Clearing the static list leaves no folder handlers attached for later tests.
                ThisAddIn.items.Clear();
            }

            string replyId = (string)reply.UserProperties.Find("CRMID").Value;
            Assert.Equal(new[] { "delivery-note.pdf" }, notes);
            Assert.Equal("RE: Delivery date", MailSamples.Crm("Emails", "emails.id = '" + replyId + "'", "name").Single().name_value_list[0].value);
            // The reply takes the case relation of its archived conversation and is related to its
            // sender's contact.
            Assert.Equal(new[] { Case }, MailSamples.Related("Emails", replyId, "cases", "id"));
            Assert.Equal(new[] { JanaNovakova }, MailSamples.Related("Emails", replyId, "contacts", "id"));
            string secondReplyId = (string)secondReply.UserProperties.Find("CRMID").Value;
            Assert.Equal("RE: Price list", MailSamples.Crm("Emails", "emails.id = '" + secondReplyId + "'", "name").Single().name_value_list[0].value);
        }

        [Fact]
        public void AMailOfAConversationNeverArchivedIsNotImported()
        {
            OutlookMailItem mail = MailSamples.Received(fixture, "Lunch on Friday", "John Smith", "john.smith@acme.example.com");
            mail.Save();

            // Called directly, without the folder events, so nothing runs on another thread.
            EmailsWindow.ImportIncomingMailItemToCrm(mail);

            Assert.Null(mail.UserProperties.Find("CRMID"));
            Assert.Empty(MailSamples.Crm("Emails", "emails.name = 'Lunch on Friday'", "id"));
        }

        [Fact]
        public void AnIncomingMailIsRelatedToTheContactsChosenForItsAddressInTheArchiveWindow()
        {
            // The dictionary entry used by the import is keyed here by the sender's address in
            // upper case.
            const string address = "JOHN.SMITH@ACME.EXAMPLE.COM";
            ArchivedConversation("Invoice 2024/17", "John Smith", "john.smith@acme.example.com");
            OutlookMailItem reply = MailSamples.Received(fixture, "RE: Invoice 2024/17", "John Smith", "john.smith@acme.example.com");
            reply.Save();
            ICollection<string> before;
            // Any entry already present is kept so it can be put back after the test.
            ThisAddIn.contactIdDuplicity.TryGetValue(address, out before);
            ThisAddIn.contactIdDuplicity[address] = new List<string> { JohnSmith };
            try
            {
                EmailsWindow.ImportIncomingMailItemToCrm(reply);
            }
            finally
            {
                // The test's entry is always removed, and the earlier entry is put back only if
                // one existed.
                ThisAddIn.contactIdDuplicity.Remove(address);
                if (before != null)
                {
                    ThisAddIn.contactIdDuplicity[address] = before;
                }
            }

            // Exactly the contact listed for the address is related, not any other contact that
            // may match it.
            Assert.Equal(new[] { JohnSmith }, MailSamples.Related("Emails", (string)reply.UserProperties.Find("CRMID").Value, "contacts", "id"));
        }

        /// <summary>
        /// A mail of the conversation archived to the CRM before, related to the case.
        /// </summary>
        private void ArchivedConversation(string subject, string senderName, string senderAddress)
        {
            OutlookMailItem earlier = MailSamples.Received(fixture, subject, senderName, senderAddress);
            // Saved first, because the item is later found by its EntryID.
            earlier.Save();
            Assert.True(SingletonServiceCRM.Instance.Connect());
            string earlierId = SingletonServiceCRM.Instance.SetEntry(Settings.Default.SugarSessionID, "Emails",
                new[] { Helper.Get_name_value("name", subject), Helper.Get_name_value("assigned_user_id", AddInFixture.UserId) }).id;
            // Relates the new Emails record to the fixed case; a later reply in this conversation
            // takes over that relation.
            SingletonServiceCRM.Instance.SetRelationship(Settings.Default.SugarSessionID, "Emails", earlierId, "cases", new[] { Case }, null, 0);
            // Stores the CRM id on the Outlook mail, found by its EntryID, which marks the
            // conversation as archived.
            EmailSynchronization.UpdateMailItemProperties(earlier.EntryID, earlierId);
        }
    }
}
