/*
 * Builds a CRM task from an Outlook mail item and sends it to the CRM service. The constructor
 * localizes the labels with a culture taken from settings, then pre-fills the form: dates from the
 * mail's task dates, localized combo items, the subject, the assigned user from settings, and a
 * contact and related account looked up by sender address. Each lookup field keeps a CRM id beside
 * its text and shows the text underlined while the two match. Picking through SearchForm sets
 * both. Typing by hand clears the id through the TextChanged handlers, so every programmatic text
 * change detaches its handler first. Saving turns the form into a TaskDetail, creates the CRM task
 * with the mail and its attachments, optionally copies it to Outlook, and always closes the
 * window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torratia.cz.crmserver;
using Torratia.Properties;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Torratia.Forms
{
    public partial class TaskFromEmailWindow : Form
    {
        /// <summary>
        /// Culture for every locRM lookup; the constructor sets it before InitializeControlLabels
        /// runs, so the labels resolve in the language stored in settings.
        /// </summary>
        private CultureInfo cul;
        /// <summary>
        /// CRM id of the linked contact; empty means no contact, and rtbContact_TextChanged resets
        /// it whenever the contact text is edited by hand.
        /// </summary>
        private string _relatedContactId = string.Empty;
        /// <summary>
        /// CRM id of the assigned user, first taken from settings; it is sent as the assigned,
        /// creating and modifying user, and rtbAssigned_TextChanged clears it.
        /// </summary>
        private string _relatedUserId = string.Empty;
        /// <summary>
        /// Source mail; its Body, Attachments and the item itself are read again at save time.
        /// </summary>
        private Outlook.MailItem _mailItem;
        /// <summary>
        /// Parent record for the task; null after a hand edit of the related-to text, in which case
        /// no parent fields are sent.
        /// </summary>
        private CrmItemHeader _relatedToItem;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(TaskFromEmailWindow));

        /// <summary>
        /// Controls must exist before the culture and labels are applied, and _mailItem is stored
        /// before the values are filled; any failure is logged and rethrown, so the caller gets no
        /// window.
        /// </summary>
        public TaskFromEmailWindow(Outlook.MailItem mailItem)
        {
            try
            {
                InitializeComponent();
                cul = CultureInfo.CreateSpecificCulture(Settings.Default.Language);
                InitializeControlLabels();
                _mailItem = mailItem;
                InitializeControlValues(_mailItem);
            }
            catch (Exception ex)
            {
                Log.Error("Error in TaskFromEmailWindow", ex);
                throw ex;
            }
        }

        /// <summary>
        /// The combo step must come before the text step: setting cbParentType's index fires
        /// cbParentType_SelectedIndexChanged, which clears rtbRelateTo. If the order were reversed,
        /// that clear would erase the prefilled account name and, through rtbRelateTo_TextChanged,
        /// null _relatedToItem.
        /// </summary>
        private void InitializeControlValues(Outlook.MailItem mailItem)
        {
            InitializeDateTimePickerValues(mailItem);
            InitializeComboBoxValues();
            InitializeTextBoxValues(mailItem);
            InitializeTreeViewValues(mailItem);
        }

        /// <summary>
        /// One localized root node gets one child per attachment file name; the root is added and
        /// expanded even when the mail has no attachments.
        /// </summary>
        private void InitializeTreeViewValues(Outlook.MailItem mailItem)
        {
            TreeNode attachmentsTreeNode = new TreeNode(locRM.GetString("tpAttachment", cul));
            if (mailItem.Attachments != null && mailItem.Attachments.Count > 0)
            {
                foreach (Outlook.Attachment att in mailItem.Attachments)
                {
                    attachmentsTreeNode.Nodes.Add(att.FileName);
                }
            }

            attachments.Nodes.Add(attachmentsTreeNode);
            attachments.ExpandAll();
        }

        /// <summary>
        /// Filling rtbAssigned with its handler detached keeps the text from clearing
        /// _relatedUserId. The underline marks the text as bound to a CRM id. The parent type is
        /// fixed to account here, and its id may come back empty.
        /// </summary>
        private void InitializeTextBoxValues(Outlook.MailItem mailItem)
        {
            txtSubject.Text = mailItem.Subject;
            rtbAssigned.TextChanged -= new EventHandler(rtbAssigned_TextChanged);
            rtbAssigned.Text = Settings.Default.SugarUser;
            rtbAssigned.Font = new Font(rtbAssigned.SelectionFont , FontStyle.Underline);
            rtbAssigned.TextChanged += new EventHandler(rtbAssigned_TextChanged);
            _relatedUserId = Settings.Default.SugarUserID;
            _relatedToItem = new CrmItemHeader(EntityType.AccountEntityType);
            _relatedToItem.Id = InitilaizeRelatedToFields(mailItem);
        }

        /// <summary>
        /// Follows a chain of lookups: sender address, then CRM email id, then contact, then the
        /// contact's account. It fills the contact and related-to fields as it goes and returns the
        /// account id. It returns empty when the mail is null, the address is empty, no contact
        /// matches or the contact has no account; in the last case the contact fields stay filled.
        /// </summary>
        private string InitilaizeRelatedToFields(Outlook.MailItem mailItem)
        {
            if (mailItem == null) return string.Empty;
            string emailAddress = Helper.GetSenderEmailAddress(mailItem);
            if (!string.IsNullOrEmpty(emailAddress))
            {
                name_value[] contact = EmailHelper.GetContactByEmailId(EmailHelper.GetCrmEmailId(emailAddress));
                if (contact != null)
                {
                    string firstName = Helper.Get_value_by_name(contact, "first_name");
                    string lastName = Helper.Get_value_by_name(contact, "last_name");
                    rtbContact.TextChanged -= new EventHandler(rtbContact_TextChanged);
                    // Shows the last name first, then the first name, separated by one space.
                    rtbContact.Text = string.Format("{0} {1}", lastName, firstName);
                    rtbContact.Font = new Font(rtbContact.SelectionFont, FontStyle.Underline);
                    rtbContact.TextChanged += new EventHandler(rtbContact_TextChanged);
                    _relatedContactId = Helper.Get_value_by_name(contact, "id");
                    // Runs as soon as a contact is resolved, before the account lookup, and the
                    // same call follows a manual contact pick in btnSearchContact_Click.
                    Helper.SetContactUserRelationship(_relatedContactId);

                    name_value[] contactRelatedAccount = Helper.GetContactRelatedAccount(_relatedContactId);
                    if (contactRelatedAccount != null)
                    {
                        rtbRelateTo.TextChanged -= new EventHandler(rtbRelateTo_TextChanged);
                        rtbRelateTo.Text = Helper.Get_value_by_name(contactRelatedAccount, "name");
                        rtbRelateTo.Font = new Font(rtbRelateTo.SelectionFont, FontStyle.Underline);
                        rtbRelateTo.TextChanged += new EventHandler(rtbRelateTo_TextChanged);

                        return Helper.Get_value_by_name(contactRelatedAccount, "id");
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Both pickers get the same custom format. A mail's task date is copied only when it lies
        /// within 100 years of now; a date outside that window leaves the picker at its default
        /// value.
        /// </summary>
        private void InitializeDateTimePickerValues(Outlook.MailItem mailItem)
        {
            dtpDueDate.CustomFormat = "dd. MMMM yyyy, HH:mm";
            dtpDueDate.Format = DateTimePickerFormat.Custom;

            dtpStartDate.CustomFormat = "dd. MMMM yyyy, HH:mm";
            dtpStartDate.Format = DateTimePickerFormat.Custom;

            if (mailItem.TaskStartDate > DateTime.Now.AddYears(-100)
                && mailItem.TaskStartDate < DateTime.Now.AddYears(100))
                dtpStartDate.Value = mailItem.TaskStartDate;

            if (mailItem.TaskDueDate > DateTime.Now.AddYears(-100)
                && mailItem.TaskDueDate < DateTime.Now.AddYears(100))
                dtpDueDate.Value = mailItem.TaskDueDate;
        }

        /// <summary>
        /// The order of the items is the contract with GetTaskStatus and GetTaskPriority, which map
        /// by index, so inserting or reordering items changes what is sent. Defaults are found by
        /// FindString on the same localized text; if nothing matches, FindString returns -1 and the
        /// selection is cleared.
        /// </summary>
        private void InitializeComboBoxValues()
        {
            cbState.Items.Add(locRM.GetString("taskStateNotStarted", cul));
            cbState.Items.Add(locRM.GetString("taskStateInProgress", cul));
            cbState.Items.Add(locRM.GetString("taskStateCompleted", cul));
            cbState.Items.Add(locRM.GetString("taskStatePendingInput", cul));
            cbState.Items.Add(locRM.GetString("taskStateDeferred", cul));
            cbState.SelectedIndex = cbState.FindString(locRM.GetString("taskStateNotStarted", cul));

            cbPriority.Items.Add(locRM.GetString("taskPriorityLow", cul));
            cbPriority.Items.Add(locRM.GetString("taskPriorityMedium", cul));
            cbPriority.Items.Add(locRM.GetString("taskPriorityHigh", cul));
            cbPriority.SelectedIndex = cbPriority.FindString(locRM.GetString("taskPriorityMedium", cul));

            // These texts are turned back into an entity type by Helper.GetEntityType in
            // btnSearchRelation_Click, so they must stay in step with that mapping.
            cbParentType.Items.AddRange(new object[]{locRM.GetString("cbAccounts", cul), locRM.GetString("cbBugs", cul), locRM.GetString("cbCases", cul),
                locRM.GetString("cbContacts", cul), locRM.GetString("cbLeads", cul), locRM.GetString("cbOpport", cul), locRM.GetString("cbProjects", cul),
                locRM.GetString("cbProjectTasks", cul), locRM.GetString("cbTasks", cul)});
            cbParentType.SelectedIndex = cbParentType.FindString(locRM.GetString("cbAccounts", cul));
      }

        /// <summary>
        /// Any exception stops the remaining assignments, leaving those controls with their
        /// designer text; it is logged and not rethrown, so the window still opens.
        /// </summary>
        private void InitializeControlLabels()
        {
            try
            {
                Text = locRM.GetString("mails_create_task_contexts", cul);
                lblSubject.Text = locRM.GetString("lblSubject", cul);
                lblStartDate.Text = locRM.GetString("lblStartDate", cul);
                lblDueDate.Text = locRM.GetString("lblDueDate", cul);
                lblPriority.Text = locRM.GetString("lblPriority", cul);
                lblDescription.Text = locRM.GetString("lblDescription", cul);
                lblState.Text = locRM.GetString("lblState", cul);
                lblRelatedTo.Text = locRM.GetString("lblRelatedTo", cul);
                lblContactName.Text = locRM.GetString("lblContactName", cul);
                lblAssigned.Text = locRM.GetString("lblAssigned", cul);
                btnCreateTask.Text = locRM.GetString("btnCreateTask", cul);
                btnCancel.Text = locRM.GetString("btn_Storno", cul);
            }
            catch (Exception ex)
            {
                Log.Error("Chybí jazykový popisek v TaskFromEmailWindow", ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads the form, creates the CRM task, then optionally the Outlook copy. The finally
        /// block closes the window on success and on failure alike, so input is lost after an error
        /// and only a generic message is shown.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                TaskDetail taskDetail = GetFormTaskDetail();
                string crmTaskId = ImportTaskToCrm(taskDetail, _mailItem);
                // The Outlook copy receives the CRM id returned by ImportTaskToCrm, which ties the
                // two tasks together.
                if (GUI.Default.cbTaskCreateInOutlook)
                {
                    TaskHelper.CreateTaskInOutlook(taskDetail, crmTaskId, _mailItem);
                }
                MessageBox.Show(locRM.GetString("createTaskOk", cul), locRM.GetString("gbTaskCreateInOutlook", cul), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Log.Error("Error on Save Click in taskFroMEmailWindow.", ex);
                MessageBox.Show(locRM.GetString("createTaskError", cul), locRM.GetString("err_warning", cul), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Returns the new CRM task id, or empty without contacting the service when taskDetail is
        /// null. The task is created first so that its id exists before the mail's attachments and
        /// the mail itself are added to it under the related user.
        /// </summary>
        public string ImportTaskToCrm(TaskDetail taskDetail, Outlook.MailItem mailItem)
        {
            if (taskDetail == null)
            {
                Log.Warn("TaskFromEmailWindow: taskDetail is empty");
                return string.Empty;
            }

            List<name_value> taskParams = GetTaskValuesFromForm(taskDetail);
            // The module name is the enum name of ModuleType.Tasks, and the session comes from
            // settings.
            new_set_entry_result entryResult = SingletonServiceCRM.Instance.SetEntry(Settings.Default.SugarSessionID, ModuleType.Tasks.ToString(), taskParams.ToArray());
            if (mailItem != null)
            {
                TaskHelper.AddAttachmentsToCrmTask(mailItem.Attachments, entryResult.id, taskDetail.RelatedUserId);
                TaskHelper.AddEmailToCrmTask(mailItem, entryResult.id, taskDetail.RelatedUserId);
            }

            return entryResult.id;
        }

        /// <summary>
        /// Takes a snapshot of the controls and the id fields at save time; ModifiedOn is UTC now
        /// and later fills both date_entered and date_modified.
        /// </summary>
        private TaskDetail GetFormTaskDetail()
        {
            TaskDetail taskDetail = new TaskDetail();
            taskDetail.Subject = txtSubject.Text;
            taskDetail.Description = txtDescription.Text;
            taskDetail.Body = _mailItem.Body;
            taskDetail.Status = GetTaskStatus();
            taskDetail.Importance = GetTaskPriority();
            taskDetail.DueDate = dtpDueDate.Value;
            taskDetail.StartDate = dtpStartDate.Value;
            // A null _relatedToItem, left by a hand edit of the related-to text, leaves
            // RelatedItemId unset, so no parent fields are sent.
            if (_relatedToItem != null)
            {
                taskDetail.RelatedItemId = _relatedToItem.Id;
                taskDetail.RelatedItemType = _relatedToItem.EntityType;
            }
            taskDetail.RelatedContactId = _relatedContactId;
            taskDetail.RelatedUserId = _relatedUserId;
            taskDetail.ModifiedOn = DateTime.UtcNow;

            return taskDetail;
        }

        /// <summary>
        /// Builds the name/value pairs for SetEntry. The parent pair is added only when both the id
        /// and its CRM type text are non-empty. Each date is either sent in UTC with its flag set
        /// to "0", or omitted with its flag set to "1".
        /// </summary>
        private List<name_value> GetTaskValuesFromForm(TaskDetail taskDetail)
        {
            if (taskDetail == null) return null;

            List<name_value> taskParams = new List<name_value>();

            taskParams.Add(Helper.Get_name_value("name", taskDetail.Subject));
            taskParams.Add(Helper.Get_name_value("date_entered", taskDetail.ModifiedOn, true));
            taskParams.Add(Helper.Get_name_value("date_modified", taskDetail.ModifiedOn, true));
            taskParams.Add(Helper.Get_name_value("modified_user_id", taskDetail.RelatedUserId));
            taskParams.Add(Helper.Get_name_value("created_by", taskDetail.RelatedUserId));
            taskParams.Add(Helper.Get_name_value("assigned_user_id", taskDetail.RelatedUserId));
            taskParams.Add(Helper.Get_name_value("description", taskDetail.Description));
            taskParams.Add(Helper.Get_name_value("deleted", "0"));
            taskParams.Add(Helper.Get_name_value("status", TaskHelper.GetCrmTaskStatus(taskDetail.Status)));
            taskParams.Add(Helper.Get_name_value("priority", TaskHelper.GetCrmTaskPriority(taskDetail.Importance)));
            taskParams.Add(Helper.Get_name_value("contact_id", taskDetail.RelatedContactId));

            // The prefilled account item carries an empty id when the sender lookup failed, and
            // this check drops the parent fields in that case.
            if (!string.IsNullOrEmpty(taskDetail.RelatedItemId))
            {
                string parentType = Helper.GetCrmEntityTypeText(taskDetail.RelatedItemType);
                if (!string.IsNullOrEmpty(parentType))
                {
                    taskParams.Add(Helper.Get_name_value("parent_type", parentType));
                    taskParams.Add(Helper.Get_name_value("parent_id", taskDetail.RelatedItemId));
                }
            }

            // Same 100-year window as InitializeDateTimePickerValues. For example, a picker value
            // of now plus one day is inside it, so date_due is sent as UTC with date_due_flag "0";
            // a date 150 years ahead would send only date_due_flag "1".
            if (taskDetail.DueDate < DateTime.Now.AddYears(100)
                && taskDetail.DueDate > DateTime.Now.AddYears(-100))
            {
                taskParams.Add(Helper.Get_name_value("date_due", taskDetail.DueDate.ToUniversalTime(), true));
                taskParams.Add(Helper.Get_name_value("date_due_flag", "0"));
            }
            else
            {
                taskParams.Add(Helper.Get_name_value("date_due_flag", "1"));
            }

            if (taskDetail.StartDate < DateTime.Now.AddYears(100) 
                && taskDetail.StartDate > DateTime.Now.AddYears(-100))
            {
                taskParams.Add(Helper.Get_name_value("date_start", taskDetail.StartDate.ToUniversalTime(), true));
                taskParams.Add(Helper.Get_name_value("date_start_flag", "0"));
}
            else
            {
                taskParams.Add(Helper.Get_name_value("date_start_flag", "1"));
            }

            return taskParams;
        }

        /// <summary>
        /// Index mapping matching the insertion order in InitializeComboBoxValues: 0 is low, 1 is
        /// normal, 2 is high. Index -1 or any other value falls back to normal.
        /// </summary>
        private Outlook.OlImportance GetTaskPriority()
        {
            if (cbPriority.SelectedIndex == 0)
            {
                return Outlook.OlImportance.olImportanceLow;
            }
            else if (cbPriority.SelectedIndex == 1)
            {
                return Outlook.OlImportance.olImportanceNormal;
            }
            else if (cbPriority.SelectedIndex == 2)
            {
                return Outlook.OlImportance.olImportanceHigh;
            }

            return Outlook.OlImportance.olImportanceNormal;
        }

        /// <summary>
        /// Indices 0 to 4 follow the five state items in insertion order; an unselected box (index
        /// -1) falls back to not started.
        /// </summary>
        private Outlook.OlTaskStatus GetTaskStatus()
        {
            if (cbState.SelectedIndex == 0)
            {
                return Outlook.OlTaskStatus.olTaskNotStarted;
            }
            else if (cbState.SelectedIndex == 1)
            {
                return Outlook.OlTaskStatus.olTaskInProgress;
            }
            else if (cbState.SelectedIndex == 2)
            {
                return Outlook.OlTaskStatus.olTaskComplete;
            }
            else if (cbState.SelectedIndex == 3)
            {
                return Outlook.OlTaskStatus.olTaskWaiting;
            }
            else if (cbState.SelectedIndex == 4)
            {
                return Outlook.OlTaskStatus.olTaskDeferred;
            }

            return Outlook.OlTaskStatus.olTaskNotStarted;
        }
        
        #region EventHandlers
        /// <summary>
        /// Searches within the entity type chosen in cbParentType, seeded with the current text;
        /// the result is read after the modal dialog closes and the dialog is then disposed.
        /// </summary>
        private void btnSearchRelation_Click(object sender, EventArgs e)
        {
            SearchForm selectionWindow = new SearchForm(Helper.GetEntityType(cbParentType.SelectedItem.ToString(), cul, locRM), rtbRelateTo.Text);
            selectionWindow.ShowDialog();
            CrmItemHeader selectedItem = selectionWindow.GetSelectedItem();
            selectionWindow.Dispose();
            if (selectedItem != null)
            {
                _relatedToItem = selectedItem;
                // The handler must be detached before the combo change: the next line fires
                // cbParentType_SelectedIndexChanged, which clears rtbRelateTo, and with the
                // handler attached that would null the item just stored. The name is then written
                // after the clear.
                rtbRelateTo.TextChanged -= new EventHandler(rtbRelateTo_TextChanged);
                cbParentType.SelectedIndex = cbParentType.FindString(Helper.GetSearchEntityTypeText(selectedItem.EntityType, cul, locRM));
                rtbRelateTo.Text = selectedItem.Value;
                rtbRelateTo.Font = new Font(rtbRelateTo.SelectionFont, FontStyle.Underline);
                rtbRelateTo.TextChanged += new EventHandler(rtbRelateTo_TextChanged);
            }
        }

        /// <summary>
        /// Search is locked to contacts with the type combo disabled. A pick replaces only the
        /// contact; the related-to record stays as it was.
        /// </summary>
        private void btnSearchContact_Click(object sender, EventArgs e)
        {
            SearchForm selectionWindow = new SearchForm(EntityType.ContactEntityType, rtbContact.Text);
            selectionWindow.SetEnableSearchTypeCombobox(false);
            selectionWindow.ShowDialog();
            CrmItemHeader selectedItem = selectionWindow.GetSelectedItem();
            selectionWindow.Dispose();
            if (selectedItem != null)
            {
                _relatedContactId = selectedItem.Id;
                rtbContact.TextChanged -= new EventHandler(rtbContact_TextChanged);
                rtbContact.Text = selectedItem.Value;
                rtbContact.Font = new Font(rtbContact.SelectionFont, FontStyle.Underline);
                rtbContact.TextChanged += new EventHandler(rtbContact_TextChanged);
                Helper.SetContactUserRelationship(_relatedContactId);
            }
        }

        /// <summary>
        /// Search is locked to users; a pick sets the id that the task is assigned to.
        /// </summary>
        private void btnSearchUser_Click(object sender, EventArgs e)
        {
            SearchForm selectionWindow = new SearchForm(EntityType.UserEntityType, rtbAssigned.Text);
            selectionWindow.SetEnableSearchTypeCombobox(false);
            selectionWindow.ShowDialog();
            CrmItemHeader selectedItem = selectionWindow.GetSelectedItem();
            selectionWindow.Dispose();
            if (selectedItem != null)
            {
                _relatedUserId = selectedItem.Id;
                rtbAssigned.TextChanged -= new EventHandler(rtbAssigned_TextChanged);
                rtbAssigned.Text = selectedItem.Value;
                rtbAssigned.Font = new Font(rtbAssigned.SelectionFont, FontStyle.Underline);
                rtbAssigned.TextChanged += new EventHandler(rtbAssigned_TextChanged);
            }
        }

        /// <summary>
        /// Any edit that does not come from a search pick drops the underline and the user id, so a
        /// typed name without a pick sends an empty assigned_user_id.
        /// </summary>
        private void rtbAssigned_TextChanged(object sender, EventArgs e)
        {
            if (rtbAssigned.Font.Underline)
            {
                rtbAssigned.Font = new Font(rtbAssigned.SelectionFont, FontStyle.Regular);
            }
            _relatedUserId = string.Empty;
        }

        /// <summary>
        /// A typed contact name without a pick leaves contact_id empty on save.
        /// </summary>
        private void rtbContact_TextChanged(object sender, EventArgs e)
        {
            if (rtbContact.Font.Underline)
            {
                rtbContact.Font = new Font(rtbContact.SelectionFont, FontStyle.Regular);
            }
            _relatedContactId = string.Empty;
        }

        /// <summary>
        /// Nulling the item means a hand-typed company name is never sent as the task's parent.
        /// </summary>
        private void rtbRelateTo_TextChanged(object sender, EventArgs e)
        {
            if (rtbRelateTo.Font.Underline)
            {
                rtbRelateTo.Font = new Font(rtbRelateTo.SelectionFont, FontStyle.Regular);
            }
            _relatedToItem = null;
        }
        /// <summary>
        /// Changing the parent type clears the related-to text; if the text was not empty,
        /// rtbRelateTo_TextChanged also drops the selected parent.
        /// </summary>
        private void cbParentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            rtbRelateTo.Text = string.Empty;
        }
       #endregion
   }
}
