/*
 * Links Outlook tasks to a CRM service. It builds an Outlook task from a CRM task detail, copies
 * in the mail and its attachments, and uploads a mail or its attachments to the CRM as notes tied
 * to a task. Each file goes through a temp file named from a cleaned subject or file name: it is
 * saved, passed on, then removed. Mapping helpers translate status and priority in both
 * directions. The user properties CRMID, CUSTFROM and CUSTTO link Outlook items to CRM ids and
 * hold times of day, and the delete handler appends one line per departing task to a data file
 * under the application data folder.
 */
using Torratia.cz.crmserver;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Torratia
{
    public class TaskHelper
    {
        private static log4net.ILog Log = log4net.LogManager.GetLogger(typeof(TaskHelper));

        public static void CreateTaskInOutlook(TaskDetail taskDetail, string crmTaskId, MailItem mailItem)
        {
            // Without a detail or a CRM id nothing is created, so every task made here carries a
            // CRMID that links it back.
            if (taskDetail == null || string.IsNullOrEmpty(crmTaskId))
            {
                return;
            }

            Folder taskFolder = null;
            try
            {
                // The configured entry ID selects the target folder. A COMException means the ID
                // is unset or the folder is gone, and both cases end in the null check below.
                taskFolder = ThisAddIn.application.Session.GetFolderFromID(Properties.Settings.Default.OLtasksEntryID) as Folder;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Not set, or the folder is no longer there: handled below.
            }
            if (taskFolder == null)
            {
                Log.Error("Task folder in outlook not set");
                return;
            }


            var outlookTask = (TaskItem)taskFolder.Items.Add(OlItemType.olTaskItem);
            outlookTask.Subject = taskDetail.Subject;
            outlookTask.Body = taskDetail.Description;
            outlookTask.Status = taskDetail.Status;
            outlookTask.StartDate = taskDetail.StartDate;
            outlookTask.DueDate = taskDetail.DueDate;
            outlookTask.Importance = taskDetail.Importance;
            // The third argument adds CRMID to the folder's fields. The delete handler and other
            // lookups find the property with Find(..., true).
            outlookTask.UserProperties.Add("CRMID", OlUserPropertyType.olText, true);
            outlookTask.UserProperties["CRMID"].Value = crmTaskId;
            outlookTask.UserProperties.Add("dateModification", OlUserPropertyType.olText);
            // The modification time is stored as text in local time, formatted with the current
            // culture.
            outlookTask.UserProperties["dateModification"].Value = taskDetail.ModifiedOn.ToLocalTime().ToString();
            // TaskFromEmail is created here without a value being set.
            outlookTask.UserProperties.Add("TaskFromEmail", OlUserPropertyType.olYesNo);
            // mailItem must not be null at this point, because its Attachments are read before
            // AddEmailToOutlookTask performs its own null check.
            AddAttachmentToOutlookTask(mailItem.Attachments, ref outlookTask);
            AddEmailToOutlookTask(mailItem, ref outlookTask);
            // Nothing is stored in the folder until Save runs, so the attachments and properties
            // above must all be in place first.
            outlookTask.Save();
        }

        /// <summary>
        /// Copies each attachment through a temp file, because a task attachment can only be added
        /// from a path. The copy is placed at position 1 and keeps the original name for display.
        /// </summary>
        private static void AddAttachmentToOutlookTask(Attachments attachments, ref TaskItem outlookTask)
        {
            if (attachments != null && attachments.Count > 0)
            {
                foreach (Attachment item in attachments)
                {
                    // The name is cleaned so that characters that are invalid in file names do not
                    // break the path. Attachments that share a name reuse the same temp path, and
                    // each one is deleted before the next is written.
                    string filePath = Path.Combine(Path.GetTempPath(), MakeValidFileName(item.FileName));
                    item.SaveAsFile(filePath);

                    outlookTask.Attachments.Add(filePath, OlAttachmentType.olByValue, 1, item.FileName);
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the whole mail as a .msg file. Failures are only logged, so the task is still
        /// saved without the mail.
        /// </summary>
        private static void AddEmailToOutlookTask(MailItem mailItem, ref TaskItem outlookTask)
        {
            if (mailItem == null)
            {
                return;
            }

            string fileName = MakeValidFileName(mailItem.Subject) + ".msg";
            // Plain concatenation works because GetTempPath ends with a separator. For example,
            // the subject "Re: Plan?" becomes "Re Plan.msg".
            string saveAsFilePath = Path.GetTempPath() + fileName;

            try
            {
                mailItem.SaveAs(saveAsFilePath);
                outlookTask.Attachments.Add(saveAsFilePath, OlAttachmentType.olByValue, 1, fileName);
            }
            catch (System.Exception ex)
            {
                Log.Error("Error while adding outlook task attachment", ex);
            }
            finally
            {
                // The temp copy is removed whether the save or the add failed or succeeded.
                if (File.Exists(saveAsFilePath))
                {
                    File.Delete(saveAsFilePath);
                }
            }

        }

        /// <summary>
        /// Uploads the mail as a .msg note on the CRM task, following the same temp-file pattern as
        /// AddEmailToOutlookTask. Errors are logged, not rethrown.
        /// </summary>
        public static void AddEmailToCrmTask(MailItem mailItem, string crmTaskId, string userId)
        {
            if (mailItem == null)
            {
                return;
            }

            string fileName = MakeValidFileName(mailItem.Subject) + ".msg";
            string saveAsFilePath = Path.GetTempPath() + fileName;

            try
            {
                mailItem.SaveAs(saveAsFilePath);
                InsertTaskNoteToCrm(crmTaskId, userId, fileName, saveAsFilePath);
            }
            catch (System.Exception ex)
            {
                Log.Error("Error while import task attachment to crm.", ex);
            }
            finally
            {
                if (File.Exists(saveAsFilePath))
                {
                    File.Delete(saveAsFilePath);
                }
            }

        }

        /// <summary>
        /// Splitting on the invalid characters and joining with nothing drops them. For example,
        /// "a/b:c.txt" gives "abc.txt", and a name made only of invalid characters gives an empty
        /// string.
        /// </summary>
        private static string MakeValidFileName(string name)
        {
            return string.Join("", name.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Each attachment is uploaded on its own, so a failure is logged and the loop goes on with
        /// the next one. The CRM note keeps the original file name, while the temp file uses the
        /// cleaned name.
        /// </summary>
        public static void AddAttachmentsToCrmTask(Attachments attachments, string crmTaskId, string userId)
        {
            if (attachments != null && attachments.Count > 0)
            {
                foreach (Attachment item in attachments)
                {
                    string filePath = Path.Combine(Path.GetTempPath(), MakeValidFileName(item.FileName));
                    try
                    {
                        item.SaveAsFile(filePath);
                        InsertTaskNoteToCrm(crmTaskId, userId, item.FileName, filePath);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error("Error while import task attachment to crm.", ex);
                    }
                    finally
                    {
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs three CRM calls in order: create a Note with user, name, parent task and entry
        /// time; upload the file into that note; then relate the note to the task. A null result
        /// from the first call stops the sequence, and exceptions propagate to the callers, which
        /// log them.
        /// </summary>
        static void InsertTaskNoteToCrm(string crmTaskId, string userId, string fileName, string filePath)
        {
            new_note_attachment attachment = new new_note_attachment();

            List<name_value> nvl = new List<name_value>();
            nvl.Add(Helper.Get_name_value("assigned_user_id", userId));
            nvl.Add(Helper.Get_name_value("name", fileName));
            nvl.Add(Helper.Get_name_value("parent_id", crmTaskId));
            nvl.Add(Helper.Get_name_value("date_entered", DateTime.UtcNow,true));

            new_set_entry_result setEntryResultNote = SingletonServiceCRM.Instance.SetEntry(Properties.Settings.Default.SugarSessionID, ModuleType.Notes.ToString(), nvl.ToArray());
            if (setEntryResultNote == null)
            {
                return;
            }

            attachment.id = setEntryResultNote.id;
            attachment.filename = fileName;

            // The whole file is read into memory, and Base64 grows it by about a third: 3,000,000
            // bytes become 4,000,000 characters.
            byte[] bufFile = File.ReadAllBytes(filePath);
            //base64
            attachment.file = Convert.ToBase64String(bufFile);

            Log.Debug(string.Format("Importing attachment name: {0}\nsize: {1} bytes", filePath, bufFile.Length));
            new_set_entry_result setEntryResultAttachment = SingletonServiceCRM.Instance.SetNoteAttachment(Properties.Settings.Default.SugarSessionID, attachment);
            //set relation between note and tasks
            SingletonServiceCRM.Instance.SetRelationship(Properties.Settings.Default.SugarSessionID,
                ModuleType.Notes.ToString(), setEntryResultAttachment.id, ModuleType.tasks.ToString(), new string[] { crmTaskId }, null, 0);
        }

        /// <summary>
        /// Maps Outlook status to CRM text. Each of the five statuses round-trips through
        /// GetOutlookTaskStatus, and any other value yields an empty string.
        /// </summary>
        public static string GetCrmTaskStatus(OlTaskStatus status)
        {
            switch (status)
            {
                case OlTaskStatus.olTaskComplete:
                    return "Completed";
                case OlTaskStatus.olTaskDeferred:
                    return "Deferred";
                case OlTaskStatus.olTaskInProgress:
                    return "In Progress";
                case OlTaskStatus.olTaskNotStarted:
                    return "Not Started";
                case OlTaskStatus.olTaskWaiting:
                    return "Pending Input";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Outlook's Normal importance corresponds to the CRM value "Medium". Any other value
        /// yields an empty string.
        /// </summary>
        public static string GetCrmTaskPriority(OlImportance importance)
        {
            switch (importance)
            {
                case OlImportance.olImportanceHigh:
                    return "High";
                case OlImportance.olImportanceLow:
                    return "Low";
                case OlImportance.olImportanceNormal:
                    return "Medium";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Null, empty and unknown text such as "high" or
        /// "Urgent" all give Normal.
        /// </summary>
        public static OlImportance GetOutlookTaskPriority(string priority)
        {
            if (priority != null && !priority.Equals(string.Empty))
            {
                switch (priority)
                {
                    case "High":
                        return OlImportance.olImportanceHigh;
                    case "Low":
                        return OlImportance.olImportanceLow;
                    case "Medium":
                        return OlImportance.olImportanceNormal;
                    default:
                        return OlImportance.olImportanceNormal;
                }
            }

            return OlImportance.olImportanceNormal;
        }

        /// <summary>
        /// Null, empty or unrecognised CRM status text gives NotStarted.
        /// </summary>
        public static OlTaskStatus GetOutlookTaskStatus(string crmTaskStatus)
        {
            if (crmTaskStatus != null && !crmTaskStatus.Equals(string.Empty))
            {
                switch (crmTaskStatus)
                {
                    case "Completed":
                        return OlTaskStatus.olTaskComplete;
                    case "Deferred":
                        return OlTaskStatus.olTaskDeferred;
                    case "In Progress":
                        return OlTaskStatus.olTaskInProgress;
                    case "Not Started":
                        return OlTaskStatus.olTaskNotStarted;
                    case "Pending Input":
                        return OlTaskStatus.olTaskWaiting;
                    default:
                        return OlTaskStatus.olTaskNotStarted;
                }
            }

            return OlTaskStatus.olTaskNotStarted;
        }

        /// <summary>
        /// Adds the hour and minute stored in CUSTFROM and CUSTTO onto StartDate and DueDate. For
        /// example, a start of 00:00 with CUSTFROM 09:30 gives 09:30 on the same day. The hours are
        /// added to any time the date already has, seconds are dropped, and a missing or empty
        /// property leaves the date unchanged.
        /// </summary>
        public static (DateTime From, DateTime To) GetTaskCustomDates(TaskItem task)
        {
            DateTime from = DateTime.MinValue;
            DateTime to = DateTime.MinValue;

            var fromProperty = task.UserProperties.Find("CUSTFROM", true);
            if(fromProperty != null && fromProperty.Value != null)
            {
                from = fromProperty.Value;
            }

            var toProperty = task.UserProperties.Find("CUSTTO", true);
            if (toProperty != null && toProperty.Value != null)
            {
                to = toProperty.Value;
            }

            DateTime start = task.StartDate;
            DateTime due = task.DueDate;


            if (from != DateTime.MinValue)
            {
                start = start.AddHours(from.Hour).AddMinutes(from.Minute);
            }

            if (to != DateTime.MinValue)
            {
                due = due.AddHours(to.Hour).AddMinutes(to.Minute);
            }

            return (start, due);

        }

        /// <summary>
        /// Creates both properties as folder fields. from is skipped when it is MinValue and to
        /// when it is MaxValue, and the task is not saved here, so the caller must call Save.
        /// </summary>
        public static void SetTaskCustomDates(TaskItem task, DateTime from, DateTime to)
        {
            task.UserProperties.Add("CUSTFROM", OlUserPropertyType.olDateTime, true);
            task.UserProperties.Add("CUSTTO", OlUserPropertyType.olDateTime, true);

            if (from != DateTime.MinValue)
            {
                task.UserProperties["CUSTFROM"].Value = from;
            }

            if (to != DateTime.MaxValue)
            {
                task.UserProperties["CUSTTO"].Value = to; 
            }
        }

        /// <summary>
        /// Requests the Tasks module's field list and checks, ignoring case, for a field named
        /// notification_date. A null response gives false.
        /// </summary>
        public static bool CrmContainsNotificationTime()
        {
            new_module_fields moduleFields = SingletonServiceCRM.Instance.GetModuleFields(Properties.Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), new string[] { });

            if (moduleFields != null)
            {
                field fld = moduleFields.module_fields.FirstOrDefault((f) => { return f.name.ToLower() == "notification_date"; });

                return fld != null;
            }

            return false;
        }

        /// <summary>
        /// Has the item, target folder and cancel flag of Outlook's before-move event. Cancel is
        /// never set, so the move or delete always goes ahead.
        /// </summary>
        public static void TaskItem_Deleted(object Item,
                           Microsoft.Office.Interop.Outlook.MAPIFolder MoveTo,
                           ref bool Cancel)
        {
            Log.Debug("Tasktem_Deleted MoveTo: " + (MoveTo != null ? MoveTo.EntryID : "null"));
            try
            {
                if (Item is Microsoft.Office.Interop.Outlook.TaskItem)
                {
                    TaskItem task = (TaskItem)Item;
                    // A null MoveTo means a permanent delete. Only moves into the configured task
                    // folder are left unrecorded.
                    if (MoveTo == null || !MoveTo.EntryID.Equals(Properties.Settings.Default.OLtasksEntryID))
                    {
                        string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\RENROLIA";
                        Log.Debug("delete item folder path: " + path);
                        if (!Directory.Exists(path))
                        {
                            // The folder is created first so that AppendText below can create the
                            // file.
                            Directory.CreateDirectory(path);
                        }

                        string crmTaskId = string.Empty;
                        UserProperty userProp = task.UserProperties.Find("CRMID", true);
                        if (userProp != null)
                        {
                            crmTaskId = userProp.Value;
                        }

                        using (StreamWriter sw = File.AppendText(Path.Combine(path, "dt.data")))
                        {
                            // Writes one line per task with CRM id, EntryID, subject and short
                            // start date, separated by semicolons. Tasks without a CRMID get an
                            // empty first field.
                            sw.WriteLine($"{crmTaskId};{task.EntryID};{task.Subject};{task.StartDate.ToShortDateString()}");
                        }

                    }

                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Tasktem_Deleted error", ex);
            }
        }
    }
}
