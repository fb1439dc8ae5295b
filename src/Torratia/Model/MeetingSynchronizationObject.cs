namespace Torratia
{
    /// <summary>
    /// A meeting in the synchronisation: its CRM recurrence parent and the add-in's own meeting id.
    /// </summary>
    public class MeetingSynchronizationObject : SynchronizationObject
    {
        /// <summary>
        /// The time difference is handed to the base synchronisation object unchanged.
        /// </summary>
        public MeetingSynchronizationObject(double timeDifference) : base(timeDifference)
        {
        }

        public string AcmId { get; set; }

        public string RepeatParentId { get; set; }
    }
}
