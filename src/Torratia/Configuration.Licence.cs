/*
 * Handles the licence and connection side of the add-in's configuration form, and keeps the option
 * controls in step with the stored settings. TestLicence and the logout handler build the same
 * environment report and choose a proxy for soapLicense in the same way. They then call
 * CheckLicense or RemoveUser on the licence service and record the outcome in
 * ThisAddIn.licenceValidate or Settings.Default.TestConnection. Most other handlers copy a
 * control's state into GUI.Default or Settings.Default, or enable and disable dependent controls.
 * SetNewMailEvent subscribes chosen folders to IncomingMail, which imports each new mail on its
 * own thread.
 */
namespace Torratia
{
    using Torratia.Properties;
    using Torratia.com.sugarcrm_addons;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Resources;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Web.UI;
    using Outlook = Microsoft.Office.Interop.Outlook;

    public partial class Configuration : Form
    {
        /// <summary>
        /// test licence function
        /// </summary>
        /// <returns>arg</returns>
        public bool TestLicence()
        {
            // Environment report sent to the licence service with the key, holding the plugin
            // version, Outlook version, process and OS bitness, and the machine name.
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format("Outlook_Plugin v{0}", ThisAddIn.GetPluginVersion()));

            sb.AppendFormat("Outlook ver.: {0}\r\n", ThisAddIn.application.Version);
            sb.AppendFormat("is 64bit MS Office: {0}\r\n", Environment.Is64BitProcess);
            sb.AppendFormat("OS ver.: {0}\r\n", Environment.OSVersion);
            sb.AppendFormat("is 64bit OS: {0}\r\n", Environment.Is64BitOperatingSystem);
            sb.AppendFormat("Machine name: {0}", Environment.MachineName);

            String product = "outlook_plugin";

            // The key is copied into settings before it is validated, so the Save calls on the
            // success and rejection paths persist it even when the service refuses it.
            Settings.Default.LicenseKey = this.tbLicenseKey.Text;

            // An empty key never reaches the service: the form warns, marks the connection
            // untested and reports the licence invalid.
            if (this.tbLicenseKey.Text == null || this.tbLicenseKey.Text.Equals(string.Empty))
            {
                MessageBox.Show(locRM.GetString("msgLicensEmpty", cul), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Settings.Default.TestConnection = false;
                ThisAddIn.licenceValidate = false;
                return false;
            }

            CheckLicense_return licenseCheck = null;
            try
            {
                if(GUI.Default.cbProxy)
                {
                    // Set the proxy
                    System.Net.IWebProxy proxy = new System.Net.WebProxy(string.Format("http://{0}:{1}", Settings.Default.tbProxyUrl, Settings.Default.tbProxyPort, true));

                    // Set up the credentials for the proxy if the username and password are not empty
                    if(!string.IsNullOrEmpty(Settings.Default.tbProxyUserName) && !string.IsNullOrEmpty(Settings.Default.tbProxyPwd))
                    {
                        // A stored user name and password give explicit credentials, with the
                        // stored password decrypted first; if either is missing the process's
                        // default credentials are used.
                        proxy.Credentials = new System.Net.NetworkCredential(Settings.Default.tbProxyUserName, Helper.Decrypt(Settings.Default.tbProxyPwd, "PROXY_PASSWORD_KEY_PLACEHOLDER"));
                    }
                    else
                    {
                        proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    }
                    // The proxy host from settings is pinged with a 2000 ms timeout. A reply makes
                    // soapLicense use the proxy, and a PingException leaves it connecting
                    // directly.
                    System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                    try
                    {
                        var reply = ping.Send(Settings.Default.tbProxyUrl, 2000);
                        if (reply == null)
                        {
                            soapLicense.Proxy = null;
                        }
                        else
                        {
                            soapLicense.Proxy = proxy;
                        }

                    }
                    catch (System.Net.NetworkInformation.PingException ex)
                    {
                        Log.Error("Exception while ping proxy", ex);
                        soapLicense.Proxy = null;
                    }
                }
                else
                {
                    soapLicense.Proxy = null;
                }

                // The check is keyed by the product name, the licence key, the CRM URL and the CRM
                // user, plus the environment report built above.
                licenseCheck = this.soapLicense.CheckLicense(product, Settings.Default.LicenseKey, Settings.Default.SugarUrl, Settings.Default.SugarUser, sb.ToString());
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                // Any failure of the call, whether a SOAP fault or another exception, marks the
                // licence invalid, shows the generic wrong-licence message, logs the error and
                // returns false.
                ThisAddIn.licenceValidate = false;
                System.Windows.Forms.MessageBox.Show(locRM.GetString("msgWrongLicense", cul));
                Log.Error(ex);
                return false;
            }
            catch (Exception ex)
            {
                ThisAddIn.licenceValidate = false;
                System.Windows.Forms.MessageBox.Show(locRM.GetString("msgWrongLicense", cul));
                Log.Error(ex);
                return false;
            }

            if (licenseCheck.Status)
            {
                // On acceptance the licence is marked valid, RepeatConnect is reset to 0 and the
                // settings are saved.
                ThisAddIn.licenceValidate = true;
                Settings.Default.RepeatConnect = 0;
                Settings.Default.Save();
                return true;
            }
            else
            {
                // Rejection codes from the service each choose a localized message; any other code
                // falls back to msgWrongLicense.
                switch (licenseCheck.Message)
                {
                    case "NO_LIC":
                        System.Windows.Forms.MessageBox.Show(locRM.GetString("msgLicens_NO_LIC", cul));
                        break;
                    case "NO_ACTIVE":
                        System.Windows.Forms.MessageBox.Show(locRM.GetString("msgLicens_NO_ACTIVE", cul));
                        break;
                    case "NO_FREE":
                        System.Windows.Forms.MessageBox.Show(locRM.GetString("msgLicens_NO_FREE", cul));
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show(locRM.GetString("msgWrongLicense", cul));
                        break;
                }
                ThisAddIn.licenceValidate = false;
                Settings.Default.Save();
                return false;
            }
        }

        // ------------------------------- LDAP ------------------------------------------//
        #region LDAP
        ///<summary>
        ///Authentication by LDAP directory
        ///</summary>
        private void cbLDAP_CheckedChanged(object sender, EventArgs e)
        {
            // Turning LDAP on clears the password box only when a connection has already been
            // tested, so a password typed for the other login mode is not reused.
            if (Settings.Default.TestConnection && cbLDAP.Checked)
                tbPassword.Text = string.Empty;

            cbAlgorithm.Enabled = cbLDAP.Checked;
            tbLDAP.Enabled = cbLDAP.Checked;
        }

        private void tbPassword_Leave(object sender, EventArgs e)
        {
            // Leaving the password box recomputes the stored LDAP password only when LDAP is on
            // and the box does not hold the FakePassword placeholder.
            if (cbLDAP.Checked && !tbPassword.Text.Equals(Settings.Default.FakePassword))
            {
                Settings.Default.LdapPassword = GetLdapPassword(GUI.Default.tbLDAP);
            }
        }
        #endregion

        /// <summary>
        /// Stores the message description option
        /// </summary>
        private void cbMdescription_CheckedChanged(object sender, EventArgs e)
        {
            GUI.Default.cbMdescription = this.cbMdescription.Checked;
        }

        /// <summary>
        /// Browser selection
        /// </summary>
        private void cbBrowser_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var box = (ComboBox)sender;
            // An empty or null selection leaves the stored browser unchanged.
            if (box != null && !String.IsNullOrEmpty((string)box.SelectedItem))
            {
                GUI.Default.cbBrowser = (string)cbBrowser.SelectedItem;
            }
        }


        /// Logout from plugin
        private void button1_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // Builds the same report as TestLicence, but takes the version from
            // Settings.Default.PluginVersion.
            sb.Append(String.Format("Outlook_Plugin v{0}", Settings.Default.PluginVersion));

            sb.AppendFormat("Outlook ver.: {0}\r\n", ThisAddIn.application.Version);
            sb.AppendFormat("is 64bit MS Office: {0}\r\n", Environment.Is64BitProcess);
            sb.AppendFormat("OS ver.: {0}\r\n", Environment.OSVersion);
            sb.AppendFormat("is 64bit OS: {0}\r\n", Environment.Is64BitOperatingSystem);
            sb.AppendFormat("Machine name: {0}", Environment.MachineName);

            String product = "outlook_plugin";
            try
            {
                // Proxy selection repeats the TestLicence logic: proxy only when enabled, kept
                // only when the ping to the proxy host returns a reply.
                if(GUI.Default.cbProxy)
                {
                    // Set the proxy
                    System.Net.IWebProxy proxy = new System.Net.WebProxy(String.Format("http://{0}:{1}", Settings.Default.tbProxyUrl, Settings.Default.tbProxyPort, true));

                    // Set up the credentials for the proxy if the username and password are not empty
                    if (!String.IsNullOrEmpty(Settings.Default.tbProxyUserName) && !String.IsNullOrEmpty(Settings.Default.tbProxyPwd))
                    {
                        proxy.Credentials = new System.Net.NetworkCredential(Settings.Default.tbProxyUserName, Helper.Decrypt(Settings.Default.tbProxyPwd, "PROXY_PASSWORD_KEY_PLACEHOLDER"));
                    }
                    else
                    {
                        proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    }
                    System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                    try
                    {
                        var reply = ping.Send(Settings.Default.tbProxyUrl, 2000);
                        if (reply == null)
                        {
                            soapLicense.Proxy = null;
                        }
                        else
                        {
                            soapLicense.Proxy = proxy;
                        }

                    }
                    catch (System.Net.NetworkInformation.PingException ex)
                    {
                        Log.Error("Exception while ping proxy", ex);
                        soapLicense.Proxy = null;
                    }
                }
                else
                {
                    soapLicense.Proxy = null;
                }

                // Releases this user's seat for the stored key, CRM URL and user, using the key
                // saved in settings rather than the text box.
                this.soapLicense.RemoveUser(product, Settings.Default.LicenseKey, Settings.Default.SugarUrl, Settings.Default.SugarUser, sb.ToString());
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                Log.Error(ex);
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return;
            }
            // The connection is marked untested and saved only after RemoveUser completes without
            // an exception.
            Settings.Default.TestConnection = false;
            Settings.Default.Save();
        }
        

        private void rbC_emptyFields_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// proxy on-off
        /// </summary>
        private void cbProxy_CheckedChanged(object sender, EventArgs e)
        {
            // The four proxy fields are editable only while the proxy option is checked.
            tbProxyPort.Enabled = cbProxy.Checked;
            tbProxyPwd.Enabled = cbProxy.Checked;
            tbProxyUrl.Enabled = cbProxy.Checked;
            tbProxyUserName.Enabled = cbProxy.Checked;
        }

        private void cbTrustCert_CheckedChanged(object sender, EventArgs e)
        {
            // The security protocol choice and its label are available only when certificate trust
            // is checked.
            cbSecurityProtocol.Enabled = cbTrustCert.Checked;
            lbSecurityProtocol.Enabled = cbTrustCert.Checked;
        }
        

        /// <summary>
        /// Changed value dtPickerTask
        /// </summary>
        private void dtPickerTask_ValueChanged(object sender, EventArgs e)
        {
            // .Date drops the time of day, so picking 14:30 on a day stores midnight of that day
            // as the task sync start.
            Settings.Default.TasksSynchronizateFrom = dtPickerTask.Value.Date;
        }
        /// <summary>
        /// Hooks the new e-mails of a mail folder chosen in the configuration to IncomingMail.
        /// </summary>
        private void SetNewMailEvent(string entryId, string storeId)
        {
            // The as cast yields null when the ID does not resolve to a Folder, and then nothing
            // is hooked.
            Outlook.Folder folder = ThisAddIn.application.Session.GetFolderFromID(entryId, storeId) as Outlook.Folder;
            if (folder != null)
            {
                Outlook.Items folderItems = folder.Items;
                folderItems.ItemAdd += IncomingMail;
                // The Items object is kept in ThisAddIn.items so the COM wrapper stays referenced;
                // if it were collected, its ItemAdd event would stop firing.
                ThisAddIn.items.Add(folderItems);
            }
        }

        /// <summary>
        /// New email has arrived event.
        /// </summary>
        /// <param name="Item"></param>
        public void IncomingMail(object Item) //this for outlook 2010
        {
            try
            {
                // The direct cast throws for items that are not mail items; the catch below logs
                // them, so only MailItems are imported.
                Outlook.MailItem MItem = (Outlook.MailItem)Item;
                if(MItem != null)
                {
                    // The import runs on a new thread, so the Outlook ItemAdd callback returns
                    // without waiting for the CRM call.
                    Thread th = new Thread(() => {
                        EmailsWindow.ImportIncomingMailItemToCrm(MItem);
                        });
                    th.Start();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in new email incoming event.", ex);
            }

        }

        /// <summary>
        /// Setup meeting items events according to settings
        /// </summary>
        private void SaveMeetingIdSettings()
        {
            // With custom meeting IDs on, the inspector handler is set up only if its timer is not
            // already running; with them off, the timer is stopped.
            if (GUI.Default.cbMeetingCustomIds)
            {
                if(!ThisAddIn.inspectorTimer.Enabled)
                {
                    ThisAddIn.SetInspectorHandler();
                }
            }
            else
            {
                ThisAddIn.inspectorTimer.Stop();
            }
            // The appointment send event is set up in both cases.
            ThisAddIn.SetAppointmentSendEvent();
        }

        private void cbCustomId_CheckedChanged(object sender, EventArgs e)
        {
            var cb = sender as CheckBox;
            if(cb != null)
            {
                // Only the flag is stored here; SaveMeetingIdSettings applies it to the inspector
                // timer.
                GUI.Default.cbMeetingCustomIds = cb.Checked;
            }
        }

        private void rbCfromOutlook_CheckedChanged(object sender, EventArgs e)
        {
            GUI.Default.rbCfromOutlook = ((RadioButton)sender).Checked;
        }

        /// <summary>
        /// Shared handler for the three meeting sync radios. Each mode writes one true and two
        /// false flags to GUI.Default and enables the let checkboxes for that direction. For
        /// example, from-CRM disables cbMCrmLet.
        /// </summary>
        private void rbMradiosChangedHandler(object sender, EventArgs e)
        {

            if(this.rbMSynchronize.Checked)
            {
                GUI.Default.rbMSynchronize = true;
                GUI.Default.rbMfromOutlook = false;
                GUI.Default.rbMfromCRM = false;
                this.cbMCrmLet.Enabled = true;
                this.cbMoutlookLet.Enabled = true;
            }

            if (this.rbMfromCRM.Checked)
            {
                GUI.Default.rbMSynchronize = false;
                GUI.Default.rbMfromOutlook = false;
                GUI.Default.rbMfromCRM = true;
                this.cbMCrmLet.Enabled = false;
                this.cbMoutlookLet.Enabled = true;
            }

            if (this.rbMfromOutlook.Checked)
            {
                GUI.Default.rbMSynchronize = false;
                GUI.Default.rbMfromOutlook = true;
                GUI.Default.rbMfromCRM = false;
                this.cbMCrmLet.Enabled = true;
                this.cbMoutlookLet.Enabled = false;
            }

            // A checkbox disabled by the chosen mode is also unchecked, so it cannot stay on while
            // it can't be changed.
            if (!this.cbMCrmLet.Enabled)
                this.cbMCrmLet.Checked = false;
            if (!this.cbMoutlookLet.Enabled)
                this.cbMoutlookLet.Checked = false;
        }

        private void rbSugar_CheckedChanged(object sender, EventArgs e)
        {
            // Hiding the front URL field also clears its text, so no stale value is kept for this
            // mode.
            this.lblUrlFront.Visible = false;
            this.tbUrlFront.Visible = false;
            this.tbUrlFront.Text = null;
        }

        private void rbCoripo_CheckedChanged(object sender, EventArgs e)
        {
            // Showing the front URL field does not restore text cleared by rbSugar_CheckedChanged.
            this.lblUrlFront.Visible = true;
            this.tbUrlFront.Visible = true;
        }

        private void rbMD5_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rbSHA_CheckedChanged(object sender, EventArgs e)
        {
            // The _loaded guard keeps the hash prompt from appearing while the form sets the radio
            // during loading.
            if(_loaded)
            {
                hashChanged();
            }
        }

        private void hashChanged()
        {
            // On OK, UseSHA follows the SHA radio and every stored password is cleared, forcing
            // the user to re-enter it. On Cancel the settings stay as they were, even though the
            // radio has already changed.
            if (MessageBox.Show(locRM.GetString("msgHashPrompt", cul), locRM.GetString("msgHashTitle", cul), MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {
                Settings.Default.UseSHA = rbSHA.Checked;
                this.tbPassword.Text = string.Empty;
                Settings.Default.SugarPassword = String.Empty;
                Settings.Default.LdapPassword = string.Empty;
            }
        }

        #region Windows Forms Designer generated code
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on explicit disposal, not when called from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
