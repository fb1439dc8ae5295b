/*
 * Moves the Configuration form's state between controls and two settings stores,
 * Properties.Settings.Default and Properties.GUI.Default. LoadGUISettings fills the controls and
 * reruns several CheckedChanged handlers so that dependent controls match. Where no Outlook folder
 * was chosen yet, it takes the default calendar, contacts or tasks folder from the running Outlook
 * session and records that folder's IDs. It also picks a language, then saves both stores so the
 * values it filled in persist. SaveGUISettings writes the controls back, hashes the admin
 * password, encrypts the proxy password, saves, and then refreshes the ribbon and the logger
 * level.
 */
using Microsoft.Win32;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Torratia
{
    public partial class Configuration : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads both stores into the form and needs an open Outlook session through
        /// ThisAddIn.application, since the folder fallbacks query it. Radio buttons are assigned
        /// one after another, so with WinForms auto-check, a later true in the same container
        /// unchecks an earlier one.
        /// </summary>
        public void LoadGUISettings()
        {
            if (!String.IsNullOrEmpty(Properties.Settings.Default.SugarPassword))
            {
                // The stored password never reaches the text box; FakePassword only marks that one
                // exists.
                tbPassword.Text = Properties.Settings.Default.FakePassword;
            }
            cbTrustCert.Checked = Properties.GUI.Default.cbTrustCert;
            // Setting Checked to its current value raises no CheckedChanged, so the handler is
            // called directly to apply whatever it derives from cbTrustCert.
            cbTrustCert_CheckedChanged(null, null);
            // FindStringExact returns -1 when the stored text matches no item, which leaves the
            // combo box with no selection.
            cbSecurityProtocol.SelectedIndex = cbSecurityProtocol.FindStringExact(Properties.GUI.Default.cbSecurityProtocol);
            tbUrlFront.Text = Properties.Settings.Default.SugarUrlFront;
            tbUrlCRM.Text = Properties.Settings.Default.SugarUrl;
            tbUser.Text = Properties.Settings.Default.SugarUser;
            cbLDAP.Checked = Properties.GUI.Default.cbLDAP;
            cbProxy.Checked = Properties.GUI.Default.cbProxy;
            cbProxy_CheckedChanged(null, null);
            tbProxyPort.Text = Properties.Settings.Default.tbProxyPort;
            if (!String.IsNullOrEmpty(Properties.Settings.Default.tbProxyPwd))
            {
                // Decrypt must get the same key argument that Encrypt uses in SaveGUISettings, or
                // a stored proxy password can no longer be read back.
                tbProxyPwd.Text = Helper.Decrypt(Properties.Settings.Default.tbProxyPwd, "PROXY_PASSWORD_KEY_PLACEHOLDER");
            }
            tbProxyUrl.Text = Properties.Settings.Default.tbProxyUrl;
            tbProxyUserName.Text = Properties.Settings.Default.tbProxyUserName;

            // Nastavení UI elementů na základě načtených dat.
            if (!Properties.GUI.Default.tbLDAP.Equals(String.Empty))
            {
                // Shows FakePassword, not the stored LDAP value, when the GUI store holds one.
                tbLDAP.Text = Properties.Settings.Default.FakePassword;
            }
            // The LDAP text box and algorithm box are usable only while cbLDAP is checked.
            tbLDAP.Enabled = (cbLDAP.Checked);
            cbAlgorithm.Enabled = (cbLDAP.Checked);

            // Meetingy
            rbMSynchronize.Checked = Properties.GUI.Default.rbMSynchronize;
            rbMeetBack.Checked = Properties.GUI.Default.rbMeetBack;
            rbMeetFrom.Checked = Properties.GUI.Default.rbMeetFrom;
            rbMeetAll.Checked = Properties.GUI.Default.rbMeetAll;
            rbMfromCRM.Checked = Properties.GUI.Default.rbMfromCRM;
            rbMprivateNesynch.Checked = Properties.GUI.Default.rbMprivateNesynch;
            rbMprivatePartSynch.Checked = Properties.GUI.Default.rbMprivatePartSynch;
            rbMprivateSynch.Checked = Properties.GUI.Default.rbMprivateSynch;
            rbMfromOutlook.Checked = Properties.GUI.Default.rbMfromOutlook;
            cbMoutlookLet.Checked = Properties.GUI.Default.cbMoutlookLet;
            cbMdescription.Checked = Properties.GUI.Default.cbMdescription;
            cbMCrmLet.Checked = Properties.GUI.Default.cbMCrmLet;
            cbCustomId.Checked = Properties.GUI.Default.cbMeetingCustomIds;
            int meetingsDays = 0;
            // The day count is shown only in back-days mode and only if it parses; for example a
            // stored " 07" becomes "7", while "abc" or another mode leaves the designer's text in
            // place.
            if (rbMeetBack.Checked && Int32.TryParse(Properties.GUI.Default.tbMeetDays, out meetingsDays))
                tbMeetDays.Text = meetingsDays.ToString();

            //a pokud je privatni casti patra a pokud neni, tak tuto casti zablokovat
            if (!rbMprivatePartSynch.Checked)
            {
                // The subject box is disabled unless partial sync of private meetings is chosen;
                // nothing here re-enables it.
                tbMSubject.Enabled = false;
            }
            tbMSubject.Text = Properties.GUI.Default.tbMSubject;
            // DateTime.MinValue is the unset value, and a DateTimePicker rejects dates below its
            // MinDate, so the picker keeps its own value in that case.
            if (!Properties.GUI.Default.dtPickerMeeting.Equals(DateTime.MinValue))
            {
                dtPickerMeeting.Value = Properties.GUI.Default.dtPickerMeeting;
            }
            
            // An unset last-sync date shows an empty box instead of MinValue.
            if (!Properties.Settings.Default.MeetingsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
            {
                tbMLastSynch.Text = Properties.Settings.Default.MeetingsLastSynchronizationDateInOutlook.ToString();
            }
            else { tbMLastSynch.Text = String.Empty; }

            // With no stored folder name, the default Outlook calendar is used and its EntryID and
            // StoreID go into Settings; the Save call at the end of this method persists them.
            if (Properties.GUI.Default.tbMFolderText.Equals(String.Empty))
            {
                Outlook.Folder meetingFolder = ThisAddIn.application.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar) as Outlook.Folder;
                Properties.Settings.Default.OLmeetingsEntryID = meetingFolder.EntryID;
                Properties.Settings.Default.OLmeetingsStoreID = meetingFolder.StoreID;
                tbMFolder.Text = meetingFolder.Name;
            }
            else
            {
                tbMFolder.Text = Properties.GUI.Default.tbMFolderText;
            }

            // Kontakty
            if (!Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
            {
                tbCLastSynch.Text = Properties.Settings.Default.ContactsLastSynchronizationDateInOutlook.ToString();
            }
            else { tbCLastSynch.Text = String.Empty; }
            // The same fallback as for meetings, using the default contacts folder.
            if (String.IsNullOrEmpty(Properties.GUI.Default.tbCFolderText))
            {
                Outlook.Folder contactsFolder = ThisAddIn.application.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts) as Outlook.Folder;
                Properties.Settings.Default.OLcontactsEntryID = contactsFolder.EntryID;
                Properties.Settings.Default.OLcontactsStoreID = contactsFolder.StoreID;
                tbCFolder.Text = contactsFolder.Name;
            }
            else
            {
                tbCFolder.Text = Properties.GUI.Default.tbCFolderText;
            }
            rbCSynchronize.Checked = Properties.GUI.Default.rbCSynchronize;
            rbCfromCRM.Checked = Properties.GUI.Default.rbCfromCRM;
            rbCfromOutlook.Checked = Properties.GUI.Default.rbCfromOutlook;
            cbC_AccUpdate.Checked = Properties.GUI.Default.cbC_AccUpdate;
            cbC_AccNew.Checked = Properties.GUI.Default.cbC_AccNew;
            cbC_CreateFirm.Checked = Properties.GUI.Default.cbC_CreateFirm;
            cbC_SyncNew.Checked = Properties.GUI.Default.cbC_SyncNew_checked;

            cbContactsLet.Checked = Properties.GUI.Default.cbContactsLet;
            cbContactsPrivate.Checked = Properties.GUI.Default.cbContactsPrivate;

            // Emaily
            InitMaillabelList(Properties.Settings.Default.MailsInputFolders, emailsInputFolder, lbInputMails);
            InitMaillabelList(Properties.Settings.Default.MailsOutputFolders, emailsOutputFolder, lbOutputMails);

            if (!Properties.Settings.Default.EmailsLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
            {
                tbMailsLastSync.Text = Properties.Settings.Default.EmailsLastSynchronizationDateInOutlook.ToString();
            }
            else { tbMailsLastSync.Text = String.Empty; }
            int maildays = 0;
            // Unlike meetings and tasks, the mail day count is filled whenever it parses, whatever
            // mode is selected.
            if (Int32.TryParse(Properties.GUI.Default.tbMailDays, out maildays))
            {
                tbMailDays.Text = maildays.ToString();
            }
            cbMailConversation.Checked = Properties.GUI.Default.cbMailConversation;
            rbMailBack.Checked = Properties.GUI.Default.rbMailBack;
            rbMailfrom.Checked = Properties.GUI.Default.rbMailfrom;
            cbAutomaticMailConversation.Checked = Properties.GUI.Default.cbAutomaticMailConversation;
            cbInputMailsSubfolders.Checked = Properties.GUI.Default.cbInputMailsSubfolders;
            cbOutputMailsSubfolders.Checked = Properties.GUI.Default.cbOutputMailsSubfolders;
            // Exactly one date control stays usable: back-days mode disables the picker, otherwise
            // the day box is disabled.
            if (rbMailBack.Checked) { dtPickerEmail.Enabled = false; }
            else { tbMailDays.Enabled = false; }
            if (!Properties.GUI.Default.dtPickerEmail.Equals(DateTime.MinValue))
            {
                dtPickerEmail.Value = Properties.GUI.Default.dtPickerEmail;
            }
            cb_accMail.Checked = Properties.GUI.Default.cb_accMail;

            //Automatizace
            rbAutDaily.Checked = Properties.GUI.Default.rbAutDaily;
            cbAutPo.Checked = Properties.GUI.Default.cbAutPo;
            cbAutUt.Checked = Properties.GUI.Default.cbAutUt;
            cbAutSt.Checked = Properties.GUI.Default.cbAutSt;
            cbAutCt.Checked = Properties.GUI.Default.cbAutCt;
            cbAutPa.Checked = Properties.GUI.Default.cbAutPa;
            cbAutSo.Checked = Properties.GUI.Default.cbAutSo;
            cbAutNe.Checked = Properties.GUI.Default.cbAutNe;
            rbAutPeriod.Checked = Properties.GUI.Default.rbAutPeriod;
            // The period field is usable only while rbAutPeriod is checked.
            tbAutPerDays.Enabled = rbAutPeriod.Checked;
            tbAutPerDays.Text = Properties.GUI.Default.tbAutPerDays;
            cbAutStart.Checked = Properties.GUI.Default.cbAutStart;
            cbAutMinutes.Checked = Properties.GUI.Default.cbAutMinutes;
            // Reads the stored value, which equals the cbAutMinutes state set on the line above.
            tbAutMinutes.Enabled = Properties.GUI.Default.cbAutMinutes;
            tbAutMinutes.Text = Properties.GUI.Default.tbAutMinutes;
            cbAutContacts.Checked = Properties.GUI.Default.cbAutContacts;
            cbAutMeetings.Checked = Properties.GUI.Default.cbAutMeetings;
            cbAutEmail.Checked = Properties.GUI.Default.cbAutEmail;
            cbAutTasks.Checked = Properties.GUI.Default.cbAutTasks;
            cbAutomat.Checked = Properties.GUI.Default.cbAutomat;
            cbAutMinimized.Checked = Properties.GUI.Default.cbAutMinimized;
            // Called directly so the daily or period dependent controls follow the loaded state,
            // since assignments may not have raised the event.
            rbAutDaily_CheckedChanged(null, null);
            // All automation options are disabled while cbAutomat is unchecked.
            gbAutomSettings.Enabled = cbAutomat.Checked;
            if (!Properties.Settings.Default.AutomaticLastSynchronization.Equals(DateTime.MinValue))
            {
                // Only the date is shown here, while the other last-sync boxes use ToString and
                // include the time.
                tbAutLastSynch.Text = Properties.Settings.Default.AutomaticLastSynchronization.ToShortDateString();
            }
            else
                tbAutLastSynch.Text = String.Empty;

            // Úkoly
            rbTSynchro.Checked = Properties.GUI.Default.rbTSynchro;
            rbTaskBack.Checked = Properties.GUI.Default.rbTaskBack;
            rbTaskFrom.Checked = Properties.GUI.Default.rbTaskFrom;
            rbTaskAll.Checked = Properties.GUI.Default.rbTaskAll;
            rbTfromCRM.Checked = Properties.GUI.Default.rbTfromCRM;
            rbTfromOutlook.Checked = Properties.GUI.Default.rbTfromOutlook;
            cbPrivatTask.Checked = Properties.GUI.Default.cbPrivatTask;
            cbTaskCreateInOutlook.Checked = Properties.GUI.Default.cbTaskCreateInOutlook;
            cbToutlookLet.Checked = Properties.GUI.Default.cbToutlookLet;
            cbTcrmLet.Checked = Properties.GUI.Default.cbTcrmLet;
            int taskDays = 0;
            // The same back-days rule as for meetings, using the task day count.
            if (rbTaskBack.Checked && Int32.TryParse(Properties.GUI.Default.tbTaskDays, out taskDays))
                tbTaskDays.Text = taskDays.ToString();

            // The task start date comes from the Settings store, not the GUI store.
            if (!Properties.Settings.Default.TasksSynchronizateFrom.Equals(DateTime.MinValue))
            {
                dtPickerTask.Value = Properties.Settings.Default.TasksSynchronizateFrom;
            }
            if (!Properties.Settings.Default.TasksLastSynchronizationDateInOutlook.Equals(DateTime.MinValue))
            {
                tbTLastSynch.Text = Properties.Settings.Default.TasksLastSynchronizationDateInOutlook.ToString();
            }
            else { tbTLastSynch.Text = string.Empty; }
            // The same fallback as for meetings, using the default tasks folder; the text box here
            // is named tbTfolderText.
            if (String.IsNullOrEmpty(Properties.GUI.Default.tbTfolderText))
            {
                Outlook.Folder taskFolder = ThisAddIn.application.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks) as Outlook.Folder;
                Properties.Settings.Default.OLtasksEntryID = taskFolder.EntryID;
                Properties.Settings.Default.OLtasksStoreID = taskFolder.StoreID;
                tbTfolderText.Text = taskFolder.Name;
            }
            else
            {
                tbTfolderText.Text = Properties.GUI.Default.tbTfolderText;
            }
            // Jazyk.
            if (String.IsNullOrEmpty(Properties.Settings.Default.Language))
            {
                // Language is set only when none is stored, so an existing choice is kept. The UI
                // culture's two-letter code is used if it is one of the six supported codes,
                // otherwise "en"; for example "de" stays and "fr" becomes "en".
                String currentLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToString();
                if (!currentLanguage.Equals("cs") && !currentLanguage.Equals("en") && !currentLanguage.Equals("de") && !currentLanguage.Equals("pl") && !currentLanguage.Equals("es") && !currentLanguage.Equals("it"))
                {
                    currentLanguage = "en";
                    
                }
                Properties.Settings.Default.Language = currentLanguage;
            }

            // Heslo k administrátorskému nastavení.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.Hash))
            {
                // SaveGUISettings compares the box to FakePassword, so leaving this text untouched
                // keeps the existing hash.
                tbAdminPassword.Text = Properties.Settings.Default.FakePassword;
            }

            // Naplnění seznamu povolených položek pro uživatele.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.Allow) && Properties.Settings.Default.Allow.Length == 4)
            {
                // Allow holds four '0'/'1' characters for contacts, meetings, tasks and emails, in
                // that order, as SaveGUISettings builds it; "1010" checks contacts and tasks. Any
                // other length leaves the four boxes as they are.
                cbAllowContacts.Checked = Properties.Settings.Default.Allow[0].Equals('1');
                cbAllowMeeting.Checked = Properties.Settings.Default.Allow[1].Equals('1');
                cbAllowTasks.Checked = Properties.Settings.Default.Allow[2].Equals('1');
                cbAllowEmails.Checked = Properties.Settings.Default.Allow[3].Equals('1');
            }

            // Licenční klíč.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.LicenseKey))
            {
                tbLicenseKey.Text = Properties.Settings.Default.LicenseKey;
            }

            // Nastavení Checkbox rezimu.
            cbDebugMode.Checked = Properties.Settings.Default.DebugMode;

            // Poslední check.
            cbAlgorithm.SelectedIndex = 0;

            // Nastavení comboBoxu jazyka.
            SetLanguageComboBox();

            // Nastavení comboBoxu nalezených aplikací akceptujících mailto.
            SetBrowserComboBox();

            // Ostatní
            if (Properties.Settings.Default.CoripoFrontEnd)
            {
                // The Coripo front end shows the front-end URL label and box; Sugar hides them.
                rbCoripo.Checked = true;
                rbSugar.Checked = false;
lblUrlFront.Visible = true;
                tbUrlFront.Visible = true;
            }
else {
                rbCoripo.Checked = false;
                rbSugar.Checked = true;
lblUrlFront.Visible = false;
                tbUrlFront.Visible = false;
            }
            // The two hash radio buttons are set as opposites from UseSHA.
            rbSHA.Checked = Properties.Settings.Default.UseSHA;
            rbMD5.Checked = !Properties.Settings.Default.UseSHA;

            // Both stores are saved so that values filled in during loading, such as default
            // folder IDs and the language, persist.
            Properties.Settings.Default.Save();
            Properties.GUI.Default.Save();
        }


        /// <summary>
        /// Each row must have "EntryID" and "StoreID" columns. A row whose folder can't be
        /// resolved, or whose EntryID is already a key in the dictionary, is skipped, so the list
        /// box and dictionary never hold duplicates and stay in step. A null table adds nothing.
        /// </summary>
        public void InitMaillabelList(DataTable dataTable, Dictionary<string, string> emailsFolder, ListBox listBox)
        {
            if (dataTable != null)
            {
                foreach (DataRow emailRow in dataTable.Rows)
                {
                    Microsoft.Office.Interop.Outlook.Folder emailFolder = null;
                    try
                    {
                        // The `as` cast yields null when the ID resolves to something other than a
                        // Folder, and such an item is skipped below.
                        emailFolder = ThisAddIn.application.Session.GetFolderFromID(emailRow["EntryID"].ToString(), emailRow["StoreID"].ToString()) as Microsoft.Office.Interop.Outlook.Folder;
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        // The folder no longer exists or its store is not open: it is not listed.
                        Log.Error(ex);
                    }
                    if (emailFolder != null && !emailsFolder.ContainsKey(emailFolder.EntryID))
                    {
                        // The list box shows FolderPath, while the dictionary maps EntryID to
                        // StoreID.
                        listBox.Items.Add(emailFolder.FolderPath);
                        emailsFolder.Add(emailFolder.EntryID, emailFolder.StoreID);
                    }
                }
                dataTable = GetDataTableFromDictionary(emailsFolder);
            }
        }

        /// <summary>
        /// Lists only the browser registry subkeys that are keys in the browsers dictionary, using
        /// their mapped display names, and selects the one matching the saved cbBrowser value.
        /// _comboBoxIndex follows the index of the last added item; for subkeys A (unknown), B and
        /// C (known, saved), the items are [B, C] and index 1 is selected.
        /// </summary>
        private void SetBrowserComboBox()
        {
            // The WOW6432Node path is tried first; if it is missing, the plain path is used, and
            // if both are missing the list is empty.
            RegistryKey registry = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Clients\\StartMenuInternet");
            if (registry == null) { registry = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet"); }
            string[] subKeyNames = registry != null ? registry.GetSubKeyNames() : new string[0];
            // The key is closed once the subkey names are copied, since nothing else is read from
            // it.
            registry?.Dispose();
            cbBrowser.Items.Clear();

            int _comboBoxIndex = -1;

            foreach (string browserKeyName in subKeyNames)
            {
                if (browsers.ContainsKey(browserKeyName))
                {
                    String _browser = browsers[browserKeyName];
                    cbBrowser.Items.Add(_browser);
                    _comboBoxIndex++;
                    if (!String.IsNullOrEmpty(Properties.GUI.Default.cbBrowser) && _browser.Equals(Properties.GUI.Default.cbBrowser))
                    {
                        cbBrowser.SelectedIndex = _comboBoxIndex;
                    }
                }
            }

            // The saved browser is cleared only when the key has no subkeys at all; if subkeys
            // exist but none is known, the saved value stays but nothing is selected.
            if (subKeyNames.Count() <= 0)
            {
                Properties.GUI.Default.cbBrowser = String.Empty;
            }
        }

        /// <summary>
        /// Assumes the combo box items are ordered cs, en, de, pl, es, it. An unknown stored code
        /// is replaced by "cs", unlike the "en" fallback LoadGUISettings uses when no language is
        /// stored.
        /// </summary>
        private void SetLanguageComboBox()
        {
            switch (Properties.Settings.Default.Language)
            {
                case "cs":
                    {
                        cbLanguage.SelectedIndex = 0;
                        break;
                    }
                case "en":
                    {
                        cbLanguage.SelectedIndex = 1;
                        break;
                    }
                case "de":
                    {
                        cbLanguage.SelectedIndex = 2;
                        break;
                    }
                case "pl":
                    {
                        cbLanguage.SelectedIndex = 3;
                        break;
                    }
                case "es":
                    {
                        cbLanguage.SelectedIndex = 4;
                        break;
                    }
                case "it":
                    {
                        cbLanguage.SelectedIndex = 5;
                        break;
                    }
                default:
                    {
                        Properties.Settings.Default.Language = "cs";
                        cbLanguage.SelectedIndex = 0;
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes control state back to both stores, then saves them and refreshes dependent parts
        /// of the add-in.
        /// </summary>
        public void SaveGUISettings()
        {
            // Meetingy
            Properties.GUI.Default.rbMSynchronize = rbMSynchronize.Checked;
            Properties.GUI.Default.rbMeetBack = rbMeetBack.Checked;
            Properties.GUI.Default.rbMeetFrom = rbMeetFrom.Checked;
            Properties.GUI.Default.rbMeetAll = rbMeetAll.Checked;
            Properties.GUI.Default.rbMfromCRM = rbMfromCRM.Checked;
            Properties.GUI.Default.rbMprivateNesynch = rbMprivateNesynch.Checked;
            Properties.GUI.Default.rbMprivatePartSynch = rbMprivatePartSynch.Checked;
            Properties.GUI.Default.rbMprivateSynch = rbMprivateSynch.Checked;
            Properties.GUI.Default.cbMoutlookLet = cbMoutlookLet.Checked;
            Properties.GUI.Default.tbMFolderText = tbMFolder.Text;
            Properties.GUI.Default.tbMSubject = tbMSubject.Text;
            Properties.GUI.Default.tbMeetDays = tbMeetDays.Text;
            Properties.GUI.Default.cbMCrmLet = cbMCrmLet.Checked;
            Properties.GUI.Default.cbMdescription = cbMdescription.Checked;
            // .Date drops the time of day, so the stored date is at midnight.
            Properties.GUI.Default.dtPickerMeeting = dtPickerMeeting.Value.Date;
            Properties.GUI.Default.rbMfromOutlook = rbMfromOutlook.Checked;
            // Kontakty
            Properties.GUI.Default.tbCFolderText = tbCFolder.Text;
            Properties.GUI.Default.rbCSynchronize = rbCSynchronize.Checked;
            Properties.GUI.Default.rbCfromCRM = rbCfromCRM.Checked;
            Properties.GUI.Default.cbContactsLet = cbContactsLet.Checked;
            Properties.GUI.Default.cbContactsPrivate = cbContactsPrivate.Checked;
            Properties.GUI.Default.cbC_CreateFirm = cbC_CreateFirm.Checked;
            Properties.GUI.Default.rbCfromOutlook = rbCfromOutlook.Checked;
            // Email
            Properties.GUI.Default.tbMailDays = tbMailDays.Text;
            Properties.GUI.Default.rbMailfrom = rbMailfrom.Checked;
            Properties.GUI.Default.rbMailBack = rbMailBack.Checked;
            Properties.GUI.Default.cb_accMail = cb_accMail.Checked;
            Properties.GUI.Default.dtPickerEmail = dtPickerEmail.Value.Date;
            Properties.GUI.Default.cbMailConversation = cbMailConversation.Checked;
            Properties.GUI.Default.cbAutomaticMailConversation = cbAutomaticMailConversation.Checked;
            Properties.GUI.Default.cbInputMailsSubfolders = cbInputMailsSubfolders.Checked;
            Properties.GUI.Default.cbOutputMailsSubfolders = cbOutputMailsSubfolders.Checked;
            // Automatizace
            Properties.GUI.Default.cbAutomat = cbAutomat.Checked;
            Properties.GUI.Default.rbAutDaily = rbAutDaily.Checked;
            Properties.GUI.Default.cbAutPo = cbAutPo.Checked;
            Properties.GUI.Default.cbAutUt = cbAutUt.Checked;
            Properties.GUI.Default.cbAutSt = cbAutSt.Checked;
            Properties.GUI.Default.cbAutCt = cbAutCt.Checked;
            Properties.GUI.Default.cbAutPa = cbAutPa.Checked;
            Properties.GUI.Default.cbAutSo = cbAutSo.Checked;
            Properties.GUI.Default.cbAutNe = cbAutNe.Checked;
            Properties.GUI.Default.rbAutPeriod = rbAutPeriod.Checked;
            Properties.GUI.Default.tbAutPerDays = tbAutPerDays.Text;
            Properties.GUI.Default.cbAutStart = cbAutStart.Checked;
            Properties.GUI.Default.cbAutMinutes = cbAutMinutes.Checked;
            Properties.GUI.Default.tbAutMinutes = tbAutMinutes.Text;
            Properties.GUI.Default.cbAutContacts = cbAutContacts.Checked;
            Properties.GUI.Default.cbAutMeetings = cbAutMeetings.Checked;
            Properties.GUI.Default.cbAutTasks = cbAutTasks.Checked;
            Properties.GUI.Default.cbAutEmail = cbAutEmail.Checked;
            Properties.GUI.Default.cbAutMinimized = cbAutMinimized.Checked;
            // Úkoly
            Properties.GUI.Default.rbTSynchro = rbTSynchro.Checked;
            Properties.GUI.Default.rbTaskBack = rbTaskBack.Checked;
            Properties.GUI.Default.rbTaskFrom = rbTaskFrom.Checked;
            Properties.GUI.Default.rbTaskAll = rbTaskAll.Checked;
            Properties.GUI.Default.rbTfromCRM = rbTfromCRM.Checked;
            Properties.GUI.Default.cbPrivatTask = cbPrivatTask.Checked;
            Properties.GUI.Default.cbTaskCreateInOutlook = cbTaskCreateInOutlook.Checked;
            Properties.GUI.Default.cbToutlookLet = cbToutlookLet.Checked;
            Properties.GUI.Default.cbTcrmLet = cbTcrmLet.Checked;
            Properties.GUI.Default.tbTaskDays = tbTaskDays.Text;
            Properties.GUI.Default.tbTfolderText = tbTfolderText.Text;
            Properties.GUI.Default.rbTfromOutlook = rbTfromOutlook.Checked;
            // Secrity protocol
            Properties.GUI.Default.cbSecurityProtocol = (string)cbSecurityProtocol.SelectedItem;
            Properties.GUI.Default.cbTrustCert = cbTrustCert.Checked;
            // Licenční klíč.
            Properties.Settings.Default.LicenseKey = tbLicenseKey.Text;

            // LDAP
            Properties.GUI.Default.cbLDAP = cbLDAP.Checked;

            // Proxy
            Properties.GUI.Default.cbProxy = cbProxy.Checked;
            Properties.Settings.Default.tbProxyPort = tbProxyPort.Text;
            // An empty box clears the stored proxy password; otherwise it is encrypted with the
            // key LoadGUISettings decrypts with.
            if (!String.IsNullOrEmpty(tbProxyPwd.Text))
            {
                Properties.Settings.Default.tbProxyPwd = Helper.Encrypt(tbProxyPwd.Text, "PROXY_PASSWORD_KEY_PLACEHOLDER");
            }
            else
            {
                Properties.Settings.Default.tbProxyPwd = String.Empty;
            }

            Properties.Settings.Default.tbProxyUrl = tbProxyUrl.Text;
            Properties.Settings.Default.tbProxyUserName = tbProxyUserName.Text;

            // Prohlížeč
            Properties.GUI.Default.cbBrowser = String.Empty;
            if (cbBrowser.SelectedItem != null)
            {
                Properties.GUI.Default.cbBrowser = (string)cbBrowser.SelectedItem;
            }

            // Heslo k administrátorskému nastavení.
            if (!String.IsNullOrEmpty(tbAdminPassword.Text))
            {
                if (!tbAdminPassword.Text.Equals(Properties.Settings.Default.FakePassword))
                {
                    Properties.Settings.Default.Hash =
                        rbSHA.Checked
                        ? GetSHA256Hash(tbAdminPassword.Text)
                        : GetMD5Hash(tbAdminPassword.Text);
                }
            }
            else { Properties.Settings.Default.Hash = String.Empty; }

            // Povolené originální položky.
            int cb_AllowContacts = cbAllowContacts.Checked ? 1 : 0;
            int cb_AllowMeeting = cbAllowMeeting.Checked ? 1 : 0;
            int cb_AllowTasks = cbAllowTasks.Checked ? 1 : 0;
            int cb_AllowEmails = cbAllowEmails.Checked ? 1 : 0;
            Properties.Settings.Default.Allow = cb_AllowContacts.ToString() + cb_AllowMeeting.ToString() + cb_AllowTasks.ToString() + cb_AllowEmails.ToString();

            // Debug Mode.
            Properties.Settings.Default.DebugMode = cbDebugMode.Checked;

            // Ostatní
            Properties.Settings.Default.CoripoFrontEnd = rbCoripo.Checked;
            // Saved from the same radio button that picked the hash function above.
            Properties.Settings.Default.UseSHA = rbSHA.Checked;

            // Uložení konfigurace
            Properties.GUI.Default.Save();
            Properties.Settings.Default.Save();

            try
            {
                Ribbon.solutionRibbon.Invalidate();
                ThisAddIn.ConfigureLoggerLevel();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
