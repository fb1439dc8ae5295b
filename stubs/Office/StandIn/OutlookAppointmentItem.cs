// Part of the stand-in for Outlook/Office/VSTO (not the real product): in-memory appointments, their recurrence and meeting requests.

namespace OfficeStandIn
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// An appointment. Start and Duration are stored; End = Start + Duration (setting End changes Duration). A new
    /// appointment starts at the next half hour and lasts 30 minutes. GetRecurrencePattern makes it recurring.
    /// <see cref="Send"/> raises Application.ItemSend with a meeting request.
    /// </summary>
    public class OutlookAppointmentItem : OutlookItem, AppointmentItem
    {
        private readonly OutlookRecipients recipients;
        private OutlookRecurrencePattern pattern;
        private OutlookAddressEntry organizerEntry;

        internal OutlookAppointmentItem(OutlookNameSpace session, OutlookFolder parent)
            : base(session, parent, "IPM.Appointment")
        {
            this.recipients = new OutlookRecipients(this);
            DateTime now = DateTime.Now;
            DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddMinutes(now.Minute < 30 ? 30 : 60);
            this.Set("Start", start);
            this.Set("Duration", 30);
            this.Set("ReminderSet", true);
            this.Set("ReminderMinutesBeforeStart", 15);
            this.Set("GlobalAppointmentID", "040000008200E00074C5B7101A82E008" + Guid.NewGuid().ToString("N").ToUpperInvariant());
            Recipient user = session.CurrentUser;
            this.Set("Organizer", user.Name);
            this.Set("OrganizerAddress", user.Address);
        }

        public OlObjectClass Class
        {
            get { return OlObjectClass.olAppointment; }
        }

        public Recipients Recipients
        {
            get { return this.recipients; }
        }

        public DateTime Start
        {
            get { return this.Get("Start", NoDate); }
            set { this.Set("Start", value); }
        }

        public DateTime StartUTC
        {
            get { return this.Start.ToUniversalTime(); }
        }

        /// <summary>Minutes.</summary>
        public int Duration
        {
            get { return this.Get("Duration", 0); }
            set { this.Set("Duration", Math.Max(0, value)); }
        }

        public DateTime End
        {
            get
            {
                return this.Start.AddMinutes(this.Duration);
            }

            set
            {
                if (value < this.Start)
                {
                    this.Start = value;
                }

                this.Duration = (int)Math.Round((value - this.Start).TotalMinutes);
            }
        }

        public string Location
        {
            get { return this.GetString("Location"); }
            set { this.Set("Location", value); }
        }

        public OlMeetingStatus MeetingStatus
        {
            get { return this.Get("MeetingStatus", OlMeetingStatus.olNonMeeting); }
            set { this.Set("MeetingStatus", value); }
        }

        /// <summary>The organizer's name (the current user for appointments created here).</summary>
        public string Organizer
        {
            get { return this.GetString("Organizer"); }
            set { this.Set("Organizer", value); this.organizerEntry = null; }
        }

        public string OrganizerAddress
        {
            get { return this.GetString("OrganizerAddress"); }
            set { this.Set("OrganizerAddress", value); this.organizerEntry = null; }
        }

        public string GlobalAppointmentID
        {
            get { return this.GetString("GlobalAppointmentID"); }
        }

        public bool ReminderSet
        {
            get { return this.Get("ReminderSet", false); }
            set { this.Set("ReminderSet", value); }
        }

        public int ReminderMinutesBeforeStart
        {
            get { return this.Get("ReminderMinutesBeforeStart", 0); }
            set { this.Set("ReminderMinutesBeforeStart", value); }
        }

        public bool IsRecurring
        {
            get { return this.pattern != null || this.IsDetachedCopy; }
        }

        public OlRecurrenceState RecurrenceState
        {
            get
            {
                if (this.IsDetachedCopy)
                {
                    return OlRecurrenceState.olApptOccurrence;
                }

                return this.pattern != null ? OlRecurrenceState.olApptMaster : OlRecurrenceState.olApptNotRecurring;
            }
        }

        /// <summary>The recurrence pattern, or null for a single appointment (unlike GetRecurrencePattern, this makes none).</summary>
        public OutlookRecurrencePattern Recurrence
        {
            get { return this.pattern; }
        }

        internal override OlDefaultFolders DefaultFolderKind
        {
            get { return OlDefaultFolders.olFolderCalendar; }
        }

        /// <summary>The organizer's address entry.</summary>
        public AddressEntry GetOrganizer()
        {
            if (this.organizerEntry == null)
            {
                this.organizerEntry = new OutlookAddressEntry(this.Session, this.Organizer, this.OrganizerAddress);
            }

            return this.organizerEntry;
        }

        /// <summary>The recurrence pattern; the first call makes the appointment recurring (weekly, every week, no end).</summary>
        public RecurrencePattern GetRecurrencePattern()
        {
            if (this.IsDetachedCopy)
            {
                throw OutlookErrors.Error("An occurrence has no recurrence pattern of its own.");
            }

            if (this.pattern == null)
            {
                this.pattern = new OutlookRecurrencePattern(this);
                this.MarkDirty();
            }

            return this.pattern;
        }

        /// <summary>
        /// Sends the meeting: raises Application.ItemSend with a meeting request (its GetAssociatedAppointment is this
        /// appointment); unless cancelled, the appointment becomes a meeting and is saved, and the request goes to Sent Items.
        /// </summary>
        public void Send()
        {
            OutlookMeetingItem request = new OutlookMeetingItem(this);
            if (this.Session.Application.RaiseItemSend(request))
            {
                return;
            }

            this.MeetingStatus = OlMeetingStatus.olMeeting;
            this.Save();
            request.Parent = this.Session.DefaultFolderOrNull(OlDefaultFolders.olFolderSentMail);
            if (request.Parent != null)
            {
                request.Save();
            }
        }

        internal OutlookAppointmentItem CreateOccurrence(DateTime start)
        {
            OutlookAppointmentItem occurrence = new OutlookAppointmentItem(this.Session, this.Parent);
            occurrence.CopyValuesFrom(this);
            occurrence.Set("Start", start);
            occurrence.EntryID = this.EntryID;
            occurrence.CreationTime = this.CreationTime;
            occurrence.LastModificationTime = this.LastModificationTime;
            occurrence.IsDetachedCopy = true;
            occurrence.Save();
            return occurrence;
        }
    }

    /// <summary>
    /// A recurrence: daily, weekly (on the start's weekday), monthly (MonthNth counts as monthly, on the same day) or yearly, every Interval units from PatternStartDate,
    /// ending after Occurrences, at PatternEndDate, or never. EndTime is kept as set.
    /// </summary>
    public class OutlookRecurrencePattern : RecurrencePattern
    {
        private const int MaxSteps = 100000;

        private readonly OutlookAppointmentItem master;
        private int occurrences;
        private DateTime patternEndDate = OutlookItem.NoDate;
        private DateTime? endTime;

        internal OutlookRecurrencePattern(OutlookAppointmentItem master)
        {
            this.master = master;
            this.RecurrenceType = OlRecurrenceType.olRecursWeekly;
            this.Interval = 1;
            this.NoEndDate = true;
            this.PatternStartDate = master.Start.Date;
        }

        public OlRecurrenceType RecurrenceType { get; set; }

        public int Interval { get; set; }

        public bool NoEndDate { get; set; }

        public DateTime PatternStartDate { get; set; }

        /// <summary>The number of occurrences (counted up to PatternEndDate when that was set instead); 0 without an end.</summary>
        public int Occurrences
        {
            get
            {
                if (this.NoEndDate)
                {
                    return 0;
                }

                if (this.occurrences > 0)
                {
                    return this.occurrences;
                }

                int count = 0;
                foreach (DateTime date in this.Dates())
                {
                    count++;
                }

                return count;
            }

            set
            {
                this.occurrences = Math.Max(0, value);
                this.NoEndDate = this.occurrences == 0;
                this.master.MarkDirty();
            }
        }

        /// <summary>The last occurrence's date (or the end date that was set); 4501-01-01 without an end.</summary>
        public DateTime PatternEndDate
        {
            get
            {
                if (this.NoEndDate)
                {
                    return OutlookItem.NoDate;
                }

                if (this.occurrences > 0)
                {
                    DateTime last = this.PatternStartDate;
                    foreach (DateTime date in this.Dates())
                    {
                        last = date;
                    }

                    return last;
                }

                return this.patternEndDate;
            }

            set
            {
                this.patternEndDate = value.Date;
                this.occurrences = 0;
                this.NoEndDate = false;
                this.master.MarkDirty();
            }
        }

        /// <summary>The end time as set; the appointment's End when never set.</summary>
        public DateTime EndTime
        {
            get { return this.endTime ?? this.master.End; }
            set { this.endTime = value; this.master.MarkDirty(); }
        }

        /// <summary>The occurrence that starts at that date and time (the master's time of day); COMException if there is none.</summary>
        public AppointmentItem GetOccurrence(DateTime StartDate)
        {
            TimeSpan time = this.master.Start.TimeOfDay;
            if (Math.Abs((StartDate.TimeOfDay - time).TotalMinutes) < 1 || StartDate.TimeOfDay == TimeSpan.Zero)
            {
                foreach (DateTime date in this.Dates())
                {
                    if (date == StartDate.Date)
                    {
                        return this.master.CreateOccurrence(date + time);
                    }

                    if (date > StartDate.Date)
                    {
                        break;
                    }
                }
            }

            throw OutlookErrors.Error("You changed one of the recurrences of this item, and this instance no longer exists. Close any open items and try again.");
        }

        /// <summary>The dates of the occurrences, in order.</summary>
        public IEnumerable<DateTime> Dates()
        {
            DateTime first = this.PatternStartDate.Date;
            int interval = Math.Max(1, this.Interval);
            for (int n = 0; n < MaxSteps; n++)
            {
                if (!this.NoEndDate && this.occurrences > 0 && n >= this.occurrences)
                {
                    yield break;
                }

                DateTime date;
                switch (this.RecurrenceType)
                {
                    case OlRecurrenceType.olRecursDaily:
                        date = first.AddDays((double)n * interval);
                        break;
                    case OlRecurrenceType.olRecursMonthly:
                    case OlRecurrenceType.olRecursMonthNth:
                        date = first.AddMonths(n * interval);
                        break;
                    case OlRecurrenceType.olRecursYearly:
                        date = first.AddMonths(n * (interval >= 12 ? interval : 12 * interval));
                        break;
                    default:
                        date = first.AddDays(7.0 * n * interval);
                        break;
                }

                if (!this.NoEndDate && this.occurrences == 0 && date > this.patternEndDate)
                {
                    yield break;
                }

                if (date.Year >= 4500)
                {
                    yield break;
                }

                yield return date;
            }
        }
    }

    /// <summary>A meeting request for an appointment (what Send passes to ItemSend; the host may put one in the Inbox).</summary>
    public class OutlookMeetingItem : OutlookItem, MeetingItem
    {
        private readonly OutlookAppointmentItem appointment;

        public OutlookMeetingItem(OutlookAppointmentItem appointment)
            : base(appointment.Session, null, "IPM.Schedule.Meeting.Request")
        {
            this.appointment = appointment;
            this.Subject = appointment.Subject;
            this.Body = appointment.Body;
        }

        internal override OlDefaultFolders DefaultFolderKind
        {
            get { return OlDefaultFolders.olFolderInbox; }
        }

        /// <summary>The appointment; with AddToCalendar an unsaved appointment is saved into its calendar first.</summary>
        public AppointmentItem GetAssociatedAppointment(bool AddToCalendar)
        {
            if (AddToCalendar && this.appointment.EntryID == null)
            {
                this.appointment.Save();
            }

            return this.appointment;
        }
    }
}
