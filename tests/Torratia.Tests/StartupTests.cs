/*
 * Checks the state the add-in is in once the shared "AddIn" fixture has started it. It covers the
 * static fields on ThisAddIn and Ribbon, the user-defined fields of the calendar and tasks
 * folders, the ribbon markup and the event handlers attached. Handler wiring is read back through
 * Handlers. Two tests change shared settings or static lists, and each puts them back in finally
 * so that later tests in the collection start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.Office.Interop.Outlook;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The add-in started as the host starts it: its folders, its item events and its ribbon.
    /// </summary>
    [Collection("AddIn")]
    public class StartupTests
    {
        private readonly AddInFixture fixture;

        public StartupTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheAddInStartsWithItsFoldersAndRibbon()
        {
            Assert.Same(fixture.Outlook, ThisAddIn.application);
            Assert.Same(fixture.Ribbon, ThisAddIn.ribbon);
            Assert.Same(fixture.RibbonUI, Ribbon.solutionRibbon);
            Assert.Same(fixture.Folder(OlDefaultFolders.olFolderCalendar), ThisAddIn.calendarFolder);
            Assert.Same(fixture.Folder(OlDefaultFolders.olFolderTasks), ThisAddIn.tasksFolder);
            // Calendar items are checked for CRMID only, while tasks are also checked for CUSTFROM
            // and CUSTTO.
            Assert.NotNull(ThisAddIn.calendarFolder.UserDefinedProperties.Find("CRMID"));
            foreach (string field in new[] { "CRMID", "CUSTFROM", "CUSTTO" })
            {
                Assert.NotNull(ThisAddIn.tasksFolder.UserDefinedProperties.Find(field));
            }

            XmlDocument ribbon = new XmlDocument();
            ribbon.LoadXml(fixture.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            Assert.Equal("customUI", ribbon.DocumentElement.LocalName);
            // The read-mail inspector must get exactly the same markup string as the explorer.
            Assert.Equal(fixture.Ribbon.GetCustomUI("Microsoft.Outlook.Explorer"), fixture.Ribbon.GetCustomUI("Microsoft.Outlook.Mail.Read"));
        }

        [Fact]
        public void DeletingInTheCalendarOrTasksReachesTheHelpers()
        {
            // Deleting an Outlook item moves it, so deletion is caught on each folder's
            // BeforeItemMove event, with exactly one handler per folder.
            Assert.Equal(new[] { "CalendarItem_Deleted" }, Handlers(ThisAddIn.calendarFolder, "BeforeItemMove"));
            Assert.Equal(new[] { "TaskItem_Deleted" }, Handlers(ThisAddIn.tasksFolder, "BeforeItemMove"));
        }

        [Fact]
        public void NewMailInTheMailFoldersOfTheSettingsIsImported()
        {
            MAPIFolder inbox = fixture.Folder(OlDefaultFolders.olFolderInbox);
            MAPIFolder sent = fixture.Folder(OlDefaultFolders.olFolderSentMail);
            DataTable input = Settings.Default.MailsInputFolders;
            DataTable output = Settings.Default.MailsOutputFolders;
            MethodInfo initialize = typeof(ThisAddIn).GetMethod("InitializeEmailEvents", BindingFlags.NonPublic | BindingFlags.Instance);
            EventInfo itemAdd = typeof(Items).GetEvent("ItemAdd");
            // Delegates for the same target and method compare equal, so this delegate lets the
            // finally block detach what InitializeEmailEvents attached.
            Delegate incomingMail = Delegate.CreateDelegate(itemAdd.EventHandlerType, fixture.AddIn, "IncomingMail");
            try
            {
                Settings.Default.MailsInputFolders = FolderTable(inbox);
                Settings.Default.MailsOutputFolders = FolderTable(sent);

                initialize.Invoke(fixture.AddIn, null);

                // One Items collection is kept per configured folder: the input folder first, then
                // the output folder.
                Assert.Equal(new[] { inbox.EntryID, sent.EntryID }, ThisAddIn.items.Select(i => ((OfficeStandIn.OutlookItems)i).Folder.EntryID));
                Assert.All(ThisAddIn.items, i => Assert.Equal(new[] { "IncomingMail" }, Handlers(i, "itemAdd")));
            }
            finally
            {
                foreach (Items items in ThisAddIn.items)
                {
                    itemAdd.RemoveEventHandler(items, incomingMail);
                }

                // ThisAddIn.items is static, so it is emptied here to keep these collections away
                // from the next test.
                ThisAddIn.items.Clear();
                Settings.Default.MailsInputFolders = input;
                Settings.Default.MailsOutputFolders = output;
            }
        }

        [Fact]
        public void CustomMeetingIdsAreSetOnSendOnlyWhenSwitchedOn()
        {
            bool customIds = GUI.Default.cbMeetingCustomIds;
            try
            {
                GUI.Default.cbMeetingCustomIds = true;
                ThisAddIn.SetAppointmentSendEvent();
                // Calling twice while switched on must still leave one handler, not two.
                ThisAddIn.SetAppointmentSendEvent();
                Assert.Equal(new[] { "SendAppointmentHandler" }, Handlers(fixture.Outlook, "ItemSend"));

                GUI.Default.cbMeetingCustomIds = false;
                ThisAddIn.SetAppointmentSendEvent();
                Assert.Empty(Handlers(fixture.Outlook, "ItemSend"));
            }
            finally
            {
                GUI.Default.cbMeetingCustomIds = customIds;
                // Running again after the restore brings the ItemSend handler back in line with
                // the restored switch.
                ThisAddIn.SetAppointmentSendEvent();
            }
        }

        /// <summary>The names of the methods attached to an event, read from the event's delegate field.</summary>
        internal static IEnumerable<string> Handlers(object source, string field)
        {
            Delegate handlers = (Delegate)source.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(source);
            // A null field means nothing is attached, and it yields an empty list; otherwise the
            // names come in attach order.
            return handlers == null ? new string[0] : handlers.GetInvocationList().Select(h => h.Method.Name).ToArray();
        }

        private static DataTable FolderTable(MAPIFolder folder)
        {
            // Builds the shape the mail folder settings hold: one row with the folder's EntryID
            // and StoreID.
            DataTable table = new DataTable("Folders");
            table.Columns.Add("EntryID");
            table.Columns.Add("StoreID");
            table.Rows.Add(folder.EntryID, folder.StoreID);
            return table;
        }
    }
}
