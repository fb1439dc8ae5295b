// Part of the stand-in for Outlook/Office/VSTO (not the real product): Outlook's item interfaces (only the members Torratia uses).

namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    public interface MailItem
    {
        Attachments Attachments { get; }

        string Body { get; set; }

        string Categories { get; set; }

        string ConversationTopic { get; }

        DateTime CreationTime { get; }

        string EntryID { get; }

        Inspector GetInspector { get; }

        /// <summary>
        /// HTMLBody has only a getter in this stub, while Outlook's MailItem.HTMLBody can also be
        /// set.
        /// </summary>
        string HTMLBody { get; }

        DateTime ReceivedTime { get; }

        Recipients Recipients { get; }

        /// <summary>The body as RTF bytes; dynamic as with embedded interop types.</summary>
        dynamic RTFBody { get; }

        AddressEntry Sender { get; }

        string SenderEmailAddress { get; }

        string SenderName { get; }

        bool Sent { get; }

        DateTime SentOn { get; }

        string Subject { get; set; }

        DateTime TaskDueDate { get; }

        DateTime TaskStartDate { get; }

        string To { get; set; }

        UserProperties UserProperties { get; }

        void Close(OlInspectorClose SaveMode);

        void Display([Optional] object Modal);

        void Save();

        void SaveAs(string Path, [Optional] object Type);
    }

    public interface AppointmentItem
    {
        string Body { get; set; }

        /// <summary>
        /// Categories is read-only here, unlike Outlook, where an appointment's Categories can be
        /// set.
        /// </summary>
        string Categories { get; }

        OlObjectClass Class { get; }

        DateTime CreationTime { get; }

        int Duration { get; set; }

        DateTime End { get; set; }

        string EntryID { get; }

        string GlobalAppointmentID { get; }

        bool IsRecurring { get; }

        DateTime LastModificationTime { get; }

        string Location { get; set; }

        OlMeetingStatus MeetingStatus { get; set; }

        string MessageClass { get; }

        string Organizer { get; }

        Recipients Recipients { get; }

        OlRecurrenceState RecurrenceState { get; }

        int ReminderMinutesBeforeStart { get; set; }

        bool ReminderSet { get; set; }

        bool Saved { get; }

        /// <summary>
        /// Sensitivity is read-only here and on the contact and task items too; Outlook lets it be
        /// set on all three.
        /// </summary>
        OlSensitivity Sensitivity { get; }

        DateTime Start { get; set; }

        DateTime StartUTC { get; }

        string Subject { get; set; }

        UserProperties UserProperties { get; }

        void Close(OlInspectorClose SaveMode);

        void Delete();

        AddressEntry GetOrganizer();

        RecurrencePattern GetRecurrencePattern();

        void Save();
    }

    public interface MeetingItem
    {
        UserProperties UserProperties { get; }

        AppointmentItem GetAssociatedAppointment(bool AddToCalendar);

        void Save();
    }

    public interface ContactItem
    {
        string AssistantName { get; set; }

        string AssistantTelephoneNumber { get; set; }

        DateTime Birthday { get; set; }

        string Body { get; set; }

        string BusinessAddressCity { get; set; }

        string BusinessAddressCountry { get; set; }

        string BusinessAddressPostalCode { get; set; }

        string BusinessAddressState { get; set; }

        string BusinessAddressStreet { get; set; }

        string BusinessFaxNumber { get; set; }

        /// <summary>
        /// BusinessHomePage has no setter in this stub; in Outlook it is read/write.
        /// </summary>
        string BusinessHomePage { get; }

        string BusinessTelephoneNumber { get; set; }

        string CompanyName { get; set; }

        DateTime CreationTime { get; }

        string Department { get; set; }

        string Email1Address { get; set; }

        string Email2Address { get; set; }

        string EntryID { get; }

        string FirstName { get; set; }

        string FullName { get; set; }

        string FullNameAndCompany { get; }

        string HomeAddressCity { get; set; }

        string HomeAddressCountry { get; set; }

        string HomeAddressPostalCode { get; set; }

        string HomeAddressState { get; set; }

        string HomeAddressStreet { get; set; }

        string HomeTelephoneNumber { get; set; }

        string JobTitle { get; set; }

        DateTime LastModificationTime { get; }

        string LastName { get; set; }

        string MobileTelephoneNumber { get; set; }

        string OtherTelephoneNumber { get; set; }

        bool Saved { get; }

        OlSensitivity Sensitivity { get; }

        string Title { get; set; }

        UserProperties UserProperties { get; }

        void Delete();

        void Display([Optional] object Modal);

        void Save();
    }

    public interface TaskItem
    {
        Attachments Attachments { get; }

        string Body { get; set; }

        DateTime CreationTime { get; }

        DateTime DueDate { get; set; }

        string EntryID { get; }

        OlImportance Importance { get; set; }

        DateTime LastModificationTime { get; }

        bool ReminderSet { get; set; }

        DateTime ReminderTime { get; set; }

        bool Saved { get; }

        OlSensitivity Sensitivity { get; }

        DateTime StartDate { get; set; }

        OlTaskStatus Status { get; set; }

        string Subject { get; set; }

        UserProperties UserProperties { get; }

        void Delete();

        void Save();
    }

    public interface RecurrencePattern
    {
        DateTime EndTime { get; set; }

        int Interval { get; set; }

        /// <summary>
        /// NoEndDate, PatternEndDate and PatternStartDate are read-only in this stub, whereas
        /// Outlook lets each of them be set to shape the series.
        /// </summary>
        bool NoEndDate { get; }

        int Occurrences { get; set; }

        DateTime PatternEndDate { get; }

        DateTime PatternStartDate { get; }

        OlRecurrenceType RecurrenceType { get; set; }

        AppointmentItem GetOccurrence(DateTime StartDate);
    }

    public interface Conversation
    {
        SimpleItems GetChildren(object Item);
    }

    public interface SimpleItems : IEnumerable
    {
        int Count { get; }
    }
}
