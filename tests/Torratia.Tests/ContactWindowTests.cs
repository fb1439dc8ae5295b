/*
 * Tests connecting Outlook contacts to CRM contacts. Each test first creates its CRM contacts
 * through SingletonServiceCRM, using the session id held in the settings. It then drives either
 * the search in ContactConnectWindow or Helper.GetDuplicitySelectContactId, whose
 * ContactDuplicityWindow is answered through ModalWindows. Search fills the window's two name
 * boxes, clicks its search button and hands back the list view that holds the results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.cz.crmserver;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The contact windows: an Outlook contact connected to a CRM contact found by name, and the choice among
    /// several CRM contacts with one address, against the stand-in CRM.
    /// </summary>
    [Collection("AddIn")]
    public class ContactWindowTests
    {
        private readonly AddInFixture fixture;

        public ContactWindowTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AnOutlookContactIsConnectedToTheCrmContactFoundByName()
        {
            // The title is checked later, in the detail box shown for the selected result.
            string crmId = CreateCrmContact("Connie", "Nectova", "connie.nectova@example.com", "Head buyer");
            OutlookContactItem contact = TestStore.Folder(fixture, "Team contacts", OlItemType.olContactItem).CreateItem<OutlookContactItem>();
            contact.FirstName = "Connie";
            contact.LastName = "Nectova";
            contact.Email1Address = "connie.nectova@example.com";
            contact.Save();
            // The contact is opened in an inspector before the ribbon command runs. The finally
            // closes both the window and the inspector, even if an assert fails.
            OutlookInspector inspector = fixture.Outlook.OpenInspector(contact);
            ContactConnectWindow window = null;
            try
            {
                fixture.Ribbon.btn_Kontakt_connect(null);
                // Single fails the test if the command opened no ContactConnectWindow, or more
                // than one.
                window = System.Windows.Forms.Application.OpenForms.OfType<ContactConnectWindow>().Single();

                ListView found = Search(window, "Connie", "Nectova");
                Assert.Equal(new[] { "Connie Nectova" }, found.Items.Cast<ListViewItem>().Select(item => item.Text));
                // Selecting the row fills tbContactDetail with that contact's details, title
                // included.
                found.Items[0].Selected = true;
                Assert.Contains("Head buyer", Ui.Get<TextBox>(window, "tbContactDetail").Text);
                string message = ModalWindows.MessageText(() => Ui.Click(window, "btn_Ok"));

                Assert.Equal(Ui.Lang("sConeOk"), message);
                // Connecting stores the CRM id in the Outlook contact's CRMID user property.
                Assert.Equal(crmId, contact.UserProperties.Find("CRMID").Value);
            }
            finally
            {
                if (window != null)
                {
                    window.Close();
                }

                fixture.Outlook.CloseInspector(inspector);
            }
        }

        [Fact]
        public void ANameWithAnApostropheIsFound()
        {
            // The apostrophe has to pass through the search intact, and exactly this one contact
            // is expected back.
            string crmId = CreateCrmContact("Sean", "O'Brien", "sean.obrien@example.com");
            // Built and shown directly with the add-in's culture, without the ribbon command or an
            // inspector.
            using (var window = new ContactConnectWindow(Helper.GetCulture()))
            {
                window.Show();

                ListView found = Search(window, "Sean", "O'Brien");

                Assert.Equal(new[] { "Sean O'Brien" }, found.Items.Cast<ListViewItem>().Select(item => item.Text));
            }
        }

        [Fact]
        public void ASearchThatCannotReachTheCrmIsToldToTheUser()
        {
            string url = Settings.Default.SugarUrl;
            string message = null;
            using (var window = new ContactConnectWindow(Helper.GetCulture()))
            {
                window.Show();
                // Changed only after the window is built, and restored in finally because this
                // test does not use SavedSettings. Port 1 on the loopback address leaves the
                // search with no server to reach.
                Settings.Default.SugarUrl = "http://127.0.0.1:1";
                try
                {
                    message = ModalWindows.MessageText(() => Search(window, "Connie", "Nectova"));
                }
                finally
                {
                    Settings.Default.SugarUrl = url;
                }
            }

            Assert.Equal(Ui.Lang("err_connection_fail"), message);
        }

        [Fact]
        public void TheUserChoosesAmongTheCrmContactsWithOneAddress()
        {
            // Two CRM contacts share one address. The lookup passes it in upper case and still
            // expects both of them.
            CreateCrmContact("Petra", "Dvorakova", "front.desk@example.com");
            string chosen = CreateCrmContact("Pavel", "Dvorak", "front.desk@example.com");
            ICollection<string> ids = null;

            ModalWindows.Handle<ContactDuplicityWindow>(() => ids = Helper.GetDuplicitySelectContactId("FRONT.DESK@EXAMPLE.COM"), window =>
            {
                // Both contacts are listed by full name, and only Pavel Dvorak is checked before
                // OK.
                Assert.Equal(2, window.checkedListBox1.Items.Count);
                window.checkedListBox1.SetItemChecked(window.checkedListBox1.Items.IndexOf("Pavel Dvorak"), true);
                Ui.Click(window, "btnDupOk");
            });

            // Only the checked contact's id comes back.
            Assert.Equal(new[] { chosen }, ids);
        }

        [Fact]
        public void ClosingTheChoiceWithoutOkChoosesNoContact()
        {
            CreateCrmContact("Eva", "Mala", "reception@example.com");
            CreateCrmContact("Adam", "Maly", "reception@example.com");
            // Starts as an empty list, so the null below shows that the call returned null rather
            // than that ids was never assigned.
            ICollection<string> ids = new List<string>();

            // The window is closed without btnDupOk.
            ModalWindows.Handle<ContactDuplicityWindow>(() => ids = Helper.GetDuplicitySelectContactId("RECEPTION@EXAMPLE.COM"), window => window.Close());

            Assert.Null(ids);
        }

        private static ListView Search(ContactConnectWindow window, string firstName, string lastName)
        {
            Ui.Get<TextBox>(window, "tbSearchName").Text = firstName;
            Ui.Get<TextBox>(window, "tbSearchSurname").Text = lastName;
            Ui.Click(window, "btnSearchContacts");
            return Ui.Get<ListView>(window, "lviewContacts");
        }

        private static string CreateCrmContact(string firstName, string lastName, string email, string title = "")
        {
            // SetEntry is given the session id from the settings, so Connect runs first and must
            // report success.
            Assert.True(SingletonServiceCRM.Instance.Connect());
            new_set_entry_result created = SingletonServiceCRM.Instance.SetEntry(Settings.Default.SugarSessionID, "Contacts", new[]
            {
                Helper.Get_name_value("first_name", firstName),
                Helper.Get_name_value("last_name", lastName),
                Helper.Get_name_value("email1", email),
                Helper.Get_name_value("title", title)
            });
            // The new record's id, which the tests compare with what the windows store or return.
            return created.id;
        }
    }
}
