/*
 * Drives meeting synchronisation through the ribbon, between the fixture's Outlook calendar and
 * CRM meetings. Attendees are matched to CRM contacts and users by address. Each test builds an
 * appointment or a CRM meeting and runs MeetingsSynchronize or OneMeetingSync. It then reads back
 * fields, relations and the CRM id stored on the appointment. Date fields are compared through
 * CrmDate. Two tests move the synchronisation point or the switch settings to get past Restrict's
 * minute precision or to turn on custom meeting ids.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// Meetings synchronised both ways with their contacts and users, as the ribbon runs it (Ribbon.MeetingsSynchronize).
    /// </summary>
    [Collection("AddIn")]
    public class SynchronizationMeetingTests : SynchronizationTestBase
    {
        /// <summary>
        /// The CRM contact expected to be linked when the first recipient address used below is
        /// invited.
        /// </summary>
        private const string JohnSmithId = "c0000000-0000-4000-8000-000000000001";
        /// <summary>
        /// The CRM user expected to be linked when the second recipient address is invited.
        /// </summary>
        private const string SallyId = "1a000000-0000-4000-8000-000000000002";

        public SynchronizationMeetingTests(AddInFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void AnOutlookMeetingIsCreatedInTheCrmWithItsContactsAndUsers()
        {
            DateTime start = DateTime.Today.AddDays(3).AddHours(10);
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique("Anvil review");
            appointment.Location = "Room 101";
            appointment.Body = "Agenda";
            appointment.Start = start;
            // Ninety minutes is split into whole hours and the rest: 90 = 1 × 60 + 30, giving
            // duration_hours "1" and duration_minutes "30".
            appointment.Duration = 90;
            appointment.Recipients.Add("john.smith@acme.example.com");
            appointment.Recipients.Add("sally@example.com");
            appointment.Save();

            Fixture.Ribbon.MeetingsSynchronize();

            string crmId = CrmIdOf(appointment);
            Assert.NotNull(crmId);
            var meeting = CrmGet("Meetings", crmId, "name", "location", "description", "date_start", "duration_hours", "duration_minutes",
                "assigned_user_id", "status", "parent_type", "parent_id");
            Assert.Equal(appointment.Subject, meeting["name"]);
            Assert.Equal("Room 101", meeting["location"]);
            Assert.Equal("Agenda", meeting["description"]);
            Assert.Equal(CrmDate(start), meeting["date_start"]);
            Assert.Equal("1", meeting["duration_hours"]);
            Assert.Equal("30", meeting["duration_minutes"]);
            Assert.Equal(AddInFixture.UserId, meeting["assigned_user_id"]);
            // A meeting created from Outlook is expected with status "Planned" and assigned to the
            // synchronising user.
            Assert.Equal("Planned", meeting["status"]);
            Assert.Equal("Accounts", meeting["parent_type"]);
            // The meeting is expected to get an Accounts parent with this fixed id, although only
            // recipients were set on the appointment.
            Assert.Equal("ac000000-0000-4000-8000-000000000001", meeting["parent_id"]);
            // One recipient matches a CRM contact and the other matches a CRM user, so each lands
            // in its own relation.
            Assert.Equal(new[] { JohnSmithId }, CrmRelated("Meetings", crmId, "contacts", "id").Select(c => c["id"]));
            // The users relation also holds the synchronising user. Both lists are sorted, so
            // their order does not matter.
            Assert.Equal(new[] { AddInFixture.UserId, SallyId }.OrderBy(id => id),
                CrmRelated("Meetings", crmId, "users", "id").Select(u => u["id"]).OrderBy(id => id));
        }

        [Fact]
        public void ACrmMeetingIsCreatedInOutlookWithItsAttendees()
        {
            DateTime start = DateTime.Today.AddDays(4).AddHours(14);
            string name = Unique("Delivery call");
            // Zero hours and 45 minutes must come back as an Outlook Duration of 45 minutes.
            string crmId = CrmSet("Meetings", "name", name, "location", "Phone", "description", "Call Jana",
                "date_start", CrmDate(start), "duration_hours", "0", "duration_minutes", "45", "status", "Planned",
                "assigned_user_id", AddInFixture.UserId);
            CrmRelate("Meetings", crmId, "contacts", "c0000000-0000-4000-8000-000000000002");

            Fixture.Ribbon.MeetingsSynchronize();

            OutlookAppointmentItem appointment = FindByCrmId<OutlookAppointmentItem>(Calendar, crmId);
            Assert.NotNull(appointment);
            Assert.Equal(name, appointment.Subject);
            Assert.Equal("Phone", appointment.Location);
            Assert.Equal("Call Jana", appointment.Body);
            Assert.Equal(start, appointment.Start);
            Assert.Equal(45, appointment.Duration);
            // Having a related contact makes the item a meeting, not a plain appointment.
            Assert.Equal(OlMeetingStatus.olMeeting, appointment.MeetingStatus);
            // The recipients are the synchronising user and the related contact, compared sorted.
            Assert.Equal(new[] { "admin@example.com", "jana.novakova@globex.example.com" }.OrderBy(a => a),
                appointment.Recipients.Cast<Recipient>().Select(r => r.Address).OrderBy(a => a));
        }

        [Fact]
        public void AChangeOnOneSideIsCarriedToTheOther()
        {
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique("Moved meeting");
            appointment.Start = DateTime.Today.AddDays(1).AddHours(9);
            appointment.Recipients.Add("john.smith@acme.example.com");
            appointment.Save();
            Fixture.Ribbon.MeetingsSynchronize();
            string crmId = CrmIdOf(appointment);
            Assert.NotNull(crmId);

            // The wait puts the CRM edit after the synchronisation just run.
            Thread.Sleep(2100);
            DateTime moved = DateTime.Today.AddDays(2).AddHours(10);
            CrmSet("Meetings", "id", crmId, "name", "Moved in the CRM", "date_start", CrmDate(moved), "location", "Brno");
            Fixture.Ribbon.MeetingsSynchronize();
            Assert.Equal("Moved in the CRM", appointment.Subject);
            Assert.Equal("Brno", appointment.Location);
            Assert.Equal(moved, appointment.Start);
            // The update from the CRM must keep the recipient that was already on the appointment.
            Assert.Contains(appointment.Recipients.Cast<Recipient>(), r => r.Address == "john.smith@acme.example.com");

            // Outlook's Restrict compares dates to the minute: the change is dated a minute later.
            appointment.Subject = "Renamed in Outlook";
            appointment.Save();
            appointment.LastModificationTime = appointment.LastModificationTime.AddMinutes(1);
            Fixture.Ribbon.MeetingsSynchronize();
            Assert.Equal("Renamed in Outlook", CrmGet("Meetings", crmId, "name")["name"]);
            // Renaming in Outlook must not drop the contact relation made on the first run.
            Assert.Equal(new[] { JohnSmithId }, CrmRelated("Meetings", crmId, "contacts", "id").Select(c => c["id"]));
            Assert.Single(Calendar.Contents.OfType<OutlookAppointmentItem>(), a => CrmIdOf(a) == crmId);
        }

        [Fact]
        public void AMeetingMadeRecurringIsItsFirstOccurrenceInTheCrmAndTheOtherOccurrencesRepeatIt()
        {
            DateTime start = DateTime.Today.AddDays(2).AddHours(8);
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique("Daily stand-up");
            appointment.Start = start;
            appointment.Save();
            Fixture.Ribbon.MeetingsSynchronize();
            string crmId = CrmIdOf(appointment);
            Assert.NotNull(crmId);

            OutlookRecurrencePattern pattern = (OutlookRecurrencePattern)appointment.GetRecurrencePattern();
            pattern.RecurrenceType = OlRecurrenceType.olRecursDaily;
            // Daily until two days after start gives three occurrences: start, start + 1 day and
            // start + 2 days.
            pattern.PatternEndDate = start.Date.AddDays(2);
            appointment.Save();
            // Outlook's Restrict compares dates to the minute: the last synchronisation is dated back, so that the change is seen.
            Settings.Default.MeetingsLastSynchronizationDateInOutlook = Settings.Default.MeetingsLastSynchronizationDateInOutlook.AddMinutes(-2);
            Fixture.Ribbon.MeetingsSynchronize();

            var meeting = CrmGet("Meetings", crmId, "date_start", "repeat_type", "repeat_until", "repeat_parent_id");
            // The first occurrence stays the original CRM record: same start, repeat_type "Daily",
            // repeat_until as a yyyy-MM-dd date and no repeat_parent_id.
            Assert.Equal(CrmDate(start), meeting["date_start"]);
            Assert.Equal("Daily", meeting["repeat_type"]);
            Assert.Equal(start.Date.AddDays(2).ToString("yyyy-MM-dd"), meeting["repeat_until"]);
            Assert.True(string.IsNullOrEmpty(meeting["repeat_parent_id"]));
            // The two later occurrences become separate CRM meetings whose repeat_parent_id is the
            // first record's id, one day and two days after it.
            Assert.Equal(new[] { CrmDate(start.AddDays(1)), CrmDate(start.AddDays(2)) },
                CrmFind("Meetings", "meetings.repeat_parent_id = '" + crmId + "'", "date_start").Select(m => m["date_start"]).OrderBy(d => d));
        }

        [Fact]
        public void AMeetingKnownInTheCrmByItsCustomIdIsJoinedToIt()
        {
            // Custom ids must be on for the ACMID value to be used to join meetings.
            GUI.Default.cbMeetingCustomIds = true;
            string customId = Guid.NewGuid().ToString();
            DateTime start = DateTime.Today.AddDays(3).AddHours(9);
            string crmId = CrmSet("Meetings", "name", Unique("Sent by a colleague"), "date_start", CrmDate(start), "duration_hours", "1",
                "duration_minutes", "0", "assigned_user_id", AddInFixture.UserId, "acm_id_c", customId);
            // The wait makes the Outlook appointment newer than the CRM record, so its subject
            // should win.
            Thread.Sleep(1100);
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique("Received in Outlook");
            appointment.Start = start;
            appointment.UserProperties.Add("ACMID", OlUserPropertyType.olText, true, Type.Missing);
            appointment.UserProperties["ACMID"].Value = customId;
            appointment.Save();

            Fixture.Ribbon.MeetingsSynchronize();

            Assert.Equal(crmId, CrmIdOf(appointment));
            Assert.Equal(appointment.Subject, CrmGet("Meetings", crmId, "name")["name"]);
            // The CRM meeting with that custom id is renamed, not duplicated, and only one
            // appointment points at it.
            Assert.Single(CrmFind("Meetings", "acm_id_c = '" + customId + "'", "id"));
            Assert.Single(Calendar.Contents.OfType<OutlookAppointmentItem>(), a => CrmIdOf(a) == crmId);
        }

        [Fact]
        public void AMeetingDeletedInOutlookIsDeletedInTheCrmOnTheNextSynchronization()
        {
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique("Cancelled visit");
            appointment.Start = DateTime.Today.AddDays(5).AddHours(9);
            appointment.Save();
            Fixture.Ribbon.MeetingsSynchronize();
            string crmId = CrmIdOf(appointment);
            Assert.NotNull(crmId);

            appointment.Delete();
            Fixture.Ribbon.MeetingsSynchronize();

            // The record is still found when the flag is passed but not by the plain query, so it
            // remains stored while counting as deleted.
            Assert.Single(CrmFind("Meetings", "meetings.id = '" + crmId + "'", true, "id"));
            Assert.Empty(CrmFind("Meetings", "meetings.id = '" + crmId + "'", "id"));
            Assert.Null(FindByCrmId<OutlookAppointmentItem>(Calendar, crmId));
        }

        [Fact]
        public void OneMeetingIsSynchronizedAlone()
        {
            OutlookAppointmentItem other = Calendar.CreateItem<OutlookAppointmentItem>();
            other.Subject = Unique("Not this one");
            other.Start = DateTime.Today.AddDays(6).AddHours(9);
            other.Save();
            OutlookAppointmentItem appointment = Calendar.CreateItem<OutlookAppointmentItem>();
            appointment.Subject = Unique("Only this one");
            appointment.Start = DateTime.Today.AddDays(6).AddHours(11);
            appointment.Recipients.Add("jana.novakova@globex.example.com");
            appointment.Save();

            // OneMeetingSync works on the active inspector's item; finally closes the inspector
            // even if the call throws.
            Fixture.Outlook.OpenInspector(appointment);
            string message;
            try
            {
                message = ModalWindows.MessageText(() => Fixture.Ribbon.OneMeetingSync());
            }
            finally
            {
                Fixture.Outlook.CloseInspector(Fixture.Outlook.ActiveInspector());
            }

            Assert.Equal(StatusProvider.Instance.GetLocalizedStatusText("sMoneOk"), message);
            string crmId = CrmIdOf(appointment);
            Assert.NotNull(crmId);
            Assert.Equal(appointment.Subject, CrmGet("Meetings", crmId, "name")["name"]);
            // Only this appointment's recipient is related, as one CRM contact.
            Assert.Equal(new[] { "c0000000-0000-4000-8000-000000000002" }, CrmRelated("Meetings", crmId, "contacts", "id").Select(c => c["id"]));
            // The other appointment in the calendar stays unlinked.
            Assert.Null(CrmIdOf(other));
        }
    }
}
