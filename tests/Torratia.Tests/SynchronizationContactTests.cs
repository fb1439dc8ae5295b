/*
 * Drives contact synchronisation through the ribbon, between the fixture's Outlook contacts folder
 * and the CRM reached through the base-class helpers CrmSet, CrmGet, CrmRelate, CrmRelated and
 * CrmFind. Each test prepares data on one or both sides and runs ContactsSynchronize or
 * OneContactSync. It then reads both sides back. The link between an Outlook contact and its CRM
 * record is the CRM id that CrmIdOf reads and FindByCrmId searches for. CRM records and Outlook
 * items persist across tests, so tests check only the records they created themselves.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// Contacts synchronised both ways, as the ribbon runs it (Ribbon.ContactsSynchronize → SynchronizationProvider).
    /// </summary>
    [Collection("AddIn")]
    public class SynchronizationContactTests : SynchronizationTestBase
    {
        public SynchronizationContactTests(AddInFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void AnOutlookContactIsCreatedInTheCrmWithItsAccountAndAddress()
        {
            string lastName = Unique("Dvořák");
            string company = Unique("Wayne Enterprises");
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.FirstName = "Antonín";
            contact.LastName = lastName;
            // The e-mail domain is built from the company name with its spaces removed.
            contact.Email1Address = "antonin@" + company.Replace(" ", "") + ".example.com";
            contact.CompanyName = company;
            contact.BusinessTelephoneNumber = "+420 123 456 789";
            contact.Save();

            Fixture.Ribbon.ContactsSynchronize();

            string crmId = CrmIdOf(contact);
            Assert.NotNull(crmId);
            var crmContact = CrmGet("Contacts", crmId, "first_name", "last_name", "email1", "phone_work", "assigned_user_id");
            Assert.Equal(lastName, crmContact["last_name"]);
            Assert.Equal(contact.Email1Address, crmContact["email1"]);
            Assert.Equal("+420 123 456 789", crmContact["phone_work"]);
            Assert.Equal(AddInFixture.UserId, crmContact["assigned_user_id"]);
            // The company name must become exactly one related CRM account, and that account's
            // name must equal CompanyName.
            Assert.Equal(company, Assert.Single(CrmRelated("Contacts", crmId, "accounts", "id", "name"))["name"]);
            // Creating the contact must also put it on the user's contacts_sync list.
            Assert.Contains(CrmRelated("Users", AddInFixture.UserId, "contacts_sync", "id"), c => c["id"] == crmId);
        }

        [Fact]
        public void ACrmContactLinkedToTheUserIsCreatedInOutlook()
        {
            string lastName = Unique("Horáková");
            // Called without an "id" pair, CrmSet creates a record, and its returned id is used as
            // the new record's id; with an "id" pair, as further down, it updates that record.
            string crmId = CrmSet("Contacts", "first_name", "Milada", "last_name", lastName, "email1", "milada@acme.example.com",
                "phone_mobile", "+420 777 000 111", "title", "Lawyer", "assigned_user_id", AddInFixture.UserId);
            // Linking the contact to the user through contacts_sync is what the test name relies
            // on for it to be brought into Outlook.
            CrmRelate("Users", AddInFixture.UserId, "contacts_sync", crmId);
            CrmRelate("Accounts", "ac000000-0000-4000-8000-000000000001", "contacts", crmId);

            Fixture.Ribbon.ContactsSynchronize();

            OutlookContactItem contact = FindByCrmId<OutlookContactItem>(Contacts, crmId);
            Assert.NotNull(contact);
            Assert.Equal("Milada", contact.FirstName);
            Assert.Equal(lastName, contact.LastName);
            Assert.Equal("milada@acme.example.com", contact.Email1Address);
            Assert.Equal("+420 777 000 111", contact.MobileTelephoneNumber);
            Assert.Equal("Lawyer", contact.JobTitle);
            // CompanyName is expected to be filled from the account related above, not from a
            // field on the contact.
            Assert.Equal("Acme Corporation", contact.CompanyName);
        }

        [Fact]
        public void AChangeOnOneSideIsCarriedToTheOther()
        {
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.FirstName = "Bohumil";
            contact.LastName = Unique("Hrabal");
            contact.Save();
            Fixture.Ribbon.ContactsSynchronize();
            string crmId = CrmIdOf(contact);
            Assert.NotNull(crmId);

            // The wait puts the CRM change after the synchronisation just run, so the next run
            // sees it as newer.
            Thread.Sleep(2100);
            CrmSet("Contacts", "id", crmId, "phone_mobile", "+420 602 000 001");
            Fixture.Ribbon.ContactsSynchronize();
            Assert.Equal("+420 602 000 001", contact.MobileTelephoneNumber);

            // Outlook's Restrict compares dates to the minute: the change is dated a minute later.
            contact.JobTitle = "Writer";
            contact.Save();
            contact.LastModificationTime = contact.LastModificationTime.AddMinutes(1);
            Fixture.Ribbon.ContactsSynchronize();
            Assert.Equal("Writer", CrmGet("Contacts", crmId, "title")["title"]);
            // The round trips must update one Outlook contact, never add a second one with the
            // same CRM id.
            Assert.Single(Contacts.Contents.OfType<OutlookContactItem>(), c => CrmIdOf(c) == crmId);
        }

        [Fact]
        public void OnlyTheCrmContactsChangedSinceTheLastSynchronizationAreWrittenIntoOutlook()
        {
            string unchangedId = NewCrmContact("Unchanged");
            string changedId = NewCrmContact("Changed");
            Fixture.Ribbon.ContactsSynchronize();
            OutlookContactItem unchanged = FindByCrmId<OutlookContactItem>(Contacts, unchangedId);
            // The write time of the unchanged contact is kept so that a later rewrite would show
            // as a different LastModificationTime.
            DateTime written = unchanged.LastModificationTime;

            // The wait puts the CRM edit after the first run.
            Thread.Sleep(1100);
            CrmSet("Contacts", "id", changedId, "title", "Changed in the CRM");
            Fixture.Ribbon.ContactsSynchronize();

            Assert.Equal("Changed in the CRM", FindByCrmId<OutlookContactItem>(Contacts, changedId).JobTitle);
            // An equal LastModificationTime shows the second run left the unchanged contact alone.
            Assert.Equal(written, unchanged.LastModificationTime);
        }

        [Fact]
        public void AContactWhoseCrmIdCannotBeReadStopsTheSynchronizationSoThatNoLaterChangeIsLost()
        {
            OutlookContactItem earlier = NewContact("Earlier", false);
            OutlookContactItem unreadable = NewContact("Unreadable", true);
            OutlookContactItem later = NewContact("Later", false);
            Thread.Sleep(1100);
            // Saving this contact after the sleep gives it a newer modification time than the
            // other two.
            earlier.JobTitle = "Changed after the others";
            earlier.Save();

            Fixture.Ribbon.ContactsSynchronize();
            // The first run meets the contact whose CRMID exists but is empty. After it is
            // deleted, the second run must still reach the later contact.
            unreadable.Delete();
            Fixture.Ribbon.ContactsSynchronize();

            // The later contact gets a CRM id only if the first run's stop kept it among the
            // changes still to send.
            Assert.NotNull(CrmIdOf(later));
        }

        [Fact]
        public void AnOutlookContactWithTheAddressOfACrmContactIsJoinedToIt()
        {
            string address = Unique("jan").Replace(" ", ".") + "@neruda.example.cz";
            string crmId = CrmSet("Contacts", "first_name", "Jan", "last_name", "Neruda", "email1", address, "title", "Poet");
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.LastName = "Neruda";
            // The upper-cased address must still match the CRM contact, so the address comparison
            // ignores case.
            contact.Email1Address = address.ToUpperInvariant();
            contact.Save();

            Fixture.Ribbon.ContactsSynchronize();

            Assert.Equal(crmId, CrmIdOf(contact));
            Assert.Equal("Poet", contact.JobTitle);
            // The contact is joined, not duplicated: one CRM record with that last name, not two.
            Assert.Single(CrmFind("Contacts", "contacts.last_name = 'Neruda'", "id"));
        }

        [Fact]
        public void OneContactIsSynchronizedAlone()
        {
            OutlookContactItem other = Contacts.CreateItem<OutlookContactItem>();
            other.LastName = Unique("Not this one");
            other.Save();
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.FirstName = "Karel";
            contact.LastName = Unique("Čapek");
            contact.Email1Address = "karel@capek.example.cz";
            contact.Save();

            // OneContactSync works on the item of the active inspector, so the contact is opened
            // first; finally closes the inspector even if the call throws.
            Fixture.Outlook.OpenInspector(contact);
            string message;
            try
            {
                message = ModalWindows.MessageText(() => Fixture.Ribbon.OneContactSync());
            }
            finally
            {
                Fixture.Outlook.CloseInspector(Fixture.Outlook.ActiveInspector());
            }

            // The message shown must be the localised "sConeOk" status text.
            Assert.Equal(StatusProvider.Instance.GetLocalizedStatusText("sConeOk"), message);
            string crmId = CrmIdOf(contact);
            Assert.NotNull(crmId);
            var crmContact = CrmGet("Contacts", crmId, "last_name", "email1");
            Assert.Equal(contact.LastName, crmContact["last_name"]);
            Assert.Equal("karel@capek.example.cz", crmContact["email1"]);
            // The other saved contact stays unlinked, so only the opened item was sent.
            Assert.Null(CrmIdOf(other));
        }

        /// <summary>A saved Outlook contact; withEmptyCrmId: with the CRMID property, left empty.</summary>
        private OutlookContactItem NewContact(string lastName, bool withEmptyCrmId)
        {
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.LastName = Unique(lastName);
            if (withEmptyCrmId)
            {
                // The third argument also adds CRMID to the folder's fields. No value is set, so
                // the property exists but is empty.
                contact.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);
            }

            contact.Save();
            return contact;
        }

        /// <summary>A CRM contact on the user's synchronisation list.</summary>
        private static string NewCrmContact(string lastName)
        {
            string crmId = CrmSet("Contacts", "last_name", Unique(lastName), "assigned_user_id", AddInFixture.UserId);
            CrmRelate("Users", AddInFixture.UserId, "contacts_sync", crmId);
            return crmId;
        }
    }
}
