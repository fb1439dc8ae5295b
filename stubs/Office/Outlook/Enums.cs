// Part of the stand-in for Outlook/Office/VSTO (not the real product): the Outlook enumerations that Torratia uses.
// The numbers are those of Outlook's object model; only the values that the add-in or the stand-in use are declared.

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3
    }

    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderTasks = 13,
        olFolderDrafts = 16
    }

    public enum OlUserPropertyType
    {
        olText = 1,
        olDateTime = 5,
        olYesNo = 6
    }

    public enum OlImportance
    {
        olImportanceLow = 0,
        olImportanceNormal = 1,
        olImportanceHigh = 2
    }

    public enum OlTaskStatus
    {
        olTaskNotStarted = 0,
        olTaskInProgress = 1,
        olTaskComplete = 2,
        olTaskWaiting = 3,
        olTaskDeferred = 4
    }

    public enum OlSensitivity
    {
        olNormal = 0,
        olPersonal = 1,
        olPrivate = 2,
        olConfidential = 3
    }

    public enum OlExchangeConnectionMode
    {
        olNoExchange = 0,
        olOffline = 100,
        olCachedOffline = 200,
        olDisconnected = 300,
        olCachedDisconnected = 400,
        olCachedConnectedHeaders = 500,
        olCachedConnectedDrizzle = 600,
        olCachedConnectedFull = 700,
        olOnline = 800
    }

    public enum OlRecurrenceState
    {
        olApptNotRecurring = 0,
        olApptMaster = 1,
        olApptOccurrence = 2
    }

    public enum OlRecurrenceType
    {
        olRecursDaily = 0,
        olRecursWeekly = 1,
        olRecursMonthly = 2,
        olRecursMonthNth = 3,
        olRecursYearly = 5
    }

    public enum OlMeetingStatus
    {
        olNonMeeting = 0,
        olMeeting = 1
    }

    public enum OlInspectorClose
    {
        olSave = 0,
        olDiscard = 1,
        olPromptForSave = 2
    }

    public enum OlMailRecipientType
    {
        olTo = 1,
        olCC = 2,
        olBCC = 3
    }

    public enum OlDisplayType
    {
        olUser = 0,
        olDistList = 1,
        olForum = 2,
        olAgent = 3,
        olOrganization = 4,
        olPrivateDistList = 5,
        olRemoteUser = 6
    }

    public enum OlObjectClass
    {
        olAppointment = 26
    }
}
