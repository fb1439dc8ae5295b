/*
 * Checks task synchronisation end to end: an Outlook task created in the CRM with its fields
 * mapped, and a CRM task created in Outlook. It also checks a deletion in Outlook carried to the
 * CRM, including after a run cut short by a lost session, and a single task synchronised on its
 * own through SynchronizationProvider. Each test builds items in the add-in's tasks folder or
 * records through the base class's CRM helpers. It then runs Ribbon.TasksSynchronize and reads
 * both sides back, linked by the CRMID user property.
 */
using System;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// Tasks synchronised both ways, as the ribbon runs it (Ribbon.TasksSynchronize).
    /// </summary>
    [Collection("AddIn")]
    public class SynchronizationTaskTests : SynchronizationTestBase
    {
        public SynchronizationTaskTests(AddInFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void AnOutlookTaskIsCreatedInTheCrm()
        {
            OutlookTaskItem task = Tasks.CreateItem<OutlookTaskItem>();
            task.Subject = Unique("Order anvils");
            // The body ends with a character outside the Basic Multilingual Plane, a surrogate
            // pair in UTF-16, which must reach the CRM unchanged.
            task.Body = "Ten of them \U0001F4E6";
            task.StartDate = DateTime.Today.AddDays(1);
            task.DueDate = DateTime.Today.AddDays(5);
            task.Importance = OlImportance.olImportanceHigh;
            task.Status = OlTaskStatus.olTaskInProgress;
            task.Save();

            Fixture.Ribbon.TasksSynchronize();

            string crmId = CrmIdOf(task);
            Assert.NotNull(crmId);
            var crmTask = CrmGet("Tasks", crmId, "name", "description", "status", "priority", "date_start", "date_due", "assigned_user_id");
            Assert.Equal(task.Subject, crmTask["name"]);
            Assert.Equal("Ten of them \U0001F4E6", crmTask["description"]);
            // In-progress status maps to "In Progress" and high importance to "High". The dates
            // are compared as CrmDate text, that is, UTC to the second.
            Assert.Equal("In Progress", crmTask["status"]);
            Assert.Equal("High", crmTask["priority"]);
            Assert.Equal(CrmDate(DateTime.Today.AddDays(1)), crmTask["date_start"]);
            Assert.Equal(CrmDate(DateTime.Today.AddDays(5)), crmTask["date_due"]);
            Assert.Equal(AddInFixture.UserId, crmTask["assigned_user_id"]);
        }

        [Fact]
        public void ACrmTaskIsCreatedInOutlook()
        {
            string name = Unique("Call Acme");
            DateTime start = DateTime.Today.AddDays(2).AddHours(9);
            DateTime due = DateTime.Today.AddDays(6).AddHours(17);
            // Going the other way, "Pending Input" must become the waiting status and "Low" the
            // low importance.
            string crmId = CrmSet("Tasks", "name", name, "description", "About the anvils", "status", "Pending Input", "priority", "Low",
                "date_start", CrmDate(start), "date_start_flag", "0", "date_due", CrmDate(due), "date_due_flag", "0",
                "assigned_user_id", AddInFixture.UserId);

            Fixture.Ribbon.TasksSynchronize();

            OutlookTaskItem task = FindByCrmId<OutlookTaskItem>(Tasks, crmId);
            Assert.NotNull(task);
            Assert.Equal(name, task.Subject);
            Assert.Equal("About the anvils", task.Body);
            Assert.Equal(OlTaskStatus.olTaskWaiting, task.Status);
            Assert.Equal(OlImportance.olImportanceLow, task.Importance);
            // The start and due times carry hours, and they come back as the same local times.
            Assert.Equal(start, task.StartDate);
            Assert.Equal(due, task.DueDate);
        }

        [Fact]
        public void ATaskDeletedInOutlookIsDeletedInTheCrmOnTheNextSynchronization()
        {
            OutlookTaskItem task = Tasks.CreateItem<OutlookTaskItem>();
            task.Subject = Unique("Obsolete task");
            task.StartDate = DateTime.Today.AddDays(1);
            task.Save();
            Fixture.Ribbon.TasksSynchronize();
            string crmId = CrmIdOf(task);
            Assert.NotNull(crmId);

            // Deleting the task in Outlook leaves its CRM record untouched until the next run.
            task.Delete();
            Fixture.Ribbon.TasksSynchronize();

            // The query that includes deleted records finds the record and the one that excludes
            // them finds none. The CRM record is therefore marked deleted, not removed.
            Assert.Single(CrmFind("Tasks", "tasks.id = '" + crmId + "'", true, "id"));
            Assert.Empty(CrmFind("Tasks", "tasks.id = '" + crmId + "'", "id"));
            Assert.Null(FindByCrmId<OutlookTaskItem>(Tasks, crmId));
        }

        [Fact]
        public void ATaskWhoseDeletionInTheCrmFailsIsDeletedThereByTheNextSynchronization()
        {
            OutlookTaskItem deletedInCrm = TaskStartingTomorrow("Deleted in the CRM");
            OutlookTaskItem task = TaskStartingTomorrow("Deleted in Outlook");
            Fixture.Ribbon.TasksSynchronize();
            string crmId = CrmIdOf(task);

            // The pause dates the CRM deletion after the first synchronisation, so the next run
            // sees it.
            Thread.Sleep(1100);
            CrmSet("Tasks", "id", CrmIdOf(deletedInCrm), "deleted", "1");
            task.Delete();
            // The CRM session ends (as on a network failure) when the synchronisation deletes the task deleted in the CRM.
            MAPIFolderEvents_12_BeforeItemMoveEventHandler sessionEnds = (object item, MAPIFolder moveTo, ref bool cancel) => SingletonServiceCRM.Instance.Logout();
            Tasks.BeforeItemMove += sessionEnds;
            try
            {
                Fixture.Ribbon.TasksSynchronize();
            }
            finally
            {
                // The handler is removed in finally, so neither the next run nor later tests are
                // logged out.
                Tasks.BeforeItemMove -= sessionEnds;
            }

            // A second run, with a working session, must carry the pending deletion to the CRM.
            Fixture.Ribbon.TasksSynchronize();

            Assert.Single(CrmFind("Tasks", "tasks.id = '" + crmId + "'", true, "id"));
        }

        [Fact]
        public void OneTaskIsSynchronizedAlone()
        {
            OutlookTaskItem other = Tasks.CreateItem<OutlookTaskItem>();
            other.Subject = Unique("Not this one");
            other.Save();
            OutlookTaskItem task = Tasks.CreateItem<OutlookTaskItem>();
            task.Subject = Unique("Only this one");
            task.Status = OlTaskStatus.olTaskComplete;
            task.Save();

            // Only the given task is synchronised, without the ribbon, so the other task gets no
            // CRMID.
            SynchronizationProvider.Instance.SynchronizeTask(task);

            string crmId = CrmIdOf(task);
            Assert.NotNull(crmId);
            var crmTask = CrmGet("Tasks", crmId, "name", "status");
            Assert.Equal(task.Subject, crmTask["name"]);
            // The complete status maps to "Completed".
            Assert.Equal("Completed", crmTask["status"]);
            Assert.Null(CrmIdOf(other));
        }

        /// <summary>
        /// The task starts tomorrow, after the default start dates, and is saved so the next run
        /// finds it.
        /// </summary>
        private OutlookTaskItem TaskStartingTomorrow(string subject)
        {
            OutlookTaskItem task = Tasks.CreateItem<OutlookTaskItem>();
            task.Subject = Unique(subject);
            task.StartDate = DateTime.Today.AddDays(1);
            task.Save();
            return task;
        }
    }
}
