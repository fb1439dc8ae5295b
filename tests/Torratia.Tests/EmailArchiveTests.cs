/*
 * Drives EmailsWindow through the ribbon's two entry points, using mails that MailSamples builds
 * in the fixture's Outlook objects, and checks in the CRM what gets archived. Inside
 * ModalWindows.Handle, each callback fills fields, ticks list items and tree nodes, and calls
 * handlers by name while the window is open; outcomes are captured into locals and asserted only
 * after the window has gone. An archived mail carries a CRMID user property, and that id is then
 * used to read its relations back from the CRM. The constant record ids key nodes of the relation
 * tree and are the values expected in those relations.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.cz.crmserver;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// Mails archived to the CRM in EmailsWindow, opened as the ribbon opens it: the opened mail (btn_Email_one_sync →
    /// OneEmailSync) or the mails selected in the explorer (btn_Emails_Click → MailsSynchronize).
    /// </summary>
    [Collection("AddIn")]
    public class EmailArchiveTests : System.IDisposable
    {
        /// <summary>
        /// Relation tree nodes are keyed by record id, so these constants also select nodes, as in
        /// Nodes[Acme].
        /// </summary>
        private const string Acme = "ac000000-0000-4000-8000-000000000001";
        private const string Opportunity = "0b000000-0000-4000-8000-000000000001";
        private const string JohnSmith = "c0000000-0000-4000-8000-000000000001";

        private readonly AddInFixture fixture;

        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value before
        /// the constructor clears it.
        /// </summary>
        private readonly string availableModules = Settings.Default.AvailableModules;

        /// <summary>
        /// The window's own list of modules (cbBind): no module list loaded from the CRM.
        /// </summary>
        public EmailArchiveTests(AddInFixture fixture)
        {
            this.fixture = fixture;
            // xUnit creates a new instance for each test, so every test starts with an empty list
            // and Dispose restores the value after each.
            Settings.Default.AvailableModules = string.Empty;
        }

        public void Dispose()
        {
            Settings.Default.AvailableModules = availableModules;
        }

        [Fact]
        public void AnOpenedMailIsArchivedWithTheRelationPickedInTheTreeAndItsCheckedAttachmentAsANote()
        {
            OutlookMailItem mail = MailSamples.Received(fixture, "Anvil order", "John Smith", "john.smith@acme.example.com");
            ((OutlookAttachments)mail.Attachments).AddContent("order.pdf", Encoding.UTF8.GetBytes("%PDF order"));
            ((OutlookAttachments)mail.Attachments).AddContent("logo.png", new byte[] { 137, 80, 78, 71 });
            mail.Save();
            // Opening the mail makes it the current item of the active inspector, which is what
            // the ribbon call below passes to OneEmailSync.
            fixture.Outlook.OpenInspector(mail);
            // Each flag starts at the opposite of its expected value, so a callback that never ran
            // fails the assertions.
            bool moduleNodeChecked = true, closed = false;
            try
            {
                ModalWindows.Handle<EmailsWindow>(() => fixture.Ribbon.OneEmailSync((MailItem)fixture.Outlook.ActiveInspector().CurrentItem, false), window =>
                {
                    MailSamples.Field<TextBox>(window, "tbSearch").Text = "anvils";
                    // Ticks the fourth entry of the window's own module list; the search then
                    // yields the Opportunities module node.
                    MailSamples.Field<CheckedListBox>(window, "cbBind").SetItemChecked(3, true);
                    MailSamples.Click(window, "btnSearch_Click");
                    TreeNode opportunities = MailSamples.Field<TreeView>(window, "relationTree").Nodes["Opportunities"];
                    opportunities.Checked = true;
                    // Read straight after checking, so it shows whether the window allowed a
                    // module node to be ticked; the assertion expects false, so only record nodes
                    // under it count.
                    moduleNodeChecked = opportunities.Checked;
                    opportunities.Nodes[Opportunity].Checked = true;
                    // Unticking logo.png leaves order.pdf as the only attachment, which becomes
                    // the single note checked below.
                    MailSamples.Field<TreeView>(window, "attachmentTree").Nodes["logo.png"].Checked = false;
                    MailSamples.Click(window, "btn_Ok_Click");
                    // With a single mail, OK is expected to archive it and hide the window.
                    closed = !window.Visible;
                });
            }
            finally
            {
                // Closing in finally keeps this mail from remaining the active inspector's item in
                // later tests.
                fixture.Outlook.CloseInspector(fixture.Outlook.ActiveInspector());
            }

            Assert.False(moduleNodeChecked);
            Assert.True(closed);
            // Archiving sets the Outlook category and stores the CRM email id in the CRMID user
            // property, which the queries below use.
            Assert.Equal("Synchronized", mail.Categories);
            string mailId = (string)mail.UserProperties.Find("CRMID").Value;
            Assert.Equal("Anvil order", MailSamples.Crm("Emails", "emails.id = '" + mailId + "'", "name").Single().name_value_list[0].value);
            Assert.Equal(new[] { Opportunity }, MailSamples.Related("Emails", mailId, "opportunities", "id"));
            // The contact is related without being ticked in the tree; the only link to it here is
            // the sender's address.
            Assert.Equal(new[] { JohnSmith }, MailSamples.Related("Emails", mailId, "contacts", "id"));
            Assert.Equal(new[] { "order.pdf" }, MailSamples.Related("Emails", mailId, "notes", "name"));
        }

        [Fact]
        public void SelectedMailsAreArchivedOneByOneOrTheRestAlikeWithTheAttachmentAsADocumentOfTheChosenCategoryLinkedToTheTickedRecords()
        {
            OutlookMailItem first = MailSamples.Received(fixture, "Contract draft", "Mary Jones", "mary.jones@example.net");
            first.Save();
            OutlookMailItem second = MailSamples.Received(fixture, "Contract signed", "John Smith", "john.smith@acme.example.com");
            ((OutlookAttachments)second.Attachments).AddContent("contract.docx", Encoding.UTF8.GetBytes("contract"));
            second.Save();
            OutlookMailItem third = MailSamples.Received(fixture, "Contract filed", "Mary Jones", "mary.jones@example.net");
            third.Save();
            // The explorer selection holds the three mails in this order, and MailsSynchronize
            // walks through them in that order.
            fixture.Outlook.SetSelection(first, second, third);
            // What Helper.LoadDocumentCategories writes from a CRM whose Documents category_id has the option Sales.
            Settings.Default.DocumentCategories = "Sales-Sales";
            // Each flag starts at the opposite of its expected value, so a callback that never ran
            // fails.
            bool documentsOnFirst = true, documentsOnSecond = false, allOnSecond = false;
            try
            {
                ModalWindows.Handle<EmailsWindow>(fixture.Ribbon.MailsSynchronize, window =>
                {
                    MailSamples.Field<TextBox>(window, "tbSearch").Text = "Acme";
                    // Entries 0 and 3 give the Accounts and Opportunities module nodes used just
                    // below.
                    MailSamples.Field<CheckedListBox>(window, "cbBind").SetItemChecked(0, true);
                    MailSamples.Field<CheckedListBox>(window, "cbBind").SetItemChecked(3, true);
                    MailSamples.Click(window, "btnSearch_Click");
                    MailSamples.Field<TreeView>(window, "relationTree").Nodes["Accounts"].Nodes[Acme].Checked = true;
                    MailSamples.Field<TreeView>(window, "relationTree").Nodes["Opportunities"].Nodes[Opportunity].Checked = true;
                    // Read while the first mail, which has no attachment, is shown; document
                    // archiving is expected to be disabled for it.
                    documentsOnFirst = MailSamples.Field<CheckBox>(window, "cbAttachDocuments").Enabled;
                    // OK archives the first mail and moves the same window on to the second, so
                    // the callback continues with it.
                    MailSamples.Click(window, "btn_Ok_Click");

                    // The second mail has an attachment, so both attachment options are expected
                    // to be enabled now.
                    documentsOnSecond = MailSamples.Field<CheckBox>(window, "cbAttachDocuments").Enabled;
                    allOnSecond = MailSamples.Field<CheckBox>(window, "cbAttachementAll").Enabled;
                    MailSamples.Field<CheckBox>(window, "cbAttachDocuments").Checked = true;
                    ComboBox category = MailSamples.Field<ComboBox>(window, "categoryBox");
                    category.SelectedIndex = category.FindStringExact("Sales");
                    // Setting SelectedIndex in code does not raise SelectionChangeCommitted in
                    // WinForms, so the handler is called directly with the combo box as sender.
                    MailSamples.Click(window, "categoryBox_SelectionChangeCommitted", category);
                    // Archives the current mail and the remaining third one with the same
                    // relations, which is why all three end up related to Acme.
                    MailSamples.Click(window, "btnTheSame_Click");
                });
            }
            finally
            {
                Settings.Default.DocumentCategories = string.Empty;
                // Ticking cbAttachDocuments is expected to be kept in this GUI setting, so it is
                // switched off and saved so the next test does not start with it on.
                GUI.Default.cbMailAttachmentDoc = false;
                GUI.Default.Save();
                // An empty call clears the explorer selection.
                fixture.Outlook.SetSelection();
            }

            Assert.False(documentsOnFirst);
            Assert.True(documentsOnSecond);
            Assert.True(allOnSecond);
            Assert.Equal(new[] { Acme }, MailSamples.Related("Emails", (string)first.UserProperties.Find("CRMID").Value, "accounts", "id"));
            Assert.Equal(new[] { Acme }, MailSamples.Related("Emails", (string)second.UserProperties.Find("CRMID").Value, "accounts", "id"));
            Assert.Equal(new[] { Acme }, MailSamples.Related("Emails", (string)third.UserProperties.Find("CRMID").Value, "accounts", "id"));
            // The document is named after the attachment and filed under the category chosen in
            // the combo box, and it is linked to both ticked records.
            entry_value document = MailSamples.Crm("Documents", "documents.document_name = 'contract.docx'", "id", "category_id").Single();
            string documentId = document.name_value_list[0].value;
            Assert.Equal("Sales", document.name_value_list[1].value);
            Assert.Equal(new[] { Acme }, MailSamples.Related("Documents", documentId, "accounts", "id"));
            Assert.Equal(new[] { Opportunity }, MailSamples.Related("Documents", documentId, "opportunities", "id"));
            Assert.Equal(new[] { "contract.docx" }, MailSamples.Related("Documents", documentId, "revisions", "filename"));
        }

        [Fact]
        public void AMailWithTwoAttachmentsOfOneNameListsBothUnderTheirOwnNames()
        {
            OutlookMailItem mail = MailSamples.Received(fixture, "Minutes twice", "John Smith", "john.smith@acme.example.com");
            foreach (string name in new[] { "minutes", "minutes", "backup.tar.gz", "backup.tar.gz" })
            {
                ((OutlookAttachments)mail.Attachments).AddContent(name, Encoding.UTF8.GetBytes(name));
            }

            mail.Save();
            string[] listed = null;
            ModalWindows.Handle<EmailsWindow>(() => fixture.Ribbon.OneEmailSync(mail, false), window =>
                listed = MailSamples.Field<TreeView>(window, "attachmentTree").Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray());

            // The second file of each name gets a 1 before its first dot, so backup.tar.gz becomes
            // backup1.tar.gz, not backup.tar1.gz; a name without a dot, such as minutes, gets the
            // 1 at its end.
            Assert.Equal(new[] { "minutes", "minutes1", "backup.tar.gz", "backup1.tar.gz" }, listed);
        }

        [Fact]
        public void NextStopsAtTheLastSelectedMailAndItsAttachmentTreeStillResizes()
        {
            OutlookMailItem first = MailSamples.Received(fixture, "Price list", "John Smith", "john.smith@acme.example.com");
            ((OutlookAttachments)first.Attachments).AddContent("prices.pdf", Encoding.UTF8.GetBytes("%PDF prices"));
            ((OutlookAttachments)first.Attachments).AddContent("terms.pdf", Encoding.UTF8.GetBytes("%PDF terms"));
            first.Save();
            OutlookMailItem second = MailSamples.Received(fixture, "Price list corrected", "John Smith", "john.smith@acme.example.com");
            ((OutlookAttachments)second.Attachments).AddContent("prices.pdf", Encoding.UTF8.GetBytes("%PDF prices 2"));
            second.Save();
            // Two mails make the second the last, so one Next reaches it.
            fixture.Outlook.SetSelection(first, second);
            bool nextOnLast = true;
            int comboBoxes = 0;
            System.Exception resized = null;
            try
            {
                ModalWindows.Handle<EmailsWindow>(fixture.Ribbon.MailsSynchronize, window =>
                {
                    // Next moves from the first mail, with two attachments, to the second, with
                    // one.
                    MailSamples.Click(window, "btnNext_Click");
                    nextOnLast = MailSamples.Field<Button>(window, "btnNext").Enabled;
                    TreeView attachments = MailSamples.Field<TreeView>(window, "attachmentTree");
                    // Changing the width makes the tree lay out again; Record.Exception captures
                    // any exception instead of letting it escape the modal callback.
                    resized = Record.Exception(() => attachments.Width += 20);
                    // The second mail has one attachment, so a count of 1 shows no combo boxes of
                    // the first mail's two attachments are left in the tree.
                    comboBoxes = attachments.Controls.OfType<ComboBox>().Count();
                });
            }
            finally
            {
                fixture.Outlook.SetSelection();
            }

            Assert.False(nextOnLast);
            Assert.Null(resized);
            Assert.Equal(1, comboBoxes);
        }

        [Fact]
        public void AnAccountFoundByTheSearchBringsEveryOneOfItsContacts()
        {
            Assert.True(SingletonServiceCRM.Instance.Connect());
            string session = Settings.Default.SugarSessionID;
            string account = SingletonServiceCRM.Instance.SetEntry(session, "Accounts", new[] { Helper.Get_name_value("name", "Vandelay Industries") }).id;
            string[] contacts = new[] { "Corso", "Varnsen" }.Select(lastName => SingletonServiceCRM.Instance.SetEntry(session, "Contacts",
                new[] { Helper.Get_name_value("first_name", "Art"), Helper.Get_name_value("last_name", lastName) }).id).ToArray();
            // Links both new contacts to the account in one call, so the search can reach them
            // through the account.
            SingletonServiceCRM.Instance.SetRelationship(session, "Accounts", account, "contacts", contacts, null, 0);
            OutlookMailItem mail = MailSamples.Received(fixture, "Latex order", "John Smith", "john.smith@acme.example.com");
            mail.Save();
            string[] found = null;
            ModalWindows.Handle<EmailsWindow>(() => fixture.Ribbon.OneEmailSync(mail, false), window =>
            {
                MailSamples.Field<TextBox>(window, "tbSearch").Text = "Vandelay";
                MailSamples.Field<CheckedListBox>(window, "cbBind").SetItemChecked(0, true);
                MailSamples.Field<CheckedListBox>(window, "cbBind").SetItemChecked(1, true);
                MailSamples.Click(window, "btnSearch_Click");
                // Contact nodes are labelled as first name, last name, then a hyphen and the
                // account name.
                found = MailSamples.Field<TreeView>(window, "relationTree").Nodes["Contacts"].Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
            });

            // Sorted before comparing because the order of the search results is not fixed.
            Assert.Equal(new[] { "Art Corso - Vandelay Industries", "Art Varnsen - Vandelay Industries" }, found.OrderBy(name => name));
        }

        [Fact]
        public void CheckingAllSearchesEveryModule()
        {
            OutlookMailItem mail = MailSamples.Received(fixture, "Anything new?", "John Smith", "john.smith@acme.example.com");
            mail.Save();
            string[] modules = null;
            ModalWindows.Handle<EmailsWindow>(() => fixture.Ribbon.OneEmailSync(mail, false), window =>
            {
                MailSamples.Field<TextBox>(window, "tbSearch").Text = "Acme";
                CheckedListBox bind = MailSamples.Field<CheckedListBox>(window, "cbBind");
                // Ticks the last entry of cbBind; the search then yields exactly the four module
                // nodes asserted below, in that order.
                bind.SetItemChecked(bind.Items.Count - 1, true);
                MailSamples.Click(window, "btnSearch_Click");
                modules = MailSamples.Field<TreeView>(window, "relationTree").Nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
            });

            Assert.Equal(new[] { "Accounts", "Cases", "Contacts", "Opportunities" }, modules);
        }
    }
}
