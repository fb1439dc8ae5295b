/*
 * Supplies the custom ribbon XML and every ribbon and context-menu callback for an Outlook add-in
 * that links Outlook items with a CRM. Visibility callbacks pick control groups from the active
 * window and the type of item it shows. Enable callbacks check two global settings gates, then a
 * four-character flag string for each control. Click handlers either act on the UI thread
 * (dialogs, category edits, browser launches) or start work on Thread fields that call
 * SynchronizationProvider. All user-facing text comes from locRM with the culture held in cul,
 * which is chosen in the constructor. Browser links are built by GetBrowserUrl and opened by
 * OpenItemInWeb.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

using log4net;

using Torratia.Forms;
using Office = Microsoft.Office.Core;
using Exception = System.Exception;

namespace Torratia
{
    // Defines callback methods for each Ribbon control
    [ComVisible(true)]
    public class Ribbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// One logger is shared by every instance; worker threads log failures here instead of
        /// letting exceptions escape the thread.
        /// </summary>
        static ILog Log = LogManager.GetLogger(typeof(Ribbon));

        /// <summary>
        /// Culture passed to every locRM lookup; set once in the constructor and again only when
        /// SetCultureInfo is called.
        /// </summary>
        System.Globalization.CultureInfo cul;
        /// <summary>
        /// Resource lookups use control ids and message keys as names, so a ribbon id without a
        /// matching resource gets a null or empty label.
        /// </summary>
        System.Resources.ResourceManager locRM;

        Microsoft.Office.Interop.Outlook.Application application;
        Configuration configuration;
        AboutWindow aboutWindow;

        /// <summary>
        /// Format template with three placeholders: base address, module name and record id, filled
        /// in by GetBrowserUrl.
        /// </summary>
        readonly string sugarDefaultUrl;
        /// <summary>
        /// Alternative template with the same three placeholders, used when the CoripoFrontEnd
        /// setting is on.
        /// </summary>
        readonly string coripoUrl;

        /// <summary>
        /// Replaced on each connect click; only the most recently opened window is referenced.
        /// </summary>
        ContactConnectWindow contactConnectWindow;

        /// <summary>
        /// Shared by all single-item actions; each start overwrites the reference, so
        /// IsAnyThreadAlive only sees the newest single-item thread.
        /// </summary>
        Thread tOneItem;
        /// <summary>
        /// Per-kind bulk threads; each click handler starts a new one only if the previous one of
        /// the same kind is null or finished.
        /// </summary>
        Thread tMeetings;
        Thread tContacts;
        Thread tEmails;
        Thread tTasks;
        // Thread Synchronizace
        Thread tAllSync;

        /// <summary>
        /// Set by Ribbon_Load and static so code outside this instance can reach the loaded ribbon.
        /// </summary>
        internal static Office.IRibbonUI solutionRibbon;

        /// <summary>
        /// The Language setting is resolved and, when it was empty, written back and saved, so
        /// later starts take the first branch directly.
        /// </summary>
        public Ribbon()
        {
            // Base name of the embedded string tables that hold labels and messages in each
            // language.
            locRM = new ResourceManager("Torratia.Language.Lang", System.Reflection.Assembly.GetExecutingAssembly());

            sugarDefaultUrl = "{0}/index.php?action=DetailView&module={1}&record={2}";
            coripoUrl = "{0}/#detail/{1}/{2}";

            // Resolution order: saved setting, then the registry value, then the thread's UI
            // culture, then "cs".
            string currentLang = Properties.Settings.Default.Language;
            if (!currentLang.Equals(String.Empty))
            {
                cul = System.Globalization.CultureInfo.CreateSpecificCulture(currentLang);
            }
            else
            {
                // Registry.GetValue returns the given default (null) when the key or value is
                // missing, which falls through to the next source.
                currentLang = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Office\Outlook\Addins\RENROLIA CRM Outlook Synchronizer", "Language", null);

                if (string.IsNullOrEmpty(currentLang))
                {
                    // Two-letter code of the UI culture, e.g. "en" for en-US.
                    currentLang = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToString();
                }

                if (string.IsNullOrEmpty(currentLang))
                {
                    currentLang = "cs";
                }

                // Storing the resolved code means the registry and UI culture are consulted only
                // on a start with an empty setting.
                Properties.Settings.Default.Language = currentLang;

                // CreateSpecificCulture turns a neutral code such as "cs" into a specific culture
                // such as cs-CZ.
                cul = System.Globalization.CultureInfo.CreateSpecificCulture(Properties.Settings.Default.Language);

                Properties.Settings.Default.Save();
            }

            // Captured from the add-in's static field; most callbacks below read
            // ThisAddIn.application directly instead.
            application = ThisAddIn.application;
        }

        #region IRibbonExtensibility Members

        /// <summary>
        /// The same XML is returned for every ribbon id; if the resource name matches nothing,
        /// GetResourceText yields null.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            return GetResourceText("Torratia.Ribbon.xml");
        }

        #endregion

        #region Ribbon Callbacks

        //Create callback methods here. For more information about adding callback methods, visit http://go.microsoft.com/fwlink/?LinkID=271226

        public int GetSelectedItemIndex(Office.IRibbonControl control)
        {
            // Maps the appointment's "meetingStatus" text to a dropdown index in the same order
            // GetSelectedValue and getItemLabel use; no inspector, no property or an unknown text
            // all give 0.
            if (ThisAddIn.application.ActiveInspector() == null) return 0;
            object item = ThisAddIn.application.ActiveInspector().CurrentItem;
            if (item is AppointmentItem)
            {
                AppointmentItem appointmentItem = item as AppointmentItem;
                if (appointmentItem.UserProperties.Find("meetingStatus", true) != null)
                {
                    // The match is exact and case-sensitive, so "held" would fall through to index
                    // 0.
                    switch ((string)appointmentItem.UserProperties["meetingStatus"].Value)
                    {
                        case "Planned":
                            return 0;
                        case "Held":
                            return 1;
                        case "Not Held":
                            return 2;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Writes the chosen status into the open appointment, creating the text property when
        /// absent, and saves the item at once.
        /// </summary>
        public void OnAction(Office.IRibbonControl control, string selectedId, int selectedIndex)
        {
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                object item = ThisAddIn.application.ActiveInspector().CurrentItem;
                if (item is AppointmentItem)
                {
                    var appointment = (item as AppointmentItem);

                    if (appointment.UserProperties.Find("meetingStatus", true) == null)
                    {
                        appointment.UserProperties.Add("meetingStatus", OlUserPropertyType.olText);
                    }
                    // Index 1, for example, stores "Held"; any index outside 0 to 2 stores
                    // "Planned".
                    string status = GetSelectedValue(selectedIndex);
                    appointment.UserProperties["meetingStatus"].Value = status;
                    appointment.Save();
                }
            }
        }

        /// <summary>
        /// Inverse of GetSelectedItemIndex; out-of-range indices such as -1 or 3 map to "Planned".
        /// </summary>
        private static string GetSelectedValue(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:
                    return "Planned";
                case 1:
                    return "Held";
                case 2:
                    return "Not Held";
                default:
                    return "Planned";
            }
        }

        /// <summary>
        /// Label i is the localized text for the value GetSelectedValue stores for index i, so the
        /// list and the saved property stay aligned.
        /// </summary>
        public string getItemLabel(Office.IRibbonControl control, int index)
        {
            switch (index)
            {
                case 0:
                    return locRM.GetString("planned", cul);
                case 1:
                    return locRM.GetString("held", cul);
                case 2:
                    return locRM.GetString("not_held", cul);
                default:
                    return locRM.GetString("planned", cul);
            }
        }

        /// <summary>
        /// The control id is used as the resource key, so each labelled control needs a resource of
        /// the same name.
        /// </summary>
        public string GetLabel(Office.IRibbonControl control)
        {
            try
            {
                return locRM.GetString(control.Id, cul);
            }
            catch (Exception e)
            {
                // Failures such as a missing resource set are logged and produce an empty label
                // rather than an exception in the ribbon.
                Log.Error("Nelze najit jazykovy popisek pro prvek " + control.Id);
                Log.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reading the combo text has a side effect: an appointment without "meetingStatus" gets it
        /// set to "Planned" and is saved.
        /// </summary>
        public string GetTextComboBox(Office.IRibbonControl control)
        {
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                object item = ThisAddIn.application.ActiveInspector().CurrentItem;
                if (item is AppointmentItem)
                {
                    var appointment = (item as AppointmentItem);
                    if (appointment.UserProperties.Find("meetingStatus", true) == null)
                    {
                        appointment.UserProperties.Add("meetingStatus", OlUserPropertyType.olText);
                        appointment.UserProperties["meetingStatus"].Value = "Planned";
                        appointment.Save();
                    }
                    // The property value is returned as stored; callers see whichever of the three
                    // status texts was last written.
                    return appointment.UserProperties["meetingStatus"].Value;
                }
            }
            // Without an open appointment the combo still shows "Planned".
            return "Planned";
        }

        /// <summary>
        /// Must stay equal to the number of cases handled in getItemLabel and GetSelectedValue.
        /// </summary>
        public int GetItemCount(Office.IRibbonControl control)
        {
            return 3; //3 is the amount of all items of the dropdown menu
        }

        //Creating mailing Contextmenue
        #region createMailContursMenue

        public bool IsVisibleMailsContextMenu(Office.IRibbonControl control)
        {
            // With one selected item the menu shows only if it is a mail; with several it shows if
            // any one is a mail; no selection hides it.
            Selection selection = ThisAddIn.application.ActiveExplorer().Selection;
            if ((selection != null) && selection.Count > 0)
            {
                if (selection.Count == 1)
                {
                    // The loop returns on its first element, so it only inspects the single
                    // selected item.
                    foreach (object item in selection)
                    {
                        if (item is Microsoft.Office.Interop.Outlook.MailItem)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    foreach (object item in selection)
                    {
                        if (item is Microsoft.Office.Interop.Outlook.MailItem)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Určuje viditelnost jednotlivých prvků GUI dle kontextu.
        /// </summary>
        /// <param name="control"> Ribbon control element. </param>
        /// <returns> True pokud je element viditelný dle zvoleného kontextu. </returns>
        public bool GetVisible(IRibbonControl control)
        {
            // ActiveWindow returns either an Explorer or an Inspector; anything else hides the
            // control.
            object activeObject = ThisAddIn.application.ActiveWindow();

            if (activeObject is Explorer)
            {
                return IsMainRibbonVisible(control);
            }

            if (activeObject is Inspector)
            {
                // Each branch asks for ActiveInspector again and tests the item type in order:
                // contact, mail, appointment, task.
                if (ThisAddIn.application.ActiveInspector().CurrentItem is ContactItem)
                {
                    return IsContactRibbonVisible(control);
                }
                else if (ThisAddIn.application.ActiveInspector().CurrentItem is MailItem)
                {
                    return IsMailRibbonVisible(control);
                }
                else if (ThisAddIn.application.ActiveInspector().CurrentItem is AppointmentItem)
                {
                    return IsMeetingRibbonVisible(control);
                }
                else if (ThisAddIn.application.ActiveInspector().CurrentItem is TaskItem)
                {
                    return IsTaskRibbonVisible(control);
                }
                else
                {
                    // An inspector for any other item type shows the same groups as the main
                    // explorer window.
                    return IsMainRibbonVisible(control);
                }
            }

            return false;
        }


        /// <summary>
        /// Only the single-task group is shown for task inspectors; every other id is hidden.
        /// </summary>
        private static bool IsTaskRibbonVisible(IRibbonControl control)
        {
            if (control.Id.Equals("grp_Ukoly_one"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appointment inspectors show the meeting group and its settings group.
        /// </summary>
        private static bool IsMeetingRibbonVisible(IRibbonControl control)
        {
            if (control.Id.Equals("grp_Schuzky"))
            {
                return true;
            }
            else if (control.Id.Equals("grp_Schuzky_settings"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mail inspectors show the single-mail group, its contacts group and the record-creation
        /// group.
        /// </summary>
        private static bool IsMailRibbonVisible(IRibbonControl control)
        {
            if (control.Id.Equals("grp_Email_one"))
            {
                return true;
            }
            else if (control.Id.Equals("grp_Email_one_Contacts"))
            {
                return true;
            }
            else if (control.Id.Equals("grp_Email_CreateRecord"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Contact inspectors show only the contacts group.
        /// </summary>
        private static bool IsContactRibbonVisible(IRibbonControl control)
        {
            if (control.Id.Equals("grp_Kontakty"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Explorer windows show settings, bulk sync, e-mails and CRM record creation groups.
        /// </summary>
        private static bool IsMainRibbonVisible(IRibbonControl control)
        {
            if (control.Id.Equals("grp_Setting"))
            {
                return true;
            }
            else if (control.Id.Equals("grp_Synchronizace"))
            {
                return true;
            }
            else if (control.Id == "grp_Emails")
            {
                return true;
            }
            else if (control.Id == "grp_CreateCrmRecord")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Určuje (pokud je aktivován test spojení), povolení zpřístupnění tlačítka v GUI.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool Ribbon_Button_Enabled(IRibbonControl control)
        {
            // Pokud je vyžadováno testování služeb a není tak akceptováno,
            // GUI zůstává v pasivním režimu.
            if (!Properties.Settings.Default.TestConnection || !ThisAddIn.licenceValidate)
            {
                // Both gates apply to every control id, including ids not listed in the switch.
                return false;
            }

            // Pokud není spojeno s CRM, GUI zůstává pasivní.
            if (string.IsNullOrEmpty(Properties.Settings.Default.Allow) || Properties.Settings.Default.Allow.Length != 4)
            {
                // The length check also guards the indexing below, since Allow[3] is read for
                // e-mail controls.
                return false;
            }

            switch (control.Id)
            {
                case "rib_btn_Debug":
                    {
                        // Debug mail button depends only on DebugMode, not on the flag string.
                        return Properties.Settings.Default.DebugMode;
                    }
                // Kontakty
                case "rib_btn_Kontakty":
                    // Bulk buttons are greyed while any sync or single-item thread reported by
                    // IsAnyThreadAlive is still running.
                    return Properties.Settings.Default.Allow[0] == '1'
                        && !IsAnyThreadAlive();
                case "rib_btn_Kontakty_unique":
                    // A contact open in an unsaved inspector has no EntryID, so single-item
                    // actions stay disabled until it is saved.
                    return Properties.Settings.Default.Allow[0] == '1'
                        && !IsNewContact();
                case "rib_btn_KontaktEmail_WebUrl":
                    // E-mail inspector buttons that act on the sender's contact use the contacts
                    // flag, not the e-mail flag.
                    return Properties.Settings.Default.Allow[0] == '1'
                        && (!this.IsNewMail());
                case "rib_btn_KontaktEmail_Connect":
                    return Properties.Settings.Default.Allow[0] == '1'
                        && (!this.IsNewMail());
                case "rib_btn_Kontakt_Connect":
                    // This connect button ignores the flag string and depends only on the contact
                    // being saved.
                    return !IsNewContact();
                // Context Kontakty
                case "sync_contact_context":
                case "sync_contact_context3":
                case "sync_contact_context2":
                    // Context-menu entries check only the flag, since they act on an existing
                    // selected item.
                    return Properties.Settings.Default.Allow[0] == '1';
                case "rib_btn_Kontakt_WebURL":
                    return Properties.Settings.Default.Allow[0] == '1'
                        && !IsNewContact();
                case "web_contact_context":
                case "web_contact_context3":
                case "web_contact_context2":
                    return Properties.Settings.Default.Allow[0] == '1';
                // E-maily
                case "rib_btn_KontaktEmail_sync":
                    return Properties.Settings.Default.Allow[0] == '1'
                        && !IsNewMail();
                case "rib_btn_create_email_contact":
                    // Creating a contact from a mail needs a saved mail but no flag.
                    return !this.IsNewMail();
                // Schůzky
                case "rib_btn_Schuzky":
                    return Properties.Settings.Default.Allow[1] == '1'
                        && !IsAnyThreadAlive();
                case "rib_btn_Schuzky_unique":
                    // Meeting controls in the appointment inspector need only the meetings flag.
                    return Properties.Settings.Default.Allow[1] == '1';
                case "rib_btn_Schuzky_WebURL":
                    return Properties.Settings.Default.Allow[1] == '1';
                case "statusComboBox":
                    return Properties.Settings.Default.Allow[1] == '1';
                // Úkoly
                case "rib_btn_Ukoly":
                    // Same pattern as contacts: flag at position 2 plus no running thread.
                    return Properties.Settings.Default.Allow[2] == '1'
                        && !IsAnyThreadAlive();
                case "rib_btn_Ukoly_unique":
                    return Properties.Settings.Default.Allow[2] == '1'
                        && !IsNewTask();
                // Context Ukoly
                case "sync_task_context":
                    return Properties.Settings.Default.Allow[2] == '1';
                case "rib_btn_Ukol_WebURL":
                    return Properties.Settings.Default.Allow[2] == '1'
                        && !IsNewTask();
                case "ContextTaskWeb":
                    return Properties.Settings.Default.Allow[2] == '1';
                // E-maily
                case "rib_btn_Synchronizovat_one":
                    // Position 3 governs e-mail sync and web buttons.
                    return Properties.Settings.Default.Allow[3] == '1'
                        && !IsNewMail();
                case "rib_btn_Email_WebURL":
                    return Properties.Settings.Default.Allow[3] == '1'
                        && (!this.IsNewMail());
                // Context E-maily
                case "web_email":
                case "MyContextMenuFlaggedMailItem":
                    return Properties.Settings.Default.Allow[3] == '1';
                case "rib_btn_Synchronizovat":
                    return Properties.Settings.Default.Allow[3] == '1';
                case "sync_mails_contexts":
                    return Properties.Settings.Default.Allow[3] == '1';
                // Synchronizace all
                case "rib_btn_All":
                    // Syncing everything needs the first three flags set; the e-mail flag is not
                    // required.
                    return Properties.Settings.Default.Allow.StartsWith("111")
                        && !IsAnyThreadAlive();
                default:
                    // Any other id is enabled once the settings gates above have passed.
                    return true;
            }
        }


        //Defining actingontroll
        #region actingOnForms

        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            // Kept in a static field so other code can later invalidate controls through the
            // loaded ribbon.
            solutionRibbon = ribbonUI;
        }
        #endregion

        /// <summary>
        /// Create new task from sugarcrm.
        /// </summary>
        /// <param name="control"></param>
        public void btn_create_task(IRibbonControl control)
        {
            // Opens the CRM's new-task form in a browser; any launch failure is only logged.
            try
            {
                OpenCreateItemWeb("/index.php?module=Tasks&action=EditView&return_module=Tasks&return_action=DetailView");
            }
            catch (Exception ex)
            {
                Log.Error("Error open create task in browser\n {0}", ex);
            }
        }

        /// <summary>
        /// Create new meeting from sugarcrm.
        /// </summary>
        /// <param name="control"></param>
        public void btn_create_meeting(IRibbonControl control)
        {
            // Same as btn_create_task but with the meetings module's edit form.
            try
            {
                OpenCreateItemWeb("/index.php?module=Meetings&action=EditView&return_module=Meetings&return_action=DetailView");
            }
            catch (Exception ex)
            {
                Log.Error("Error open create meeting in browser\n {0}", ex);
            }
        }

        /// <summary>
        /// The relative path is appended to the SugarUrl setting as is, so a base ending in "/"
        /// would produce a double slash.
        /// </summary>
        private void OpenCreateItemWeb(string createItemUrl)
        {
            if (string.IsNullOrEmpty(createItemUrl))
            {
                // The message string is passed as the parameter name of ArgumentNullException.
                throw new ArgumentNullException("CreateItemUrl is empty");
            }

            // A configured browser name is translated to an executable by GetBrowserExe and given
            // the URL as its argument.
            if (!string.IsNullOrEmpty(Properties.GUI.Default.cbBrowser))
            {
                Process.Start(GetBrowserExe(Properties.GUI.Default.cbBrowser),
                    Properties.Settings.Default.SugarUrl + createItemUrl);
            }
            else
            {
                // Without a configured browser the shell opens the URL with the system's default
                // handler.
                Process.Start(Properties.Settings.Default.SugarUrl + createItemUrl);
            }
        }

        #region Contacts UI

        /// <summary>
        /// Thread entry for bulk contact sync; exceptions are logged because an unhandled exception
        /// on a worker thread would end the process.
        /// </summary>
        public void ContactsSynchronize()
        {
            try
            {
                SynchronizationProvider.Instance.SynchronizeContacts();
            }
            catch (Exception e)
            {
                Log.Error("Error synchronization contacts.", e);
            }
        }

        /// <summary>
        /// The null check is outside the try so callers receive the exception; sync errors inside
        /// are logged and reported to the user.
        /// </summary>
        private void OneContactSync(ContactItem contactItem)
        {
            if (contactItem == null)
            {
                throw new ArgumentNullException("Contact item");
            }

            try
            {
                SynchronizationProvider.Instance.SynchronizeContact(contactItem);

                // Success and failure both show a message box from the worker thread, titled with
                // the contacts group label.
                MessageBox.Show(locRM.GetString("sConeOk", cul), locRM.GetString("grp_Kontakty", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by synchronizing contact {0}.", contactItem.EntryID), ex);

                MessageBox.Show(locRM.GetString("sConeErr", cul), locRM.GetString("grp_Kontakty", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Synchronize one contact.
        /// </summary>
        public void OneContactSync()
        {
            if (null != ThisAddIn.application.ActiveInspector())
            {
                object item = ThisAddIn.application.ActiveInspector().CurrentItem;
                if (item is ContactItem)
                {
                    try
                    {
                        OneContactSync(item as ContactItem);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error by OneContactSync", ex);
                    }
                }
            }
        }

        /// <summary>
        /// The contact of a contact card's address: the one already in the folder, else a new one saved there.
        /// </summary>
        private static ContactItem GetCardContact(Folder folder, string address)
        {
            ContactItem contactItem = folder.Items.Find(string.Format("[Email1Address] = '{0}'", address.Replace("'", "''"))) as ContactItem;
            if (contactItem == null)
            {
                contactItem = folder.Items.Add(OlItemType.olContactItem);
                contactItem.Email1Address = address;
                contactItem.LastName = address.Split('@').First();
                contactItem.Save();
            }

            return contactItem;
        }

        /// <summary>
        /// The new contact is not saved here; it is displayed modally so the user can finish and
        /// save it.
        /// </summary>
        private static void CreateContactInOutlook(MailItem mailItem)
        {
            ContactItem newContactItem = ThisAddIn.application.CreateItem(OlItemType.olContactItem);

            // The e-mail address is filled only when the mail has a Sender, while the full name is
            // always taken from SenderName.
            if (mailItem.Sender != null)
            {
                newContactItem.Email1Address = Helper.GetSenderEmailAddress(mailItem);
            }

            newContactItem.FullName = mailItem.SenderName;
            newContactItem.Display(true);
        }

        /// <summary>
        /// Thread body for the contact web button; all failures are logged and nothing is rethrown.
        /// </summary>
        private void KontaktInBrowser()
        {
            try
            {
                if (ThisAddIn.application.ActiveInspector() != null)
                {
                    object item = ThisAddIn.application.ActiveInspector().CurrentItem;

                    if (item is ContactItem)
                    {
                        ContactItem exContactItem = item as ContactItem;

                        ContactOpenInWeb(exContactItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error by opening contact in browser.", ex);
            }
        }

        /// <summary>
        /// Syncs the contact first so it has a CRM id, then opens that id in the browser; the
        /// second step runs only if the first produced an id.
        /// </summary>
        private void ContactOpenInWeb(ContactItem contactItem)
        {
            if (contactItem == null)
            {
                throw new ArgumentNullException();
            }

            Guid? crmId = null;

            try
            {
                // Saved is false while the item has unsaved changes; the user is warned and
                // nothing is synced or opened.
                if (!contactItem.Saved)
                {
                    MessageBox.Show(locRM.GetString("warn_saveContact", cul),
                        locRM.GetString("upozorneni_title", cul),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return;
                }

                SynchronizationProvider.Instance.SynchronizeContact(contactItem);

                // If the sync throws, crmId stays null and the browser step below is skipped.
                crmId = ContactSynchronization.GetCrmIdFromOutlookContact(contactItem);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by synchronizing contact {0}({1}).",
                    contactItem.EntryID, contactItem.FullNameAndCompany), ex);

                MessageBox.Show(locRM.GetString("sConeErr", cul),
                    locRM.GetString("grp_Kontakty", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            try
            {
                // A contact without a CRM id after sync opens nothing and shows no message.
                if (crmId != null)
                {
                    string url = GetBrowserUrl("Contacts", crmId.Value.ToString());

                    OpenItemInWeb(url);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error open contact {0}({1}) in browser.",
                    contactItem.EntryID, contactItem.FullNameAndCompany), ex);
            }
        }

        /// <summary>
        /// Shared launcher for record URLs; uses the configured browser's executable when set,
        /// otherwise the shell default.
        /// </summary>
        private void OpenItemInWeb(string itemUrl)
        {
            //Pokud je nadefinován vlastní prohlížeč v options
            if (!string.IsNullOrEmpty(Properties.GUI.Default.cbBrowser))
            {
                Process.Start(GetBrowserExe(Properties.GUI.Default.cbBrowser), itemUrl);
            }
            else
            {
                Process.Start(itemUrl);
            }
        }

        #endregion

        #region Task UI

        /// <summary>
        /// The web step runs even when the sync failed, because OneTaskSync catches its own errors;
        /// TaskOpenInWeb then does nothing if the task has no CRMID.
        /// </summary>
        private void OneTaskSync(TaskItem taskItem, bool openInWeb)
        {
            OneTaskSync(taskItem);

            if (openInWeb)
            {
                TaskOpenInWeb(taskItem);
            }
        }

        /// <summary>
        /// Null is rejected before the try so the thread fails instead of showing a result box.
        /// </summary>
        private void OneTaskSync(TaskItem taskItem)
        {
            if (taskItem == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                // Success or failure is reported with the single-task group label as the message
                // box title.
                SynchronizationProvider.Instance.SynchronizeTask(taskItem);

                MessageBox.Show(locRM.GetString("sToneOk", cul), locRM.GetString("grp_Ukoly_one", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error by synchronizing task {0}({1}).", taskItem.EntryID, taskItem.Subject), ex);

                MessageBox.Show(locRM.GetString("sToneErr", cul), locRM.GetString("grp_Ukoly_one", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Thread entry for the bulk task sync button.
        /// </summary>
        public void TasksSynchronize()
        {
            try
            {
                SynchronizationProvider.Instance.SynchronizeTasks();
            }
            catch (Exception ex)
            {
                Log.Error("Error synchronization tasks", ex);
            }
        }

        /// <summary>
        /// Uses the "CRMID" user property text as the record id directly; a task without it is
        /// silently ignored.
        /// </summary>
        private void TaskOpenInWeb(TaskItem taskItem)
        {
            if (taskItem.UserProperties.Find("CRMID", true) != null)
            {
                try
                {
                    string idTask = taskItem.UserProperties["CRMID"].Value;
                    string url = GetBrowserUrl("Tasks", idTask);
                    OpenItemInWeb(url);
                }
                catch (Exception ex)
                {
                    Log.Error("Error open task in browser\n {0}", ex);
                }
            }
        }

        #endregion

        #region Email UI

        /// <summary>
        /// The e-mail dialog opens only if the CRM connection succeeds and is logged out after the
        /// dialog closes; the web step runs whether or not the connection succeeded.
        /// </summary>
        public void OneEmailSync(MailItem mail, bool OpenInWeb)
        {
            try
            {
                if (SingletonServiceCRM.Instance.Connect())
                {
                    EmailsWindow window = new EmailsWindow();
                    // The window is given the mail before building its content, so SetGUIContent
                    // can use it.
                    window.SetOutlookEmails(mail);
                    window.SetGUIContent();
                    window.ShowDialog();

                    SingletonServiceCRM.Instance.Logout();
                }

                //Pokud je View in Web aktivní
                if (OpenInWeb)
                {
                    EmailOpenInWeb(mail);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Thread entry for the bulk e-mail button; the provider works on the selected e-mails.
        /// </summary>
        public void MailsSynchronize()
        {
            try
            {
                SynchronizationProvider.Instance.SynchronizeSelectedEmails();
            }
            catch (Exception ex)
            {
                Log.Error("Error synchronization emails", ex);
            }
        }

        /// <summary>
        /// Like TaskOpenInWeb: the "CRMID" text is used as the id, and mails without it are skipped
        /// without a message.
        /// </summary>
        private void EmailOpenInWeb(MailItem mailItem)
        {
            string idMail = string.Empty;

            if (mailItem.UserProperties.Find("CRMID", true) != null)
            {
                try
                {
                    idMail = mailItem.UserProperties["CRMID"].Value;

                    string url = GetBrowserUrl("Emails", idMail);

                    OpenItemInWeb(url);
                }
                catch (Exception ex)
                {
                    Log.Error("Error open mail in browser\n {0}", ex);
                }
            }
        }

        #endregion

        #region context Item


        /// <summary>
        /// card.Address is first tried as an address entry id; if COM rejects it, the value is
        /// treated as an e-mail address and matched or created in the configured contacts folder.
        /// </summary>
        public void ContextContactCardSync(IRibbonControl control)
        {
            ContactItem exContactItem = null;

            if (control.Context is IMsoContactCard)
            {
                IMsoContactCard card = (control.Context as IMsoContactCard);

                if (card != null)
                {
                    AddressEntry ae = null;
                    try
                    {
                        ae = Globals.ThisAddIn.Application.Session.GetAddressEntryFromID(card.Address);
                    }
                    catch (COMException)
                    {
                        Folder folder;

                        try
                        {
                            // The contacts folder comes from the OLcontactsEntryID setting; an id
                            // COM cannot resolve is logged and ends the action.
                            folder = ThisAddIn.application.Session.GetFolderFromID(Properties.Settings.Default.OLcontactsEntryID) as Folder;
                        }
                        catch (COMException fex)
                        {
                            Log.Error("Wrong pick contact folder.", fex);
                            return;
                        }

                        exContactItem = GetCardContact(folder, card.Address);
                    }

                    // A contact found or created in the folder takes precedence and ends the
                    // method after starting the sync thread.
                    if (exContactItem != null)
                    {
                        StatusProvider.Instance.ClearStatus();
                        StatusProvider.Instance.ShowStatus();

                        tOneItem = new Thread(() => OneContactSync(exContactItem));
                        tOneItem.Start();

                        return;
                    }

                    // Otherwise the address entry's linked Outlook contact is used; if it has
                    // none, nothing happens.
                    if (ae != null)
                    {
                        ContactItem contactItem = ae.GetContact();

                        if (contactItem != null)
                        {
                            StatusProvider.Instance.ClearStatus();
                            StatusProvider.Instance.ShowStatus();

                            tOneItem = new Thread(() => OneContactSync(contactItem));
                            tOneItem.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as ContextContactCardSync, but the thread opens the contact in the browser,
        /// which also syncs it first.
        /// </summary>
        public void ContextContactCardWeb(IRibbonControl control)
        {
            ContactItem exContactItem = null;

            if (control.Context is IMsoContactCard)
            {
                IMsoContactCard card = (control.Context as IMsoContactCard);
                if (card != null)
                {
                    AddressEntry ae = null;
                    try
                    {
                        ae = Globals.ThisAddIn.Application.Session.GetAddressEntryFromID(card.Address);
                    }
                    catch (COMException)
                    {
                        Folder folder;

                        try
                        {
                            folder = ThisAddIn.application.Session.GetFolderFromID(Properties.Settings.Default.OLcontactsEntryID) as Folder;
                        }
                        catch (COMException fex)
                        {
                            Log.Error("Wrong pick contact folder.", fex);
                            return;
                        }

                        exContactItem = GetCardContact(folder, card.Address);
                    }

                    if (exContactItem != null)
                    {
                        StatusProvider.Instance.ClearStatus();
                        StatusProvider.Instance.ShowStatus();

                        tOneItem = new Thread(() => ContactOpenInWeb(exContactItem));
                        tOneItem.Start();

                        return;
                    }

                    if (ae != null)
                    {
                        ContactItem contactItem = ae.GetContact();

                        if (contactItem != null)
                        {
                            StatusProvider.Instance.ClearStatus();
                            StatusProvider.Instance.ShowStatus();

                            tOneItem = new Thread(() => ContactOpenInWeb(contactItem));
                            tOneItem.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first item of the selection passed by the ribbon is examined; other selected
        /// items are ignored.
        /// </summary>
        public void ContextContactSync(IRibbonControl control)
        {
            if (control.Context is Selection)
            {
                var selected = (control.Context as Selection).GetEnumerator();
                selected.MoveNext();
                if (selected.Current is ContactItem)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    var contactItem = selected.Current as ContactItem;
                    tOneItem = new Thread(() => OneContactSync(contactItem));
                    tOneItem.Start();
                }
            }
        }

        /// <summary>
        /// Context-menu variant of the contact web action, using the first selected item only.
        /// </summary>
        public void ContextContactWeb(IRibbonControl control)
        {
            if (control.Context is Selection)
            {
                var selected = (control.Context as Selection).GetEnumerator();
                selected.MoveNext();
                if (selected.Current is ContactItem)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    var contactItem = selected.Current as ContactItem;
                    tOneItem = new Thread(() => ContactOpenInWeb(contactItem));
                    tOneItem.Start();
                }
            }
        }

        /// <summary>
        /// Reads the explorer's own selection rather than control.Context; Outlook collections are
        /// 1-based, so Selection[1] is the first item.
        /// </summary>
        public void ContextTaskSync(IRibbonControl control)
        {
            Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
            if (explorer == null || explorer.Selection == null || explorer.Selection.Count < 1) return;
            object item = explorer.Selection[1];
            if (item is TaskItem)
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                var taskItem = item as TaskItem;
                tOneItem = new Thread(() => OneTaskSync(taskItem));
                tOneItem.Start();
            }
        }

        /// <summary>
        /// A task without "CRMID" is synced first and then opened; one that already has it is
        /// opened without syncing.
        /// </summary>
        public void ContextTaskWeb(IRibbonControl control)
        {
            Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
            if (explorer == null || (explorer.Selection == null) || (explorer.Selection.Count < 1)) return;
            object item = explorer.Selection[1];
            if (item is TaskItem)
            {
                TaskItem taskItem = item as TaskItem;
                if (taskItem.UserProperties.Find("CRMID", true) == null)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    tOneItem = new Thread(() => OneTaskSync(taskItem, true));
                    tOneItem.Start();
                }
                else
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    tOneItem = new Thread(() => TaskOpenInWeb(taskItem));
                    tOneItem.Start();
                }
            }
        }

        /// <summary>
        /// Syncs the first selected item only if it is a mail, on the shared single-item thread,
        /// without opening the web page.
        /// </summary>
        public void ContextMailSync(IRibbonControl control)
        {
            MailItem exMailItem = null;

            Explorer activeExplorer = Globals.ThisAddIn.Application.ActiveExplorer();
            if ((activeExplorer != null) && activeExplorer.Selection != null && activeExplorer.Selection.Count > 0)
            {
                object item = activeExplorer.Selection[1];
                if (item is Microsoft.Office.Interop.Outlook.MailItem)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    exMailItem = item as MailItem;

                    tOneItem = new Thread(() => OneEmailSync(exMailItem, false));
                    tOneItem.Start();
                }
            }
        }

        /// <summary>
        /// Acts on the first mail in the selection, skipping non-mail items; the break stops after
        /// one thread is started.
        /// </summary>
        public void ContextMailWeb(IRibbonControl control)
        {
            if (control.Context is Selection)
            {
                Selection selection = control.Context as Selection;
                if ((selection != null))
                {
                    foreach (object item in selection)
                    {
                        if (item is Microsoft.Office.Interop.Outlook.MailItem)
                        {
                            MailItem mailItem = item as MailItem;

                            // Mails not yet linked are synced with the web flag set, linked ones
                            // go straight to the browser.
                            if (mailItem.UserProperties.Find("CRMID", true) == null)
                            {
                                StatusProvider.Instance.ClearStatus();
                                StatusProvider.Instance.ShowStatus();

                                tOneItem = new Thread(() => OneEmailSync(mailItem, true));
                                tOneItem.Start();
                            }
                            else
                            {
                                StatusProvider.Instance.ClearStatus();
                                StatusProvider.Instance.ShowStatus();

                                tOneItem = new Thread(() => EmailOpenInWeb(mailItem));
                                tOneItem.Start();
                            }
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Meeting UI

        /// <summary>
        /// Synchronize one meeting.
        /// </summary>
        public void OneMeetingSync()
        {
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                object item = ThisAddIn.application.ActiveInspector().CurrentItem;
                if (item is AppointmentItem)
                {
                    AppointmentItem appointmentItem = item as AppointmentItem;

                    try
                    {
                        SynchronizationProvider.Instance.SynchronizeMeeting(appointmentItem);

                        MessageBox.Show(locRM.GetString("sMoneOk", cul), locRM.GetString("grp_Schuzky", cul),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("Error while synchronizing appopintment {0}.", appointmentItem.EntryID), ex);

                        MessageBox.Show(locRM.GetString("sMoneErr", cul), locRM.GetString("grp_Schuzky", cul),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// Thread entry for the bulk meeting button.
        /// </summary>
        public void MeetingsSynchronize()
        {
            try
            {
                SynchronizationProvider.Instance.SynchronizeMeetings();
            }
            catch (Exception ex)
            {
                Log.Error("Error synchronization meetings.", ex);
            }
        }

        /// <summary>
        /// Starts MeetingInBrowser on the shared single-item thread; the catch covers only thread
        /// creation and start.
        /// </summary>
        public void btn_Schuzky_openURL(Office.IRibbonControl control)
        {
            try
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tOneItem = new Thread(() => MeetingInBrowser());
                tOneItem.Start();
            }
            catch (Exception ex)
            {
                Log.Error("Error by opening appointment in browser (main).", ex);
            }
        }

        /// <summary>
        /// Mirrors ContactOpenInWeb without the unsaved-item check: sync, read the CRM id as a
        /// Guid, open it only if present.
        /// </summary>
        private void MeetingInBrowser()
        {
            try
            {
                if (ThisAddIn.application.ActiveInspector() != null)
                {
                    object item = ThisAddIn.application.ActiveInspector().CurrentItem;
                    if (item is AppointmentItem)
                    {
                        AppointmentItem appointmentItem = item as AppointmentItem;

                        Guid? crmId = null;

                        try
                        {
                            SynchronizationProvider.Instance.SynchronizeMeeting(appointmentItem);

                            // If sync throws, the id stays null and no page is opened, only the
                            // error box is shown.
                            crmId = MeetingSynchronization.GetCrmIdFromOutlookAppointment(appointmentItem);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(string.Format("Error while synchronizing appointment {0} by showing in browser.",
                                appointmentItem.EntryID), ex);

                            MessageBox.Show(locRM.GetString("sMoneErr", cul), locRM.GetString("grp_Schuzky", cul),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                        try
                        {
                            if (crmId != null)
                            {
                                string url = GetBrowserUrl("Meetings", crmId.Value.ToString());

                                OpenItemInWeb(url);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(string.Format("Error open meeting {0} in browser.",
                                    appointmentItem.EntryID), ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error by opening appointment in browser.", ex);
            }
        }

        #endregion

        //Synchronisation contacs from Outlook
        #region contactButtonActions

        public void btn_Contacts_Click(Office.IRibbonControl control)
        {
            // A second click while the contacts thread runs does nothing; the status display is
            // reset only when a run starts.
            if (tContacts == null || !tContacts.IsAlive)
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tContacts = new Thread(ContactsSynchronize);
                tContacts.Name = "SynchContacts";
                tContacts.Start();
            }
        }

        /// <summary>
        /// No running-thread check: each click starts another single-contact thread and overwrites
        /// tOneItem.
        /// </summary>
        public void btn_One_Contact_Sync(Office.IRibbonControl control)
        {
            try
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tOneItem = new Thread(OneContactSync);
                tOneItem.Start();
            }

            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Opens the mail sender's linked Outlook contact in the CRM; senders without a linked
        /// contact get a warning instead.
        /// </summary>
        public void btn_KontaktEmail_openURL(Office.IRibbonControl control)
        {
            if (ThisAddIn.application.ActiveInspector() == null)
            {
                return;
            }

            MailItem item = ThisAddIn.application.ActiveInspector().CurrentItem as MailItem;
            if (item != null && item.Sender != null)
            {
                // GetContact returns null when the sender's address entry has no Outlook contact
                // behind it.
                ContactItem contactItem = item.Sender.GetContact();

                if (contactItem != null)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    tOneItem = new Thread(() => ContactOpenInWeb(contactItem));
                    tOneItem.Start();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_create_contact_OL", cul),
                        locRM.GetString("err_warning", cul),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// The connect window is non-modal and gets the sender's contact before it is shown.
        /// </summary>
        public void btn_KontaktEmail_connect(Office.IRibbonControl control)
        {
            if (ThisAddIn.application.ActiveInspector() == null)
            {
                return;
            }

            MailItem item = ThisAddIn.application.ActiveInspector().CurrentItem as MailItem;

            if (item != null && item.Sender != null)
            {
                ContactItem contactItem = item.Sender.GetContact();
                if (contactItem != null)
                {
                    contactConnectWindow = new ContactConnectWindow(cul);
                    contactConnectWindow.SetContact(contactItem);
                    contactConnectWindow.Visible = true;
                    contactConnectWindow.Show();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_create_contact_OL", cul),
                    locRM.GetString("err_warning", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same sender lookup as btn_KontaktEmail_openURL, but syncs the contact instead of opening
        /// it.
        /// </summary>
        public void btn_One_KontaktEmail_Sync(Office.IRibbonControl control)
        {
            if (ThisAddIn.application.ActiveInspector() == null)
            {
                return;
            }

            MailItem item = ThisAddIn.application.ActiveInspector().CurrentItem as MailItem;
            if (item != null && item.Sender != null)
            {
                ContactItem contactItem = item.Sender.GetContact();

                if (contactItem != null)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    tOneItem = new Thread(() => OneContactSync(contactItem));
                    tOneItem.Start();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_create_contact_OL", cul),
                    locRM.GetString("err_warning", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// The inspector lookup happens inside KontaktInBrowser on the worker thread, not here.
        /// </summary>
        public void btn_Kontakt_openURL(Office.IRibbonControl control)
        {
            try
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tOneItem = new Thread(KontaktInBrowser);
                tOneItem.Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Opens the connect window without a preset contact.
        /// </summary>
        public void btn_Kontakt_connect(Office.IRibbonControl control)
        {
            contactConnectWindow = new ContactConnectWindow(cul);
            contactConnectWindow.Visible = true;
            contactConnectWindow.Show();
        }

        #endregion

        //Synhronisation tasks from Outlook
        #region tasksButtonActions

        public void btn_Tasks_Click(Office.IRibbonControl control)
        {
            try
            {
                // Same single-run guard as the other bulk buttons, with thread creation wrapped so
                // failures are logged.
                if (tTasks == null || !tTasks.IsAlive)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    tTasks = new Thread(TasksSynchronize);
                    tTasks.Name = "SynchTasks";
                    tTasks.Start();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void btn_One_Task_Sync(Office.IRibbonControl control)
        {
            try
            {
                // Jestliže aktivní prvek je úkol.
                if (ThisAddIn.application.ActiveInspector() != null)
                {
                    object tmpTask = ThisAddIn.application.ActiveInspector().CurrentItem;

                    if (tmpTask is TaskItem)
                    {
                        StatusProvider.Instance.ClearStatus();
                        StatusProvider.Instance.ShowStatus();

                        // The item is captured from the UI thread and passed into the worker;
                        // openInWeb false means sync only.
                        tOneItem = new Thread(() => OneTaskSync(tmpTask as TaskItem, false));
                        tOneItem.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Opens the task of the active inspector in the CRM's web page.
        /// </summary>
        public void btn_Ukol_openURL(Office.IRibbonControl control)
        {
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                TaskItem item = ThisAddIn.application.ActiveInspector().CurrentItem as TaskItem;
                if (item != null)
                {
                    TaskOpenInWeb(item);
                }
            }
        }
        #endregion

        //Create contact in outlook from Email
        #region createContactInOutlookFromMail

        public void btn_create_email_contact(Office.IRibbonControl control)
        {
            // An existing linked contact is opened modally; otherwise a new prefilled contact is
            // displayed via CreateContactInOutlook.
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                MailItem item = ThisAddIn.application.ActiveInspector().CurrentItem as MailItem;
                if (item != null && item.Sender != null)
                {
                    ContactItem contactItem = item.Sender.GetContact();
                    if (contactItem != null)
                    {
                        contactItem.Display(true);
                    }
                    else
                    {
                        CreateContactInOutlook(item);
                    }
                }
            }
        }
        #endregion

        #region CreateTaskFromEmail
        public void btn_CreateTaskFromMail_Click(Office.IRibbonControl control)
        {
            // The check runs before and again just before starting, so no task-from-mail window
            // starts while any single-item thread is alive.
            if (tOneItem == null || !tOneItem.IsAlive)
            {
                if (ThisAddIn.application.ActiveInspector() != null)
                {
                    MailItem item = ThisAddIn.application.ActiveInspector().CurrentItem as MailItem;
                    if (item != null)
                    {
                        if (tOneItem == null || !tOneItem.IsAlive)
                        {
                            StatusProvider.Instance.ClearStatus();
                            StatusProvider.Instance.ShowStatus();

                            tOneItem = new Thread(() => CreateTaskFromMail(item));
                            tOneItem.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Explorer variant: uses the first selected item if it is a mail, with the same
        /// single-item thread guard.
        /// </summary>
        public void ContextCreateTaskFromMail_Click(IRibbonControl control)
        {
            if (tOneItem == null || !tOneItem.IsAlive)
            {
                Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
                if (explorer != null && explorer.Selection != null && explorer.Selection.Count > 0)
                {
                    object item = explorer.Selection[1];
                    if (item != null)
                    {
                        if (item is MailItem)
                        {
                            if (tOneItem == null || !tOneItem.IsAlive)
                            {
                                StatusProvider.Instance.ClearStatus();
                                StatusProvider.Instance.ShowStatus();

                                tOneItem = new Thread(() => CreateTaskFromMail(item as MailItem));
                                tOneItem.Start();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The task window is shown modally on the worker thread only after a successful CRM
        /// connection; on failure it is closed and the user is warned.
        /// </summary>
        private void CreateTaskFromMail(MailItem mailItem)
        {
            if (SingletonServiceCRM.Instance.Connect())
            {
                Forms.TaskFromEmailWindow taskWindow = null;
                try
                {
                    taskWindow = new Forms.TaskFromEmailWindow(mailItem);
                    taskWindow.ShowDialog();
                }
                catch (Exception ex)
                {
                    Log.Error("CreateTaskFromMail error.", ex);

                    if (taskWindow != null)
                    {
                        taskWindow.Close();
                    }

                    MessageBox.Show(locRM.GetString("createTaskError", cul),
                    locRM.GetString("err_warning", cul),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        #endregion

        #region SetSynch/InSetSynch

        /// <summary>
        /// Marks the open mail: adds an empty "SYNC" text property if missing, adds the
        /// "Synchronized" category and saves, then releases the COM objects.
        /// </summary>
        public void btn_SetSynch_one(IRibbonControl control)
        {
            string labelName = "Synchronized";

            //Jestliže není kategorie vytvořena, vytvoří se.
            if (ThisAddIn.application.Session.Categories[labelName] == null)
            {
                ThisAddIn.application.Session.Categories.Add(labelName, OlCategoryColor.olCategoryColorGreen);
            }

            //Aktivní okno e-mailu musí být otevřeno.
            Inspector inspector = control.Context as Microsoft.Office.Interop.Outlook.Inspector;

            if (null != inspector)
            {
                object item = inspector.CurrentItem;
                if (null != item)
                {
                    //Objekt musí být typu mailu.
                    if (item is MailItem)
                    {
                        MailItem mailItem = item as MailItem;

                        UserProperty userProperty = mailItem.UserProperties.Find("SYNC", true);
                        if (userProperty == null)
                        {
                            mailItem.UserProperties.Add("SYNC", OlUserPropertyType.olText);
                        }

                        // Helper.ChangeCategory receives the current category string and returns
                        // the new one; true adds the label.
                        mailItem.Categories = Helper.ChangeCategory(mailItem.Categories, labelName, true);

                        try
                        {
                            mailItem.Save();
                        }
                        finally
                        {
                            // Releases happen in finally so they run even when Save throws, which
                            // then propagates to the ribbon.
                            if (userProperty != null) { Marshal.FinalReleaseComObject(userProperty); }

                            Marshal.FinalReleaseComObject(mailItem.UserProperties);
                            Marshal.FinalReleaseComObject(mailItem);
                            mailItem = null;
                            userProperty = null;
                        }
                    }

                    Marshal.FinalReleaseComObject(item);
                    item = null;
                }

                Marshal.FinalReleaseComObject(inspector);
                inspector = null;
            }
        }

        /// <summary>
        /// Reverse of btn_SetSynch_one: removes the "SYNC" property and the category from this
        /// mail; the category stays in the master list.
        /// </summary>
        public void btn_UnsetSynch_one(IRibbonControl control)
        {
            //Aktivní okno e-mailu musí být otevřeno.
            Inspector inspector = control.Context as Microsoft.Office.Interop.Outlook.Inspector;

            if (null != inspector)
            {
                object item = inspector.CurrentItem;
                if (null != item)
                {
                    //Objekt musí být typu mailu.
                    if (item is MailItem)
                    {
                        MailItem mailItem = item as MailItem;

                        UserProperty userProperty = mailItem.UserProperties.Find("SYNC", true);
                        if (userProperty != null)
                        {
                            userProperty.Delete();
                        }

                        mailItem.Categories = Helper.ChangeCategory(mailItem.Categories, "Synchronized", false);

                        try
                        {
                            mailItem.Save();
                        }
                        finally
                        {
                            if (userProperty != null) { Marshal.FinalReleaseComObject(userProperty); }

                            Marshal.FinalReleaseComObject(mailItem.UserProperties);
                            Marshal.FinalReleaseComObject(mailItem);
                            mailItem = null;
                            userProperty = null;
                        }
                    }

                    Marshal.FinalReleaseComObject(item);
                    item = null;
                }

                Marshal.FinalReleaseComObject(inspector);
                inspector = null;
            }
        }

        /// <summary>
        /// EntryIDs are collected first and the selection objects released, then each mail is
        /// reopened by id and updated.
        /// </summary>
        public void btn_SetSynch_Click(IRibbonControl control)
        {
            List<string> entryIds = new List<string>();

            Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
            if (explorer == null) return;

            // Indexes run from 1 to Count because the Selection collection is 1-based; non-mail
            // items are skipped.
            for (int i = 1; i <= explorer.Selection.Count; i++)
            {
                MailItem mailItem = explorer.Selection[i] as MailItem;

                if (null != mailItem)
                {
                    entryIds.Add(mailItem.EntryID);

                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mailItem);
                    mailItem = null;
                }
            }

            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(explorer.Selection);

            foreach (string id in entryIds)
            {
                SetMailItemSynchronizeProperty(explorer, id);
            }

            // Switching to the first top-level folder and back, with a 500 ms pause on the UI
            // thread, makes the explorer reload the current folder's view.
            MAPIFolder currentFolder = explorer.CurrentFolder;
            MAPIFolder firstFolder = ThisAddIn.application.Session.Folders.GetFirst();

            explorer.CurrentFolder = firstFolder;
            System.Threading.Thread.Sleep(500);
            explorer.CurrentFolder = currentFolder;
        }

        /// <summary>
        /// Tags one mail by EntryID; if Save fails, the item is closed with its changes discarded
        /// instead of raising.
        /// </summary>
        private static void SetMailItemSynchronizeProperty(Explorer explorer, string id)
        {
            const string labelName = "Synchronized";

            // GetItemFromID reopens the item by its EntryID in the explorer's session.
            MailItem mailItem = explorer.Session.GetItemFromID(id) as MailItem;

            UserProperty userProperty = mailItem.UserProperties.Find("SYNC", true);
            if (userProperty == null)
            {
                mailItem.UserProperties.Add("SYNC", OlUserPropertyType.olText);
            }

            mailItem.Categories = Helper.ChangeCategory(mailItem.Categories, labelName, true);

            try
            {
                mailItem.Save();
            }
            catch (Exception)
            {
                mailItem.Close(OlInspectorClose.olDiscard);
            }
            finally
            {
                if (userProperty != null)
                {
                    Marshal.FinalReleaseComObject(userProperty);
                }

                if (mailItem != null)
                {
                    Marshal.FinalReleaseComObject(mailItem.UserProperties);
                    Marshal.FinalReleaseComObject(mailItem);
                }

                mailItem = null;
                userProperty = null;
            }
        }

        /// <summary>
        /// Bulk counterpart of btn_UnsetSynch_one with the same collect-then-reopen pattern and the
        /// same folder refresh at the end.
        /// </summary>
        public void btn_UnsetSynch_Click(IRibbonControl control)
        {
            List<string> entryIds = new List<string>();

            Explorer explorer = Globals.ThisAddIn.Application.ActiveExplorer();
            if (explorer == null) return;

            for (int i = 1; i <= explorer.Selection.Count; i++)
            {
                MailItem mailItem = explorer.Selection[i] as MailItem;

                if (null != mailItem)
                {
                    entryIds.Add(mailItem.EntryID);

                    Marshal.ReleaseComObject(mailItem);
                    mailItem = null;
                }
            }

            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(explorer.Selection);

            foreach (string id in entryIds)
            {
                MailItem mailItem = explorer.Session.GetItemFromID(id) as MailItem;
                UserProperty userProperty = mailItem.UserProperties.Find("SYNC", true);

                if (userProperty != null)
                {
                    userProperty.Delete();
                }

                mailItem.Categories = Helper.ChangeCategory(mailItem.Categories, "Synchronized", false);

                try
                {
                    mailItem.Save();
                }
                catch (Exception)
                {
                    // A failed save is discarded as in SetMailItemSynchronizeProperty, and the
                    // release calls below still run.
                    mailItem.Close(OlInspectorClose.olDiscard);
                }

                if (userProperty != null)
                {
                    Marshal.FinalReleaseComObject(userProperty);
                }

                Marshal.FinalReleaseComObject(mailItem.UserProperties);
                Marshal.ReleaseComObject(mailItem);
                mailItem = null;
                userProperty = null;
            }

            MAPIFolder currentFolder = explorer.CurrentFolder;
            MAPIFolder firstFolder = ThisAddIn.application.Session.Folders.GetFirst();

            explorer.CurrentFolder = firstFolder;
            System.Threading.Thread.Sleep(500);
            explorer.CurrentFolder = currentFolder;
        }
        #endregion

        //Emails
        #region emailsButtonActions

        public void btn_Email_one_sync(Office.IRibbonControl control)
        {

            // Jestliže aktivní prvek je Email.
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                // The current item is captured on the UI thread; the sync thread then shows the
                // e-mail dialog for it.
                object tmpMail = ThisAddIn.application.ActiveInspector().CurrentItem;

                if (tmpMail is MailItem)
                {
                    StatusProvider.Instance.ClearStatus();
                    StatusProvider.Instance.ShowStatus();

                    tOneItem = new Thread(() => OneEmailSync(tmpMail as MailItem, false));
                    tOneItem.Start();
                }
            }
        }

        /// <summary>
        /// Opens the e-mail of the active inspector in the CRM's web page.
        /// </summary>
        public void btn_Email_openURL(Office.IRibbonControl control)
        {
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                MailItem item = ThisAddIn.application.ActiveInspector().CurrentItem as MailItem;
                if (item != null)
                {
                    EmailOpenInWeb(item);
                }
            }
        }

        public void btn_Emails_Click(Office.IRibbonControl control)
        {
            // Single-run guard for the bulk e-mail thread.
            if (tEmails == null || !tEmails.IsAlive)
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tEmails = new Thread(MailsSynchronize);
                tEmails.Name = "SynchMails";
                tEmails.Start();
            }
        }

        #endregion
        //Synchronisation meetings from Outlook
        #region meetingsButtonActions

        public void btn_Schuzky_one_sync(Office.IRibbonControl control)
        {
            // No running-thread check; the inspector is read inside OneMeetingSync on the new
            // thread.
            try
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tOneItem = new Thread(OneMeetingSync);
                tOneItem.Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void btn_Meetings_Click(Office.IRibbonControl control)
        {
            // Single-run guard for the bulk meeting thread.
            if (tMeetings == null || !tMeetings.IsAlive)
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tMeetings = new Thread(MeetingsSynchronize);
                tMeetings.Name = "SynchMeetingu";
                tMeetings.Start();
            }
        }
        #endregion

        #region Configuration

        /// <summary>
        /// Show configuration window.
        /// </summary>
        public void btn_Konfigurace_Click(IRibbonControl control)
        {
            if (!string.IsNullOrEmpty(Properties.Settings.Default.Hash))
            {
                InsertPasswordWindow passwordWindow = new InsertPasswordWindow();
                passwordWindow.ShowDialog();

                if (!passwordWindow.ReturnValue)
                {
                    MessageBox.Show(locRM.GetString("err_wrong_admin_password", cul),
                       locRM.GetString("err_warning", cul),
                       MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }
            }

            try
            {
                // A new modal configuration window is created for each click; the field keeps the
                // last one.
                configuration = new Configuration();
                configuration.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Error("Chyba pri nacitani GUI Konfigurace\n", ex);
            }
        }

        #endregion

        /// <summary>
        /// BUTTON ACTION
        /// Zobrazuje okno o aplikaci.
        /// </summary>
        /// <param name="control"></param>
        public void btn_About_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            if (aboutWindow == null || aboutWindow.IsDisposed)
            {
                aboutWindow = new AboutWindow();
            }

            if (aboutWindow != null && !aboutWindow.Visible)
            {
                aboutWindow.Show();
            }
        }

        /// <summary>
        /// BUTTON ACTION
        /// Odešle zprávu (e-mail) s informacemi o pluginu.
        /// </summary>
        /// <param name="control"></param>
        public void btn_Debug_Click(Microsoft.Office.Core.IRibbonControl control)
        {
            // Names of settings removed from the config copy before it is attached.
            string[] remItems = { "LdapPassword", "LicenseKey", "SugarPassword", "SugarSessionID", "tbProxyPwd" };

            try
            {
                MailItem oEmail = ThisAddIn.application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
                oEmail.Subject = locRM.GetString("DebugEmailSubject", cul);
                oEmail.To = Torratia.Properties.Settings.Default.DebugEmailContact;
                oEmail.Body = locRM.GetString("DebugEmailBody", cul);

                // The add-in's Logs folder under the user profile; a missing folder makes GetFiles
                // throw, which reaches the catch.
                DirectoryInfo dirInfo = new DirectoryInfo(Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\ACMARK\Outlook_plugin\Logs"));

                foreach (FileInfo logFile in dirInfo.GetFiles("*.log"))
                {
                    oEmail.Attachments.Add(logFile.FullName);
                }

                // Odstraníme informace týkající se hesel před přiložením.
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                if (configFile != null)
                {
                    // Jako bezpečnostní opatření ukládáme config jako nový soubor.
                    string configCopyPath = string.Format("{0}.txt", configFile.FilePath);
                    // The settings are written to a new file with ".txt" added to the path, so the
                    // stripping below never touches the live config.
                    configFile.SaveAs(configCopyPath);

                    XmlDocument xmlFile = new XmlDocument();
                    // A null resolver stops the document from loading any external resources while
                    // parsing.
                    xmlFile.XmlResolver = null;
                    xmlFile.Load(configCopyPath);

                    foreach (string remItem in remItems)
                    {
                        // Odstranění položky typu: <setting name="cbBrowser" serializeAs="String"><value>Google Chrome</value></setting>
                        XmlNode node = xmlFile.SelectSingleNode(string.Format("//setting[@name='{0}']", remItem));
                        if (node != null)
                        {
                            node.ParentNode.RemoveChild(node);
                        }
                    }

                    xmlFile.Save(configCopyPath);

                    // Attachments.Add stores the file's content in the message, so the copy can be
                    // deleted immediately afterwards.
                    oEmail.Attachments.Add(configCopyPath);

                    if (File.Exists(configCopyPath))
                    {
                        File.Delete(configCopyPath);
                    }
                }

                oEmail.Display(true);
                oEmail.GetInspector.Activate();
            }
            catch (Exception ex)
            {
                Log.Error("Error by sending debug info.", ex);

                throw ex;
            }
        }

        /// <summary>
        /// After a Yes confirmation, removes the "CRMID" and "ACMID" properties from the first
        /// selected appointment or meeting item and saves it; other item types are left unchanged.
        /// </summary>
        public void DeleteIds(Office.IRibbonControl control)
        {
            if (System.Windows.Forms.MessageBox.Show(locRM.GetString("delete_meeting_ids_text", cul),
                locRM.GetString("delete_meeting_ids_title", cul), MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                Explorer activeExplorer = Globals.ThisAddIn.Application.ActiveExplorer();
                if (activeExplorer == null || (activeExplorer.Selection == null) || (activeExplorer.Selection.Count < 1))
                {
                    return;
                }

                object item = activeExplorer.Selection[1];

                UserProperty userPropertyCrmId = null;
                UserProperty userPropertyAcmId = null;

                if (item is AppointmentItem)
                {
                    AppointmentItem appItem = item as AppointmentItem;

                    // Either property may be absent; Find returns null and that deletion is
                    // skipped.
                    userPropertyCrmId = appItem.UserProperties.Find("CRMID", true);
                    userPropertyAcmId = appItem.UserProperties.Find("ACMID", true);

                }
                else if (item is MeetingItem)
                {
                    MeetingItem metItem = item as MeetingItem;

                    userPropertyCrmId = metItem.UserProperties.Find("CRMID", true);
                    userPropertyAcmId = metItem.UserProperties.Find("ACMID", true);
                }

                if (userPropertyCrmId != null)
                {
                    userPropertyCrmId.Delete();
                }

                if (userPropertyAcmId != null)
                {
                    userPropertyAcmId.Delete();
                }

                // The item is saved only for the two handled types, so an unhandled type is never
                // written.
                if (item is AppointmentItem)
                {
                    (item as AppointmentItem).Save();
                }
                else if (item is MeetingItem)
                {
                    (item as MeetingItem).Save();
                }
            }
        }

        //AutomaticSynchronisation
        #region autoSync

        /// <summary>
        /// SYNCHRONIZACE OBOU SMEREM.
        /// </summary>
        /// <param name="control"></param>
        public void btn_All_Click(Office.IRibbonControl control)
        {
            // Single-run guard for the sync-all thread; IsAnyThreadAlive also disables the button
            // while it runs.
            if (tAllSync == null || !tAllSync.IsAlive)
            {
                StatusProvider.Instance.ClearStatus();
                StatusProvider.Instance.ShowStatus();

                tAllSync = new Thread(All_sync);
                tAllSync.Name = "SyncAll";
                tAllSync.Start();
            }
        }

        /// <summary>
        /// Thread entry for syncing everything; errors are logged.
        /// </summary>
        public void All_sync()
        {
            try
            {
                SynchronizationProvider.Instance.SynchronizeAll();
            }
            catch (Exception e)
            {
                Log.Error("Error synchronization all.", e);
            }
        }

        /// <summary>
        /// Public entry for the automatic sync mode; it is not called from inside this class.
        /// </summary>
        public void AutomaticSync_Start()
        {
            try
            {
                // Zajišťuje komunikaci mezi webem a Outlook
                SynchronizationProvider.Instance.SynchronizeAllAutomatic();
            }
            catch (Exception e)
            {
                Log.Error("Error automatic synchronization", e);
            }
        }

        #endregion

        #endregion

        #region Helper-Methos

        /// <summary>
        /// Configuration.browsers maps executable names (keys) to display names (values); one
        /// display name is mapped to a fixed executable, others to the first key with that value,
        /// and unknown names to an empty string.
        /// </summary>
        private string GetBrowserExe(string BrowserName)
        {
            if (Configuration.browsers.ContainsValue(BrowserName))
            {
                if (BrowserName.Equals("Google Chrome"))
                {
                    return "chrome.exe";
                }
                else
                {
                    return Configuration.browsers.FirstOrDefault(x => x.Value == BrowserName).Key;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Re-reads the Language setting and refreshes cul so later lookups use the new language;
        /// an empty setting falls back to "cs" without the registry or UI-culture steps the
        /// constructor uses.
        /// </summary>
        public void SetCultureInfo()
        {
            string currentLang = Properties.Settings.Default.Language;
            if (!currentLang.Equals(String.Empty))
            {
                cul = System.Globalization.CultureInfo.CreateSpecificCulture(currentLang);
            }
            else
            {
                cul = System.Globalization.CultureInfo.CreateSpecificCulture("cs");
            }
        }

        /// <summary>
        /// Reads an XML resource from embedded resources.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        private static string GetResourceText(string resourceName)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Vrací informaci, zda se jedná o nově založený e-mailový záznam.
        /// </summary>
        /// <returns></returns>
        private bool IsNewMail()
        {
            Inspector inspector = Globals.ThisAddIn.Application.ActiveInspector();

            if (inspector != null && inspector.CurrentItem != null)
            {
                object item = inspector.CurrentItem;
                if (item is MailItem)
                {
                    return ((MailItem)item).EntryID == null;
                }
            }

            return false;
        }

        /// <summary>
        /// Vrací informaci, zda se jedná o nově založený úkolový záznam.
        /// </summary>
        /// <returns></returns>
        private bool IsNewTask()
        {
            Inspector inspector = Globals.ThisAddIn.Application.ActiveInspector();

            if (inspector != null && inspector.CurrentItem != null)
            {
                object item = inspector.CurrentItem;
                if (item is TaskItem)
                {
                    return ((TaskItem)item).EntryID == null;
                }
            }


            return false;
        }

        /// <summary>
        /// Vrací informaci, zda se jedná o nově založený kontaktní záznam.
        /// </summary>
        /// <returns></returns>
        private bool IsNewContact()
        {
            Inspector inspector = Globals.ThisAddIn.Application.ActiveInspector();

            if (inspector != null && inspector.CurrentItem != null)
            {
                object item = inspector.CurrentItem;
                if (item is ContactItem)
                {
                    return ((ContactItem)item).EntryID == null;
                }
            }


            return false;
        }

        /// <summary>
        /// Checks the shared single-item thread and every bulk thread; tOneItem only reflects the
        /// most recently started single-item action.
        /// </summary>
        private bool IsAnyThreadAlive()
        {
            if (tOneItem != null && tOneItem.IsAlive)
            {
                return true;
            }

            if (tMeetings != null && tMeetings.IsAlive)
            {
                return true;
            }

            if (tContacts != null && tContacts.IsAlive)
            {
                return true;
            }

            if (tEmails != null && tEmails.IsAlive)
            {
                return true;
            }

            if (tTasks != null && tTasks.IsAlive)
            {
                return true;
            }

            if (tAllSync != null && tAllSync.IsAlive)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: base B, module "Contacts", id "42" gives
        /// "B/index.php?action=DetailView&amp;module=Contacts&amp;record=42", or
        /// "F/#detail/Contacts/42" with front-end base F when CoripoFrontEnd is on.
        /// </summary>
        private string GetBrowserUrl(string module, string id)
        {
            if (Properties.Settings.Default.CoripoFrontEnd == false)
            {
                return string.Format(sugarDefaultUrl, Properties.Settings.Default.SugarUrl, module, id);
            }
            else
            {
                return string.Format(coripoUrl, Properties.Settings.Default.SugarUrlFront, module, id);
            }
        }

        #endregion
    }
}
