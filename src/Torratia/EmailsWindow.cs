/*
 * Runs a dialog that steps through queued Outlook mails, the incoming list first and then the
 * outgoing list. For the current mail it shows the date, subject, RTF body and attachments, and
 * lets the user search CRM records to link the mail to. It then creates the CRM email, its
 * relationships, an account parent, and notes or documents from the attachments. Callers fill the
 * queues with SetOutlookEmails and then call SetGUIContent. After that the Next, Ok and
 * same-selection buttons move _actualMailNumber forward, and switch to the outgoing list once the
 * incoming list runs out. ImportIncomingMailItemToCrm imports a mail without the dialog, using the
 * CRM record tied to its conversation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torratia.cz.crmserver;
using log4net;
using Newtonsoft.Json;
using Form = System.Windows.Forms.Form;
using System.Resources;
using System.Reflection;

namespace Torratia
{
    /// <summary>
    /// All queue and position state lives on the instance, so SetOutlookEmails must run before
    /// SetGUIContent, and the button handlers rely on both.
    /// </summary>
    public class EmailsWindow : Form
    {
        /// <summary>
        /// A single static logger serves both the static import path and the dialog instance.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof (EmailsWindow));

        /// <summary>
        /// The share of pbSearching.Maximum (10000 in the designer) given to one module in a
        /// search. SearchForNewRelations sets it, and GetRelationByName divides it again among that
        /// module's results; for example, 4 checked modules give 2500 each.
        /// </summary>
        private int _progressBarStepCount = 1;

        /// <summary>
        /// The culture built from the Language setting. Every localized lookup through locRM uses
        /// it, so it must be set before any text is read.
        /// </summary>
        private System.Globalization.CultureInfo cul;
        /// <summary>
        /// The first queue shown; SetGUIContent reads it while _readOutputEmails is false.
        /// </summary>
        private List<Microsoft.Office.Interop.Outlook.MailItem> _inputEmails;
        /// <summary>
        /// The second queue, read after the first one is exhausted or when the first one is empty.
        /// </summary>
        private List<Microsoft.Office.Interop.Outlook.MailItem> _outputEmails;
        /// <summary>
        /// Maps a category's display text (shown in the combo boxes) to the value sent as
        /// category_id. It is null when the setting is empty, which turns off the category
        /// controls.
        /// </summary>
        private Dictionary<string, string> _documentAttachmentCategories;
        /// <summary>
        /// An index into whichever list _readOutputEmails currently selects, not into the combined
        /// sequence.
        /// </summary>
        private int _actualMailNumber;
        /// <summary>
        /// The number of input mails passed before switching lists, so that it plus
        /// _actualMailNumber gives the overall position. With 3 input and 2 output mails, the first
        /// output mail shows 3 + 0 + 1, displayed as "4 / 5".
        /// </summary>
        private int _mailNumberCount;
        /// <summary>
        /// Switches reading to _outputEmails. Code here only sets it to true, so once the window
        /// moves on to the outgoing mails it stays there.
        /// </summary>
        private bool _readOutputEmails;
        private ResourceManager locRM = new ResourceManager("Torratia.Language.Lang", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Maps a CRM module key to its display name. It is null when AvailableModules is empty,
        /// and the window then falls back to the fixed cbBind list.
        /// </summary>
        private IDictionary<string, string> _modules;

        /// <summary>
        /// Modules and categories are parsed before the controls exist. The culture is created
        /// before ActualizeElementsName and ActualizeModuleList because both read localized
        /// strings. Both queues start empty, so SetGUIContent is harmless before SetOutlookEmails
        /// is called.
        /// </summary>
        public EmailsWindow()
        {
            try
            {
                _modules = GetModules();
                _documentAttachmentCategories = GetDocumentCategories();
                InitializeComponent();
                cul = System.Globalization.CultureInfo.CreateSpecificCulture(Torratia.Properties.Settings.Default.Language);

                _inputEmails = new List<Microsoft.Office.Interop.Outlook.MailItem>();
                _outputEmails = new List<Microsoft.Office.Interop.Outlook.MailItem>();

                // The window caption reuses the resource key of the synchronize button.
                Text = locRM.GetString("rib_btn_Synchronizovat", cul);
                ActualizeElementsName();
                ActualizeModuleList();

                // Focuses the search box and puts the caret after any existing text, so typing and
                // Enter (see tbSearch_KeyPress) start a search right away.
                tbSearch.Select();
                tbSearch.Select(tbSearch.Text.Length, 0);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so the caller that creates the window sees the
                // failure and gets no half-built form.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Parses AvailableModules, written as "key-name;key-name". Only the text between the first
        /// and second '-' becomes the name, cut to 17 characters; for example "Opportunities-Sales
        /// opportunities" gives key "Opportunities" and name "Sales opportuniti". An entry without
        /// '-' makes the [1] index throw, and a repeated key makes ToDictionary throw; the
        /// constructor logs and rethrows either.
        /// </summary>
        private IDictionary<string, string> GetModules()
        {
            IDictionary<string, string> modules = null;

            if (!string.IsNullOrEmpty(Torratia.Properties.Settings.Default.AvailableModules))
            {
                Log.Debug("Loading list of modules from settings...");
                modules = Torratia.Properties.Settings.Default.AvailableModules.Split(';')
                            .ToDictionary(x => x.Split('-')[0],
                                          x => x.Split('-')[1].Substring(0, Math.Min(x.Split('-')[1].Length, 17)));//max length of text in tree is 17
                // Removes modules that are not offered as link targets. Remove on a key that is
                // not present just returns false, so settings that lack some of these keys are
                // fine.
                modules.Remove("Home");
                modules.Remove("Calendar");
                modules.Remove("Emails");
                modules.Remove("Documents");
                modules.Remove("acm_reports");
                modules.Remove("ProductTemplates");
                modules.Remove("qt_quote_text");
                modules.Remove("acm_articles");
                modules.Remove("asol_Reports");
                modules.Remove("Notes");
                modules.Remove("Campaigns");
                modules.Remove("Prospects");
                modules.Remove("ProspectLists");
                modules.Remove("acm_centers");
                modules.Remove("acm_CampaingsEvents");
                modules.Remove("acm_Gifts");
                modules.Remove("acm_CampaignsPartipants");
                modules.Remove("acm_CampaignsAction");
                modules.Remove("AOW_WorkFlow");
                modules.Remove("acm_GiftsStock");
                modules.Remove("Products");
                modules.Remove("KBDocuments");
            }
            else
            {
                // Returning null here makes ActualizeModuleList build the fixed nine-item cbBind
                // list instead of the checkbox panel.
                Log.Warn("Application settings don't contain module list...switching to static module list");
            }
            return modules;
        }

        /// <summary>
        /// Parses DocumentCategories, written as "display-value;display-value", into display text
        /// mapped to category id. A repeated display text makes ToDictionary throw into the
        /// constructor. Null is returned when the setting is empty.
        /// </summary>
        private Dictionary<string, string> GetDocumentCategories()
        {
            Dictionary<string, string> documentCategories = null;

            if (!string.IsNullOrEmpty(Torratia.Properties.Settings.Default.DocumentCategories))
            {
                Log.Debug("Loading list of document categories from settings...");
                documentCategories = Torratia.Properties.Settings.Default.DocumentCategories.Split(';')
                            .ToDictionary(x => x.Split('-')[0],
                                          x => x.Split('-')[1]);
            }
            return documentCategories;
        }

        /// <summary>
        /// Builds the module picker. With more than one configured module it builds a three-column
        /// checkbox panel; otherwise it shows the fixed cbBind list, whose item order the search
        /// switch and the account helpers depend on. Both are cleared first, so a second call does
        /// not duplicate entries.
        /// </summary>
        private void ActualizeModuleList()
        {
            cbBind.Items.Clear();
            panelBind.Controls.Clear();
            if (_modules != null && _modules.Count > 1)
            {
                //load custom module list
                cbBind.Visible = false;
                panelBind.Visible = true;

                // The height of the first checkbox, taken as the row height when the panel is
                // sized.
                int lastCheckBoxHeight = 0;
                for (int i = 0; i < _modules.Count; i++)
                {
                    string moduleName = _modules.Values.ElementAt(i);
                    // The last position in _modules is shown as the localized All box, with that
                    // text as its Tag, in place of that module's name. The panel's control index i
                    // still equals the _modules index i, which SearchForNewRelations and
                    // InsertAccountRelated rely on.
                    CheckBox checkBox = new CheckBox()
                    {
                        Text = i == _modules.Count - 1 ? locRM.GetString("cbAll", cul) : moduleName,
                        Tag = i == _modules.Count - 1 ? locRM.GetString("cbAll", cul) : _modules.Keys.ElementAt(i),
                        AutoSize = true,
                        Location = new Point(10 + (i % 3) * panelBind.Width / 3, 5 + (i / 3) * 20)
                    };
                    // Every checkbox shares one handler, and only the last one (All) acts.
                    checkBox.CheckedChanged += panelCheckBox_Check;

                    panelBind.Controls.Add(checkBox);
                    if (lastCheckBoxHeight == 0)
                    {
                        lastCheckBoxHeight = checkBox.Height;
                    }
                }

                // Rounds up to whole rows of three; for example 7 checkboxes give 7 / 3 = 2 rows
                // plus 1 for the remainder, so 3 rows.
                int rowCount = panelBind.Controls.Count / 3 + (panelBind.Controls.Count % 3 > 0 ? 1 : 0);//3 columns
                // At most six rows stay visible, and the panel's AutoScroll reaches the rest. The
                // extra 20 pixels leave a margin below the last row.
                panelBind.Height = Math.Min(rowCount, 6) * lastCheckBoxHeight + 20;//max 6 rows of checkboxes, one more for space
            }
            else
            {
                //load default module list
                panelBind.Visible = false;
                cbBind.Visible = true;
                // The order is fixed. Indices 0–7 match the switch in SearchForNewRelations, 1, 3
                // and 4 match InsertAccountRelated, and index 8 (All) is hard-coded in
                // cbBind_ItemCheck.
                cbBind.Items.AddRange(new object[]
                {
                    locRM.GetString("cbAccounts", cul),
                    locRM.GetString("cbContacts", cul),
                    locRM.GetString("cbLeads", cul),
                    locRM.GetString("cbOpport", cul),
                    locRM.GetString("cbCases", cul),
                    locRM.GetString("cbProjects", cul),
                    locRM.GetString("cbProjectTasks", cul),
                    locRM.GetString("cbBugs", cul),
                    locRM.GetString("cbAll", cul)
                });
            }
        }

        /// <summary>
        /// Replaces the designer's default captions with strings for the current culture. A failure
        /// is only logged, so the window still opens, keeping the designer texts for any control
        /// not yet updated.
        /// </summary>
        private void ActualizeElementsName()
        {
            try
            {
                // Button elements
                btn_Ok.Text = locRM.GetString("btn_Ok", cul);
                btn_Storno.Text = locRM.GetString("btn_Storno", cul);
                btnClear.Text = locRM.GetString("btnClear", cul);
                btnNext.Text = locRM.GetString("btnNext", cul);
                btnSearch.Text = locRM.GetString("btnSearch", cul);
                btnTheSame.Text = locRM.GetString("btnTheSame", cul);

                // Label elements
                gbSearch.Text = locRM.GetString("gbSearch", cul);
                lblBody.Text = locRM.GetString("lblBody", cul);
                lblDay.Text = locRM.GetString("lblDay", cul);
                lblFindString.Text = locRM.GetString("lblFindString", cul);
                lblOrder.Text = locRM.GetString("lblOrder", cul);
                lblSubject.Text = locRM.GetString("lblSubject", cul);
                lblZpracMail.Text = locRM.GetString("lblZpracMail", cul);
                lbEmailAttachments.Text = locRM.GetString("lbEmailAttachments", cul);
                categoryLabel.Text = locRM.GetString("categoryLabel", cul);
                cbAttachDocuments.Text = locRM.GetString("cbAttachDocuments", cul);
                cbAttachementAll.Text = locRM.GetString("cbAll", cul);

                //TabPage elements
                tpAttachment.Text = locRM.GetString("tpAttachment", cul);
                tpMail.Text = locRM.GetString("tpMail", cul);
                tpSearch.Text = locRM.GetString("tpSearch", cul);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Adds a single mail to the outgoing queue only. Use the two-list overload to fill the
        /// incoming queue.
        /// </summary>
        public void SetOutlookEmails(Microsoft.Office.Interop.Outlook.MailItem mail)
        {
            _outputEmails.Add(mail);
        }

        /// <summary>
        /// Replaces both queues with the caller's list objects (not copies) and turns null into an
        /// empty list. The position fields are left as they are, so call this before the first
        /// SetGUIContent.
        /// </summary>
        public void SetOutlookEmails(List<Microsoft.Office.Interop.Outlook.MailItem> inputEmails, List<Microsoft.Office.Interop.Outlook.MailItem> outputEmails)
        {
            _inputEmails = inputEmails != null ? inputEmails : new List<Microsoft.Office.Interop.Outlook.MailItem>();
            _outputEmails = outputEmails != null ? outputEmails : new List<Microsoft.Office.Interop.Outlook.MailItem>();
        }

        /// <summary>
        /// Loads the mail at _actualMailNumber from the current list into the Mail and Attachment
        /// tabs and sets btnNext. Nothing happens when both queues are empty or the index is past
        /// the end of the current list.
        /// </summary>
        public void SetGUIContent()
        {
            if (_inputEmails.Count > 0 || _outputEmails.Count > 0)
            {
                // With no incoming mails the window starts straight on the outgoing list.
                if (_inputEmails.Count <= 0) _readOutputEmails = true;

                Microsoft.Office.Interop.Outlook.MailItem actMail = null;

                if (_readOutputEmails)
                {
                    if (_outputEmails.Count > 0 && _outputEmails.Count > _actualMailNumber)
                        actMail = _outputEmails[_actualMailNumber];

                    // In the outgoing list, Next stays enabled only while another outgoing mail
                    // follows.
                    btnNext.Enabled = _outputEmails.Count > _actualMailNumber + 1;
                }
                else
                {
                    if (_inputEmails.Count > 0 && _inputEmails.Count > _actualMailNumber)
                    {
                        actMail = _inputEmails[_actualMailNumber];

                        // In the incoming list, Next stays enabled while another incoming mail
                        // follows or any outgoing mail exists to switch to.
                        btnNext.Enabled = _inputEmails.Count > _actualMailNumber + 1 || _outputEmails.Count > 0;
                    }
                }

                if (actMail != null)
                {
                    tbFromDay.Text = actMail.ReceivedTime.ToString();
                    tbSubject.Text = actMail.Subject;
                    // RTFBody is a byte array, so it is wrapped in a stream for
                    // RichTextBox.LoadFile in rich-text mode.
                    System.IO.Stream bodyStream = new MemoryStream(actMail.RTFBody);
                    tbMailBody.LoadFile(bodyStream, RichTextBoxStreamType.RichText);

                    // Shows the overall position out of the total of both lists; for example, the
                    // 2nd outgoing mail after 3 incoming ones, out of 5, shows "5 / 5".
                    lbCount.Text = (_mailNumberCount + _actualMailNumber + 1) + " / " + (_inputEmails.Count + _outputEmails.Count);

                    // Attachment Tab
                    if (_documentAttachmentCategories != null && _documentAttachmentCategories.Keys.Count > 0 &&
                        actMail.Attachments.Count > 0)
                    {
                        cbAttachDocuments.Checked = Torratia.Properties.GUI.Default.cbMailAttachmentDoc;
                        categoryBox.Items.Clear();
                        categoryBox.Items.AddRange(_documentAttachmentCategories.Keys.ToArray());
                        categoryBox.Enabled = cbAttachDocuments.Checked;
                        categoryBox.Visible = cbAttachDocuments.Checked;
                        categoryLabel.Visible = cbAttachDocuments.Checked;
                        cbAttachDocuments.Enabled = true;
                        cbAttachementAll.Enabled = true;
                    }
                    else
                    {
                        categoryBox.Visible = false;
                        categoryBox.Enabled = false;
                        categoryLabel.Visible = false;
                        cbAttachDocuments.Enabled = false;
                        cbAttachDocuments.Checked = false;
                        cbAttachementAll.Checked = false;
                        cbAttachementAll.Enabled = false;
                    }

                    // The tree is rebuilt for every mail, so check marks and categories from the
                    // previous mail are not carried over.
                    attachmentTree.Nodes.Clear();
                    if (_mailNumberCount + _actualMailNumber == 0)//first mail shown: the tree's height and handler are set once
                    {
                        attachmentTree.ItemHeight += 6;
                    }
                    if (actMail.Attachments.Count > 0)
                    {
                        foreach (
                            Microsoft.Office.Interop.Outlook.Attachment attachment in
                                actMail.Attachments)
                        {
                            Log.DebugFormat("Loading attachment {0} to GUI with type {1}.", attachment.DisplayName, attachment.Type);
                            // Only attachments stored by value get a node. Other attachment types
                            // cannot be checked, so they are imported only on the conversation
                            // path, which ignores the check marks.
                            if (attachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue)
                            {
                                CustomControl.DropDownNode attachmentNode = new CustomControl.DropDownNode(attachmentTree, attachment.FileName);
                                if (_documentAttachmentCategories != null)
                                {
                                    // Per-attachment combos list the same keys in the same order
                                    // as categoryBox, so index positions match between them (see
                                    // categoryBox_SelectionChangeCommitted).
                                    attachmentNode.ComboBox.Items.AddRange(_documentAttachmentCategories.Keys.ToArray());
                                    attachmentNode.ComboBox.Visible = cbAttachDocuments.Checked;
                                    attachmentNode.ComboBox.Enabled = cbAttachDocuments.Checked;
                                }
                                else
                                {
                                    attachmentNode.ComboBox.Enabled = false;
                                    attachmentNode.ComboBox.Visible = false;
                                }


                                // A per-attachment choice that differs from the shared categoryBox
                                // clears the shared box, so it shows a value only while it agrees
                                // with the individual choices.
                                attachmentNode.ComboBox.SelectionChangeCommitted += (s, e) =>
                                {
                                    if (((ComboBox)s).SelectedIndex != categoryBox.SelectedIndex)
                                    {
                                        categoryBox.SelectedIndex = -1;
                                    }
                                };
                            }
                        }
                    }

                    if (_mailNumberCount + _actualMailNumber == 0)
                    {
                        // This is attached only when the overall position is 0, so repeated calls
                        // do not stack handlers. Checking an attachment enables its category
                        // combo, and unchecking disables it.
                        attachmentTree.AfterCheck += (s, e) =>
                        {
                            if (e.Node.GetType() == typeof(CustomControl.DropDownNode))
                            {
                                CustomControl.DropDownNode cc = e.Node as CustomControl.DropDownNode;
                                cc.ComboBox.Enabled = cc.Checked;
                            }
                        };
                    }

                    // Lines categoryBox up over the first node's combo (offset into the tree's
                    // coordinates plus 2 pixels) with the same width. It then right-aligns
                    // cbAttachDocuments to the box's right edge.
                    if (attachmentTree.Nodes.Count > 0)
                    {
                        categoryBox.Location = new Point((attachmentTree.Nodes[0] as CustomControl.DropDownNode).ComboBox.Bounds.X + attachmentTree.Bounds.X + 2,
                            categoryBox.Location.Y);
                        categoryBox.Width = (attachmentTree.Nodes[0] as CustomControl.DropDownNode).ComboBox.Width;
                        categoryBox.Invalidate();
                        cbAttachDocuments.Location = new Point(categoryBox.Location.X + categoryBox.Width - cbAttachDocuments.Width, cbAttachDocuments.Location.Y);
                    }
                }
            }
        }
        #region Events

        private void btnNext_Click(object sender, EventArgs e)
        {
            SetNextEmail();
        }

        /// <summary>
        /// Advances one mail. When the incoming index reaches the list's end (for example 2
        /// incoming mails, index 1 → 2, and 2 + 1 &gt; 2), it records 2 in _mailNumberCount, resets
        /// the index to 0 and switches to the outgoing list.
        /// </summary>
        private void SetNextEmail()
        {
            _actualMailNumber++;

            if (!_readOutputEmails && _actualMailNumber + 1 > _inputEmails.Count)
            {
                _mailNumberCount = _actualMailNumber;
                _actualMailNumber = 0;
                _readOutputEmails = true;
            }

            // Disables Next when the current outgoing mail is the last one, or when there are no
            // outgoing mails at all (0 + 1 >= 0). SetGUIContent may then set btnNext again from
            // the same condition.
            if (_readOutputEmails && _actualMailNumber + 1 >= _outputEmails.Count)
            {
                btnNext.Enabled = false;
            }

            SetGUIContent();
        }

        /// <summary>
        /// Imports only the mail currently shown and moves on. Any failure is reported through the
        /// status key rather than a dialog.
        /// </summary>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            if (!ImportEmailsToCRM(false))
            {
                StatusProvider.Instance.AddStatusText("err_import_MailtoCRM");
            }
        }

        /// <summary>
        /// Imports incoming mail to CRM without empty relations import.
        /// </summary>
        /// <param name="mailItem">The outlook mail.</param>
        public static void ImportIncomingMailItemToCrm(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            if (mailItem == null)
            {
                return;
            }

            // Nothing happens unless the automatic conversation option is on in the GUI settings.
            if (!Torratia.Properties.GUI.Default.cbAutomaticMailConversation)
            {
                return;
            }
            // The mail is imported only when an earlier mail in the same conversation, in the
            // configured folders, is already synchronized and carries a CRMID.
            string crmMeetingId = GetCrmMeetingIdFromConversation(mailItem);
            if (string.IsNullOrEmpty(crmMeetingId))
            {
                return;
            }

            bool isConversationItem = true;
            // No subject or body text is passed here, unlike the dialog path, which passes the
            // edited text boxes.
            List<name_value> emailVals = EmailSynchronization.GetMailValues(mailItem, isConversationItem, null, null);

            // Connect must succeed before any CRM call; if it fails, the mail is left untouched.
            if (SingletonServiceCRM.Instance.Connect())
            {
                new_set_entry_result mailEntry = SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID,
                    ModuleType.Emails.ToString(),
                    emailVals.ToArray());

                // Writes the new CRM id back onto the Outlook item, identified by its EntryID.
                EmailSynchronization.UpdateMailItemProperties(mailItem.EntryID, mailEntry.id);

                SetCrmMailRecipients(mailItem, mailEntry.id);

                // relationship ID and module name
                Dictionary<string, string> setRelationshipList = EmailHelper.GetRelationsForEmail(crmMeetingId);

                string[] crmMailItemId = new[]
                {
                    mailEntry.id
                };

                if (setRelationshipList != null && setRelationshipList.Count > 0)
                {
                    foreach (var relationshipPair in setRelationshipList)
                    {
                        SingletonServiceCRM.Instance.SetRelationship(
                            Torratia.Properties.Settings.Default.SugarSessionID,
                            Helper.ToUppercaseFirst(relationshipPair.Value),
                            relationshipPair.Key,
                            ModuleType.emails.ToString(),
                            crmMailItemId,
                            null,
                            0);
                    }
                }

                // Every attachment is sent as notes; there is no attachment selection on this
                // path.
                if (mailItem.Attachments.Count > 0)
                {
                    EmailSynchronization.ImportMailAttachmentToCrmNote(mailItem.Attachments.Cast<Microsoft.Office.Interop.Outlook.Attachment>().ToArray(), mailEntry.id);
                }
            }
        }

        /// <summary>
        /// Collects the SMTP addresses of the recipients and the sender in upper case and resolves
        /// them to contact ids, using the ThisAddIn.contactIdDuplicity cache when it holds the
        /// address. It then relates those contacts to the CRM email. This static path reads the
        /// cache but does not write to it, and it never sets an account parent.
        /// </summary>
        private static void SetCrmMailRecipients(Microsoft.Office.Interop.Outlook.MailItem mailItem, string crmMailId)
        {
            if (mailItem == null || mailItem.Recipients == null || mailItem.Recipients.Count < 1 || string.IsNullOrEmpty(crmMailId))
            {
                return;
            }

            List<string> mailRecipientsAddresses = new List<string>();
            StringBuilder contactsIds = new StringBuilder();
            foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in mailItem.Recipients)
            {
                Microsoft.Office.Interop.Outlook.PropertyAccessor recipientPA = recipient.PropertyAccessor;
                // Reads PR_SMTP_ADDRESS through the PropertyAccessor. Recipients with an empty
                // address are skipped.
                var smtpAddress = recipientPA.GetProperty(Helper.PR_SMTP_ADDRESS).ToString();
                if (!string.IsNullOrEmpty(smtpAddress))
                {
                    mailRecipientsAddresses.Add(smtpAddress.ToUpper());
                }
            }

            if (mailItem.Sender != null)
            {
                string senderEmailAddress = Helper.GetSenderEmailAddress(mailItem);
                if (!string.IsNullOrEmpty(senderEmailAddress))
                {
                    mailRecipientsAddresses.Add(senderEmailAddress.ToUpper());
                }
            }

            if (mailRecipientsAddresses.Count > 0)
            {
                foreach (string email in mailRecipientsAddresses)
                {
                    try
                    {
                        // An address not in the cache goes to ContactHelper. A cached address with
                        // a non-null id collection adds all its ids. A cached null adds nothing.
                        if (!string.IsNullOrEmpty(email) && !ThisAddIn.contactIdDuplicity.ContainsKey(email.ToUpper()))
                        {
                            string contactId = ContactHelper.GetContactIdForEmailAddress(email.ToUpper());
                            if (!string.IsNullOrEmpty(contactId))
                            {
                                contactsIds.Append(string.Format("{0},", contactId));
                            }
                        }
                        else if (!string.IsNullOrEmpty(email) && ThisAddIn.contactIdDuplicity[email.ToUpper()] != null)
                        {
                            contactsIds.Append(string.Format("{0},", string.Join(",", ThisAddIn.contactIdDuplicity[email.ToUpper()])));
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error while getting mail recipients ids from CRM.", ex);
                    }
                }
                if (contactsIds != null && contactsIds.Length > 0)
                {
                    // Drops the trailing comma added after each id; for example "a,b," becomes
                    // "a,b".
                    contactsIds.Remove(contactsIds.Length - 1, 1);//remove last ','
                    // Passing false makes SetRelationsForEmail create contact relations only, with
                    // no account parent.
                    SetRelationsForEmail(mailItem, crmMailId, ModuleType.Contacts.ToString(), contactsIds.ToString(), false);
                }
            }
        }

        /// <summary>
        /// Finds the CRM id of a synchronized mail in the same conversation. The incoming folders
        /// are searched first, and the outgoing folders only when nothing is found there. It
        /// returns an empty string when neither has one.
        /// </summary>
        private static string GetCrmMeetingIdFromConversation(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            string crmMeetingId = string.Empty;
            // The folder settings turn into dictionaries whose key and value are passed to
            // GetFolderFromID as the folder EntryID and store ID.
            Dictionary<string, string> inputFolders =
                    EmailHelper.GetDictionaryFromDataTable(Torratia.Properties.Settings.Default.MailsInputFolders);
            Dictionary<string, string> outputFolders =
                EmailHelper.GetDictionaryFromDataTable(Torratia.Properties.Settings.Default.MailsOutputFolders);

            //conversation search restriction
            string filter = string.Format("[ConversationTopic] = '{0}'", EscapeQuotes(mailItem.ConversationTopic));
            if (inputFolders != null && inputFolders.Count > 0)
            {
                crmMeetingId = GetCrmMeetingIdFromConversation(inputFolders, filter);
            }
            if (string.IsNullOrEmpty(crmMeetingId) && outputFolders != null && outputFolders.Count > 0)
            {
                crmMeetingId = GetCrmMeetingIdFromConversation(outputFolders, filter);
            }

            return crmMeetingId;
        }

        /// <summary>
        /// Returns the CRMID user property of the first mail in the folders that matches the
        /// filter, has "Synchronized" in its Categories and has a CRMID property. Folders that
        /// cannot be opened are skipped.
        /// </summary>
        private static string GetCrmMeetingIdFromConversation(Dictionary<string, string> folders, string filter)
        {
            if (folders == null || folders.Count < 1 || string.IsNullOrEmpty(filter))
            {
                return string.Empty;
            }

            foreach (var folderInfo in folders)
            {
                var folder = ThisAddIn.application.Session.GetFolderFromID(folderInfo.Key, folderInfo.Value) as Microsoft.Office.Interop.Outlook.Folder;
                if (folder != null)
                {
                    Microsoft.Office.Interop.Outlook.Items mailItems = folder.Items.Restrict(filter);
                    if (mailItems != null)
                    {
                        foreach (var mailItem in mailItems)
                        {
                            if (mailItem is Microsoft.Office.Interop.Outlook.MailItem)
                            {
                                Microsoft.Office.Interop.Outlook.MailItem mi = mailItem as Microsoft.Office.Interop.Outlook.MailItem;
                                // Categories is a single string of category names, so Contains
                                // here is a substring test on that string.
                                if (mi != null && mi.Categories != null &&
                                    mi.Categories.Contains("Synchronized") &&
                                    mi.UserProperties != null && mi.UserProperties.Find("CRMID") != null)
                                {
                                    return (string)mi.UserProperties["CRMID"].Value;
                                }
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Doubles single quotes, as needed by both the Outlook filter and the CRM where clause;
        /// for example "it's" becomes "it''s". Null stays null.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Imports the current mail from the current list. With allEmailsSync false it imports one
        /// mail, advances and returns. With it true it keeps importing with the same relation and
        /// attachment selections until both lists are done. It returns false only when an exception
        /// was caught and logged.
        /// </summary>
        private bool ImportEmailsToCRM(bool allEmailsSync)
        {
            try
            {
                List<Microsoft.Office.Interop.Outlook.MailItem> selectedMails = new List<Microsoft.Office.Interop.Outlook.MailItem>();

                if (_readOutputEmails)
                    selectedMails = _outputEmails;
                else
                    selectedMails = _inputEmails;

                // The loop counter is used only to bound the number of passes. The mail imported
                // is always selectedMails[_actualMailNumber], which SetNextEmail moves forward.
                for (int i = 0; i < selectedMails.Count; i++)
                {
                    if (selectedMails.Count > _actualMailNumber)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem actMail = selectedMails[_actualMailNumber];
                        ImportMailItemToCrm(actMail);

                        // With conversation sync enabled, other unsynchronized mails with the same
                        // topic in the configured folders are also imported.
                        if (Torratia.Properties.GUI.Default.cbMailConversation)
                        {
                            SynchronizeConversationBySubject(actMail);
                        }


                        if (_readOutputEmails)
                        {
                            // Importing the last outgoing mail disables Ok and closes the window;
                            // SetNextEmail below still runs once afterwards.
                            if (_actualMailNumber + 1 >= _outputEmails.Count)
                            {
                                btn_Ok.Enabled = false;
                                Close();
                            }
                        }
                        else if ((_actualMailNumber + 2 > _inputEmails.Count) & (allEmailsSync) & (!_readOutputEmails))
                        {
                            _mailNumberCount = ++_actualMailNumber;
                            _actualMailNumber = 0;
                            _readOutputEmails = true;
                            if (_outputEmails.Count > 0)
                            {
                                SetGUIContent();
                                return ImportEmailsToCRM(allEmailsSync);
                            }
                            else
                            {
                                return true;
                            }
                        }

                        SetNextEmail();
                    }
                    // Single-mail mode returns after one pass. It closes first only when advancing
                    // has moved past the end of the outgoing list; for example, with 1 incoming
                    // and no outgoing mails, SetNextEmail switches to index 0 of the empty list,
                    // so 0 + 1 > 0 closes.
                    if (!allEmailsSync)
                    {
                        if (_readOutputEmails && _actualMailNumber + 1 > _outputEmails.Count)
                            Close();

                        return true;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error("Error while synchronize email.", e);
                return false;
            }
        }

        /// <summary>
        /// Imports the other mails of the conversation found by topic. Unlike the CRM-id lookup, it
        /// searches both the incoming and the outgoing folders.
        /// </summary>
        private void SynchronizeConversationBySubject(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            Dictionary<string, string> inputFolders =
                  EmailHelper.GetDictionaryFromDataTable(Torratia.Properties.Settings.Default.MailsInputFolders);
            Dictionary<string, string> outputFolders =
                  EmailHelper.GetDictionaryFromDataTable(Torratia.Properties.Settings.Default.MailsOutputFolders);

            //conversation search restriction
            string filter = string.Format("[ConversationTopic] = '{0}'", EscapeQuotes(mailItem.ConversationTopic));
            if (inputFolders != null && inputFolders.Count > 0)
            {
                SynchronizeConversationInFolders(inputFolders, filter, mailItem);
            }

            if (outputFolders != null && outputFolders.Count > 0)
            {
                SynchronizeConversationInFolders(outputFolders, filter, mailItem);
            }
        }

        /// <summary>
        /// Applies the topic filter to every folder that GetFolderFromID can open and imports the
        /// matches, leaving out parentMail.
        /// </summary>
        public void SynchronizeConversationInFolders(Dictionary<string, string> folders, string filter, Microsoft.Office.Interop.Outlook.MailItem parentMail)
        {
            foreach (var folderInfo in folders)
            {
                var folder = ThisAddIn.application.Session.GetFolderFromID(folderInfo.Key, folderInfo.Value) as Microsoft.Office.Interop.Outlook.Folder;
                if (folder != null)
                {
                    Microsoft.Office.Interop.Outlook.Items mailItems = folder.Items.Restrict(filter);
                    if (mailItems != null)
                    {
                        SynchronizeConversationMails(parentMail, mailItems);
                    }
                }
            }
        }

        /// <summary>
        /// The parent is matched by EntryID and skipped, as are mails whose Categories contain
        /// "Synchronized". An error on one item is logged and the others are still processed.
        /// </summary>
        private void SynchronizeConversationMails(Microsoft.Office.Interop.Outlook.MailItem parentMail, Microsoft.Office.Interop.Outlook.Items restrictItems)
        {
            foreach (var mailItem in restrictItems)
            {
                try
                {
                    if (mailItem is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem mi = mailItem as Microsoft.Office.Interop.Outlook.MailItem;
                        if (mi.EntryID != parentMail.EntryID)
                        {
                            if (mi.Categories == null || !mi.Categories.Contains("Synchronized"))
                            {
                                ImportConversationMailItemToCrm(mi);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Chyba pri synchronizaci konverzace.", ex);
                }
            }
        }

        /// <summary>
        /// Walks a Conversation depth-first through GetChildren from the given item. It imports
        /// every mail item that is not the parent and not marked "Synchronized", then recurses into
        /// each child.
        /// </summary>
        private void EnumerateConversation(object item, Microsoft.Office.Interop.Outlook.Conversation conversation, string parentEntryId)
        {
            var simpleItems = conversation.GetChildren(item);
            if (simpleItems.Count > 0)
            {
                foreach (var simpleItem in simpleItems)
                {
                    if (simpleItem is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem mi = simpleItem as Microsoft.Office.Interop.Outlook.MailItem;
                        if (mi.EntryID != parentEntryId && !mi.Categories.Contains("Synchronized"))
                        {
                            ImportConversationMailItemToCrm(mi);
                        }
                    }
                    EnumerateConversation(simpleItem, conversation, parentEntryId);
                }
            }
        }

        /// <summary>
        /// Imports a conversation mail; the flag also sends all of that mail's attachments.
        /// </summary>
        private void ImportConversationMailItemToCrm(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            ImportMailItemToCrm(mailItem, isConversationItem: true);
        }

        /// <summary>
        /// Creates the CRM Emails entry, stores its id on the Outlook item, relates recipients and
        /// then the records checked in the search tree, and imports the checked attachments. The
        /// subject and body passed to GetMailValues and used in the status text come from the
        /// dialog's text boxes, even for conversation items.
        /// </summary>
        private bool ImportMailItemToCrm(Microsoft.Office.Interop.Outlook.MailItem mailItem, bool isConversationItem = false)
        {
            bool existCrmEmailRelation = false;
            List<name_value> emailVals = EmailSynchronization.GetMailValues(mailItem, isConversationItem, tbSubject.Text, tbMailBody.Text);

            new_set_entry_result result = SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID,
                ModuleType.Emails.ToString(),
                emailVals.ToArray());

            StatusProvider.Instance.AddStatusText("sMailAdded", new Object[] { tbSubject.Text });

            EmailSynchronization.UpdateMailItemProperties(mailItem.EntryID, result.id);

            // The recipients run first so their result feeds into SetCrmMailRelations. If a
            // contact's account already became the parent, no Case or Opportunity account replaces
            // it.
            existCrmEmailRelation = SetCrmMailRelationToRecipients(mailItem, result.id);
            existCrmEmailRelation = SetCrmMailRelations(result.id, existCrmEmailRelation);
            if (mailItem.Attachments.Count > 0)
            {
                // Maps each checked attachment's file name to the category id chosen in its combo,
                // or to null. Two checked attachments with the same file name make Add throw,
                // which ImportEmailsToCRM catches.
                Dictionary<string, string> checkAttachments = new Dictionary<string, string>();
                foreach (TreeNode node in attachmentTree.Nodes)
                {
                    if (node.Checked)
                    {
                        if (node.GetType() == typeof(CustomControl.DropDownNode))
                        {
                            CustomControl.DropDownNode ddn = node as CustomControl.DropDownNode;
                            // The combo holds display keys, so the selected key is turned into its
                            // category id through _documentAttachmentCategories.
                            checkAttachments.Add(ddn.Text, ddn.ComboBox.SelectedItem != null ? _documentAttachmentCategories[ddn.ComboBox.SelectedItem as string] : null);
                        }
                        else
                        {
                            checkAttachments.Add(node.Text, null);
                        }
                    }
                }

                ImportMailAttachmentToCrm(mailItem, result.id, checkAttachments, isConversationItem: isConversationItem);
            }
            return true;
        }

        /// <summary>
        /// Relates the email to every checked record under each module node of relationTree. The
        /// node Name is the module key and the child Name is the record id. Children are processed
        /// in text order.
        /// </summary>
        private bool SetCrmMailRelations(string crmMailId, bool existCrmRelation)
        {
            for (int i = 0; i < relationTree.Nodes.Count; i++)
            {
                List<TreeNode> checkedNodes = relationTree.Nodes[i].Nodes.Cast<TreeNode>().ToList().Where(x => x.Checked.Equals(true)).OrderBy(x => x.Text).ToList();
                foreach (TreeNode node in checkedNodes)
                {
                    string[] emailID = new string[]
                        {
                            crmMailId
                        };
                    SingletonServiceCRM.Instance.SetRelationship(Torratia.Properties.Settings.Default.SugarSessionID,
                        relationTree.Nodes[i].Name, node.Name, ModuleType.emails.ToString(), emailID, null, 0);

                    // With cb_accMail on, a checked Case or Opportunity also pulls its first
                    // related account. The account becomes the email's parent (only if no parent
                    // has been set yet) and is always related to the email.
                    if (Torratia.Properties.GUI.Default.cb_accMail
                        && (relationTree.Nodes[i].Name.Equals(ModuleType.Cases.ToString())
                            || relationTree.Nodes[i].Name.Equals(ModuleType.Opportunities.ToString())))
                    {
                        string[] selectedFields = {
                            "id"
                        };

                        get_entry_result_version2 relAccountRes = SingletonServiceCRM.Instance.GetRelationships(
                            Torratia.Properties.Settings.Default.SugarSessionID, relationTree.Nodes[i].Name, node.Name, ModuleType.accounts.ToString(), "", selectedFields, null, 0, "");

                        if (relAccountRes.entry_list != null && relAccountRes.entry_list.Length != 0 && !existCrmRelation)
                        {
                            existCrmRelation = true;

                            List<name_value> nameValues = new List<name_value>();
                            // Sending the existing email id to SetEntry updates that email,
                            // setting its parent to the account's id. The id is the first value
                            // returned, since only "id" is selected.
                            nameValues.Add(Helper.Get_name_value("id", crmMailId));
                            nameValues.Add(Helper.Get_name_value("parent_type", "Accounts"));
                            nameValues.Add(Helper.Get_name_value("parent_id",
                                relAccountRes.entry_list[0].name_value_list[0].value));

                            SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID,
                                moduleName: ModuleType.Emails.ToString(),
                                nameValueArray: nameValues.ToArray());
                        }

                        if (relAccountRes.entry_list != null && relAccountRes.entry_list.Length != 0)
                        {
                            string[] crmMailItemId = new[]
                            {
                                crmMailId
                            };

                            SingletonServiceCRM.Instance.SetRelationship(Torratia.Properties.Settings.Default.SugarSessionID,
                                ModuleType.Accounts.ToString(), relAccountRes.entry_list[0].name_value_list[0].value,
                                ModuleType.emails.ToString(), crmMailItemId, null, 0);
                        }
                    }
                }
            }
            return existCrmRelation;
        }

        /// <summary>
        /// Resolves the recipient and sender addresses to contact ids through
        /// Helper.GetDuplicitySelectContactId and caches non-empty results per upper-case address.
        /// It then relates the contacts, and may make an account the email's parent when cb_accMail
        /// is on. A mail with no recipients returns false without looking at the sender.
        /// </summary>
        private bool SetCrmMailRelationToRecipients(Microsoft.Office.Interop.Outlook.MailItem mailItem, string crmMailId)
        {
            bool existCrmEmailRelation = false;
            if (mailItem.Recipients.Count > 0)
            {
                List<string> mailRecipientsAddresses = new List<string>();
                StringBuilder contactsIds = new StringBuilder();
                foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in mailItem.Recipients)
                {
                    Microsoft.Office.Interop.Outlook.PropertyAccessor recipientPA = recipient.PropertyAccessor;
                    var smtpAddress = recipientPA.GetProperty(Helper.PR_SMTP_ADDRESS).ToString();
                    if (!string.IsNullOrEmpty(smtpAddress))
                    {
                        mailRecipientsAddresses.Add(smtpAddress.ToUpper());
                    }
                }

                if (mailItem.Sender != null)
                {
                    string senderEmailAddress = Helper.GetSenderEmailAddress(mailItem);
                    if (!string.IsNullOrEmpty(senderEmailAddress))
                    {
                        mailRecipientsAddresses.Add(senderEmailAddress.ToUpper());
                    }
                }

                if (mailRecipientsAddresses.Count > 0)
                {
                    foreach (string email in mailRecipientsAddresses)
                    {
                        try
                        {
                            ICollection<string> ids = null;

                            if (!string.IsNullOrEmpty(email))
                            {
                                if (!ThisAddIn.contactIdDuplicity.ContainsKey(email.ToUpper()))
                                {
                                    ids = Helper.GetDuplicitySelectContactId(email.ToUpper());
                                    // The window is repainted after each lookup that does not come
                                    // from the cache.
                                    this.Refresh();
                                    this.Invalidate();
                                    if (ids != null && ids.Count > 0)
                                    {
                                        ThisAddIn.contactIdDuplicity.Add(email.ToUpper(), ids);
                                    }
                                }
                                else
                                {
                                    ids = ThisAddIn.contactIdDuplicity[email.ToUpper()];

                                    // A cached null entry is dropped and looked up again, so an
                                    // address is stored in the cache only once it resolves to at
                                    // least one id.
                                    if (ids == null && !string.IsNullOrEmpty(email))
                                    {
                                        ThisAddIn.contactIdDuplicity.Remove(email.ToUpper());

                                        ids = Helper.GetDuplicitySelectContactId(email.ToUpper());
                                        this.Refresh();
                                        this.Invalidate();
                                        if (ids != null && ids.Count > 0)
                                        {
                                            ThisAddIn.contactIdDuplicity.Add(email.ToUpper(), ids);
                                        }
                                    }
                                }
                            }

                            if (ids != null)
                            {
                                foreach (string id in ids)
                                {
                                    contactsIds.Append(string.Format("{0},", id));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error while getting mail recipients ids from CRM.", ex);
                        }
                    }

                    // Drops the trailing comma left after the last id.
                    if (contactsIds != null && contactsIds.Length > 0)
                    {
                        //remove last ','
                        contactsIds.Remove(contactsIds.Length - 1, 1);
                    }
                }

                // Runs even when no ids were found. The empty string splits into no contacts, so
                // nothing is created and false is returned.
                existCrmEmailRelation = SetRelationsForEmail(mailItem, crmMailId, ModuleType.Contacts.ToString(), contactsIds.ToString(), Torratia.Properties.GUI.Default.cb_accMail);
            }
            return existCrmEmailRelation;
        }

        /// <summary>
        /// Sends attachments to the Documents module when cbAttachDocuments is checked, otherwise
        /// as notes. Only checked file names are used, or every attachment for conversation items.
        /// </summary>
        private void ImportMailAttachmentToCrm(Microsoft.Office.Interop.Outlook.MailItem mailItem, string crmMailId, Dictionary<string, string> checkAttachments, bool isConversationItem = false)
        {
            if (cbAttachDocuments.Checked)
            {
                ImportMailAttachmentToCrmDocument(mailItem, crmMailId, checkAttachments, isConversationItem: isConversationItem);
            }
            else
            {
                //if synchronizing conversation import all attachments
                EmailSynchronization.ImportMailAttachmentToCrmNote(
                mailItem.Attachments.Cast<Microsoft.Office.Interop.Outlook.Attachment>().
                    Where(a => (checkAttachments.Keys.Contains(a.FileName) || isConversationItem)).ToArray(), crmMailId);
            }
        }

        /// <summary>
        /// For each selected attachment (all of them for conversation items), creates a Documents
        /// entry at revision 1 with its category, relates it to the checked records, and uploads
        /// the file content as a document revision.
        /// </summary>
        private void ImportMailAttachmentToCrmDocument(Microsoft.Office.Interop.Outlook.MailItem mailItem, string crmMailId, Dictionary<string, string> checkAttachments, bool isConversationItem = false)
        {
            var possiblerelations = new[] { ModuleType.Accounts.ToString(), ModuleType.Bugs.ToString(), ModuleType.Cases.ToString(), ModuleType.Opportunities.ToString() };

            // Only checked records under the Accounts, Bugs, Cases and Opportunities nodes are
            // linked to documents. A module node with no checked children still produces an entry
            // with an empty id array.
            Dictionary<string, string[]> checkedRelations = relationTree.Nodes.Cast<TreeNode>().Where(node => possiblerelations.Contains(node.Name)).ToDictionary(node => node.Name, node => node.Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(innerNode => innerNode.Name).ToArray());

            foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in mailItem.Attachments)
            {
                if (checkAttachments.Keys.Contains(attachment.FileName) || isConversationItem)
                {
                    List<name_value> documentVals = new List<name_value>();
                    documentVals.Add(Helper.Get_name_value("assigned_user_id", Torratia.Properties.Settings.Default.SugarUserID));
                    documentVals.Add(Helper.Get_name_value("document_name", attachment.FileName));
                    // category_id is set only for attachments present in checkAttachments, and its
                    // value may be null when no category was chosen.
                    if (checkAttachments.Keys.Contains(attachment.FileName))
                        documentVals.Add(Helper.Get_name_value("category_id", checkAttachments[attachment.FileName]));
                    documentVals.Add(Helper.Get_name_value("revision", "1"));

                    new_set_entry_result documentTOCrm = SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID,
                        ModuleType.Documents.ToString(), documentVals.ToArray());

                    foreach (KeyValuePair<string, string[]> cr in checkedRelations)
                    {
                        try
                        {
                            // The link name is the module key in lower case. A failure for one
                            // module is logged with the ids involved, and the other modules are
                            // still tried.
                            SingletonServiceCRM.Instance.SetRelationship(Torratia.Properties.Settings.Default.SugarSessionID,
                                ModuleType.Documents.ToString(), documentTOCrm.id, cr.Key.ToLower(), cr.Value, new cz.crmserver.name_value[0], 0);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error creating relationship between document id: " + documentTOCrm.id + " and " + cr.Key + "s ids: " + string.Join(", ", cr.Value), ex);
                        }
                    }

                    // Import attachment to CRM //
                    document_revision docRev = new document_revision();
                    docRev.id = documentTOCrm.id;
                    docRev.filename = attachment.FileName;
                    // GetFileName removes any folder part of the attachment name before it is
                    // joined to the temp path; for example "report.pdf" becomes the temp folder
                    // plus "report.pdf".
                    string fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(attachment.FileName));
                    attachment.SaveAsFile(fileName);
                    byte[] bytes = System.IO.File.ReadAllBytes(fileName);
                    // The saved file is read back, Base64-encoded for the revision upload and
                    // deleted from the temp folder before the upload call.
                    string file = Convert.ToBase64String(bytes);
                    System.IO.File.Delete(fileName);
                    docRev.file = file;
                    docRev.revision = "1";
                    Log.Debug(string.Format("Importing attachment name:{0}\nsize:{1} bytes", attachment.FileName, bytes.Length));
                    SingletonServiceCRM.Instance.SetDocumentRevision(Torratia.Properties.Settings.Default.SugarSessionID, docRev);
                }
            }
        }

        /// <summary>
        /// Splits the comma list, dropping empty parts (for example "a,,b" gives a and b). It
        /// optionally sets an account parent from those contacts and then relates every contact.
        /// Errors are logged, and the return value says whether a parent account was set.
        /// </summary>
        private static bool SetRelationsForEmail(Microsoft.Office.Interop.Outlook.MailItem exportEmail, string emailID,
            string moduleName, string syncContactIds, bool createRelationOnAccount)
        {
            bool emailHasRelativeAccount = false;

            try
            {
                List<string> listContactsID = syncContactIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (createRelationOnAccount)
                {
                    emailHasRelativeAccount = SetEmailRelationOnAccount(emailID, moduleName, listContactsID);
                }

                SetEmailRelationOnContacts(emailID, listContactsID);
            }
            catch (Exception ex)
            {
                Log.Error("Error while setting relations for email in crm", ex);
            }
            return emailHasRelativeAccount;
        }

        /// <summary>
        /// Relates each contact id to the email one by one. An empty email id or an empty list does
        /// nothing.
        /// </summary>
        private static void SetEmailRelationOnContacts(string crmMailId, List<string> contactIds)
        {
            if (string.IsNullOrEmpty(crmMailId) || contactIds == null || contactIds.Count < 1)
            {
                return;
            }
            if (contactIds.Count > 0)
            {
                foreach (string contactId in contactIds)
                {
                    string[] crmMailItemId = new[]
                    {
                        crmMailId
                    };

                    SingletonServiceCRM.Instance.SetRelationship(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Contacts.ToString(), contactId, ModuleType.emails.ToString(), crmMailItemId, null, 0);
                }
            }
        }

        /// <summary>
        /// Goes through the contacts in order and asks for their related accounts. The first
        /// contact that has an account sets that account as the email's parent and relates it to
        /// the email, and the loop then stops, so at most one account is used.
        /// </summary>
        private static bool SetEmailRelationOnAccount(string emailID, string moduleName, List<string> listContactsID)
        {
            bool emailHasRelativeAccount = false;
            try
            {
                for (int i = 0; i < listContactsID.Count; i++)
                {
                    string[] selectedFields = {
                        "id"
                    };

                    get_entry_result_version2 relAccountRes = SingletonServiceCRM.Instance.GetRelationships(Torratia.Properties.Settings.Default.SugarSessionID,
                        moduleName, listContactsID[i], ModuleType.accounts.ToString(), "", selectedFields, null, 0, "");

                    if (!emailHasRelativeAccount && relAccountRes.entry_list != null && relAccountRes.entry_list.Length != 0)
                    {
                        emailHasRelativeAccount = true;

                        List<name_value> contactVals = new List<name_value>();
                        contactVals.Add(Helper.Get_name_value("id", emailID));
                        contactVals.Add(Helper.Get_name_value("parent_type", "Accounts"));
                        contactVals.Add(
                            Helper.Get_name_value("parent_id", relAccountRes.entry_list[0].name_value_list[0].value));

                        SingletonServiceCRM.Instance.SetEntry(Torratia.Properties.Settings.Default.SugarSessionID,
                            ModuleType.Emails.ToString(), contactVals.ToArray());

                        string[] crmMailItemId = new[]
                        {
                            emailID
                        };
                        SingletonServiceCRM.Instance.SetRelationship(Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Accounts.ToString(),
                            relAccountRes.entry_list[0].name_value_list[0].value, ModuleType.emails.ToString(),
                            crmMailItemId, null, 0);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return emailHasRelativeAccount;
        }

        private void btn_Storno_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchForNewRelations();
        }

        /// <summary>
        /// Runs a search for each checked module using the text in tbSearch and rebuilds
        /// relationTree from the results, advancing pbSearching as it goes. Exceptions are logged
        /// and thrown on to the button handler.
        /// </summary>
        private void SearchForNewRelations()
        {
            relationTree.Nodes.Clear();
            pbSearching.Value = 0;
            try
            {
                int[] checkedIndices;
                if (panelBind.Visible)
                {
                    // In panel mode the checkbox's index in panelBind matches its index in
                    // _modules. In list mode the item's index matches the fixed order set up in
                    // ActualizeModuleList.
                    checkedIndices = panelBind.Controls.Cast<CheckBox>().Where(x => x.Checked).Select(x => panelBind.Controls.IndexOf(x)).ToArray();
                }
                else
                {
                    checkedIndices = cbBind.CheckedItems.Cast<object>().Select(x => cbBind.Items.IndexOf(x)).ToArray();
                }

                // The index of the All entry, never less than 1; for the nine-item list this is 8.
                int maxIndex = Math.Max(1, (panelBind.Visible ? panelBind.Controls.Count : cbBind.Items.Count) - 1);//max index or ALL test
                if (checkedIndices.Length != 0)
                {
                    relationTree.BeginUpdate();
                    // Both branches divide by the number of checked entries, so 4 checked entries
                    // give each 10000 / 4 = 2500 of the bar. A checked All counts as one entry.
                    _progressBarStepCount = pbSearching.Maximum / (checkedIndices.Length == maxIndex ? maxIndex : checkedIndices.Length);
                    int progressCounter = 0;
                    foreach (int i in checkedIndices)
                    {
                        pbSearching.Value = (progressCounter++) * _progressBarStepCount;
                        if (_modules != null && panelBind.Visible)
                        {
                            // In panel mode the All checkbox's index is the last _modules key, so
                            // checking All also searches that module.
                            GetRelationByName(_modules.Keys.ElementAt(i), tbSearch.Text, i);
                        }
                        else
                        {
                            // In list mode the All index (8) matches no case and runs no search.
                            switch (i)
                            {
                                case 0:
                                    GetRelationByName(ModuleType.Accounts.ToString(), tbSearch.Text, 0);
                                    break;
                                case 1:
                                    GetRelationByName(ModuleType.Contacts.ToString(), tbSearch.Text, 1);
                                    break;
                                case 2:
                                    GetRelationByName(ModuleType.Leads.ToString(), tbSearch.Text, 2);
                                    break;
                                case 3:
                                    GetRelationByName(ModuleType.Opportunities.ToString(), tbSearch.Text, 3);
                                    break;
                                case 4:
                                    GetRelationByName(ModuleType.Cases.ToString(), tbSearch.Text, 4);
                                    break;
                                case 5:
                                    GetRelationByName(ModuleType.Project.ToString(), tbSearch.Text, 5);
                                    break;
                                case 6:
                                    GetRelationByName(ModuleType.ProjectTask.ToString(), tbSearch.Text, 6);
                                    break;
                                case 7:
                                    GetRelationByName(ModuleType.Bugs.ToString(), tbSearch.Text, 7);
                                    break;
                            }
                        }
                    }
                    relationTree.EndUpdate();
                    // Sorting happens after EndUpdate. HideCheckBox is then called again on every
                    // module node.
                    relationTree.Sort();
                    foreach (TreeNode node in relationTree.Nodes)
                    {
                        node.HideCheckBox();
                    }
                    relationTree.Update();
                    // The bar is filled to the end whatever the per-result steps added up to.
                    pbSearching.Value = pbSearching.Maximum;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw e;
            }
        }

        /// <summary>
        /// Searches one module and adds its matches under a module node keyed by moduleName, using
        /// index as the node image. A '%' in the search text splits it into words joined with OR;
        /// for example "acme%bolt" searches for either word.
        /// </summary>
        private void GetRelationByName(string moduleName, string searchString, int index)
        {
            List<string> searchWords = new List<string>();
            if (!string.IsNullOrEmpty(searchString) && searchString.Contains('%'))
            {
                searchWords = searchString.Split('%').ToList();
            }
            StringBuilder whereClause = new StringBuilder();

            List<string> selectFields = new List<string>();
            selectFields.Add("id");
            // Contacts and Leads are matched on last_name and shown as first plus last name.
            if (moduleName.Equals(ModuleType.Leads.ToString()) || moduleName.Equals(ModuleType.Contacts.ToString()))
            {
                selectFields.Add("first_name");
                selectFields.Add("last_name");

                GetSearchQuery(moduleName, "last_name", searchString, searchWords, whereClause);
            }
            else if (moduleName.Equals(ModuleType.ProjectTask.ToString()))
            {
                selectFields.Add("name");

                // ProjectTask uses the table name "project_task" in the where clause, not the
                // lower-cased module key.
                GetSearchQuery(moduleName: "project_task", attributeName: "name", searchWord: searchString, searchWords: searchWords, query: whereClause);
            }
            else
            {
                // For other modules GetSearchQuery chooses the field to match, and that field is
                // added to the returned columns.
                string attributeName = GetSearchQuery(moduleName, null, searchString, searchWords, whereClause);
                if (!string.IsNullOrEmpty(attributeName))
                {
                    selectFields.Add(attributeName);
                }
            }

            link_name_to_fields_array[] linkName = new link_name_to_fields_array[0];
            get_entry_list_result_version2 resGel;
            try
            {
                // Asks for every match (the maximum Int32 count) with no ordering and no linked
                // fields. A failed call is logged and the module adds nothing.
                resGel = SingletonServiceCRM.Instance.GetEntryList(Torratia.Properties.Settings.Default.SugarSessionID,
                    moduleName, whereClause.ToString(), "", 0, selectFields.ToArray(), linkName, Int32.MaxValue, 0, false);
            }
            catch (Exception e)
            {
                Log.Error(e);
                return;
            }

            if (resGel.entry_list.Length != 0)
            {
                // Splits this module's share of the bar across its results; for example 2500 /
                // 1000 results gives a Step of 2, and more results than 2500 give 0.
                pbSearching.Step = _progressBarStepCount / resGel.entry_list.Length;

                for (int i = 0; i < resGel.entry_list.Length; i++)
                {
                    string recordId = null, recordName = string.Empty;

                    for (int j = 0; j < resGel.entry_list[i].name_value_list.Length; j++)
                    {
                        if (resGel.entry_list[i].name_value_list[j].name.Equals("id"))
                        {
                            // A record already listed under this module is skipped. The break
                            // stops reading its fields, and an entry whose name fields have not
                            // been read adds no node.
                            if (relationTree.Nodes.ContainsKey(moduleName) && relationTree.Nodes[moduleName].Nodes.ContainsKey(resGel.entry_list[i].name_value_list[j].value))
                            {
                                Log.Debug(moduleName + " id " + resGel.entry_list[i].name_value_list[j].value + " already in the search results");
                                break;
                            }
                            recordId = resGel.entry_list[i].name_value_list[j].value;
                        }
                        if (moduleName.Equals(ModuleType.Contacts.ToString()) || moduleName.Equals(ModuleType.Leads.ToString()))
                        {
                            if (resGel.entry_list[i].name_value_list[j].name.Equals("first_name"))
                            {
                                // The first name goes in front with a space and the last name is
                                // appended, so "Jane" and "Doe" give "Jane Doe" in either field
                                // order.
                                recordName = resGel.entry_list[i].name_value_list[j].value + " " + recordName;
                            }
                            else if (resGel.entry_list[i].name_value_list[j].name.Equals("last_name"))
                            {
                                recordName += resGel.entry_list[i].name_value_list[j].value;
                            }
                        }
                        else
                        {
                            if (resGel.entry_list[i].name_value_list[j].name.Equals("name"))
                            {
                                recordName = resGel.entry_list[i].name_value_list[j].value;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(recordName))
                    {
                        if (!relationTree.Nodes.ContainsKey(moduleName))
                        {
                            // The module node takes the localized name when known, otherwise the
                            // _modules display name, otherwise the key itself.
                            string translatedModuleName = GetModuleTranslate(moduleName);
                            if (translatedModuleName == moduleName && _modules != null && _modules.ContainsKey(moduleName)) translatedModuleName = _modules[moduleName];
                            relationTree.Nodes.Add(moduleName, translatedModuleName, index, index);
                            relationTree.Nodes[moduleName].HideCheckBox();
                        }

                        // Contacts, Opportunities and Quotes get " - " and their related account
                        // name appended when one is found.
                        if (moduleName == ModuleType.Contacts.ToString() || moduleName == ModuleType.Opportunities.ToString() || moduleName == ModuleType.Quotes.ToString())
                        {
                            string relationshipName = Helper.GetRelationshipName(moduleName);
                            if (!string.IsNullOrEmpty(relationshipName))
                            {
                                var accountName = Helper.GetRelatedAccountName(moduleName, recordId, relationshipName);
                                if (!string.IsNullOrEmpty(accountName))
                                {
                                    recordName = string.Format("{0} - {1}", recordName, accountName);
                                }
                            }
                        }

                        relationTree.Nodes[moduleName].Nodes.Add(recordId, recordName, index, index);
                        // A found account also brings in its related Opportunities, Cases and
                        // Contacts when those modules are checked.
                        if (moduleName.Equals(ModuleType.Accounts.ToString()))
                        {
                            InsertAccountRelated(recordName, recordId);
                        }
                    }
                    // Advances the bar by Step even for entries that added no node.
                    pbSearching.PerformStep();
                    pbSearching.Update();
                }
            }
        }

        /// <summary>
        /// Decides which account-related modules to add by reading the checkbox state of
        /// Opportunities, Cases and Contacts. The index found also serves as the image index for
        /// the added nodes.
        /// </summary>
        private void InsertAccountRelated(string accountName, string recordId)
        {
            bool opportunities = false, cases = false, contacts = false;
            int oppIndex = -1, caseIndex = -1, contIndex = -1;
            if (_modules != null && _modules.Count > 1 && panelBind.Visible)
            {
                // In panel mode the positions come from the _modules key order; -1 means the
                // module is not configured and it is treated as unchecked.
                oppIndex = _modules.Keys.ToList().IndexOf(ModuleType.Opportunities.ToString());
                caseIndex = _modules.Keys.ToList().IndexOf(ModuleType.Cases.ToString());
                contIndex = _modules.Keys.ToList().IndexOf(ModuleType.Contacts.ToString());
                opportunities = oppIndex > -1 ? (panelBind.Controls[oppIndex] as CheckBox).Checked : false;
                cases = caseIndex > -1 ? (panelBind.Controls[caseIndex] as CheckBox).Checked : false;
                contacts = contIndex > -1 ? (panelBind.Controls[contIndex] as CheckBox).Checked : false;
            }
            else
            {
                // In list mode the positions are fixed by the cbBind item order: Contacts 1,
                // Opportunities 3, Cases 4.
                oppIndex = 3;
                opportunities = cbBind.GetItemChecked(oppIndex);
                caseIndex = 4;
                cases = cbBind.GetItemChecked(caseIndex);
                contIndex = 1;
                contacts = cbBind.GetItemChecked(contIndex);
            }

            if (opportunities)
            {
                InsertRecordsRelatedToAccount(ModuleType.Opportunities, recordId, accountName, oppIndex);
            }
            if (cases)
            {
                InsertRecordsRelatedToAccount(ModuleType.Cases, recordId, accountName, caseIndex);
            }
            if (contacts)
            {
                InsertRecordsRelatedToAccount(ModuleType.Contacts, recordId, accountName, contIndex);
            }
        }

        /// <summary>
        /// Maps the eight built-in module keys, ignoring case, to localized names; any other key
        /// comes back unchanged.
        /// </summary>
        private string GetModuleTranslate(string moduleName)
        {
            string translatedModuleName = moduleName;
            switch (moduleName.ToLower())
            {
                case "accounts":
                    translatedModuleName = locRM.GetString("cbAccounts", cul);
                    break;
                case "contacts":
                    translatedModuleName = locRM.GetString("cbContacts", cul);
                    break;
                case "leads":
                    translatedModuleName = locRM.GetString("cbLeads", cul);
                    break;
                case "opportunities":
                    translatedModuleName = locRM.GetString("cbOpport", cul);
                    break;
                case "cases":
                    translatedModuleName = locRM.GetString("cbCases", cul);
                    break;
                case "project":
                    translatedModuleName = locRM.GetString("cbProjects", cul);
                    break;
                case "projecttask":
                    translatedModuleName = locRM.GetString("cbProjectTasks", cul);
                    break;
                case "bugs":
                    translatedModuleName = locRM.GetString("cbBugs", cul);
                    break;
                default:
                    translatedModuleName = moduleName;
                    break;
            }
            return translatedModuleName;
        }

        /// <summary>
        /// Appends a LIKE where clause for moduleName to query and returns the field it matched on.
        /// When no field is given, it asks the CRM for the module's fields and picks
        /// "&lt;module&gt;_name" over "name".
        /// </summary>
        private static string GetSearchQuery(string moduleName, string attributeName, string searchWord, List<string> searchWords, StringBuilder query)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                try
                {
                    if (SingletonServiceCRM.Instance.Connect())
                    {
                        // TrimEnd removes every trailing 's' before lower-casing; for example
                        // "Bugs" becomes "bug", so "bug_name" is ranked above "name".
                        string moduleNameTrimmed = moduleName.TrimEnd(new char[] { 's' }).ToLower();
                        attributeName = SingletonServiceCRM.Instance.GetModuleFields(Torratia.Properties.Settings.Default.SugarSessionID, moduleName, new string[] { })
                            .module_fields.Where(x => x.name.Equals("name") || x.name.Equals(moduleNameTrimmed + "_name"))
                            .Select(x => x.name).OrderByDescending(x => x.Contains(moduleNameTrimmed)).FirstOrDefault();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("GetSearchQuery: Error getting attribute name", ex);
                }
            }
            if (string.IsNullOrEmpty(attributeName))
            {
                 // With no field found, or if the field lookup failed, it uses the key plus
                 // "_name", for example "Bugs_name".
                 attributeName = moduleName + "_name";
            }

            if (searchWords == null || searchWords.Count < 1)
            {
                // Empty search text gives "LIKE '%%'". A null searchWord escapes to null and
                // formats the same way, so every record with a value in that field matches.
                query.Append(string.Format("{0}.{1} LIKE '%{2}%'", moduleName.ToLower(), attributeName, EscapeQuotes(searchWord)));
            }
            else
            {
                // Empty words (from a leading, trailing or doubled '%') are skipped. The OR part
                // has no leading space, so "a%b" on Accounts gives "accounts.name LIKE '%a%'OR
                // accounts.name LIKE '%b%'".
                bool first = true;
                foreach (string word in searchWords)
                {
                    if (!string.IsNullOrEmpty(word))
                    {
                        if (first)
                        {
                            query.Append(string.Format("{0}.{1} LIKE '%{2}%'", moduleName.ToLower(), attributeName, EscapeQuotes(word)));
                            first = false;
                        }
                        else
                        {
                            query.Append(string.Format("OR {0}.{1} LIKE '%{2}%'", moduleName.ToLower(), attributeName, EscapeQuotes(word)));
                        }
                    }
                }
            }
            return attributeName;
        }

        /// <summary>
        /// Adds the records of one module related to an account under that module's node, each
        /// labelled "&lt;record&gt; - &lt;account name&gt;". Records already listed by id are
        /// skipped, and a failed relationship call is logged and adds nothing.
        /// </summary>
        public void InsertRecordsRelatedToAccount(ModuleType module, string accountID, string accountName, int imgIndex)
        {
            string[] selectFields = null;
            if (module == ModuleType.Contacts)
            {
                // Contacts have no name field, so the first and last names are fetched and joined.
                selectFields = new[] { "id", "first_name", "last_name" };
            }
            else
            {
                selectFields = new[] { "id", "name" };
            }

            string sModule = module.ToString();
            get_entry_result_version2 relatedRecords;
            try
            {
                relatedRecords = SingletonServiceCRM.Instance.GetRelationships(
                    Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Accounts.ToString(), accountID,
                    sModule.ToLower(), "", selectFields, null, 0, "");
            }
            catch (Exception e)
            {
                Log.Error(e);
                return;
            }

            if (relatedRecords.entry_list != null && relatedRecords.entry_list.Length != 0)
            {
                for (int i = 0; i < relatedRecords.entry_list.Length; i++)
                {
                    string recordName = "";
                    string recordId = string.Empty;
                    for (int j = 0; j < relatedRecords.entry_list[i].name_value_list.Length; j++)
                    {
                        if (relatedRecords.entry_list[i].name_value_list[j].name.Equals("id"))
                        {
                            if (relationTree.Nodes.ContainsKey(sModule) && relationTree.Nodes[sModule].Nodes.ContainsKey(relatedRecords.entry_list[i].name_value_list[j].value))
                            {
                                break;
                            }
                            recordId = relatedRecords.entry_list[i].name_value_list[j].value;
                        }
                        else if (relatedRecords.entry_list[i].name_value_list[j].name.Equals("name"))
                        {
                            if (!relationTree.Nodes.ContainsKey(sModule))
                            {
                                string translatedModuleName = GetModuleTranslate(sModule);
                                relationTree.Nodes.Add(sModule, translatedModuleName, imgIndex, imgIndex);
                                relationTree.Nodes[sModule].HideCheckBox();
                            }

                            relationTree.Nodes[sModule].Nodes.Add(recordId, string.Format("{0} - {1}", relatedRecords.entry_list[i].name_value_list[j].value, accountName),
                                imgIndex, imgIndex);
                        }
                        else if (relatedRecords.entry_list[i].name_value_list[j].name.Equals("first_name"))
                        {
                            // The first name is put in front and the last name appended with a
                            // leading space, so "Jane" and "Doe" give "Jane Doe" in either order.
                            recordName = relatedRecords.entry_list[i].name_value_list[j].value + recordName;
                        }
                        else if (relatedRecords.entry_list[i].name_value_list[j].name.Equals("last_name"))
                        {
                            recordName += " " + relatedRecords.entry_list[i].name_value_list[j].value;
                        }
                    }

                    if (!string.IsNullOrEmpty(recordName))
                    {
                        if (!relationTree.Nodes.ContainsKey(sModule))
                        {
                            string translatedModuleName = GetModuleTranslate(sModule);

                            relationTree.Nodes.Add(sModule, translatedModuleName, imgIndex, imgIndex);
                            relationTree.Nodes[sModule].HideCheckBox();
                        }
                        relationTree.Nodes[sModule].Nodes.Add(recordId, string.Format("{0} - {1}", recordName, accountName),
                            imgIndex, imgIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the window and then imports the current mail and all the mails after it, reusing
        /// the current relation and attachment choices.
        /// </summary>
        private void btnTheSame_Click(object sender, EventArgs e)
        {
            Visible = false;
            if (!ImportEmailsToCRM(true))
            {
                StatusProvider.Instance.AddStatusText("err_import_MailtoCRM");
            }
        }

        /// <summary>
        /// Clears every check mark at any depth in relationTree, then calls HideCheckBox on the
        /// module nodes again.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            UncheckTreeNode(relationTree.Nodes);
            // Hide checkboxes
            foreach (TreeNode n in relationTree.Nodes)
            {
                n.HideCheckBox();
            }
        }

        /// <summary>
        /// Recursive, so records nested at any depth are unchecked as well.
        /// </summary>
        private void UncheckTreeNode(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                tn.Checked = false;
                if (tn.Nodes.Count > 0)
                {
                    UncheckTreeNode(tn.Nodes);
                }
            }
        }

        /// <summary>
        /// Only the last panel checkbox (All) acts. It sets every other checkbox to its own state,
        /// while toggling another box leaves All as it is.
        /// </summary>
        private void panelCheckBox_Check(Object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (panelBind.Controls.IndexOf(cb) == panelBind.Controls.Count - 1)
            {//last checkbox is ALL - check/uncheck all
                for (int i = 0; i < panelBind.Controls.Count - 1; i++)
                {
                    (panelBind.Controls[i] as CheckBox).Checked = cb.Checked;
                }
            }
        }

        /// <summary>
        /// Index 8 is All in the fixed list. ItemCheck fires before the state changes, so
        /// e.NewValue is the state being applied. The nested calls fire ItemCheck for indices below
        /// 8 only, so they do not loop back here.
        /// </summary>
        private void cbBind_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked && e.Index == 8)
            {
                for (int i = 0; i < cbBind.Items.Count - 1; i++)
                {
                    cbBind.SetItemCheckState(i, CheckState.Checked);
                }
            }
            else if (e.NewValue != CheckState.Checked && e.Index == 8)
            {
                for (int i = 0; i < cbBind.Items.Count - 1; i++)
                {
                    cbBind.SetItemChecked(i, false);
                }
            }
        }

        /// <summary>
        /// Enter in the search box runs the same search as the button.
        /// </summary>
        private void tbSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            char pressedKey = e.KeyChar;

            if (pressedKey == '\r')
            {
                btnSearch.PerformClick();
            }
        }

        /// <summary>
        /// Checks or unchecks every attachment node; through the AfterCheck handler this also
        /// enables or disables their category combos.
        /// </summary>
        private void cbAttachementAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            foreach (TreeNode node in attachmentTree.Nodes)
            {
                node.Checked = cb.Checked;
            }
        }

        /// <summary>
        /// Copies the shared category index to every checked attachment. The index works because
        /// both combos are filled from the same key array. The cast assumes every node is a
        /// DropDownNode, which is the only node type SetGUIContent adds.
        /// </summary>
        private void categoryBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox selectedCategories = (ComboBox)sender;
            foreach (TreeNode node in attachmentTree.Nodes)
            {
                CustomControl.DropDownNode cc = (CustomControl.DropDownNode)node;
                if (cc.Checked)
                {
                    cc.ComboBox.SelectedIndex = selectedCategories.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Saves the use-documents choice to GUI settings at once, so the next mail starts with it,
        /// and shows or hides every category control to match.
        /// </summary>
        private void cbAttachDocuments_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            Torratia.Properties.GUI.Default.cbMailAttachmentDoc = cb.Checked;
            Torratia.Properties.GUI.Default.Save();
            categoryBox.Enabled = cb.Checked;
            categoryBox.Visible = cb.Checked;
            categoryLabel.Visible = cb.Checked;

            foreach (TreeNode node in attachmentTree.Nodes)
            {
                if (node.GetType() == typeof(CustomControl.DropDownNode))
                {
                    ((CustomControl.DropDownNode)node).ComboBox.Enabled = cb.Checked;
                    ((CustomControl.DropDownNode)node).ComboBox.Visible = cb.Checked;
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList relationIcons;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpSearch;
        private System.Windows.Forms.Label lblOrder;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Label lblFindString;
        private System.Windows.Forms.Label gbSearch;
        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.TabPage tpMail;
        private System.Windows.Forms.RichTextBox tbMailBody;
        private System.Windows.Forms.Label lblBody;
        private System.Windows.Forms.Label lblDay;
        private System.Windows.Forms.TextBox tbFromDay;
        private System.Windows.Forms.Label lblZpracMail;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.TextBox tbSubject;
        private System.Windows.Forms.TabPage tpAttachment;
        /// <summary>
        /// Top-level nodes are keyed by module and child nodes by CRM record id;
        /// SetCrmMailRelations and ImportMailAttachmentToCrmDocument read those keys.
        /// </summary>
        private CustomTreeView relationTree;
        private System.Windows.Forms.Label lbCount;
        private System.Windows.Forms.ImageList emailsWinImgList;
        private System.Windows.Forms.ProgressBar pbSearching;
        /// <summary>
        /// Holds one DropDownNode per by-value attachment, labelled with its file name, which is
        /// the key used when importing.
        /// </summary>
        private CustomTreeView attachmentTree;
        private System.Windows.Forms.Label lbEmailAttachments;
        private System.Windows.Forms.Button btn_Storno;
        private System.Windows.Forms.Button btnTheSame;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.ComboBox categoryBox;
        private System.Windows.Forms.CheckBox cbAttachementAll;
        private System.Windows.Forms.Label categoryLabel;
        private System.Windows.Forms.CheckBox cbAttachDocuments;
        /// <summary>
        /// Only one of panelBind and cbBind is visible at a time, chosen in ActualizeModuleList by
        /// whether more than one module is configured.
        /// </summary>
        private System.Windows.Forms.Panel panelBind;
        private System.Windows.Forms.CheckedListBox cbBind;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tabs, the buttons and both trees. The cbBind items and most texts set
        /// here are replaced at runtime by ActualizeModuleList and ActualizeElementsName. The image
        /// key names stand in the same order as the module indices used for relation nodes.
        /// pbSearching.Maximum of 10000 is the total that the search progress steps divide up.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailsWindow));
            this.relationIcons = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpSearch = new System.Windows.Forms.TabPage();
            this.pbSearching = new System.Windows.Forms.ProgressBar();
            this.lbCount = new System.Windows.Forms.Label();
            this.lblOrder = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.gbSearch = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblFindString = new System.Windows.Forms.Label();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.tpMail = new System.Windows.Forms.TabPage();
            this.tbMailBody = new System.Windows.Forms.RichTextBox();
            this.lblBody = new System.Windows.Forms.Label();
            this.lblDay = new System.Windows.Forms.Label();
            this.tbFromDay = new System.Windows.Forms.TextBox();
            this.lblZpracMail = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.tbSubject = new System.Windows.Forms.TextBox();
            this.tpAttachment = new System.Windows.Forms.TabPage();
            this.cbAttachDocuments = new System.Windows.Forms.CheckBox();
            this.cbAttachementAll = new System.Windows.Forms.CheckBox();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.categoryBox = new System.Windows.Forms.ComboBox();
            this.lbEmailAttachments = new System.Windows.Forms.Label();
            this.emailsWinImgList = new System.Windows.Forms.ImageList(this.components);
            this.btn_Storno = new System.Windows.Forms.Button();
            this.btnTheSame = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.relationTree = new CustomTreeView();
            this.attachmentTree = new CustomTreeView();
            this.cbBind = new System.Windows.Forms.CheckedListBox();
            this.panelBind = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tpSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tpMail.SuspendLayout();
            this.tpAttachment.SuspendLayout();
            this.SuspendLayout();
            // 
            // relationIcons
            // 
            this.relationIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("relationIcons.ImageStream")));
            this.relationIcons.Images.AddRange(Enumerable.Range(0, 8).Select(i => new System.Drawing.Bitmap(16, 16)).ToArray<System.Drawing.Image>()); // blank placeholders of the icons left out of the resx
            this.relationIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.relationIcons.Images.SetKeyName(0, "Accounts.gif");
            this.relationIcons.Images.SetKeyName(1, "contact.png");
            this.relationIcons.Images.SetKeyName(2, "Leads.gif");
            this.relationIcons.Images.SetKeyName(3, "Opportunities.gif");
            this.relationIcons.Images.SetKeyName(4, "Cases.gif");
            this.relationIcons.Images.SetKeyName(5, "project.png");
            this.relationIcons.Images.SetKeyName(6, "tasks.png");
            this.relationIcons.Images.SetKeyName(7, "bugs.png");
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tpSearch);
            this.tabControl1.Controls.Add(this.tpMail);
            this.tabControl1.Controls.Add(this.tpAttachment);
            this.tabControl1.ImageList = this.emailsWinImgList;
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(460, 585);
            this.tabControl1.TabIndex = 73;
            // 
            // tpSearch
            // 
            this.tpSearch.Controls.Add(this.panelBind);
            this.tpSearch.Controls.Add(this.cbBind);
            this.tpSearch.Controls.Add(this.pbSearching);
            this.tpSearch.Controls.Add(this.lbCount);
            this.tpSearch.Controls.Add(this.relationTree);
            this.tpSearch.Controls.Add(this.lblOrder);
            this.tpSearch.Controls.Add(this.btnSearch);
            this.tpSearch.Controls.Add(this.gbSearch);
            this.tpSearch.Controls.Add(this.pictureBox2);
            this.tpSearch.Controls.Add(this.lblFindString);
            this.tpSearch.Controls.Add(this.tbSearch);
            this.tpSearch.ImageKey = "search_email.png";
            this.tpSearch.Location = new System.Drawing.Point(4, 23);
            this.tpSearch.Name = "tpSearch";
            this.tpSearch.Padding = new System.Windows.Forms.Padding(3);
            this.tpSearch.Size = new System.Drawing.Size(452, 558);
            this.tpSearch.TabIndex = 0;
            this.tpSearch.Text = "search";
            this.tpSearch.UseVisualStyleBackColor = true;
            // 
            // pbSearching
            // 
            this.pbSearching.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSearching.Location = new System.Drawing.Point(172, 254);
            this.pbSearching.Maximum = 10000;
            this.pbSearching.Name = "pbSearching";
            this.pbSearching.Size = new System.Drawing.Size(183, 25);
            this.pbSearching.TabIndex = 77;
            // 
            // lbCount
            // 
            this.lbCount.AutoSize = true;
            this.lbCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCount.Location = new System.Drawing.Point(107, 25);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(41, 13);
            this.lbCount.TabIndex = 76;
            this.lbCount.Text = "1/100";
            // 
            // lblOrder
            // 
            this.lblOrder.AutoSize = true;
            this.lblOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblOrder.Location = new System.Drawing.Point(52, 23);
            this.lblOrder.Name = "lblOrder";
            this.lblOrder.Size = new System.Drawing.Size(49, 15);
            this.lblOrder.TabIndex = 72;
            this.lblOrder.Text = "E-mail";
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnSearch.Location = new System.Drawing.Point(361, 254);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(85, 25);
            this.btnSearch.TabIndex = 8;
            this.btnSearch.Text = "&Hledat";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // gbSearch
            // 
            this.gbSearch.AutoSize = true;
            this.gbSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbSearch.Location = new System.Drawing.Point(16, 59);
            this.gbSearch.Name = "gbSearch";
            this.gbSearch.Size = new System.Drawing.Size(237, 15);
            this.gbSearch.TabIndex = 63;
            this.gbSearch.Text = "Výběr vazebních záznamů pro email";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox2.Enabled = false;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(19, 12);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(30, 26);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 71;
            this.pictureBox2.TabStop = false;
            // 
            // lblFindString
            // 
            this.lblFindString.AutoSize = true;
            this.lblFindString.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblFindString.Location = new System.Drawing.Point(16, 233);
            this.lblFindString.Name = "lblFindString";
            this.lblFindString.Size = new System.Drawing.Size(133, 15);
            this.lblFindString.TabIndex = 64;
            this.lblFindString.Text = "Vyhledávací řetězec";
            // 
            // tbSearch
            // 
            this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbSearch.Location = new System.Drawing.Point(160, 228);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(286, 20);
            this.tbSearch.TabIndex = 61;
            this.tbSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSearch_KeyPress);
            // 
            // tpMail
            // 
            this.tpMail.Controls.Add(this.tbMailBody);
            this.tpMail.Controls.Add(this.lblBody);
            this.tpMail.Controls.Add(this.lblDay);
            this.tpMail.Controls.Add(this.tbFromDay);
            this.tpMail.Controls.Add(this.lblZpracMail);
            this.tpMail.Controls.Add(this.lblSubject);
            this.tpMail.Controls.Add(this.tbSubject);
            this.tpMail.ImageKey = "message_email.png";
            this.tpMail.Location = new System.Drawing.Point(4, 23);
            this.tpMail.Name = "tpMail";
            this.tpMail.Padding = new System.Windows.Forms.Padding(3);
            this.tpMail.Size = new System.Drawing.Size(452, 558);
            this.tpMail.TabIndex = 1;
            this.tpMail.Text = "mail";
            this.tpMail.UseVisualStyleBackColor = true;
            // 
            // tbMailBody
            // 
            this.tbMailBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMailBody.Location = new System.Drawing.Point(6, 134);
            this.tbMailBody.Name = "tbMailBody";
            this.tbMailBody.Size = new System.Drawing.Size(440, 418);
            this.tbMailBody.TabIndex = 74;
            this.tbMailBody.Text = "";
            // 
            // lblBody
            // 
            this.lblBody.AutoSize = true;
            this.lblBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblBody.Location = new System.Drawing.Point(9, 116);
            this.lblBody.Name = "lblBody";
            this.lblBody.Size = new System.Drawing.Size(75, 15);
            this.lblBody.TabIndex = 73;
            this.lblBody.Text = "Tělo mailu";
            // 
            // lblDay
            // 
            this.lblDay.AutoSize = true;
            this.lblDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblDay.Location = new System.Drawing.Point(9, 47);
            this.lblDay.Name = "lblDay";
            this.lblDay.Size = new System.Drawing.Size(47, 13);
            this.lblDay.TabIndex = 72;
            this.lblDay.Text = "Ze dne";
            // 
            // tbFromDay
            // 
            this.tbFromDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbFromDay.Location = new System.Drawing.Point(121, 44);
            this.tbFromDay.Name = "tbFromDay";
            this.tbFromDay.ReadOnly = true;
            this.tbFromDay.Size = new System.Drawing.Size(317, 20);
            this.tbFromDay.TabIndex = 71;
            // 
            // lblZpracMail
            // 
            this.lblZpracMail.AutoSize = true;
            this.lblZpracMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblZpracMail.Location = new System.Drawing.Point(9, 15);
            this.lblZpracMail.Name = "lblZpracMail";
            this.lblZpracMail.Size = new System.Drawing.Size(114, 13);
            this.lblZpracMail.TabIndex = 70;
            this.lblZpracMail.Text = "Zpracovávaný mail";
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSubject.Location = new System.Drawing.Point(9, 81);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(87, 13);
            this.lblSubject.TabIndex = 69;
            this.lblSubject.Text = "Předmět mailu";
            // 
            // tbSubject
            // 
            this.tbSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbSubject.Location = new System.Drawing.Point(121, 74);
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.Size = new System.Drawing.Size(317, 20);
            this.tbSubject.TabIndex = 68;
            // 
            // tpAttachment
            // 
            this.tpAttachment.Controls.Add(this.cbAttachDocuments);
            this.tpAttachment.Controls.Add(this.cbAttachementAll);
            this.tpAttachment.Controls.Add(this.categoryLabel);
            this.tpAttachment.Controls.Add(this.categoryBox);
            this.tpAttachment.Controls.Add(this.lbEmailAttachments);
            this.tpAttachment.Controls.Add(this.attachmentTree);
            this.tpAttachment.ImageKey = "attach_email.png";
            this.tpAttachment.Location = new System.Drawing.Point(4, 23);
            this.tpAttachment.Name = "tpAttachment";
            this.tpAttachment.Size = new System.Drawing.Size(452, 558);
            this.tpAttachment.TabIndex = 2;
            this.tpAttachment.Text = "attachments";
            this.tpAttachment.UseVisualStyleBackColor = true;
            // 
            // cbAttachDocuments
            // 
            this.cbAttachDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAttachDocuments.AutoSize = true;
            this.cbAttachDocuments.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbAttachDocuments.Location = new System.Drawing.Point(299, 13);
            this.cbAttachDocuments.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.cbAttachDocuments.Name = "cbAttachDocuments";
            this.cbAttachDocuments.Size = new System.Drawing.Size(145, 17);
            this.cbAttachDocuments.TabIndex = 5;
            this.cbAttachDocuments.Text = "Použít modul Dokumenty";
            this.cbAttachDocuments.UseVisualStyleBackColor = true;
            this.cbAttachDocuments.CheckedChanged += new System.EventHandler(this.cbAttachDocuments_CheckedChanged);
            // 
            // cbAttachementAll
            // 
            this.cbAttachementAll.AutoSize = true;
            this.cbAttachementAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbAttachementAll.Checked = true;
            this.cbAttachementAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAttachementAll.Location = new System.Drawing.Point(6, 42);
            this.cbAttachementAll.Margin = new System.Windows.Forms.Padding(2);
            this.cbAttachementAll.Name = "cbAttachementAll";
            this.cbAttachementAll.Size = new System.Drawing.Size(82, 17);
            this.cbAttachementAll.TabIndex = 4;
            this.cbAttachementAll.Text = "Označit vše";
            this.cbAttachementAll.UseVisualStyleBackColor = true;
            this.cbAttachementAll.CheckedChanged += new System.EventHandler(this.cbAttachementAll_CheckedChanged);
            // 
            // categoryLabel
            // 
            this.categoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Location = new System.Drawing.Point(184, 43);
            this.categoryLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(55, 13);
            this.categoryLabel.TabIndex = 3;
            this.categoryLabel.Text = "Kategorie:";
            // 
            // categoryBox
            // 
            this.categoryBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.categoryBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryBox.FormattingEnabled = true;
            this.categoryBox.Location = new System.Drawing.Point(241, 40);
            this.categoryBox.Margin = new System.Windows.Forms.Padding(0);
            this.categoryBox.Name = "categoryBox";
            this.categoryBox.Size = new System.Drawing.Size(199, 21);
            this.categoryBox.TabIndex = 2;
            this.categoryBox.Visible = false;
            this.categoryBox.SelectionChangeCommitted += new System.EventHandler(this.categoryBox_SelectionChangeCommitted);
            // 
            // lbEmailAttachments
            // 
            this.lbEmailAttachments.AutoSize = true;
            this.lbEmailAttachments.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbEmailAttachments.Location = new System.Drawing.Point(3, 14);
            this.lbEmailAttachments.Name = "lbEmailAttachments";
            this.lbEmailAttachments.Size = new System.Drawing.Size(88, 13);
            this.lbEmailAttachments.TabIndex = 1;
            this.lbEmailAttachments.Text = "Přílohy emailu";
            // 
            // emailsWinImgList
            // 
            this.emailsWinImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("emailsWinImgList.ImageStream")));
            this.emailsWinImgList.Images.AddRange(Enumerable.Range(0, 3).Select(i => new System.Drawing.Bitmap(16, 16)).ToArray<System.Drawing.Image>()); // blank placeholders of the icons left out of the resx
            this.emailsWinImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.emailsWinImgList.Images.SetKeyName(0, "search_email.png");
            this.emailsWinImgList.Images.SetKeyName(1, "message_email.png");
            this.emailsWinImgList.Images.SetKeyName(2, "attach_email.png");
            // 
            // btn_Storno
            // 
            this.btn_Storno.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Storno.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btn_Storno.Location = new System.Drawing.Point(347, 629);
            this.btn_Storno.Name = "btn_Storno";
            this.btn_Storno.Size = new System.Drawing.Size(125, 25);
            this.btn_Storno.TabIndex = 75;
            this.btn_Storno.Text = "&Storno";
            this.btn_Storno.UseVisualStyleBackColor = true;
            this.btn_Storno.Click += new System.EventHandler(this.btn_Storno_Click);
            // 
            // btnTheSame
            // 
            this.btnTheSame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTheSame.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnTheSame.Location = new System.Drawing.Point(12, 629);
            this.btnTheSame.Name = "btnTheSame";
            this.btnTheSame.Size = new System.Drawing.Size(256, 25);
            this.btnTheSame.TabIndex = 78;
            this.btnTheSame.Text = "&Přenést vše se stejným výběrem";
            this.btnTheSame.UseVisualStyleBackColor = true;
            this.btnTheSame.Click += new System.EventHandler(this.btnTheSame_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnNext.Location = new System.Drawing.Point(143, 599);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(125, 25);
            this.btnNext.TabIndex = 77;
            this.btnNext.Text = "&Další";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btn_Ok.Location = new System.Drawing.Point(347, 599);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(125, 25);
            this.btn_Ok.TabIndex = 74;
            this.btn_Ok.Text = "Synchronizovat";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnClear.Location = new System.Drawing.Point(12, 600);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(125, 25);
            this.btnClear.TabIndex = 76;
            this.btnClear.Text = "&Zrušit výběr";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // relationTree
            // 
            this.relationTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.relationTree.CheckBoxes = true;
            this.relationTree.ImageIndex = 0;
            this.relationTree.ImageList = this.relationIcons;
            this.relationTree.Location = new System.Drawing.Point(6, 285);
            this.relationTree.Name = "relationTree";
            this.relationTree.SelectedImageIndex = 0;
            this.relationTree.Size = new System.Drawing.Size(440, 267);
            this.relationTree.TabIndex = 74;
            // 
            // attachmentTree
            // 
            this.attachmentTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.attachmentTree.CheckBoxes = true;
            this.attachmentTree.FullRowSelect = true;
            this.attachmentTree.ImageKey = "attach_email.png";
            this.attachmentTree.ImageList = this.emailsWinImgList;
            this.attachmentTree.Location = new System.Drawing.Point(6, 76);
            this.attachmentTree.Margin = new System.Windows.Forms.Padding(0);
            this.attachmentTree.Name = "attachmentTree";
            this.attachmentTree.SelectedImageIndex = 2;
            this.attachmentTree.Size = new System.Drawing.Size(438, 482);
            this.attachmentTree.TabIndex = 0;
            // 
            // cbBind
            // 
            this.cbBind.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBind.CheckOnClick = true;
            this.cbBind.FormattingEnabled = true;
            this.cbBind.Items.AddRange(new object[] {
            "accounts",
            "contacts",
            "leads",
            "opportunities",
            "cases",
            "projects",
            "project tasks",
            "bugs",
            "all"});
            this.cbBind.Location = new System.Drawing.Point(19, 118);
            this.cbBind.MultiColumn = true;
            this.cbBind.Name = "cbBind";
            this.cbBind.Size = new System.Drawing.Size(414, 49);
            this.cbBind.TabIndex = 79;
            this.cbBind.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cbBind_ItemCheck);
            // 
            // panelBind
            // 
            this.panelBind.AutoScroll = true;
            this.panelBind.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBind.Location = new System.Drawing.Point(6, 78);
            this.panelBind.Name = "panelBind";
            this.panelBind.Size = new System.Drawing.Size(440, 144);
            this.panelBind.TabIndex = 80;
            // 
            // EmailsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 666);
            this.Controls.Add(this.btn_Storno);
            this.Controls.Add(this.btnTheSame);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 639);
            this.Name = "EmailsWindow";
            this.Text = "S";
            this.tabControl1.ResumeLayout(false);
            this.tpSearch.ResumeLayout(false);
            this.tpSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tpMail.ResumeLayout(false);
            this.tpMail.PerformLayout();
            this.tpAttachment.ResumeLayout(false);
            this.tpAttachment.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
