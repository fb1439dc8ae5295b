/*
 * Drives an Outlook add-in's configuration form. It relabels every control from the resource
 * manager locRM in the culture cul. It keeps dependent inputs enabled or disabled to match the
 * radio buttons and checkboxes they belong to. It lets the user pick Outlook folders for contacts,
 * meetings, tasks and mail, and it clears last-synchronization dates. Picked mail folders are held
 * in the dictionaries emailsInputFolder and emailsOutputFolder, keyed by EntryID with the StoreID
 * as value. Each dictionary is mirrored row for row in a list box and written into Settings
 * through GetDataTableFromDictionary. A language change must set cul through SetLanguage before
 * UpdateElements reads it, and btnOK_Click performs the final settings save before closing.
 */
using Torratia.Properties;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Torratia
{
    /// <summary>
    /// Form konfigurace
    /// </summary>
    public partial class Configuration : System.Windows.Forms.Form
    {
        /// <summary>
        /// Metoda updatu textu z resource pro různé jazyky
        /// </summary>
        private void UpdateElements()
        {
            // One try covers every lookup. If any assignment throws, the assignments after it are
            // skipped and the labels can end up half in the old language. The exception goes to
            // Log.Error, and the ribbon is still invalidated below.
            try
            {
                // Every lookup uses cul, so SetLanguage must already have set cul for a new
                // language to appear.
                lblPassword.Text = locRM.GetString("lbPassword", cul);
                lblUser.Text = locRM.GetString("lbUser", cul);
                lblUrlCRM.Text = locRM.GetString("lbUrlCRM", cul);
                lblVseobecnePopis.Text = locRM.GetString("lblVseobecnePopis", cul);
                // Resource keys do not always match control names, as with "btnTestSpojeni" here,
                // so renaming a control does not rename its key.
                btnTestConnect.Text = locRM.GetString("btnTestSpojeni", cul);

                gbConnection.Text = locRM.GetString("gbConnection", cul);
                cbLDAP.Text = locRM.GetString("cbLDAP", cul);
                lblLDAP.Text = locRM.GetString("lblLDAP", cul);
                lblLicence.Text = locRM.GetString("lblLicence", cul);
                lblLicenceFile.Text = locRM.GetString("lblLicenceFile", cul);
                lblRemoveLicens.Text = locRM.GetString("lblRemoveLicens", cul);
                btnRemoveLicense.Text = locRM.GetString("btnRemoveLicense", cul);

                cbProxy.Text = locRM.GetString("cbProxy", cul);
                lbProxyPort.Text = locRM.GetString("lbProxyPort", cul);
                lbProxyPwd.Text = locRM.GetString("lbProxyPwd", cul);
                lbProxyUrl.Text = locRM.GetString("lbProxyUrl", cul);
                lbProxyUser.Text = locRM.GetString("lbProxyUser", cul);
                lbAlgorithm.Text = locRM.GetString("lbAlgorithm", cul);
                cbTrustCert.Text = locRM.GetString("cbTrustCert", cul);
                lbSecurityProtocol.Text = locRM.GetString("lbSecurityProtocol", cul);

                tpCert.Text = locRM.GetString("tpCert", cul);

                /* MEETINGS TAB */
                rbMSynchronize.Text = locRM.GetString("rbMSynchronize", cul);
                cbMoutlookLet.Text = locRM.GetString("cbMoutlookLet", cul);
                // Besides its text, this checkbox's enabled state is recomputed. It is enabled
                // only while meetings flow from CRM or are synchronized both ways.
                cbMoutlookLet.Enabled = rbMfromCRM.Checked || rbMSynchronize.Checked;
                rbMeetAll.Text = locRM.GetString("rbMeetAll", cul);
                rbMeetFrom.Text = locRM.GetString("rbMeetFrom", cul);
                rbMeetBack.Text = locRM.GetString("rbMeetBack", cul);
                rbMprivateSynch.Text = locRM.GetString("rbMprivateSynch", cul);
                rbMprivatePartSynch.Text = locRM.GetString("rbMprivatePartSynch", cul);
                rbMprivateNesynch.Text = locRM.GetString("rbMprivateNesynch", cul);
                lblMLastSynchDate.Text = locRM.GetString("lblMLastSynchDate", cul);
                lblMeetBack.Text = locRM.GetString("lblMeetBack", cul);
                btnMeetingFolder.Text = locRM.GetString("btnMeetingFolder", cul);
                cbMdescription.Text = locRM.GetString("cbMdescription", cul);
                cbMCrmLet.Text = locRM.GetString("cbMCrmLet", cul);
                // Mirror of the rule above: the CRM-side checkbox is enabled only while meetings
                // flow from Outlook or both ways.
                cbMCrmLet.Enabled = rbMfromOutlook.Checked || rbMSynchronize.Checked;
                gbM1.Text = locRM.GetString("gbM1", cul);
                gbM2.Text = locRM.GetString("gbM2", cul);
                gbM3.Text = locRM.GetString("gbM3", cul);
                gbM4.Text = locRM.GetString("gbM4", cul);
                cbCustomId.Text = locRM.GetString("cbCustomId", cul);

                tpVseobecne.Text = locRM.GetString("tpVseobecne", cul);
                tpSchuzky.Text = locRM.GetString("tpSchuzky", cul);
                tpKontakty.Text = locRM.GetString("tpKontakty", cul);
                tpUkoly.Text = locRM.GetString("tpUkoly", cul);
                // This tab page's key, "tpSystNastaveni", differs from the control name. The same
                // holds for the keys of the three tab pages below it.
                tpNastaveni.Text = locRM.GetString("tpSystNastaveni", cul);
                tpEmail.Text = locRM.GetString("tpEmail", cul);
                tpAutomaticSynch.Text = locRM.GetString("tpAutomaticSync", cul);
                tpLdap.Text = locRM.GetString("panelLdap", cul);
                tpProxy.Text = locRM.GetString("panelProxy", cul);

                /* KONTAKTY */
                cbC_AccNew.Text = locRM.GetString("cbC_AccNew", cul);
                cbC_AccUpdate.Text = locRM.GetString("cbC_AccUpdate", cul);
                cbC_SyncNew.Text = locRM.GetString("cbC_SyncNew", cul);
                cbContactsLet.Text = locRM.GetString("cbContactsLet", cul);
                // For contacts, only the from-CRM direction enables this checkbox. This matches
                // rbCfromCRM_CheckedChanged.
                cbContactsLet.Enabled = rbCfromCRM.Checked;
                cbContactsPrivate.Text = locRM.GetString("cbContactsPrivate", cul);
                gbContactFolder.Text = locRM.GetString("gbContactFolder", cul);
                gbCSynchronizovano.Text = locRM.GetString("gbCSynchronizovano", cul);
                gbPrivatContacts.Text =locRM.GetString("gbPrivatContacts", cul);
                gbSynchrContacts.Text = locRM.GetString("gbSynchrContacts", cul);
                lblContactOn.Text = locRM.GetString("lblContactOn", cul);
                rbCSynchronize.Text = locRM.GetString("rbCSynchronize", cul);
                btnContactsFolder.Text = locRM.GetString("btnContactsFolder", cul);
                cbC_CreateFirm.Text = locRM.GetString("cbC_CreateFirm", cul);


                /* EMAILY */
                btnInAdd.Text = locRM.GetString("btnInAdd", cul);
                btnInDel.Text = locRM.GetString("btnInDel", cul);
                btnOutAdd.Text = locRM.GetString("btnOutAdd", cul);
                btnOutDel.Text = locRM.GetString("btnOutDel", cul);
                cbInputMailsSubfolders.Text = locRM.GetString("cbInputMailsSubfolders", cul);
                cbOutputMailsSubfolders.Text = locRM.GetString("cbOutputMailsSubfolders", cul);
                rbMailBack.Text = locRM.GetString("rbMailBack", cul);
                lblEmailDt.Text = locRM.GetString("lblEmailDt", cul);
                rbMailfrom.Text = locRM.GetString("rbMailfrom", cul);
                gbMailInbox.Text = locRM.GetString("gbMailInbox", cul);
                gbMailOut.Text = locRM.GetString("gbMailOut", cul);
                gbSettingEmail.Text = locRM.GetString("gbSettingEmail", cul);
                gbSynchron.Text = locRM.GetString("gbSynchron", cul);
                lblMailLastSync.Text = locRM.GetString("lblMailLastSync", cul);
                cb_accMail.Text = locRM.GetString("cb_accMail", cul);
                cbMailConversation.Text = locRM.GetString("cbMailConversation", cul);
                cbAutomaticMailConversation.Text = locRM.GetString("cbAutomaticMailConversation", cul);

                /* Automatická synchronizace */
                lblAllAutomat.Text = locRM.GetString("lblAllAutomat", cul);
                cbAutomat.Text = locRM.GetString("cbAutomat", cul);
                rbAutDaily.Text = locRM.GetString("rbAutDaily", cul);
                cbAutPo.Text = locRM.GetString("cbAutPo", cul);
                cbAutUt.Text = locRM.GetString("cbAutUt", cul);
                cbAutSt.Text = locRM.GetString("cbAutSt", cul);
                cbAutCt.Text = locRM.GetString("cbAutCt", cul);
                cbAutPa.Text = locRM.GetString("cbAutPa", cul);
                cbAutSo.Text = locRM.GetString("cbAutSo", cul);
                cbAutNe.Text = locRM.GetString("cbAutNe", cul);
                rbAutPeriod.Text = locRM.GetString("rbAutPeriod", cul);
                lblDays.Text = locRM.GetString("lblDays", cul);
                lblSynchr.Text = locRM.GetString("lblSynchr", cul);
                cbAutStart.Text = locRM.GetString("cbAutStart", cul);
                cbAutMinutes.Text = locRM.GetString("cbAutMinutes", cul);
                lblMinutes.Text = locRM.GetString("lblMinutes", cul);
                gbTransfer.Text = locRM.GetString("gbTransfer", cul);
                lblAutomatData.Text = locRM.GetString("lblAutomatData", cul);
                cbAutContacts.Text = locRM.GetString("cbAutContacts", cul);
                cbAutTasks.Text = locRM.GetString("cbAutTasks", cul);
                cbAutMeetings.Text = locRM.GetString("cbAutMeetings", cul);
                cbAutEmail.Text = locRM.GetString("cbAutEmail", cul);
                cbAutMinimized.Text = locRM.GetString("cbAutMinimized", cul);

                //Ukoly
                btnTasksFolder.Text = locRM.GetString("btnTasksFolder", cul);
                cbPrivatTask.Text = locRM.GetString("cbPrivatTask", cul);

                cbToutlookLet.Text = locRM.GetString("cbToutlookLet", cul);
                // Same rule as rbTfromCRM_CheckedChanged and rbTSynchro_CheckedChanged, applied
                // again whenever the labels are refreshed.
                cbToutlookLet.Enabled = rbTfromCRM.Checked || rbTSynchro.Checked;

                cbTcrmLet.Text = locRM.GetString("cbTcrmLet", cul);
                // Same rule as rbTfromOutlook_CheckedChanged and rbTSynchro_CheckedChanged.
                cbTcrmLet.Enabled = rbTfromOutlook.Checked || rbTSynchro.Checked;

                cbTaskCreateInOutlook.Text = locRM.GetString("cbTaskCreateInOutlook", cul);

                /* SKUPINY V ZÁLOŽCE ÚKOLY */
                gbT1.Text = locRM.GetString("gbT1", cul);
                gbT2.Text = locRM.GetString("gbT2", cul);
                gbT3.Text = locRM.GetString("gbT3", cul);
                gbT4.Text = locRM.GetString("gbT4", cul);
                gbTaskCreateInOutlook.Text = locRM.GetString("gbTaskCreateInOutlook", cul);

                lblTaskDays.Text = locRM.GetString("lblTaskDays", cul);
                lblTaskOn.Text = locRM.GetString("lblTaskOn", cul);

                rbTaskAll.Text = locRM.GetString("rbTaskAll", cul);
                rbTaskBack.Text = locRM.GetString("rbTaskBack", cul);
                rbTaskFrom.Text = locRM.GetString("rbTaskFrom", cul);
                rbTSynchro.Text = locRM.GetString("rbTSynchro", cul);

                //Systémové nastavení a výběr jazyka
                lblSystemSetting.Text = locRM.GetString("lblSystemSetting", cul);
                lblLangSetting.Text = locRM.GetString("lblLangSetting", cul);
                lbLanguage.Text = locRM.GetString("lbLanguage", cul);

                //Výběr browseru               
                lblPickBrowser.Text = locRM.GetString("pick_browser", cul);
                // Both browser labels read the same key, "pick_browser", so they always show
                // identical text.
                lblBrowserTitle.Text = locRM.GetString("pick_browser", cul);

                grpAdminLock.Text = locRM.GetString("grpAdminLock", cul);
                grpSelectFunctions.Text = locRM.GetString("grpSelectFunctions", cul);
                lblAdminPassword.Text = locRM.GetString("lblAdminPassword", cul);

                // The four allow checkboxes reuse the automatic-sync keys, so each shows the same
                // text as its cbAut counterpart.
                cbAllowContacts.Text = locRM.GetString("cbAutContacts", cul);
                cbAllowTasks.Text = locRM.GetString("cbAutTasks", cul);
                cbAllowMeeting.Text = locRM.GetString("cbAutMeetings", cul);
                cbAllowEmails.Text = locRM.GetString("cbAutEmail", cul);

                cbDebugMode.Text = locRM.GetString("cbDebugMode", cul);
                // The key "lbPriririaSetting" differs from the control name lbCoripoSetting.
                // Editing one does not touch the other.
                lbCoripoSetting.Text = locRM.GetString("lbPriririaSetting", cul);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }

            // Runs after the try/catch, so the ribbon is invalidated even when relabeling threw
            // part way through.
            Ribbon.solutionRibbon.Invalidate();
        }

        /// <summary>
        /// Metoda setuje current culture instance
        /// </summary>           
        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null sender skips everything, including the module reload. A handler call made
            // with a null sender therefore changes nothing.
            if (sender != null)
            {
                string lang = (string)cbLanguage.SelectedItem;
                // An empty entry keeps the current culture, but Helper.LoadModules below still
                // runs.
                if (!lang.Equals(String.Empty))
                {
                    // SetLanguage has to run before UpdateElements, because UpdateElements reads
                    // cul, which SetLanguage assigns.
                    SetLanguage(lang);
                    UpdateElements();
                }

                // Runs for every non-null sender, whether or not the language changed.
                Helper.LoadModules();
            }
        }

        private void SetLanguage(string language)
        {
            // Maps the display name to a two-letter culture code, which goes into cul and the
            // Language setting. For example, "Deutsch" gives CreateSpecificCulture("de") and
            // stores "de". Any unknown name, such as "French", falls to the default and selects
            // Czech. The Language setting is only persisted by a later Settings.Default.Save, such
            // as the one in btnOK_Click.
            switch (language)
            {
                case "Czech":
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("cs");
                    Torratia.Properties.Settings.Default.Language = "cs";
                    break;
                case "English":
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("en");
                    Torratia.Properties.Settings.Default.Language = "en";
                    break;
                case "Deutsch":
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("de");
                    Torratia.Properties.Settings.Default.Language = "de";
                    break;
                case "Polski":
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("pl");
                    Torratia.Properties.Settings.Default.Language = "pl";
                    break;
                case "Spanish":
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("es");
                    Torratia.Properties.Settings.Default.Language = "es";
                    break;
                case "Italian":
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("it");
                    Torratia.Properties.Settings.Default.Language = "it";
                    break;
                default:
                    cul = System.Globalization.CultureInfo.CreateSpecificCulture("cs");
                    Torratia.Properties.Settings.Default.Language = "cs";
                    break;
            }
            // Runs after every branch, the fallback included, so the Language setting already
            // holds the new code when it is called.
            ThisAddIn.ribbon.SetCultureInfo();
        }

        private void rbMeetFrom_CheckedChanged(object sender, EventArgs e)
        {
            // The date picker is usable only while meetings are limited to a start date.
            dtPickerMeeting.Enabled = rbMeetFrom.Checked;
        }

        private void rbMeetBack_CheckedChanged(object sender, EventArgs e)
        {
            // The day-count box is usable only while meetings are limited to a number of days
            // back.
            tbMeetDays.Enabled = rbMeetBack.Checked;
        }

        private void rbMeetAll_CheckedChanged(object sender, EventArgs e)
        {
            // Only becoming checked disables the input. When this button loses its check, the
            // newly checked button's own handler enables its input.
            if (rbMeetAll.Checked)
            {
                tbMeetDays.Enabled = false;
                tbMeetDays.Enabled = false;

            }
        }

        private void dtPickerMeeting_ValueChanged(object sender, EventArgs e)
        {

        }

        private void tbMeetDays_TextChanged(object sender, EventArgs e)
        {

        }

        private void btMReset_Click(object sender, EventArgs e)
        {
            // Both directions are reset to DateTime.MinValue and the shown date is cleared. The
            // values are persisted only when settings are saved, for example by OK.
            Settings.Default.MeetingsLastSynchronizationDateInOutlook = DateTime.MinValue;
            Settings.Default.MeetingsLastSynchronizationDateInCrm = DateTime.MinValue;
            tbMLastSynch.Text = String.Empty;
        }

        private void Configuration_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void rbMprivatePartSynch_CheckedChanged(object sender, EventArgs e)
        {
            tbMSubject.Enabled = rbMprivatePartSynch.Checked;
        }

        /// <summary>
        /// The three Save methods write their values into settings before the single
        /// Settings.Default.Save call, so that call persists them all. Then the timer is set
        /// through ThisAddIn.SetTimer(false) and the form closes. If any step throws, the later
        /// steps do not run and the form stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            SaveLoginProperties();
            SaveGUISettings();
            SaveMeetingIdSettings();
            Torratia.Properties.Settings.Default.Save();
            ThisAddIn.SetTimer(false);
            Close();
        }

        private void btnContacts_Click(object sender, EventArgs e)
        {
            // PickFolder returns null when the dialog is cancelled. The "as Folder" cast also
            // yields null for a non-Folder result, and in both cases nothing happens.
            Folder folder = ThisAddIn.application.Session.PickFolder() as Folder;
            if (folder != null)
            {
                // Only folders whose default item type is contacts are accepted. The EntryID and
                // StoreID pair identifying the folder is saved immediately, without waiting for
                // OK.
                if (folder.DefaultItemType == OlItemType.olContactItem)
                {
                    tbCFolder.Text = folder.Name;
                    // Only the display name goes to GUI.Default, while the folder itself is
                    // located later by the ID pair stored in Settings.
                    GUI.Default.tbCFolderText = tbCFolder.Text;
                    Torratia.Properties.Settings.Default.OLcontactsEntryID = folder.EntryID;
                    Torratia.Properties.Settings.Default.OLcontactsStoreID = folder.StoreID;
                    Torratia.Properties.Settings.Default.Save();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_spatny_kontaktList", cul), locRM.GetString("upozorneni_title", cul),
                                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }       

        }

        private void btnCReset_Click(object sender, EventArgs e)
        {
            Settings.Default.ContactsLastSynchronizationDateInOutlook = DateTime.MinValue;
            Settings.Default.ContactsLastSynchronizationDateInCrm = DateTime.MinValue;
            tbCLastSynch.Text = string.Empty;
        }

        private void cbContactsPrivate_CheckedChanged(object sender, EventArgs e)
        {
            // Like the contact handlers below, this writes the control's state into GUI.Default on
            // every change instead of on OK.
            GUI.Default.cbContactsPrivate = cbContactsPrivate.Checked;
        }

        private void rbCSynchronize_CheckedChanged(object sender, EventArgs e)
        {
            GUI.Default.rbCSynchronize = rbCSynchronize.Checked;
        }

        private void rbCfromCRM_CheckedChanged(object sender, EventArgs e)
        {
            GUI.Default.rbCfromCRM = rbCfromCRM.Checked;
            // The let-checkbox is tied to the one-way CRM-to-Outlook direction only.
            cbContactsLet.Enabled = rbCfromCRM.Checked;
        }

        private void cbC_AccNew_CheckedChanged(object sender, EventArgs e)
        {
            GUI.Default.cbC_AccNew = cbC_AccNew.Checked;
        }

        private void cbC_AccUpdate_CheckedChanged(object sender, EventArgs e)
        {
            GUI.Default.cbC_AccUpdate = cbC_AccUpdate.Checked;
        }

        private void cbC_SyncNew_CheckedChanged(object sender, EventArgs e)
        {
            // The GUI property for this checkbox is named cbC_SyncNew_checked, unlike the other
            // contact properties.
            GUI.Default.cbC_SyncNew_checked = cbC_SyncNew.Checked;
        }

        private void btnInAdd_Click(object sender, EventArgs e)
        {
            // When subfolders are requested, they are added first and the picked folder last. For
            // example, picking Inbox with subfolder A, which contains B, adds B, then A, then
            // Inbox to both the dictionary and the list box. Each addition keeps the dictionary
            // and the list box in step.
            Folder mailFolder = ThisAddIn.application.Session.PickFolder() as Folder;
            if (mailFolder != null)
            {
                if(mailFolder.DefaultItemType == OlItemType.olMailItem)
                {
                    if (cbInputMailsSubfolders.Checked)
                    {
                        GetSubFolders(mailFolder, emailsInputFolder, lbInputMails);
                    }
                    // Keyed by EntryID, so picking the same folder again adds no second row.
                    // SetNewMailEvent is called here only for the picked folder, not for
                    // subfolders added by GetSubFolders.
                    if (!emailsInputFolder.ContainsKey(mailFolder.EntryID))
                    {
                        emailsInputFolder.Add(mailFolder.EntryID, mailFolder.StoreID);
                        lbInputMails.Items.Add(mailFolder.FolderPath);
                        SetNewMailEvent(mailFolder.EntryID, mailFolder.StoreID);
                    }
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_spatny_kontaktList", cul), locRM.GetString("upozorneni_title", cul),
                               MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                }
                // Sits outside the type check, so the stored table is rebuilt and saved for any
                // picked folder, even one rejected with a warning.
                Torratia.Properties.Settings.Default.MailsInputFolders = GetDataTableFromDictionary(emailsInputFolder);

                Torratia.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Depth-first walk that adds each descendant after its own subtree, skipping EntryIDs
        /// already in the dictionary. It still descends into folders that were already present. The
        /// dictionary and list box passed in are filled together, so they must belong to the same
        /// list.
        /// </summary>
        public void GetSubFolders(Folder folder, Dictionary<string, string> dEmailsFolders, ListBox listOfFolders)
        {
            if (folder.Folders.Count > 0)
            {
                foreach (Folder item in folder.Folders)
                {
                    GetSubFolders(item,dEmailsFolders, listOfFolders);
                    if (!dEmailsFolders.ContainsKey(item.EntryID))
                    {
                        dEmailsFolders.Add(item.EntryID, item.StoreID);
                        listOfFolders.Items.Add(item.FolderPath);
                    }
                }                
            }
           
        }

        private void btnInDel_Click(object sender, EventArgs e)
        {
            // The list box holds only paths, so the entry to delete is found by resolving each
            // stored ID pair to its FolderPath and comparing that with the selected text. The
            // first stored folder whose path matches is removed.
            String folderName = string.Empty;
            try
            {
                // With several rows selected, SelectedItem and SelectedIndex refer to the first
                // one only, so one folder is removed per click.
                if (lbInputMails.SelectedItems.Count > 0)
                {         

                    foreach (string entry in emailsInputFolder.Keys)
                    {
                        try
                        {
                            folderName = ThisAddIn.application.Session.GetFolderFromID(entry, emailsInputFolder[entry]).FolderPath;
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // A folder that no longer exists is not the one chosen.
                            continue;
                        }
                        if (lbInputMails.SelectedItem.ToString().Equals(folderName))
                        {
                            emailsInputFolder.Remove(entry);
                            // Removes by SelectedIndex rather than by value. SelectedIndex is the
                            // row whose text was just matched.
                            lbInputMails.Items.RemoveAt(lbInputMails.SelectedIndex);
                          
                                // The stored table is cleared and then replaced by one rebuilt
                                // from the updated dictionary.
                                Torratia.Properties.Settings.Default.MailsInputFolders.Clear();
                                Torratia.Properties.Settings.Default.MailsInputFolders = GetDataTableFromDictionary(emailsInputFolder);
                            Torratia.Properties.Settings.Default.Save();
                            // Leaving the loop right after Remove is required. Continuing to
                            // enumerate a Dictionary's Keys after modifying it throws
                            // InvalidOperationException.
                            break;
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                // Any other exception, for example from the settings save, is logged and the click
                // ends silently.
                Log.Error(ex);
            }
        }

        private void btnOutAdd_Click(object sender, EventArgs e)
        {
            // Same flow as btnInAdd_Click, but for the output list.
            Folder mailFolder = ThisAddIn.application.Session.PickFolder() as Folder;
            if (mailFolder != null)
            {
                if (mailFolder.DefaultItemType == OlItemType.olMailItem)
                {
                    if (cbOutputMailsSubfolders.Checked )
                    {
                        GetSubFolders(mailFolder, emailsOutputFolder, lbOutputMails);
                    }
                    // A folder already in the input list is refused for output. This check covers
                    // only the picked folder: subfolders added above are checked against the
                    // output dictionary alone.
                    if (!emailsOutputFolder.ContainsKey(mailFolder.EntryID) && !emailsInputFolder.ContainsKey(mailFolder.EntryID))
                    {
                        emailsOutputFolder.Add(mailFolder.EntryID, mailFolder.StoreID);
                        lbOutputMails.Items.Add(mailFolder.FolderPath);
                        SetNewMailEvent(mailFolder.EntryID, mailFolder.StoreID);
                    }
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_spatny_kontaktList", cul), locRM.GetString("upozorneni_title", cul),
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // As on the input side, the table is rebuilt and saved even after a rejected pick.
                Torratia.Properties.Settings.Default.MailsOutputFolders = GetDataTableFromDictionary(emailsOutputFolder);

                Torratia.Properties.Settings.Default.Save();
            }
        }

        private void btnOutDel_Click(object sender, EventArgs e)
        {
            string folderName = string.Empty;
            try
            {
                // Same matching by resolved FolderPath as btnInDel_Click, on the output
                // dictionary.
                if (lbOutputMails.SelectedItems.Count > 0)
                {                  
                    foreach (string entry in emailsOutputFolder.Keys)
                    {
                        try
                        {
                            folderName = ThisAddIn.application.Session.GetFolderFromID(entry, emailsOutputFolder[entry]).FolderPath;
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // A folder that no longer exists is not the one chosen.
                            continue;
                        }
                        if (lbOutputMails.SelectedItem.ToString().Equals(folderName))
                        {
                            emailsOutputFolder.Remove(entry);
                            lbOutputMails.Items.RemoveAt(lbOutputMails.SelectedIndex);
                           
                            {
                                Torratia.Properties.Settings.Default.MailsOutputFolders.Clear();
                                Torratia.Properties.Settings.Default.MailsOutputFolders = GetDataTableFromDictionary(emailsOutputFolder);
                            }
                            Torratia.Properties.Settings.Default.Save();
                            // Required for the same reason as in btnInDel_Click: the key
                            // collection must not be enumerated after Remove.
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void btnMailsReset_Click(object sender, EventArgs e)
        {
            // Clears both email synchronization dates; they are persisted with the next settings
            // save.
            Settings.Default.EmailsLastSynchronizationDateInCrm = DateTime.MinValue;
            Settings.Default.EmailsLastSynchronizationDateInOutlook = DateTime.MinValue;
            tbMailsLastSync.Text = String.Empty;
        }

        private void dtPickerEmail_ValueChanged(object sender, EventArgs e)
        {
            // Only the date part is kept. The same setting is also written by
            // tbMailDays_TextChanged, so whichever control was edited last decides the start date.
            Settings.Default.EmailsSynchronizateFrom = dtPickerEmail.Value.Date;
        }

        private void rbMailfrom_CheckedChanged(object sender, EventArgs e)
        {
            dtPickerEmail.Enabled = rbMailfrom.Checked;
        }

        private void rbMailBack_CheckedChanged(object sender, EventArgs e)
        {
            tbMailDays.Enabled = rbMailBack.Checked;
        }

        private void tbMailDays_TextChanged(object sender, EventArgs e)
        {
            int days = 0;
            // Text that does not parse leaves the setting unchanged. Typing 10 stores today's date
            // at midnight minus ten days. A negative number such as -3 moves the start three days
            // ahead.
            if (Int32.TryParse(tbMailDays.Text, out days))
            {
                Settings.Default.EmailsSynchronizateFrom = DateTime.Now.Date.AddDays(-days);
            }
        }

        private void rbAutDaily_CheckedChanged(object sender, EventArgs e)
        {
            // All seven weekday checkboxes are enabled or disabled together, following the daily
            // mode.
            if (rbAutDaily.Checked)
            {
                cbAutPo.Enabled = true;
                cbAutUt.Enabled = true;
                cbAutSt.Enabled = true;
                cbAutCt.Enabled = true;
                cbAutPa.Enabled = true;
                cbAutSo.Enabled = true;
                cbAutNe.Enabled = true;
            }
            else
            {
                cbAutPo.Enabled = false;
                cbAutUt.Enabled = false;
                cbAutSt.Enabled = false;
                cbAutCt.Enabled = false;
                cbAutPa.Enabled = false;
                cbAutSo.Enabled = false;
                cbAutNe.Enabled = false;
            }
        }

        private void cbAutomat_CheckedChanged(object sender, EventArgs e)
        {
            // The whole automatic-sync settings group follows the master checkbox.
            if (cbAutomat.Checked)
                gbAutomSettings.Enabled = true;
            else
                gbAutomSettings.Enabled = false;
        }

        private void rbAutPeriod_CheckedChanged(object sender, EventArgs e)
        {
            // The period in days can be entered only while period mode is chosen.
            tbAutPerDays.Enabled = rbAutPeriod.Checked;
        }

        private void cbAutMinutes_CheckedChanged(object sender, EventArgs e)
        {
            tbAutMinutes.Enabled = cbAutMinutes.Checked;
        }

        private void tbAutMinutes_Leave(object sender, EventArgs e)
        {
            // TryParse leaves 0 on failure, so non-numeric text ends up at the floor too. "12" and
            // "abc" both become 30, while "45" stays 45, and no upper limit is applied. The
            // clamped value is stored as a string and written back so the box shows what was kept.
            int result = 0;
            Int32.TryParse(tbAutMinutes.Text, out result);

            if (result < 30)
                result = 30;

            GUI.Default.tbAutMinutes = result.ToString();
            tbAutMinutes.Text = result.ToString();
        }

        private void tbAutPerDays_Leave(object sender, EventArgs e)
        {
            // Same clamping with a floor of one day: "0" and "-5" become 1, while "7" stays 7.
            int result = 0;
            Int32.TryParse(tbAutPerDays.Text, out result);

            if (result < 1)
                result = 1;

            GUI.Default.tbAutPerDays = result.ToString();
            tbAutPerDays.Text = result.ToString();
        }

        private void btnMeetingFolder_Click(object sender, EventArgs e)
        {
            // Same flow as the contacts picker, but only folders whose default item type is
            // appointments are accepted. The ID pair is saved immediately.
            MAPIFolder folder = ThisAddIn.application.Session.PickFolder() as Folder;
            if (folder != null)
            {
                if (folder.DefaultItemType == OlItemType.olAppointmentItem)
                {
                    tbMFolder.Text = folder.Name;
                    GUI.Default.tbMFolderText = tbMFolder.Text;
                    Torratia.Properties.Settings.Default.OLmeetingsEntryID = folder.EntryID;
                    Torratia.Properties.Settings.Default.OLmeetingsStoreID = folder.StoreID;
                    Torratia.Properties.Settings.Default.Save();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_pick_Mfolder", cul), locRM.GetString("upozorneni_title", cul),
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void btnTasksFolder_Click(object sender, EventArgs e)
        {
            // Same flow again, for folders whose default item type is tasks.
            MAPIFolder folder = ThisAddIn.application.Session.PickFolder() as Folder;
            if (folder != null)
            {
                if (folder.DefaultItemType == OlItemType.olTaskItem)
                {
                    tbTfolderText.Text = folder.Name;
                    GUI.Default.tbTfolderText = tbTfolderText.Text;
                    Torratia.Properties.Settings.Default.OLtasksEntryID = folder.EntryID;
                    Torratia.Properties.Settings.Default.OLtasksStoreID = folder.StoreID;
                    Torratia.Properties.Settings.Default.Save();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_spatne_ukoly", cul), locRM.GetString("upozorneni_title", cul),
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void rbTfromCRM_CheckedChanged(object sender, EventArgs e)
        {
            // Enabled follows this radio button alone. When it loses its check, the let-checkbox
            // is also unchecked, so a disabled option cannot stay selected.
            cbToutlookLet.Enabled = ((RadioButton)sender).Checked;
            if (!cbToutlookLet.Enabled)
                cbToutlookLet.Checked = false;
            GUI.Default.rbTfromCRM = ((RadioButton)sender).Checked;
        }

        private void rbTaskFrom_CheckedChanged(object sender, EventArgs e)
        {
            dtPickerTask.Enabled = rbTaskFrom.Checked;
        }

        private void rbTaskBack_CheckedChanged(object sender, EventArgs e)
        {
            tbTaskDays.Enabled = rbTaskBack.Checked;
        }

        private void rbTaskAll_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on any change, including losing the check, and disables both limits. The other
            // task range handlers enable their own input when chosen.
            tbTaskDays.Enabled = false;
            dtPickerTask.Enabled = false;
        }

        private void rbTSynchro_CheckedChanged(object sender, EventArgs e)
        {
            // Each let-checkbox stays enabled while synchronizing both ways or while its matching
            // one-way direction is checked. Unlike the one-way handlers, this handler does not
            // clear the checkboxes' checked state.
            cbToutlookLet.Enabled = ((RadioButton)sender).Checked || rbTfromCRM.Checked;
            cbTcrmLet.Enabled = ((RadioButton)sender).Checked || rbTfromOutlook.Checked;
            GUI.Default.rbTSynchro = ((RadioButton)sender).Checked;
        }

        private void rbTfromOutlook_CheckedChanged(object sender, EventArgs e)
        {
            // Counterpart of rbTfromCRM_CheckedChanged for the CRM-side checkbox, which is
            // unchecked whenever it becomes disabled.
            cbTcrmLet.Enabled = ((RadioButton)sender).Checked;
            if (!cbTcrmLet.Enabled)
                cbTcrmLet.Checked = false;
            GUI.Default.rbTfromOutlook = ((RadioButton)sender).Checked;
        }

        private void btnTReset_Click(object sender, EventArgs e)
        {
            // The shown date is cleared and both task synchronization dates go back to
            // DateTime.MinValue until the next save.
            tbTLastSynch.Text = String.Empty;
            Settings.Default.TasksLastSynchronizationDateInOutlook= DateTime.MinValue;
            Settings.Default.TasksLastSynchronizationDateInCrm = DateTime.MinValue;
        }
    }
}
