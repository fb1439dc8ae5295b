/*
 * Runs whole synchronisations through the ribbon against the CRM and checks the rules they follow.
 * These rules are: which start date limits the items taken, how a change on both sides is settled,
 * CRM deletions reaching Outlook, private meetings losing their details, and a failed login
 * leaving everything as it was. Tests change GUI.Default and Settings.Default directly, and the
 * base class snapshots these settings in its constructor and writes them back in Dispose. Subjects
 * and names get a random suffix from Unique, so the lookups by CRMID and the assertions see only
 * the items made here.
 */
using System;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The rules the synchronisations rest on: the date they start from, the time difference to the CRM, conflicts,
    /// deletions in the CRM, private items and a CRM that cannot be reached.
    /// </summary>
    [Collection("AddIn")]
    public class SynchronizationRuleTests : SynchronizationTestBase
    {
        /// <summary>
        /// The fixture comes from the AddIn collection. The base constructor takes the settings
        /// snapshot before the test changes anything.
        /// </summary>
        public SynchronizationRuleTests(AddInFixture fixture)
            : base(fixture)
        {
        }

        /// <summary>
        /// The appointment is saved before it is returned, so the next synchronisation finds it in
        /// the add-in's calendar folder.
        /// </summary>
        private OutlookAppointmentItem NewAppointment(string subject, DateTime start)
        {
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique(subject);
            appointment.Start = start;
            appointment.Save();
            return appointment;
        }

        /// <summary>
        /// The meeting lasts one hour and is assigned to the test user. It is also related to that
        /// user through the users link.
        /// </summary>
        private string NewCrmMeeting(string name, DateTime start)
        {
            string id = CrmSet("Meetings", "name", Unique(name), "date_start", CrmDate(start), "duration_hours", "1", "duration_minutes", "0",
                "assigned_user_id", AddInFixture.UserId);
            CrmRelate("Meetings", id, "users", AddInFixture.UserId);
            return id;
        }

        private OutlookTaskItem NewTask(string subject, DateTime start)
        {
            OutlookTaskItem task = Tasks.CreateItem<OutlookTaskItem>();
            task.Subject = Unique(subject);
            task.StartDate = start;
            task.Save();
            return task;
        }

        #region The date a synchronisation starts from

        [Fact]
        public void MeetingsAreSynchronizedFromTheDateChosenInTheConfiguration()
        {
            // Together these three values select a start date: the all-items option off, the
            // from-date option on, and the date ten days ahead.
            GUI.Default.rbMeetAll = false;
            GUI.Default.rbMeetFrom = true;
            GUI.Default.dtPickerMeeting = DateTime.Today.AddDays(10);
            // Each side gets one item before the chosen date (days 5 and 6) and one after it (days
            // 15 and 16).
            OutlookAppointmentItem before = NewAppointment("Before the date", DateTime.Today.AddDays(5).AddHours(9));
            OutlookAppointmentItem after = NewAppointment("After the date", DateTime.Today.AddDays(15).AddHours(9));
            string crmBefore = NewCrmMeeting("Before the date", DateTime.Today.AddDays(6).AddHours(9));
            string crmAfter = NewCrmMeeting("After the date", DateTime.Today.AddDays(16).AddHours(9));

            Fixture.Ribbon.MeetingsSynchronize();

            // Only the items after the date cross over, in both directions.
            Assert.Null(CrmIdOf(before));
            Assert.NotNull(CrmIdOf(after));
            Assert.Null(FindByCrmId<OutlookAppointmentItem>(Calendar, crmBefore));
            Assert.NotNull(FindByCrmId<OutlookAppointmentItem>(Calendar, crmAfter));
        }

        [Fact]
        public void TheLastSynchronizationDatesComeBeforeTheLegacyDateAndTheLegacyDateBeforeTheConfiguredOne()
        {
            GUI.Default.rbMeetAll = false;
            GUI.Default.rbMeetFrom = true;
            // The configured date of tomorrow would let both appointments through. The legacy
            // MeetingsLastSynchronizationDate ten days ahead comes first, so only the appointment
            // at day 15 is sent.
            GUI.Default.dtPickerMeeting = DateTime.Today.AddDays(1);
            Settings.Default.MeetingsLastSynchronizationDate = DateTime.Today.AddDays(10);
            OutlookAppointmentItem before = NewAppointment("Before the legacy date", DateTime.Today.AddDays(5).AddHours(9));
            OutlookAppointmentItem after = NewAppointment("After the legacy date", DateTime.Today.AddDays(15).AddHours(9));

            Fixture.Ribbon.MeetingsSynchronize();

            Assert.Null(CrmIdOf(before));
            Assert.NotNull(CrmIdOf(after));

            // Changed since the last synchronisation: synchronised, whatever the legacy and configured dates say.
            Settings.Default.MeetingsLastSynchronizationDateInOutlook = DateTime.Now.AddMinutes(-10);
            // The Outlook date is in local time and the CRM date is in UTC. Both are ten minutes
            // back, which puts them before the appointment and meeting made in this test.
            Settings.Default.MeetingsLastSynchronizationDateInCrm = DateTime.UtcNow.AddMinutes(-10);
            string crmChanged = NewCrmMeeting("Changed in the CRM", DateTime.Today.AddDays(2).AddHours(9));

            Fixture.Ribbon.MeetingsSynchronize();

            // The appointment at day 5, skipped in the first run, is now sent. The CRM meeting at
            // day 2 also arrives, although it lies before the legacy date.
            Assert.NotNull(CrmIdOf(before));
            Assert.NotNull(FindByCrmId<OutlookAppointmentItem>(Calendar, crmChanged));
        }

        [Fact]
        public void TasksAreSynchronizedFromTheTaskDateChosenInTheConfiguration()
        {
            // Tasks take their start date from TasksSynchronizateFrom.
            GUI.Default.rbTaskAll = false;
            GUI.Default.rbTaskFrom = true;
            Settings.Default.TasksSynchronizateFrom = DateTime.Today.AddDays(10);
            // The meeting date picker is set to tomorrow, which would admit both tasks, so the
            // assertions show that tasks ignore it.
            GUI.Default.dtPickerMeeting = DateTime.Today.AddDays(1);
            OutlookTaskItem before = NewTask("Before the date", DateTime.Today.AddDays(5));
            OutlookTaskItem after = NewTask("After the date", DateTime.Today.AddDays(15));
            // The CRM tasks lie at days 6 and 16, on either side of the task date.
            string crmBefore = CrmSet("Tasks", "name", Unique("Before the date"), "date_start", CrmDate(DateTime.Today.AddDays(6)),
                "assigned_user_id", AddInFixture.UserId);
            string crmAfter = CrmSet("Tasks", "name", Unique("After the date"), "date_start", CrmDate(DateTime.Today.AddDays(16)),
                "assigned_user_id", AddInFixture.UserId);

            Fixture.Ribbon.TasksSynchronize();

            Assert.Null(CrmIdOf(before));
            Assert.NotNull(CrmIdOf(after));
            Assert.Null(FindByCrmId<OutlookTaskItem>(Tasks, crmBefore));
            Assert.NotNull(FindByCrmId<OutlookTaskItem>(Tasks, crmAfter));
        }

        #endregion

        #region Time difference and conflicts

        [Fact]
        public void ACrmServerOnTheSameClockGivesNoTimeDifference()
        {
            // The check runs five times, 150 ms apart, so a nonzero result on any call fails the
            // test.
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal(0, Helper.GetTimeDifference());
                Thread.Sleep(150);
            }
        }

        [Fact]
        public void WhenATaskChangedOnBothSidesTheLaterChangeWins()
        {
            OutlookTaskItem task = NewTask("Changed on both sides", DateTime.Today.AddDays(2));
            Fixture.Ribbon.TasksSynchronize();
            string crmId = CrmIdOf(task);
            Assert.NotNull(crmId);

            // Outlook's Restrict compares dates to the minute: the last synchronisation is dated back, so that the change is seen.
            Settings.Default.TasksLastSynchronizationDateInOutlook = Settings.Default.TasksLastSynchronizationDateInOutlook.AddMinutes(-2);
            // The CRM changes first, and Outlook changes more than a second later. CrmDate keeps
            // CRM times to the second, so the 1.1 s pauses keep the two modification times
            // distinct.
            CrmSet("Tasks", "id", crmId, "name", "Older in the CRM");
            Thread.Sleep(1100);
            task.Subject = "Newer in Outlook";
            task.Save();
            Fixture.Ribbon.TasksSynchronize();

            // Outlook's later subject has reached the CRM and was not overwritten in Outlook.
            Assert.Equal("Newer in Outlook", CrmGet("Tasks", crmId, "name")["name"]);
            Assert.Equal("Newer in Outlook", task.Subject);

            // The first run moved the last date forward, so it is dated back again before the next
            // change.
            Settings.Default.TasksLastSynchronizationDateInOutlook = Settings.Default.TasksLastSynchronizationDateInOutlook.AddMinutes(-2);
            Thread.Sleep(1100);
            task.Subject = "Older in Outlook";
            task.Save();
            Thread.Sleep(1100);
            // This time the CRM change comes last, so its name must win on both sides.
            CrmSet("Tasks", "id", crmId, "name", "Newer in the CRM");
            Fixture.Ribbon.TasksSynchronize();

            Assert.Equal("Newer in the CRM", task.Subject);
            Assert.Equal("Newer in the CRM", CrmGet("Tasks", crmId, "name")["name"]);
        }

        #endregion

        #region Deletions in the CRM, private items, no CRM

        [Fact]
        public void AMeetingAndATaskDeletedInTheCrmAreDeletedInOutlook()
        {
            OutlookAppointmentItem appointment = NewAppointment("Deleted in the CRM", DateTime.Today.AddDays(3).AddHours(9));
            OutlookTaskItem task = NewTask("Deleted in the CRM", DateTime.Today.AddDays(3));
            Fixture.Ribbon.MeetingsSynchronize();
            Fixture.Ribbon.TasksSynchronize();
            string meetingId = CrmIdOf(appointment);
            string taskId = CrmIdOf(task);
            Assert.NotNull(meetingId);
            Assert.NotNull(taskId);

            // The pause dates the CRM deletion at least a second after the first synchronisation.
            Thread.Sleep(1100);
            // Setting deleted to 1 marks each record as deleted without removing it.
            CrmSet("Meetings", "id", meetingId, "deleted", "1");
            CrmSet("Tasks", "id", taskId, "deleted", "1");
            Fixture.Ribbon.MeetingsSynchronize();
            Fixture.Ribbon.TasksSynchronize();

            Assert.Null(FindByCrmId<OutlookAppointmentItem>(Calendar, meetingId));
            Assert.Null(FindByCrmId<OutlookTaskItem>(Tasks, taskId));
        }

        [Fact]
        public void APrivateMeetingGoesToTheCrmWithoutItsDetails()
        {
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = "Doctor";
            appointment.Location = "Hospital";
            appointment.Body = "Check-up";
            appointment.Start = DateTime.Today.AddDays(2).AddHours(8);
            // Subject, location and body are all filled in, so the assertions can show that each
            // one is withheld.
            appointment.Sensitivity = OlSensitivity.olPrivate;
            appointment.Save();

            Fixture.Ribbon.MeetingsSynchronize();

            string crmId = CrmIdOf(appointment);
            Assert.NotNull(crmId);
            var meeting = CrmGet("Meetings", crmId, "name", "location", "description");
            // The name sent is the configured tbMSubject text. Location and description arrive
            // empty, and a null value counts as empty.
            Assert.Equal(GUI.Default.tbMSubject, meeting["name"]);
            Assert.Equal(string.Empty, meeting["location"] ?? string.Empty);
            Assert.Equal(string.Empty, meeting["description"] ?? string.Empty);
        }

        [Fact]
        public void ASynchronizationThatCannotLogInChangesNothing()
        {
            OutlookContactItem contact = Contacts.CreateItem<OutlookContactItem>();
            contact.LastName = Unique("Unsent");
            contact.Save();
            // The hash of a wrong password makes the login fail.
            Settings.Default.SugarPassword = AddInFixture.Md5("wrong");

            Fixture.Ribbon.ContactsSynchronize();

            Assert.Null(CrmIdOf(contact));
            // Neither last-synchronisation date moves from MinValue, so the next successful run
            // starts from the same point.
            Assert.Equal(DateTime.MinValue, Settings.Default.ContactsLastSynchronizationDateInOutlook);
            Assert.Equal(DateTime.MinValue, Settings.Default.ContactsLastSynchronizationDateInCrm);
        }

        #endregion
    }
}
