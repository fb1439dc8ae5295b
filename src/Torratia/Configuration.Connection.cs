/*
 * Runs the connection part of the add-in's settings form. It saves the typed credentials, proxy
 * and certificate options to Settings.Default and GUI.Default, then tests the CRM connection and
 * licence on a background thread. The constructor warns about licence state from the stored
 * settings, then builds and fills the controls. Before saving, passwords are turned into hex
 * hashes. When LDAP is on, the LDAP value is hashed and its first 24 hex characters become a
 * TripleDES key that encrypts the CRM password. TestConnection relies on SaveLoginProperties
 * running first, because it reads only the persisted settings.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using Torratia.Properties;
using System.Net.Security;
using Torratia.com.sugarcrm_addons;

namespace Torratia
{
    ///<summary> Configuration
    ///</summary>
    public partial class Configuration : Form
    {
        ///<summary> Culture
        ///</summary>
        private CultureInfo cul = null;
        
        ///<summary> Loaded
        ///</summary>
        bool _loaded = false;

        ///<summary> Test connection
        ///</summary>
        private Thread tTestConnection = null;

        ///<summary> Emails input folder.
        ///</summary>
        private Dictionary<string, string> emailsInputFolder = null;

        ///<summary> Emails output folders.
        ///</summary>
        private Dictionary<string, string> emailsOutputFolder = null;

        // Soap license
        private License_server soapLicense = null;

        ///<summary> Set up multi-language for this add-in
        ///</summary>
        private ResourceManager locRM = new ResourceManager("Torratia.Language.Lang", Assembly.GetExecutingAssembly());

        private System.ComponentModel.IContainer components;
        private TabControl tabControl1;
        private TabPage tpVseobecne;
        private TabPage tpSchuzky;
        private TabPage tpNastaveni;
        private Label lbLanguage;
        private ComboBox cbLanguage;
        private GroupBox groupBox11;
        private RadioButton rbMeetFrom;
        private DateTimePicker dtPickerMeeting;
        private RadioButton rbMeetBack;
        private TextBox tbMeetDays;
        private Label lblMeetBack;
        private Label gbM4;
        private Label gbM3;
        /// <summary>
        /// These radio buttons and the other public control fields can be read and set from outside
        /// the form, unlike the private ones.
        /// </summary>
        public RadioButton rbMprivatePartSynch;
        private Label lblMLastSynchDate;
        public RadioButton rbMprivateNesynch;
        private Button btMReset;
        private Label gbM2;
        public RadioButton rbMprivateSynch;
        private Label gbM1;
        private Button btnMeetingFolder;
        private TextBox tbMFolder;
        private PictureBox pictureBox14;
        private PictureBox pictureBox13;
        private PictureBox pictureBox12;
        private PictureBox pictureBox11;
        private PictureBox pbContact;
        private Label lblVseobecnePopis;
        private PictureBox pbDB;
        private Label gbConnection;
        private Label lblUrlCRM;
        private Label lblPassword;
        private TextBox tbUrlCRM;
        private TextBox tbPassword;
        private Label lblUser;
        private TextBox tbUser;
        private Button btnTestConnect;
        private GroupBox groupBox1;
        public CheckBox cbMoutlookLet;
        public CheckBox cbMdescription;
        public RadioButton rbMfromCRM;
        public RadioButton rbMSynchronize;
        public TextBox tbMLastSynch;
        public TextBox tbMSubject;
        private PictureBox pictureBox21;
        private Label lblSystemSetting;
        private PictureBox pictureBox19;
        private Label lblLangSetting;
        private Button btnOK;
        private RadioButton rbMeetAll;
        private TabPage tpKontakty;
        private GroupBox groupBox12;
        private CheckBox cbC_AccUpdate;
        private CheckBox cbContactsLet;
        private CheckBox cbC_AccNew;
        private RadioButton rbCfromCRM;
        public RadioButton rbCSynchronize;
        private Label lblContactOn;
        private Label gbSynchrContacts;
        private Label gbCSynchronizovano;
        private Button btnCReset;
        private Label gbPrivatContacts;
        private TextBox tbCLastSynch;
        private CheckBox cbContactsPrivate;
        private Label gbContactFolder;
        private Button btnContactsFolder;
        private TextBox tbCFolder;
        private PictureBox pictureBox10;
        private PictureBox pictureBox9;
        private PictureBox pictureBox8;
        private PictureBox pictureBox7;
        private TabPage tpEmail;
        private PictureBox pictureBox6;
        private PictureBox pictureBox5;
        private PictureBox pictureBox4;
        private Label gbSettingEmail;
        private Label gbMailOut;
        private Label gbMailInbox;
        private TextBox tbMailDays;
        private ListBox lbInputMails;
        private Button btnInAdd;
        private Button btnInDel;
        private RadioButton rbMailBack;
        private ListBox lbOutputMails;
        private RadioButton rbMailfrom;
        private Label lblEmailDt;
        private Button btnOutDel;
        private Button btnOutAdd;
        private DateTimePicker dtPickerEmail;
        private CheckBox cbInputMailsSubfolders;
        private CheckBox cbOutputMailsSubfolders;
        private Label lblMailLastSync;
        private Label gbSynchron;
        private Button btnMailsReset;
        private TextBox tbMailsLastSync;
        private PictureBox pictureBox1;
        private TabPage tpAutomaticSynch;
        private Label lblMinutes;
        private TextBox tbAutMinutes;
        private CheckBox cbAutMinutes;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private Label lblAllAutomat;
        private Label gbTransfer;
        private CheckBox cbAutSo;
        private CheckBox cbAutNe;
        private CheckBox cbAutEnd;
        private CheckBox cbAutCt;
        private Label lblAutomatData;
        private CheckBox cbAutPa;
        private CheckBox cbAutStart;
        private CheckBox cbAutSt;
        private CheckBox cbAutEmail;
        private CheckBox cbAutUt;
        private CheckBox cbAutTasks;
        private CheckBox cbAutPo;
        private CheckBox cbAutMeetings;
        private Label lblSynchr;
        private CheckBox cbAutContacts;
        private TextBox tbAutLastSynch;
        private CheckBox cbAutomat;
        private Label lblDays;
        private TextBox tbAutPerDays;
        private PictureBox pictureBox15;
        private GroupBox gbAutomSettings;
        private RadioButton rbAutPeriod;
        private RadioButton rbAutDaily;
        private TabPage tpUkoly;
        private Label gbT4;
        private CheckBox cbPrivatTask;
        private Label gbT3;
        private Label gbT2;
        private Label gbT1;
        private Button btnTasksFolder;
        private Label lblTaskOn;
        private Button btnTReset;
        private TextBox tbTfolderText;
        private TextBox tbTLastSynch;
        private GroupBox groupBox8a;
        private Label lblTaskDays;
        private TextBox tbTaskDays;
        private RadioButton rbTaskBack;
        private RadioButton rbTaskFrom;
        private DateTimePicker dtPickerTask;
        private GroupBox groupBox5a;
        private CheckBox cbToutlookLet;
        private RadioButton rbTfromCRM;
        private RadioButton rbTSynchro;
        private PictureBox pictureBox17;
        private PictureBox pictureBox18;
        private PictureBox pictureBox16;
        private PictureBox pictureBox22;
        private RadioButton rbTaskAll;
        private CheckBox cbC_CreateFirm;
        private CheckBox cbLDAP;
        private TextBox tbLDAP;
        private Label lblLDAP;
        private ComboBox cbBrowser;
        private Label lblPickBrowser;
        private Label lblBrowserTitle;
        private CheckBox cbMCrmLet;
        private Label lblRemoveLicens;
        private Button btnRemoveLicense;
        private Label lblLicence;
        private TextBox tbLicenseKey;
        private Label lblLicenceFile;
        private PictureBox pictureBox20;
        private CheckBox cb_accMail;
        private Label lblAdminPassword;
        private TextBox tbAdminPassword;
        private PictureBox pictureBox23;
        private Label grpSelectFunctions;
        private Label grpAdminLock;
        private CheckBox cbAllowEmails;
        private CheckBox cbAllowTasks;
        private CheckBox cbAllowMeeting;
        private CheckBox cbAllowContacts;
        private PictureBox pictureBox24;
        private PictureBox pictureBox25;
        private TabControl tabControl2;
        private TabPage tpLdap;
        private TabPage tpProxy;
        private CheckBox cbProxy;
        private TextBox tbProxyPort;
        private TextBox tbProxyUrl;
        private TextBox tbProxyPwd;
        private TextBox tbProxyUserName;
        private Label lbProxyPort;
        private Label lbProxyUrl;
        private Label lbProxyPwd;
        private Label lbProxyUser;
        private ComboBox cbAlgorithm;
        private Label lbAlgorithm;
        private TabPage tpCert;
        private Label lbSecurityProtocol;
        private CheckBox cbTrustCert;
        private ComboBox cbSecurityProtocol;
        private CheckBox cbAutMinimized;
        private PictureBox pictureBox26;
        private CheckBox cbTaskCreateInOutlook;
        private Label gbTaskCreateInOutlook;
        private CheckBox cbMailConversation;
        private CheckBox cbAutomaticMailConversation;
        private PictureBox pictureBox27;
        private CheckBox cbDebugMode;
        private Label grpDebug;
        private CheckBox cbCustomId;
        private RadioButton rbCfromOutlook;
        private RadioButton rbMfromOutlook;
        private RadioButton rbTfromOutlook;
        private Label lblUrlFront;
        private TextBox tbUrlFront;
        private Panel plCoripo;
        private RadioButton rbSugar;
        private RadioButton rbCoripo;
        private Label lbCoripoSetting;
        private PictureBox pictureBox28;
        private CheckBox cbTcrmLet;
        private CheckBox cbC_SyncNew;
        private Panel plHash;
        private RadioButton rbMD5;
        private RadioButton rbSHA;
        private Label lbHash;
        private PictureBox pictureBox29;


        ///<summary> Configuration constructor
        ///</summary>
        public Configuration()
        {
            // Create instance of web reference soapLicense
            this.soapLicense = new License_server();

            // Culture defined
            this.cul = Helper.GetCulture();
            // The licence warnings are shown only after an earlier successful test; TestConnection
            // sets this flag to true on success and false on failure.
            if (Settings.Default.TestConnection)
            {
                // test connetion
                // if more than 20 times on couldn't check licence,
                // then message "didn't check license" 
                if (Settings.Default.RepeatConnect >= 20)
                {
                    // The limit is 20 recorded failed licence checks; a failed connection test
                    // resets RepeatConnect to -1, so this message stays away until the counter
                    // climbs again.
                    MessageBox.Show(this.locRM.GetString("err_licence_not_checked", cul));
                }
                else if (ThisAddIn.licenceValidate == false)
                {
                    // Reached only when the retry limit is not hit, so at most one of the two
                    // warnings appears when the form opens.
                    MessageBox.Show(this.locRM.GetString("msgLicensExpired", cul), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            // Both folder maps are created before InitializeComponent and LoadGUISettings run, so
            // they are empty rather than null during those calls.
            emailsInputFolder = new Dictionary<string, string>();
            emailsOutputFolder = new Dictionary<string, string>();

            InitializeComponent();
            this.LoadGUISettings();
            this.UpdateElements();

            // Set last, so the flag is still false while the controls are built and filled.
            _loaded = true;
        }

        /// <summary>
        /// Builds a two-column string table with one row per entry: the key goes to EntryID and the
        /// value to StoreID. For example, {"A": "B"} gives one row with EntryID A and StoreID B. An
        /// empty dictionary gives the columns and no rows.
        /// </summary>
        public DataTable GetDataTableFromDictionary(Dictionary<string, string> dictionary)
        {
            var data = new DataTable("dt1");
            data.Columns.Add("EntryID");
            data.Columns.Add("StoreID");

            foreach (string key in dictionary.Keys)
            {
                data.Rows.Add(key, dictionary[key]);
            }
            return data;
        }
        /// <summary>
        /// Saving comes first because TestConnection reads the URL, user and password from
        /// Settings.Default, not from the text boxes.
        /// </summary>
        private void btnTestConnect_Click(object sender, EventArgs e)
        {
            // Save Credentials
            this.SaveLoginProperties();

            // A new test starts only if none has run or the last one has finished; clicks during a
            // running test are ignored, not queued.
            if ((tTestConnection == null) || (tTestConnection.IsAlive == false))
            {
                tTestConnection = new Thread(TestConnection);
                tTestConnection.Start();
            }

        }

        /// <summary>
        /// Runs on the worker thread started by the button, so its message boxes are shown from
        /// that thread rather than the form's UI thread.
        /// </summary>
        public void TestConnection()
        {
            // Clearing the stored session ID makes Connect log in again with the just-saved
            // credentials instead of reusing an old session.
            Settings.Default.SugarSessionID = String.Empty; // Force login    
  
            try
            {

                if (SingletonServiceCRM.Instance.Connect())
                {
                    // If the licence test fails, the method returns at once: TestConnection stays
                    // unchanged, no logout is made and the ribbon is not refreshed.
                    if (!TestLicence())
                    {
                        return;
                    }

                    // Set Connected
                    Settings.Default.TestConnection = true;

                    // Logout
                    SingletonServiceCRM.Instance.Logout();

                    // MessageBox.Show blocks this thread, so modules and document categories load
                    // only after the user closes the success message.
                    MessageBox.Show(locRM.GetString("msgTestPripojeniOk", cul), locRM.GetString("connection_title", cul),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    Helper.LoadModules();
                    Helper.LoadDocumentCategories();
                }      
                else
                {
                     // Resetting the counter and clearing the flag means the constructor's licence
                     // warnings are skipped the next time the form opens.
                     Settings.Default.RepeatConnect = -1;
                     Settings.Default.TestConnection = false;
                     MessageBox.Show(locRM.GetString("msgTestPripojeniFail", cul), locRM.GetString("connection_title", cul),
                         MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // An exception during connect, logout or loading is logged with no message to the
                // user, and the ribbon refresh below is skipped.
                Log.Error("ERROR testing connection", ex);
                return;
            }

            try
            {
                // Refreshes the ribbon so it can reflect the new connection state; a failure here
                // is only logged.
                Ribbon.solutionRibbon.Invalidate();
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }
    
        /// <summary>
        /// Writes every connection-related control into the two settings stores. Any exception is
        /// logged, and the remaining steps, including both Save calls, are skipped, so nothing is
        /// persisted in that case.
        /// </summary>
        private void SaveLoginProperties()
        {
            try
            {
                Settings.Default.SugarUser = this.tbUser.Text;
                GUI.Default.cbLDAP = this.cbLDAP.Checked;
                if (this.cbLDAP.Checked)
                {
                    // The SHA-256 radio button chooses the algorithm for both the LDAP hash and
                    // the CRM password hash below; otherwise MD5 is used.
                    HashAlgorithm hashType;
                    if (rbSHA.Checked)
                    {
                        hashType = new SHA256CryptoServiceProvider();
                    }
                    else
                    {
                        hashType = MD5.Create();
                    }

                    // When a box still shows Settings.Default.FakePassword, it was not edited, so
                    // the stored hash or ciphertext is kept as it is.
                    if (!tbLDAP.Text.Equals(Settings.Default.FakePassword))
                    {
                        byte[] tbLDAPBytes = hashType.ComputeHash(Encoding.UTF8.GetBytes(this.tbLDAP.Text));
                        var bldr = new StringBuilder();

                        foreach (byte hashByte in tbLDAPBytes)
                        {
                            // Lower-case hex, two characters per byte, gives 32 characters for MD5
                            // and 64 for SHA-256. Either length covers the 24 characters
                            // GetLdapPassword takes from it.
                            bldr.Append(hashByte.ToString("x2", CultureInfo.InvariantCulture));
                        }

                        GUI.Default.tbLDAP = bldr.ToString();

                        // Only a password typed in the box can be encrypted, not its placeholder.
                        if (!tbPassword.Text.Equals(Settings.Default.FakePassword))
                        {
                            // The stored LDAP password is the CRM password encrypted with a key
                            // taken from the LDAP hash just computed, so it changes whenever
                            // either value changes.
                            Settings.Default.LdapPassword = this.GetLdapPassword(GUI.Default.tbLDAP);
                        }
                    }
                }
                if (!tbPassword.Text.Equals(Settings.Default.FakePassword))
                {
                    // Only the upper-case hex hash of the password is stored, never the typed
                    // text; an empty password is stored as an empty string.
                    Settings.Default.SugarPassword = rbSHA.Checked ? GetSHA256Hash(tbPassword.Text) : GetMD5Hash(tbPassword.Text);
                }
                Settings.Default.SugarUrl = this.tbUrlCRM.Text;
                Settings.Default.SugarUrlFront = this.tbUrlFront.Text;
                GUI.Default.cbProxy = this.cbProxy.Checked;
                Settings.Default.tbProxyPort = this.tbProxyPort.Text;
                if (!string.IsNullOrEmpty(this.tbProxyPwd.Text))
                {
                    // A non-empty proxy password is stored through Helper.Encrypt with this fixed
                    // key string; an empty one is stored as empty.
                    Settings.Default.tbProxyPwd = Helper.Encrypt(this.tbProxyPwd.Text, "PROXY_PASSWORD_KEY_PLACEHOLDER");
                }
                else
                {
                    Settings.Default.tbProxyPwd = string.Empty;
                }
                Settings.Default.tbProxyUrl = this.tbProxyUrl.Text;
                Settings.Default.tbProxyUserName = this.tbProxyUserName.Text;
                // If nothing is selected, SelectedItem is null and the cast stores null.
                GUI.Default.cbSecurityProtocol = (string)this.cbSecurityProtocol.SelectedItem;
                GUI.Default.cbTrustCert = this.cbTrustCert.Checked;

                // Both stores must be saved; values set on either one without its Save call last
                // only for this session.
                Settings.Default.Save();
                GUI.Default.Save();
            }
            catch (Exception exc)
            {
                Log.Error("Error saving login properties", exc);
            }
        }

        /// <summary>
        /// Encrypts the current text of tbPassword, not a parameter, with TripleDES in CBC mode and
        /// returns the ciphertext as lower-case hex. ToString(0, 24) throws
        /// ArgumentOutOfRangeException for a key shorter than 24 characters. Hex characters are one
        /// byte each in UTF-8, so 24 characters give the 24-byte key TripleDES takes.
        /// </summary>
        private string GetLdapPassword(string ldapKey)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(ldapKey);
            string receivedKey = stringBuilder.ToString(0, 24);

            const string IV = "password";
            byte[] key = Encoding.UTF8.GetBytes(receivedKey);
            // The IV string encodes to 8 UTF-8 bytes, which is TripleDES's block size and the IV
            // length it requires.
            byte[] iv = Encoding.UTF8.GetBytes(IV);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Mode = CipherMode.CBC;
            tdes.Key = key;
            tdes.IV = iv;
            // Zero padding fills the plaintext up to a multiple of 8 bytes. For example, a 5-byte
            // password gives 8 cipher bytes and 16 hex characters, while an 8-byte password gets
            // no extra block.
            tdes.Padding = PaddingMode.Zeros;

            ICryptoTransform cryptoTransform = tdes.CreateEncryptor();

            byte[] cryptoArray;
            byte[] plaintextArray = Encoding.UTF8.GetBytes(this.tbPassword.Text);
            // This count equals plaintextArray.Length, so the whole encoded password is encrypted
            // in one final block call.
            int plaintextArrayLen = Encoding.UTF8.GetByteCount(this.tbPassword.Text);

            cryptoArray = cryptoTransform.TransformFinalBlock(plaintextArray, 0, plaintextArrayLen);

            var bldr = new StringBuilder();
            foreach (byte cryptoByte in cryptoArray)
            {
                bldr.Append(cryptoByte.ToString("x2", CultureInfo.InvariantCulture));
            }
            return bldr.ToString();
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 text as 32 upper-case hex characters, or an empty string
        /// for empty input. A null argument throws at text.Equals.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            if (!text.Equals(string.Empty))
            {
                MD5 md5Hash = MD5.Create();

                byte[] bytes = Encoding.UTF8.GetBytes(text);
                byte[] data = md5Hash.ComputeHash(bytes);

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                StringBuilder sBuilder = new StringBuilder(data.Length);

                // Loop through each byte of the hashed data
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    // "X2" writes each byte as two upper-case hex digits; for example, byte 10
                    // becomes "0A" and byte 255 becomes "FF".
                    sBuilder.Append(data[i].ToString("X2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Same steps as GetMD5Hash, but with SHA-256, giving 64 upper-case hex characters. Empty
        /// input returns empty, and null throws at text.Equals.
        /// </summary>
        public static string GetSHA256Hash(string text)
        {
            if (!text.Equals(string.Empty))
            {
                using (var sha256 = new SHA256CryptoServiceProvider())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    byte[] data = sha256.ComputeHash(bytes);

                    // Create a new Stringbuilder to collect the bytes
                    // and create a string
                    StringBuilder sBuilder = new StringBuilder(data.Length);

                    // Loop through each byte of the hashed data
                    // and format each one as a hexadecimal string
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each of the 32 hash bytes adds two characters, so the builder grows from
                        // its initial capacity of 32 to 64 characters.
                        sBuilder.Append(data[i].ToString("X2"));
                    }

                    // Return the hexadecimal string
                    return sBuilder.ToString();
                }
            }
            // Empty input skips hashing, so an empty password is stored as an empty string instead
            // of the hash of no bytes.
            return string.Empty;
        }
    }
}
