using System;
using Microsoft.Office.Interop.Outlook;

namespace Torratia
{
    /// <summary>
    /// A task created from an e-mail, as the user fills it in TaskFromEmailWindow.
    /// </summary>
    public class TaskDetail
    {
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Body { get; set; }
        public OlTaskStatus Status { get; set; }
        public OlImportance Importance { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime StartDate { get; set; }
        public string RelatedItemId { get; set; }
        public EntityType RelatedItemType { get; set; }
        public string RelatedContactId { get; set; }
        public string RelatedUserId { get; set; }

        /// <summary>
        /// UTC time of the change.
        /// </summary>
        public DateTime ModifiedOn { get; set; }
    }
}
