namespace Torratia
{
    using System;    
    using System.Drawing;
    using System.Windows.Forms;

    public partial class Configuration : Form
    {        

        private void InitializeComponent()
        {            
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Configuration));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpVseobecne = new System.Windows.Forms.TabPage();
            this.lblUrlFront = new System.Windows.Forms.Label();
            this.tbUrlFront = new System.Windows.Forms.TextBox();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tpLdap = new System.Windows.Forms.TabPage();
            this.cbAlgorithm = new System.Windows.Forms.ComboBox();
            this.lbAlgorithm = new System.Windows.Forms.Label();
            this.tbLDAP = new System.Windows.Forms.TextBox();
            this.lblLDAP = new System.Windows.Forms.Label();
            this.cbLDAP = new System.Windows.Forms.CheckBox();
            this.tpProxy = new System.Windows.Forms.TabPage();
            this.cbProxy = new System.Windows.Forms.CheckBox();
            this.tbProxyPort = new System.Windows.Forms.TextBox();
            this.tbProxyUrl = new System.Windows.Forms.TextBox();
            this.tbProxyPwd = new System.Windows.Forms.TextBox();
            this.tbProxyUserName = new System.Windows.Forms.TextBox();
            this.lbProxyPort = new System.Windows.Forms.Label();
            this.lbProxyUrl = new System.Windows.Forms.Label();
            this.lbProxyPwd = new System.Windows.Forms.Label();
            this.lbProxyUser = new System.Windows.Forms.Label();
            this.tpCert = new System.Windows.Forms.TabPage();
            this.cbSecurityProtocol = new System.Windows.Forms.ComboBox();
            this.lbSecurityProtocol = new System.Windows.Forms.Label();
            this.cbTrustCert = new System.Windows.Forms.CheckBox();
            this.pictureBox20 = new System.Windows.Forms.PictureBox();
            this.lblLicenceFile = new System.Windows.Forms.Label();
            this.lblRemoveLicens = new System.Windows.Forms.Label();
            this.btnRemoveLicense = new System.Windows.Forms.Button();
            this.lblLicence = new System.Windows.Forms.Label();
            this.tbLicenseKey = new System.Windows.Forms.TextBox();
            this.pbContact = new System.Windows.Forms.PictureBox();
            this.lblVseobecnePopis = new System.Windows.Forms.Label();
            this.pbDB = new System.Windows.Forms.PictureBox();
            this.gbConnection = new System.Windows.Forms.Label();
            this.lblUrlCRM = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbUrlCRM = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.btnTestConnect = new System.Windows.Forms.Button();
            this.tpAutomaticSynch = new System.Windows.Forms.TabPage();
            this.gbAutomSettings = new System.Windows.Forms.GroupBox();
            this.cbAutMinimized = new System.Windows.Forms.CheckBox();
            this.rbAutPeriod = new System.Windows.Forms.RadioButton();
            this.rbAutDaily = new System.Windows.Forms.RadioButton();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.tbAutPerDays = new System.Windows.Forms.TextBox();
            this.tbAutMinutes = new System.Windows.Forms.TextBox();
            this.cbAutMinutes = new System.Windows.Forms.CheckBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.tbAutLastSynch = new System.Windows.Forms.TextBox();
            this.lblSynchr = new System.Windows.Forms.Label();
            this.cbAutPo = new System.Windows.Forms.CheckBox();
            this.cbAutUt = new System.Windows.Forms.CheckBox();
            this.cbAutSo = new System.Windows.Forms.CheckBox();
            this.cbAutSt = new System.Windows.Forms.CheckBox();
            this.cbAutNe = new System.Windows.Forms.CheckBox();
            this.cbAutStart = new System.Windows.Forms.CheckBox();
            this.cbAutEnd = new System.Windows.Forms.CheckBox();
            this.cbAutPa = new System.Windows.Forms.CheckBox();
            this.cbAutCt = new System.Windows.Forms.CheckBox();
            this.lblAllAutomat = new System.Windows.Forms.Label();
            this.gbTransfer = new System.Windows.Forms.Label();
            this.lblAutomatData = new System.Windows.Forms.Label();
            this.cbAutEmail = new System.Windows.Forms.CheckBox();
            this.cbAutTasks = new System.Windows.Forms.CheckBox();
            this.cbAutMeetings = new System.Windows.Forms.CheckBox();
            this.cbAutContacts = new System.Windows.Forms.CheckBox();
            this.cbAutomat = new System.Windows.Forms.CheckBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox15 = new System.Windows.Forms.PictureBox();
            this.tpEmail = new System.Windows.Forms.TabPage();
            this.cbAutomaticMailConversation = new System.Windows.Forms.CheckBox();
            this.cbMailConversation = new System.Windows.Forms.CheckBox();
            this.cb_accMail = new System.Windows.Forms.CheckBox();
            this.lblMailLastSync = new System.Windows.Forms.Label();
            this.gbSynchron = new System.Windows.Forms.Label();
            this.btnMailsReset = new System.Windows.Forms.Button();
            this.tbMailsLastSync = new System.Windows.Forms.TextBox();
            this.cbOutputMailsSubfolders = new System.Windows.Forms.CheckBox();
            this.cbInputMailsSubfolders = new System.Windows.Forms.CheckBox();
            this.gbSettingEmail = new System.Windows.Forms.Label();
            this.gbMailOut = new System.Windows.Forms.Label();
            this.gbMailInbox = new System.Windows.Forms.Label();
            this.tbMailDays = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.lbInputMails = new System.Windows.Forms.ListBox();
            this.btnInAdd = new System.Windows.Forms.Button();
            this.btnInDel = new System.Windows.Forms.Button();
            this.rbMailBack = new System.Windows.Forms.RadioButton();
            this.lbOutputMails = new System.Windows.Forms.ListBox();
            this.rbMailfrom = new System.Windows.Forms.RadioButton();
            this.lblEmailDt = new System.Windows.Forms.Label();
            this.btnOutDel = new System.Windows.Forms.Button();
            this.btnOutAdd = new System.Windows.Forms.Button();
            this.dtPickerEmail = new System.Windows.Forms.DateTimePicker();
            this.tpKontakty = new System.Windows.Forms.TabPage();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.cbC_SyncNew = new System.Windows.Forms.CheckBox();
            this.rbCfromOutlook = new System.Windows.Forms.RadioButton();
            this.cbC_CreateFirm = new System.Windows.Forms.CheckBox();
            this.cbC_AccUpdate = new System.Windows.Forms.CheckBox();
            this.cbContactsLet = new System.Windows.Forms.CheckBox();
            this.cbC_AccNew = new System.Windows.Forms.CheckBox();
            this.rbCfromCRM = new System.Windows.Forms.RadioButton();
            this.rbCSynchronize = new System.Windows.Forms.RadioButton();
            this.lblContactOn = new System.Windows.Forms.Label();
            this.gbSynchrContacts = new System.Windows.Forms.Label();
            this.gbCSynchronizovano = new System.Windows.Forms.Label();
            this.btnCReset = new System.Windows.Forms.Button();
            this.gbPrivatContacts = new System.Windows.Forms.Label();
            this.tbCLastSynch = new System.Windows.Forms.TextBox();
            this.cbContactsPrivate = new System.Windows.Forms.CheckBox();
            this.gbContactFolder = new System.Windows.Forms.Label();
            this.btnContactsFolder = new System.Windows.Forms.Button();
            this.tbCFolder = new System.Windows.Forms.TextBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.tpSchuzky = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbMfromOutlook = new System.Windows.Forms.RadioButton();
            this.cbCustomId = new System.Windows.Forms.CheckBox();
            this.cbMCrmLet = new System.Windows.Forms.CheckBox();
            this.cbMoutlookLet = new System.Windows.Forms.CheckBox();
            this.cbMdescription = new System.Windows.Forms.CheckBox();
            this.rbMfromCRM = new System.Windows.Forms.RadioButton();
            this.rbMSynchronize = new System.Windows.Forms.RadioButton();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.rbMeetAll = new System.Windows.Forms.RadioButton();
            this.rbMeetFrom = new System.Windows.Forms.RadioButton();
            this.dtPickerMeeting = new System.Windows.Forms.DateTimePicker();
            this.rbMeetBack = new System.Windows.Forms.RadioButton();
            this.tbMeetDays = new System.Windows.Forms.TextBox();
            this.lblMeetBack = new System.Windows.Forms.Label();
            this.gbM4 = new System.Windows.Forms.Label();
            this.gbM3 = new System.Windows.Forms.Label();
            this.tbMSubject = new System.Windows.Forms.TextBox();
            this.rbMprivatePartSynch = new System.Windows.Forms.RadioButton();
            this.lblMLastSynchDate = new System.Windows.Forms.Label();
            this.rbMprivateNesynch = new System.Windows.Forms.RadioButton();
            this.btMReset = new System.Windows.Forms.Button();
            this.gbM2 = new System.Windows.Forms.Label();
            this.tbMLastSynch = new System.Windows.Forms.TextBox();
            this.rbMprivateSynch = new System.Windows.Forms.RadioButton();
            this.gbM1 = new System.Windows.Forms.Label();
            this.btnMeetingFolder = new System.Windows.Forms.Button();
            this.tbMFolder = new System.Windows.Forms.TextBox();
            this.pictureBox14 = new System.Windows.Forms.PictureBox();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.tpUkoly = new System.Windows.Forms.TabPage();
            this.pictureBox26 = new System.Windows.Forms.PictureBox();
            this.cbTaskCreateInOutlook = new System.Windows.Forms.CheckBox();
            this.gbTaskCreateInOutlook = new System.Windows.Forms.Label();
            this.gbT4 = new System.Windows.Forms.Label();
            this.cbPrivatTask = new System.Windows.Forms.CheckBox();
            this.gbT3 = new System.Windows.Forms.Label();
            this.gbT2 = new System.Windows.Forms.Label();
            this.gbT1 = new System.Windows.Forms.Label();
            this.btnTasksFolder = new System.Windows.Forms.Button();
            this.lblTaskOn = new System.Windows.Forms.Label();
            this.btnTReset = new System.Windows.Forms.Button();
            this.tbTfolderText = new System.Windows.Forms.TextBox();
            this.tbTLastSynch = new System.Windows.Forms.TextBox();
            this.groupBox8a = new System.Windows.Forms.GroupBox();
            this.rbTaskAll = new System.Windows.Forms.RadioButton();
            this.lblTaskDays = new System.Windows.Forms.Label();
            this.tbTaskDays = new System.Windows.Forms.TextBox();
            this.rbTaskBack = new System.Windows.Forms.RadioButton();
            this.rbTaskFrom = new System.Windows.Forms.RadioButton();
            this.dtPickerTask = new System.Windows.Forms.DateTimePicker();
            this.groupBox5a = new System.Windows.Forms.GroupBox();
            this.cbTcrmLet = new System.Windows.Forms.CheckBox();
            this.rbTfromOutlook = new System.Windows.Forms.RadioButton();
            this.cbToutlookLet = new System.Windows.Forms.CheckBox();
            this.rbTfromCRM = new System.Windows.Forms.RadioButton();
            this.rbTSynchro = new System.Windows.Forms.RadioButton();
            this.pictureBox17 = new System.Windows.Forms.PictureBox();
            this.pictureBox18 = new System.Windows.Forms.PictureBox();
            this.pictureBox16 = new System.Windows.Forms.PictureBox();
            this.pictureBox22 = new System.Windows.Forms.PictureBox();
            this.tpNastaveni = new System.Windows.Forms.TabPage();
            this.pictureBox29 = new System.Windows.Forms.PictureBox();
            this.plHash = new System.Windows.Forms.Panel();
            this.rbMD5 = new System.Windows.Forms.RadioButton();
            this.rbSHA = new System.Windows.Forms.RadioButton();
            this.lbHash = new System.Windows.Forms.Label();
            this.pictureBox28 = new System.Windows.Forms.PictureBox();
            this.plCoripo = new System.Windows.Forms.Panel();
            this.rbSugar = new System.Windows.Forms.RadioButton();
            this.rbCoripo = new System.Windows.Forms.RadioButton();
            this.lbCoripoSetting = new System.Windows.Forms.Label();
            this.pictureBox27 = new System.Windows.Forms.PictureBox();
            this.cbDebugMode = new System.Windows.Forms.CheckBox();
            this.grpDebug = new System.Windows.Forms.Label();
            this.pictureBox25 = new System.Windows.Forms.PictureBox();
            this.pictureBox24 = new System.Windows.Forms.PictureBox();
            this.cbAllowEmails = new System.Windows.Forms.CheckBox();
            this.cbAllowTasks = new System.Windows.Forms.CheckBox();
            this.cbAllowMeeting = new System.Windows.Forms.CheckBox();
            this.cbAllowContacts = new System.Windows.Forms.CheckBox();
            this.lblAdminPassword = new System.Windows.Forms.Label();
            this.tbAdminPassword = new System.Windows.Forms.TextBox();
            this.pictureBox23 = new System.Windows.Forms.PictureBox();
            this.grpSelectFunctions = new System.Windows.Forms.Label();
            this.grpAdminLock = new System.Windows.Forms.Label();
            this.lblBrowserTitle = new System.Windows.Forms.Label();
            this.cbBrowser = new System.Windows.Forms.ComboBox();
            this.lblPickBrowser = new System.Windows.Forms.Label();
            this.lblSystemSetting = new System.Windows.Forms.Label();
            this.lblLangSetting = new System.Windows.Forms.Label();
            this.lbLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.pictureBox21 = new System.Windows.Forms.PictureBox();
            this.pictureBox19 = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tpVseobecne.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tpLdap.SuspendLayout();
            this.tpProxy.SuspendLayout();
            this.tpCert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbContact)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDB)).BeginInit();
            this.tpAutomaticSynch.SuspendLayout();
            this.gbAutomSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).BeginInit();
            this.tpEmail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.tpKontakty.SuspendLayout();
            this.groupBox12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            this.tpSchuzky.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            this.tpUkoly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox26)).BeginInit();
            this.groupBox8a.SuspendLayout();
            this.groupBox5a.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox22)).BeginInit();
            this.tpNastaveni.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox29)).BeginInit();
            this.plHash.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox28)).BeginInit();
            this.plCoripo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox27)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox25)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox19)).BeginInit();
            this.SuspendLayout();
            //            
            // add controls
            // 
            this.tabControl1.Controls.Add(this.tpVseobecne);   
            this.tabControl1.Controls.Add(this.tpAutomaticSynch);
            this.tabControl1.Controls.Add(this.tpEmail);
            this.tabControl1.Controls.Add(this.tpKontakty);
            this.tabControl1.Controls.Add(this.tpSchuzky);          
            this.tabControl1.Controls.Add(this.tpUkoly);
            this.tabControl1.Controls.Add(this.tpNastaveni);            

            this.tpLdap.Controls.Add(this.cbAlgorithm);
            this.tpLdap.Controls.Add(this.lbAlgorithm);
            this.tpLdap.Controls.Add(this.tbLDAP);
            this.tpLdap.Controls.Add(this.lblLDAP);
            this.tpLdap.Controls.Add(this.cbLDAP);

            this.tabControl2.Controls.Add(this.tpLdap);
            this.tabControl2.Controls.Add(this.tpProxy);
            this.tabControl2.Controls.Add(this.tpCert);            

            this.tpProxy.Controls.Add(this.cbProxy);
            this.tpProxy.Controls.Add(this.tbProxyPort);
            this.tpProxy.Controls.Add(this.tbProxyUrl);
            this.tpProxy.Controls.Add(this.tbProxyPwd);
            this.tpProxy.Controls.Add(this.tbProxyUserName);
            this.tpProxy.Controls.Add(this.lbProxyPort);
            this.tpProxy.Controls.Add(this.lbProxyUrl);
            this.tpProxy.Controls.Add(this.lbProxyPwd);
            this.tpProxy.Controls.Add(this.lbProxyUser);

            this.tpCert.Controls.Add(this.cbSecurityProtocol);
            this.tpCert.Controls.Add(this.lbSecurityProtocol);
            this.tpCert.Controls.Add(this.cbTrustCert);

            this.tpVseobecne.Controls.Add(this.lblUrlFront);
            this.tpVseobecne.Controls.Add(this.tbUrlFront);
            this.tpVseobecne.Controls.Add(this.tabControl2);
            this.tpVseobecne.Controls.Add(this.pictureBox20);
            this.tpVseobecne.Controls.Add(this.lblLicenceFile);
            this.tpVseobecne.Controls.Add(this.lblRemoveLicens);
            this.tpVseobecne.Controls.Add(this.btnRemoveLicense);
            this.tpVseobecne.Controls.Add(this.lblLicence);
            this.tpVseobecne.Controls.Add(this.tbLicenseKey);
            this.tpVseobecne.Controls.Add(this.pbContact);
            this.tpVseobecne.Controls.Add(this.lblVseobecnePopis);
            this.tpVseobecne.Controls.Add(this.pbDB);
            this.tpVseobecne.Controls.Add(this.gbConnection);
            this.tpVseobecne.Controls.Add(this.lblUrlCRM);
            this.tpVseobecne.Controls.Add(this.lblPassword);
            this.tpVseobecne.Controls.Add(this.tbUrlCRM);
            this.tpVseobecne.Controls.Add(this.tbPassword);
            this.tpVseobecne.Controls.Add(this.lblUser);
            this.tpVseobecne.Controls.Add(this.tbUser);
            this.tpVseobecne.Controls.Add(this.btnTestConnect);

            this.tpNastaveni.Controls.Add(this.pictureBox29);
            this.tpNastaveni.Controls.Add(this.plHash);
            this.tpNastaveni.Controls.Add(this.lbHash);
            this.tpNastaveni.Controls.Add(this.pictureBox28);
            this.tpNastaveni.Controls.Add(this.plCoripo);
            this.tpNastaveni.Controls.Add(this.lbCoripoSetting);
            this.tpNastaveni.Controls.Add(this.pictureBox27);
            this.tpNastaveni.Controls.Add(this.cbDebugMode);
            this.tpNastaveni.Controls.Add(this.grpDebug);
            this.tpNastaveni.Controls.Add(this.pictureBox25);
            this.tpNastaveni.Controls.Add(this.pictureBox24);
            this.tpNastaveni.Controls.Add(this.cbAllowEmails);
            this.tpNastaveni.Controls.Add(this.cbAllowTasks);
            this.tpNastaveni.Controls.Add(this.cbAllowMeeting);
            this.tpNastaveni.Controls.Add(this.cbAllowContacts);
            this.tpNastaveni.Controls.Add(this.lblAdminPassword);
            this.tpNastaveni.Controls.Add(this.tbAdminPassword);
            this.tpNastaveni.Controls.Add(this.pictureBox23);
            this.tpNastaveni.Controls.Add(this.grpSelectFunctions);
            this.tpNastaveni.Controls.Add(this.grpAdminLock);
            this.tpNastaveni.Controls.Add(this.lblBrowserTitle);
            this.tpNastaveni.Controls.Add(this.cbBrowser);
            this.tpNastaveni.Controls.Add(this.lblPickBrowser);
            this.tpNastaveni.Controls.Add(this.lblSystemSetting);
            this.tpNastaveni.Controls.Add(this.lblLangSetting);
            this.tpNastaveni.Controls.Add(this.lbLanguage);
            this.tpNastaveni.Controls.Add(this.cbLanguage);
            this.tpNastaveni.Controls.Add(this.pictureBox21);
            this.tpNastaveni.Controls.Add(this.pictureBox19);

            this.tpAutomaticSynch.Controls.Add(this.gbAutomSettings);
            this.tpAutomaticSynch.Controls.Add(this.lblAllAutomat);
            this.tpAutomaticSynch.Controls.Add(this.gbTransfer);
            this.tpAutomaticSynch.Controls.Add(this.lblAutomatData);
            this.tpAutomaticSynch.Controls.Add(this.cbAutEmail);
            this.tpAutomaticSynch.Controls.Add(this.cbAutTasks);
            this.tpAutomaticSynch.Controls.Add(this.cbAutMeetings);
            this.tpAutomaticSynch.Controls.Add(this.cbAutContacts);
            this.tpAutomaticSynch.Controls.Add(this.cbAutomat);
            this.tpAutomaticSynch.Controls.Add(this.pictureBox3);
            this.tpAutomaticSynch.Controls.Add(this.pictureBox2);
            this.tpAutomaticSynch.Controls.Add(this.pictureBox15);

            this.tpEmail.Controls.Add(this.cbAutomaticMailConversation);
            this.tpEmail.Controls.Add(this.cbMailConversation);
            this.tpEmail.Controls.Add(this.cb_accMail);
            this.tpEmail.Controls.Add(this.lblMailLastSync);
            this.tpEmail.Controls.Add(this.gbSynchron);
            this.tpEmail.Controls.Add(this.btnMailsReset);
            this.tpEmail.Controls.Add(this.tbMailsLastSync);
            this.tpEmail.Controls.Add(this.cbOutputMailsSubfolders);
            this.tpEmail.Controls.Add(this.cbInputMailsSubfolders);
            this.tpEmail.Controls.Add(this.gbSettingEmail);
            this.tpEmail.Controls.Add(this.gbMailOut);
            this.tpEmail.Controls.Add(this.gbMailInbox);
            this.tpEmail.Controls.Add(this.tbMailDays);
            this.tpEmail.Controls.Add(this.pictureBox1);
            this.tpEmail.Controls.Add(this.pictureBox6);
            this.tpEmail.Controls.Add(this.pictureBox5);
            this.tpEmail.Controls.Add(this.pictureBox4);
            this.tpEmail.Controls.Add(this.lbInputMails);
            this.tpEmail.Controls.Add(this.btnInAdd);
            this.tpEmail.Controls.Add(this.btnInDel);
            this.tpEmail.Controls.Add(this.rbMailBack);
            this.tpEmail.Controls.Add(this.lbOutputMails);
            this.tpEmail.Controls.Add(this.rbMailfrom);
            this.tpEmail.Controls.Add(this.lblEmailDt);
            this.tpEmail.Controls.Add(this.btnOutDel);
            this.tpEmail.Controls.Add(this.btnOutAdd);
            this.tpEmail.Controls.Add(this.dtPickerEmail);

            this.tpKontakty.Controls.Add(this.groupBox12);
            this.tpKontakty.Controls.Add(this.lblContactOn);
            this.tpKontakty.Controls.Add(this.gbSynchrContacts);
            this.tpKontakty.Controls.Add(this.gbCSynchronizovano);
            this.tpKontakty.Controls.Add(this.btnCReset);
            this.tpKontakty.Controls.Add(this.gbPrivatContacts);
            this.tpKontakty.Controls.Add(this.tbCLastSynch);
            this.tpKontakty.Controls.Add(this.cbContactsPrivate);
            this.tpKontakty.Controls.Add(this.gbContactFolder);
            this.tpKontakty.Controls.Add(this.btnContactsFolder);
            this.tpKontakty.Controls.Add(this.tbCFolder);
            this.tpKontakty.Controls.Add(this.pictureBox10);
            this.tpKontakty.Controls.Add(this.pictureBox9);
            this.tpKontakty.Controls.Add(this.pictureBox8);
            this.tpKontakty.Controls.Add(this.pictureBox7);

            this.tpSchuzky.Controls.Add(this.groupBox1);
            this.tpSchuzky.Controls.Add(this.groupBox11);
            this.tpSchuzky.Controls.Add(this.gbM4);
            this.tpSchuzky.Controls.Add(this.gbM3);
            this.tpSchuzky.Controls.Add(this.tbMSubject);
            this.tpSchuzky.Controls.Add(this.rbMprivatePartSynch);
            this.tpSchuzky.Controls.Add(this.lblMLastSynchDate);
            this.tpSchuzky.Controls.Add(this.rbMprivateNesynch);
            this.tpSchuzky.Controls.Add(this.btMReset);
            this.tpSchuzky.Controls.Add(this.gbM2);
            this.tpSchuzky.Controls.Add(this.tbMLastSynch);
            this.tpSchuzky.Controls.Add(this.rbMprivateSynch);
            this.tpSchuzky.Controls.Add(this.gbM1);
            this.tpSchuzky.Controls.Add(this.btnMeetingFolder);
            this.tpSchuzky.Controls.Add(this.tbMFolder);
            this.tpSchuzky.Controls.Add(this.pictureBox14);
            this.tpSchuzky.Controls.Add(this.pictureBox13);
            this.tpSchuzky.Controls.Add(this.pictureBox12);
            this.tpSchuzky.Controls.Add(this.pictureBox11);

            this.tpUkoly.Controls.Add(this.pictureBox26);
            this.tpUkoly.Controls.Add(this.cbTaskCreateInOutlook);
            this.tpUkoly.Controls.Add(this.gbTaskCreateInOutlook);
            this.tpUkoly.Controls.Add(this.gbT4);
            this.tpUkoly.Controls.Add(this.cbPrivatTask);
            this.tpUkoly.Controls.Add(this.gbT3);
            this.tpUkoly.Controls.Add(this.gbT2);
            this.tpUkoly.Controls.Add(this.gbT1);
            this.tpUkoly.Controls.Add(this.btnTasksFolder);
            this.tpUkoly.Controls.Add(this.lblTaskOn);
            this.tpUkoly.Controls.Add(this.btnTReset);
            this.tpUkoly.Controls.Add(this.tbTfolderText);
            this.tpUkoly.Controls.Add(this.tbTLastSynch);
            this.tpUkoly.Controls.Add(this.groupBox8a);
            this.tpUkoly.Controls.Add(this.groupBox5a);
            this.tpUkoly.Controls.Add(this.pictureBox17);
            this.tpUkoly.Controls.Add(this.pictureBox18);
            this.tpUkoly.Controls.Add(this.pictureBox16);
            this.tpUkoly.Controls.Add(this.pictureBox22);

            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;            
            this.tabControl1.Size = new System.Drawing.Size(665, 610);
            this.tabControl1.TabIndex = 0;
            // 
            // tpVseobecne
            // 
            this.tpVseobecne.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpVseobecne.Location = new System.Drawing.Point(4, 22);
            this.tpVseobecne.Name = "tpVseobecne";
            this.tpVseobecne.Padding = new Padding(3);
            this.tpVseobecne.Size = new System.Drawing.Size(657, 584);
            this.tpVseobecne.TabIndex = 0;
            this.tpVseobecne.Text = "Vseobecne";
            this.tpVseobecne.UseVisualStyleBackColor = true;
            // 
            // lblUrlFront
            // 
            this.lblUrlFront.AutoSize = true;
            this.lblUrlFront.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblUrlFront.Location = new System.Drawing.Point(98, 202);
            this.lblUrlFront.Name = "lblUrlFront";
            this.lblUrlFront.Size = new System.Drawing.Size(77, 13);
            this.lblUrlFront.TabIndex = 54;
            this.lblUrlFront.Text = "URL Frontend:";
            // 
            // tbUrlFront
            // 
            this.tbUrlFront.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbUrlFront.Location = new System.Drawing.Point(220, 202);
            this.tbUrlFront.Name = "tbUrlFront";
            this.tbUrlFront.Size = new System.Drawing.Size(309, 20);
            this.tbUrlFront.TabIndex = 53;
            // 
            // tabControl2
            // 
            this.tabControl2.Location = new System.Drawing.Point(89, 268);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(456, 128);
            this.tabControl2.TabIndex = 52;
            // 
            // tpLdap
            // 
            this.tpLdap.Location = new System.Drawing.Point(4, 24);
            this.tpLdap.Name = "tpLdap";
            this.tpLdap.Padding = new Padding(3);
            this.tpLdap.Size = new System.Drawing.Size(448, 100);
            this.tpLdap.TabIndex = 0;
            this.tpLdap.Text = "ldap";
            this.tpLdap.UseVisualStyleBackColor = true;
            // 
            // cbAlgorithm
            // 
            this.cbAlgorithm.FormattingEnabled = true;
            this.cbAlgorithm.Items.AddRange(new object[] {
            "OutlookTripleDES"});
            this.cbAlgorithm.Location = new System.Drawing.Point(127, 68);
            this.cbAlgorithm.Name = "cbAlgorithm";
            this.cbAlgorithm.Size = new System.Drawing.Size(309, 23);
            this.cbAlgorithm.TabIndex = 36;
            // 
            // lbAlgorithm
            // 
            this.lbAlgorithm.AutoSize = true;
            this.lbAlgorithm.Location = new System.Drawing.Point(9, 71);
            this.lbAlgorithm.Name = "lbAlgorithm";
            this.lbAlgorithm.Size = new System.Drawing.Size(59, 15);
            this.lbAlgorithm.TabIndex = 35;
            this.lbAlgorithm.Text = "algorithm";
            // 
            // tbLDAP
            // 
            this.tbLDAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbLDAP.Location = new System.Drawing.Point(127, 41);
            this.tbLDAP.Name = "tbLDAP";
            this.tbLDAP.PasswordChar = '*';
            this.tbLDAP.Size = new System.Drawing.Size(309, 20);
            this.tbLDAP.TabIndex = 33;
            // 
            // lblLDAP
            // 
            this.lblLDAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblLDAP.ForeColor = SystemColors.ControlText;
            this.lblLDAP.ImageAlign = ContentAlignment.TopRight;
            this.lblLDAP.Location = new System.Drawing.Point(9, 42);
            this.lblLDAP.Name = "lblLDAP";
            this.lblLDAP.Size = new System.Drawing.Size(91, 17);
            this.lblLDAP.TabIndex = 32;
            this.lblLDAP.Text = "LDAP Key";
            this.lblLDAP.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbLDAP
            // 
            this.cbLDAP.AutoSize = true;
            this.cbLDAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbLDAP.ForeColor = SystemColors.ControlText;
            this.cbLDAP.Location = new System.Drawing.Point(12, 13);
            this.cbLDAP.Name = "cbLDAP";
            this.cbLDAP.Size = new System.Drawing.Size(88, 17);
            this.cbLDAP.TabIndex = 34;
            this.cbLDAP.Text = "Použít LDAP";
            this.cbLDAP.UseVisualStyleBackColor = true;
            this.cbLDAP.CheckedChanged += new System.EventHandler(this.cbLDAP_CheckedChanged);
            // 
            // tpProxy
            // 
            this.tpProxy.Location = new System.Drawing.Point(4, 24);
            this.tpProxy.Name = "tpProxy";
            this.tpProxy.Padding = new Padding(3);
            this.tpProxy.Size = new System.Drawing.Size(448, 100);
            this.tpProxy.TabIndex = 1;
            this.tpProxy.Text = "proxy";
            this.tpProxy.UseVisualStyleBackColor = true;
            // 
            // cbProxy
            // 
            this.cbProxy.AutoSize = true;
            this.cbProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbProxy.ForeColor = SystemColors.ControlText;
            this.cbProxy.Location = new System.Drawing.Point(12, 13);
            this.cbProxy.Name = "cbProxy";
            this.cbProxy.Size = new System.Drawing.Size(86, 17);
            this.cbProxy.TabIndex = 8;
            this.cbProxy.Text = "enable proxy";
            this.cbProxy.UseVisualStyleBackColor = true;
            this.cbProxy.CheckedChanged += new System.EventHandler(this.cbProxy_CheckedChanged);
            // 
            // tbProxyPort
            // 
            this.tbProxyPort.Location = new System.Drawing.Point(336, 82);
            this.tbProxyPort.Name = "tbProxyPort";
            this.tbProxyPort.Size = new System.Drawing.Size(100, 21);
            this.tbProxyPort.TabIndex = 7;
            // 
            // tbProxyUrl
            // 
            this.tbProxyUrl.Location = new System.Drawing.Point(127, 82);
            this.tbProxyUrl.Name = "tbProxyUrl";
            this.tbProxyUrl.Size = new System.Drawing.Size(169, 21);
            this.tbProxyUrl.TabIndex = 6;
            // 
            // tbProxyPwd
            // 
            this.tbProxyPwd.Location = new System.Drawing.Point(127, 57);
            this.tbProxyPwd.Name = "tbProxyPwd";
            this.tbProxyPwd.PasswordChar = '*';
            this.tbProxyPwd.Size = new System.Drawing.Size(309, 21);
            this.tbProxyPwd.TabIndex = 5;
            // 
            // tbProxyUserName
            // 
            this.tbProxyUserName.Location = new System.Drawing.Point(127, 32);
            this.tbProxyUserName.Name = "tbProxyUserName";
            this.tbProxyUserName.Size = new System.Drawing.Size(309, 21);
            this.tbProxyUserName.TabIndex = 4;
            // 
            // lbProxyPort
            // 
            this.lbProxyPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbProxyPort.ForeColor = SystemColors.ControlText;
            this.lbProxyPort.Location = new System.Drawing.Point(302, 87);
            this.lbProxyPort.Name = "lbProxyPort";
            this.lbProxyPort.Size = new System.Drawing.Size(28, 15);
            this.lbProxyPort.TabIndex = 3;
            this.lbProxyPort.Text = "port";
            // 
            // lbProxyUrl
            // 
            this.lbProxyUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbProxyUrl.ForeColor = SystemColors.ControlText;
            this.lbProxyUrl.Location = new System.Drawing.Point(9, 87);
            this.lbProxyUrl.Name = "lbProxyUrl";
            this.lbProxyUrl.Size = new System.Drawing.Size(60, 18);
            this.lbProxyUrl.TabIndex = 2;
            this.lbProxyUrl.Text = "url";
            // 
            // lbProxyPwd
            // 
            this.lbProxyPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbProxyPwd.ForeColor = SystemColors.ControlText;
            this.lbProxyPwd.Location = new System.Drawing.Point(9, 62);
            this.lbProxyPwd.Name = "lbProxyPwd";
            this.lbProxyPwd.Size = new System.Drawing.Size(60, 15);
            this.lbProxyPwd.TabIndex = 1;
            this.lbProxyPwd.Text = "password";
            // 
            // lbProxyUser
            // 
            this.lbProxyUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbProxyUser.ForeColor = SystemColors.ControlText;
            this.lbProxyUser.Location = new System.Drawing.Point(9, 37);
            this.lbProxyUser.Name = "lbProxyUser";
            this.lbProxyUser.Size = new System.Drawing.Size(84, 18);
            this.lbProxyUser.TabIndex = 0;
            this.lbProxyUser.Text = "username";
            // 
            // tpCert
            // 
            this.tpCert.Location = new System.Drawing.Point(4, 24);
            this.tpCert.Name = "tpCert";
            this.tpCert.Size = new System.Drawing.Size(448, 100);
            this.tpCert.TabIndex = 2;
            this.tpCert.Text = "Cert";
            this.tpCert.UseVisualStyleBackColor = true;
            // 
            // cbSecurityProtocol
            // 
            this.cbSecurityProtocol.FormattingEnabled = true;
            this.cbSecurityProtocol.Items.AddRange(new object[] {
            "Tls",
            "Tls11",
            "Tls12"});
            this.cbSecurityProtocol.Location = new System.Drawing.Point(212, 52);
            this.cbSecurityProtocol.Name = "cbSecurityProtocol";
            this.cbSecurityProtocol.Size = new System.Drawing.Size(224, 23);
            this.cbSecurityProtocol.TabIndex = 2;
            // 
            // lbSecurityProtocol
            // 
            this.lbSecurityProtocol.Location = new System.Drawing.Point(9, 55);
            this.lbSecurityProtocol.Name = "lbSecurityProtocol";
            this.lbSecurityProtocol.Size = new System.Drawing.Size(197, 20);
            this.lbSecurityProtocol.TabIndex = 1;
            this.lbSecurityProtocol.Text = "protokol";
            // 
            // cbTrustCert
            // 
            this.cbTrustCert.AutoSize = true;
            this.cbTrustCert.Location = new System.Drawing.Point(12, 13);
            this.cbTrustCert.Name = "cbTrustCert";
            this.cbTrustCert.Size = new System.Drawing.Size(133, 19);
            this.cbTrustCert.TabIndex = 0;
            this.cbTrustCert.Text = "duverovat vsem cert";
            this.cbTrustCert.UseVisualStyleBackColor = true;
            this.cbTrustCert.CheckedChanged += new System.EventHandler(this.cbTrustCert_CheckedChanged);
            // 
            // pictureBox20
            // 
            this.pictureBox20.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox20.Enabled = false;
            this.pictureBox20.Image = global::Torratia.Properties.Resources.key;
            this.pictureBox20.Location = new System.Drawing.Point(38, 496);
            this.pictureBox20.Margin = new Padding(0);
            this.pictureBox20.Name = "pictureBox20";
            this.pictureBox20.Size = new System.Drawing.Size(40, 41);
            this.pictureBox20.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox20.TabIndex = 51;
            this.pictureBox20.TabStop = false;
            // 
            // lblLicenceFile
            // 
            this.lblLicenceFile.AutoSize = true;
            this.lblLicenceFile.BackColor = SystemColors.GradientInactiveCaption;
            this.lblLicenceFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLicenceFile.Location = new System.Drawing.Point(35, 460);
            this.lblLicenceFile.Margin = new Padding(0);
            this.lblLicenceFile.MaximumSize = new System.Drawing.Size(590, 20);
            this.lblLicenceFile.MinimumSize = new System.Drawing.Size(590, 20);
            this.lblLicenceFile.Name = "lblLicenceFile";
            this.lblLicenceFile.Size = new System.Drawing.Size(590, 20);
            this.lblLicenceFile.TabIndex = 50;
            this.lblLicenceFile.Text = "Vložení licenčního klíče";
            this.lblLicenceFile.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblRemoveLicens
            // 
            this.lblRemoveLicens.Location = new System.Drawing.Point(101, 525);
            this.lblRemoveLicens.Name = "lblRemoveLicens";
            this.lblRemoveLicens.Size = new System.Drawing.Size(347, 15);
            this.lblRemoveLicens.TabIndex = 49;
            this.lblRemoveLicens.Text = "Odebrat aktuálnímu uživateli licenci";
            this.lblRemoveLicens.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnRemoveLicense
            // 
            this.btnRemoveLicense.Location = new System.Drawing.Point(454, 521);
            this.btnRemoveLicense.Name = "btnRemoveLicense";
            this.btnRemoveLicense.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveLicense.TabIndex = 48;
            this.btnRemoveLicense.Text = "Odebrat";
            this.btnRemoveLicense.UseVisualStyleBackColor = true;
            this.btnRemoveLicense.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblLicence
            // 
            this.lblLicence.AutoSize = true;
            this.lblLicence.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblLicence.Location = new System.Drawing.Point(98, 496);
            this.lblLicence.Name = "lblLicence";
            this.lblLicence.Size = new System.Drawing.Size(74, 15);
            this.lblLicence.TabIndex = 47;
            this.lblLicence.Text = "Licenční klíč";
            this.lblLicence.TextAlign = ContentAlignment.TopRight;
            // 
            // tbLicenseKey
            // 
            this.tbLicenseKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbLicenseKey.Location = new System.Drawing.Point(220, 495);
            this.tbLicenseKey.Name = "tbLicenseKey";
            this.tbLicenseKey.Size = new System.Drawing.Size(309, 20);
            this.tbLicenseKey.TabIndex = 46;
            // 
            // pbContact
            // 
            this.pbContact.BackgroundImageLayout = ImageLayout.None;
            this.pbContact.Enabled = false;
            this.pbContact.Image = ((System.Drawing.Image)(resources.GetObject("pbContact.Image")));
            this.pbContact.Location = new System.Drawing.Point(35, 104);
            this.pbContact.Margin = new Padding(0);
            this.pbContact.Name = "pbContact";
            this.pbContact.Size = new System.Drawing.Size(31, 25);
            this.pbContact.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbContact.TabIndex = 31;
            this.pbContact.TabStop = false;
            // 
            // lblVseobecnePopis
            // 
            this.lblVseobecnePopis.AutoSize = true;
            this.lblVseobecnePopis.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblVseobecnePopis.Location = new System.Drawing.Point(86, 37);
            this.lblVseobecnePopis.Name = "lblVseobecnePopis";
            this.lblVseobecnePopis.Size = new System.Drawing.Size(213, 15);
            this.lblVseobecnePopis.TabIndex = 30;
            this.lblVseobecnePopis.Text = "Nastavení spojení pro práci s ....";
            // 
            // pbDB
            // 
            this.pbDB.BackgroundImageLayout = ImageLayout.None;
            this.pbDB.Enabled = false;
            this.pbDB.Image = ((System.Drawing.Image)(resources.GetObject("pbDB.Image")));
            this.pbDB.Location = new System.Drawing.Point(35, 22);
            this.pbDB.Margin = new Padding(0);
            this.pbDB.Name = "pbDB";
            this.pbDB.Size = new System.Drawing.Size(26, 30);
            this.pbDB.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbDB.TabIndex = 29;
            this.pbDB.TabStop = false;
            // 
            // gbConnection
            // 
            this.gbConnection.AutoSize = true;
            this.gbConnection.BackColor = SystemColors.GradientInactiveCaption;
            this.gbConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbConnection.Location = new System.Drawing.Point(35, 68);
            this.gbConnection.Margin = new Padding(0);
            this.gbConnection.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbConnection.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Size = new System.Drawing.Size(590, 20);
            this.gbConnection.TabIndex = 28;
            this.gbConnection.Text = "Spojení";
            this.gbConnection.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblUrlCRM
            // 
            this.lblUrlCRM.AutoSize = true;
            this.lblUrlCRM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblUrlCRM.Location = new System.Drawing.Point(98, 171);
            this.lblUrlCRM.Name = "lblUrlCRM";
            this.lblUrlCRM.Size = new System.Drawing.Size(66, 13);
            this.lblUrlCRM.TabIndex = 26;
            this.lblUrlCRM.Text = "URL Server:";            
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblPassword.Location = new System.Drawing.Point(98, 141);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(37, 13);
            this.lblPassword.TabIndex = 25;
            this.lblPassword.Text = "Heslo:";
            // 
            // tbUrlCRM
            // 
            this.tbUrlCRM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbUrlCRM.Location = new System.Drawing.Point(220, 171);
            this.tbUrlCRM.Name = "tbUrlCRM";
            this.tbUrlCRM.Size = new System.Drawing.Size(309, 20);
            this.tbUrlCRM.TabIndex = 23;
            // 
            // tbPassword
            // 
            this.tbPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbPassword.Location = new System.Drawing.Point(220, 138);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(309, 20);
            this.tbPassword.TabIndex = 22;
            this.tbPassword.Leave += new System.EventHandler(this.tbPassword_Leave);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblUser.Location = new System.Drawing.Point(98, 111);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(48, 13);
            this.lblUser.TabIndex = 21;
            this.lblUser.Text = "Uživatel:";
            // 
            // tbUser
            // 
            this.tbUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbUser.Location = new System.Drawing.Point(220, 108);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new System.Drawing.Size(309, 20);
            this.tbUser.TabIndex = 20;
            // 
            // btnTestConnect
            // 
            this.btnTestConnect.BackgroundImageLayout = ImageLayout.Center;
            this.btnTestConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.btnTestConnect.Location = new System.Drawing.Point(346, 402);
            this.btnTestConnect.Name = "btnTestConnect";
            this.btnTestConnect.Size = new System.Drawing.Size(183, 27);
            this.btnTestConnect.TabIndex = 24;
            this.btnTestConnect.Text = "Test spojení";
            this.btnTestConnect.UseVisualStyleBackColor = true;
            this.btnTestConnect.Click += new System.EventHandler(this.btnTestConnect_Click);
            // 
            // tpAutomaticSynch
            // 
            this.tpAutomaticSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpAutomaticSynch.Location = new System.Drawing.Point(4, 22);
            this.tpAutomaticSynch.Name = "tpAutomaticSynch";
            this.tpAutomaticSynch.Size = new System.Drawing.Size(657, 584);
            this.tpAutomaticSynch.TabIndex = 6;
            this.tpAutomaticSynch.Text = "Automaticka synch";
            this.tpAutomaticSynch.UseVisualStyleBackColor = true;            
            // 
            // gbAutomSettings
            // 
            this.gbAutomSettings.Controls.Add(this.cbAutMinimized);
            this.gbAutomSettings.Controls.Add(this.rbAutPeriod);
            this.gbAutomSettings.Controls.Add(this.rbAutDaily);
            this.gbAutomSettings.Controls.Add(this.lblMinutes);
            this.gbAutomSettings.Controls.Add(this.tbAutPerDays);
            this.gbAutomSettings.Controls.Add(this.tbAutMinutes);
            this.gbAutomSettings.Controls.Add(this.cbAutMinutes);
            this.gbAutomSettings.Controls.Add(this.lblDays);
            this.gbAutomSettings.Controls.Add(this.tbAutLastSynch);
            this.gbAutomSettings.Controls.Add(this.lblSynchr);
            this.gbAutomSettings.Controls.Add(this.cbAutPo);
            this.gbAutomSettings.Controls.Add(this.cbAutUt);
            this.gbAutomSettings.Controls.Add(this.cbAutSo);
            this.gbAutomSettings.Controls.Add(this.cbAutSt);
            this.gbAutomSettings.Controls.Add(this.cbAutNe);
            this.gbAutomSettings.Controls.Add(this.cbAutStart);
            this.gbAutomSettings.Controls.Add(this.cbAutEnd);
            this.gbAutomSettings.Controls.Add(this.cbAutPa);
            this.gbAutomSettings.Controls.Add(this.cbAutCt);
            this.gbAutomSettings.Location = new System.Drawing.Point(89, 128);
            this.gbAutomSettings.Name = "gbAutomSettings";
            this.gbAutomSettings.Size = new System.Drawing.Size(534, 159);
            this.gbAutomSettings.TabIndex = 62;
            this.gbAutomSettings.TabStop = false;
            //
            // cbAutMinimized
            // 
            this.cbAutMinimized.AutoSize = true;
            this.cbAutMinimized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutMinimized.Location = new System.Drawing.Point(15, 131);
            this.cbAutMinimized.Name = "cbAutMinimized";
            this.cbAutMinimized.Size = new System.Drawing.Size(127, 17);
            this.cbAutMinimized.TabIndex = 64;
            this.cbAutMinimized.Text = "minimalizovany status";
            this.cbAutMinimized.UseVisualStyleBackColor = true;
            // 
            // rbAutPeriod
            // 
            this.rbAutPeriod.AutoSize = true;
            this.rbAutPeriod.Location = new System.Drawing.Point(15, 43);
            this.rbAutPeriod.Name = "rbAutPeriod";
            this.rbAutPeriod.Size = new System.Drawing.Size(98, 19);
            this.rbAutPeriod.TabIndex = 63;
            this.rbAutPeriod.TabStop = true;
            this.rbAutPeriod.Text = "Periodicky po";
            this.rbAutPeriod.UseVisualStyleBackColor = true;
            this.rbAutPeriod.CheckedChanged += new System.EventHandler(this.rbAutPeriod_CheckedChanged);
            // 
            // rbAutDaily
            // 
            this.rbAutDaily.AutoSize = true;
            this.rbAutDaily.Location = new System.Drawing.Point(15, 20);
            this.rbAutDaily.Name = "rbAutDaily";
            this.rbAutDaily.Size = new System.Drawing.Size(62, 19);
            this.rbAutDaily.TabIndex = 62;
            this.rbAutDaily.TabStop = true;
            this.rbAutDaily.Text = "Denně";
            this.rbAutDaily.UseVisualStyleBackColor = true;
            this.rbAutDaily.CheckedChanged += new System.EventHandler(this.rbAutDaily_CheckedChanged);
            // 
            // lblMinutes
            // 
            this.lblMinutes.AutoSize = true;
            this.lblMinutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblMinutes.Location = new System.Drawing.Point(251, 109);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Size = new System.Drawing.Size(141, 13);
            this.lblMinutes.TabIndex = 61;
            this.lblMinutes.Text = "minut (min. perioda 30 minut)";
            // 
            // tbAutPerDays
            // 
            this.tbAutPerDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbAutPerDays.Location = new System.Drawing.Point(133, 41);
            this.tbAutPerDays.Name = "tbAutPerDays";
            this.tbAutPerDays.Size = new System.Drawing.Size(47, 20);
            this.tbAutPerDays.TabIndex = 38;
            this.tbAutPerDays.TextAlign = HorizontalAlignment.Right;            
            this.tbAutPerDays.Leave += new System.EventHandler(this.tbAutPerDays_Leave);
            // 
            // tbAutMinutes
            // 
            this.tbAutMinutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbAutMinutes.Location = new System.Drawing.Point(191, 108);
            this.tbAutMinutes.Name = "tbAutMinutes";
            this.tbAutMinutes.Size = new System.Drawing.Size(47, 20);
            this.tbAutMinutes.TabIndex = 60;
            this.tbAutMinutes.TextAlign = HorizontalAlignment.Right;
            this.tbAutMinutes.Leave += new System.EventHandler(this.tbAutMinutes_Leave);
            // 
            // cbAutMinutes
            // 
            this.cbAutMinutes.AutoSize = true;
            this.cbAutMinutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutMinutes.Location = new System.Drawing.Point(15, 108);
            this.cbAutMinutes.Name = "cbAutMinutes";
            this.cbAutMinutes.Size = new System.Drawing.Size(125, 17);
            this.cbAutMinutes.TabIndex = 59;
            this.cbAutMinutes.Text = "Opakovaně každých";
            this.cbAutMinutes.UseVisualStyleBackColor = true;
            this.cbAutMinutes.CheckedChanged += new System.EventHandler(this.cbAutMinutes_CheckedChanged);
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblDays.Location = new System.Drawing.Point(188, 46);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(37, 13);
            this.lblDays.TabIndex = 39;
            this.lblDays.Text = "dnech";
            // 
            // tbAutLastSynch
            // 
            this.tbAutLastSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbAutLastSynch.Location = new System.Drawing.Point(384, 41);
            this.tbAutLastSynch.Name = "tbAutLastSynch";
            this.tbAutLastSynch.ReadOnly = true;
            this.tbAutLastSynch.Size = new System.Drawing.Size(97, 20);
            this.tbAutLastSynch.TabIndex = 42;
            // 
            // lblSynchr
            // 
            this.lblSynchr.AutoSize = true;
            this.lblSynchr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblSynchr.Location = new System.Drawing.Point(251, 45);
            this.lblSynchr.Name = "lblSynchr";
            this.lblSynchr.Size = new System.Drawing.Size(89, 13);
            this.lblSynchr.TabIndex = 44;
            this.lblSynchr.Text = "Synchronizováno";
            // 
            // cbAutPo
            // 
            this.cbAutPo.AutoSize = true;
            this.cbAutPo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutPo.Location = new System.Drawing.Point(133, 20);
            this.cbAutPo.Name = "cbAutPo";
            this.cbAutPo.Size = new System.Drawing.Size(39, 17);
            this.cbAutPo.TabIndex = 47;
            this.cbAutPo.Text = "Po";
            this.cbAutPo.UseVisualStyleBackColor = true;
            // 
            // cbAutUt
            // 
            this.cbAutUt.AutoSize = true;
            this.cbAutUt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutUt.Location = new System.Drawing.Point(186, 20);
            this.cbAutUt.Name = "cbAutUt";
            this.cbAutUt.Size = new System.Drawing.Size(37, 17);
            this.cbAutUt.TabIndex = 48;
            this.cbAutUt.Text = "Út";
            this.cbAutUt.UseVisualStyleBackColor = true;
            // 
            // cbAutSo
            // 
            this.cbAutSo.AutoSize = true;
            this.cbAutSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutSo.Location = new System.Drawing.Point(392, 20);
            this.cbAutSo.Name = "cbAutSo";
            this.cbAutSo.Size = new System.Drawing.Size(39, 17);
            this.cbAutSo.TabIndex = 53;
            this.cbAutSo.Text = "So";
            this.cbAutSo.UseVisualStyleBackColor = true;
            // 
            // cbAutSt
            // 
            this.cbAutSt.AutoSize = true;
            this.cbAutSt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutSt.Location = new System.Drawing.Point(238, 20);
            this.cbAutSt.Name = "cbAutSt";
            this.cbAutSt.Size = new System.Drawing.Size(36, 17);
            this.cbAutSt.TabIndex = 49;
            this.cbAutSt.Text = "St";
            this.cbAutSt.UseVisualStyleBackColor = true;
            // 
            // cbAutNe
            // 
            this.cbAutNe.AutoSize = true;
            this.cbAutNe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutNe.Location = new System.Drawing.Point(445, 20);
            this.cbAutNe.Name = "cbAutNe";
            this.cbAutNe.Size = new System.Drawing.Size(40, 17);
            this.cbAutNe.TabIndex = 52;
            this.cbAutNe.Text = "Ne";
            this.cbAutNe.UseVisualStyleBackColor = true;
            // 
            // cbAutStart
            // 
            this.cbAutStart.AutoSize = true;
            this.cbAutStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutStart.Location = new System.Drawing.Point(15, 83);
            this.cbAutStart.Name = "cbAutStart";
            this.cbAutStart.Size = new System.Drawing.Size(129, 17);
            this.cbAutStart.TabIndex = 37;
            this.cbAutStart.Text = "Při otevření Outlooku";
            this.cbAutStart.UseVisualStyleBackColor = true;
            // 
            // cbAutEnd
            // 
            this.cbAutEnd.AutoSize = true;
            this.cbAutEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutEnd.Location = new System.Drawing.Point(191, 83);
            this.cbAutEnd.Name = "cbAutEnd";
            this.cbAutEnd.Size = new System.Drawing.Size(131, 17);
            this.cbAutEnd.TabIndex = 41;
            this.cbAutEnd.Text = "Při uzavření Outlooku";
            this.cbAutEnd.UseVisualStyleBackColor = true;
            this.cbAutEnd.Visible = false;
            // 
            // cbAutPa
            // 
            this.cbAutPa.AutoSize = true;
            this.cbAutPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutPa.Location = new System.Drawing.Point(340, 20);
            this.cbAutPa.Name = "cbAutPa";
            this.cbAutPa.Size = new System.Drawing.Size(39, 17);
            this.cbAutPa.TabIndex = 50;
            this.cbAutPa.Text = "Pá";
            this.cbAutPa.UseVisualStyleBackColor = true;
            // 
            // cbAutCt
            // 
            this.cbAutCt.AutoSize = true;
            this.cbAutCt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutCt.Location = new System.Drawing.Point(288, 20);
            this.cbAutCt.Name = "cbAutCt";
            this.cbAutCt.Size = new System.Drawing.Size(36, 17);
            this.cbAutCt.TabIndex = 51;
            this.cbAutCt.Text = "Čt";
            this.cbAutCt.UseVisualStyleBackColor = true;
            // 
            // lblAllAutomat
            // 
            this.lblAllAutomat.AutoSize = true;
            this.lblAllAutomat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblAllAutomat.Location = new System.Drawing.Point(75, 32);
            this.lblAllAutomat.Name = "lblAllAutomat";
            this.lblAllAutomat.Size = new System.Drawing.Size(209, 15);
            this.lblAllAutomat.TabIndex = 56;
            this.lblAllAutomat.Text = "Automatické přenosy dat z CRM";
            //            
            // gbTransfer
            // 
            this.gbTransfer.AutoSize = true;
            this.gbTransfer.BackColor = SystemColors.GradientInactiveCaption;
            this.gbTransfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbTransfer.Location = new System.Drawing.Point(33, 61);
            this.gbTransfer.Margin = new Padding(0);
            this.gbTransfer.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbTransfer.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbTransfer.Name = "gbTransfer";
            this.gbTransfer.Size = new System.Drawing.Size(590, 20);
            this.gbTransfer.TabIndex = 54;
            this.gbTransfer.Text = "Spojení";
            this.gbTransfer.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblAutomatData
            // 
            this.lblAutomatData.AutoSize = true;
            this.lblAutomatData.BackColor = SystemColors.GradientInactiveCaption;
            this.lblAutomatData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblAutomatData.Location = new System.Drawing.Point(33, 297);
            this.lblAutomatData.Margin = new Padding(0);
            this.lblAutomatData.MaximumSize = new System.Drawing.Size(590, 20);
            this.lblAutomatData.MinimumSize = new System.Drawing.Size(590, 20);
            this.lblAutomatData.Name = "lblAutomatData";
            this.lblAutomatData.Size = new System.Drawing.Size(590, 20);
            this.lblAutomatData.TabIndex = 46;
            this.lblAutomatData.Text = "Volba dat pro přenos";
            this.lblAutomatData.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbAutEmail
            // 
            this.cbAutEmail.AutoSize = true;
            this.cbAutEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutEmail.Location = new System.Drawing.Point(296, 360);
            this.cbAutEmail.Name = "cbAutEmail";
            this.cbAutEmail.Size = new System.Drawing.Size(56, 17);
            this.cbAutEmail.TabIndex = 43;
            this.cbAutEmail.Text = "Emaily";
            this.cbAutEmail.UseVisualStyleBackColor = true;
            // 
            // cbAutTasks
            // 
            this.cbAutTasks.AutoSize = true;
            this.cbAutTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutTasks.Location = new System.Drawing.Point(296, 334);
            this.cbAutTasks.Name = "cbAutTasks";
            this.cbAutTasks.Size = new System.Drawing.Size(53, 17);
            this.cbAutTasks.TabIndex = 40;
            this.cbAutTasks.Text = "Úkoly";
            this.cbAutTasks.UseVisualStyleBackColor = true;
            // 
            // cbAutMeetings
            // 
            this.cbAutMeetings.AutoSize = true;
            this.cbAutMeetings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutMeetings.Location = new System.Drawing.Point(104, 360);
            this.cbAutMeetings.Name = "cbAutMeetings";
            this.cbAutMeetings.Size = new System.Drawing.Size(67, 17);
            this.cbAutMeetings.TabIndex = 36;
            this.cbAutMeetings.Text = "Schůzky";
            this.cbAutMeetings.UseVisualStyleBackColor = true;
            // 
            // cbAutContacts
            // 
            this.cbAutContacts.AutoSize = true;
            this.cbAutContacts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutContacts.Location = new System.Drawing.Point(104, 334);
            this.cbAutContacts.Name = "cbAutContacts";
            this.cbAutContacts.Size = new System.Drawing.Size(68, 17);
            this.cbAutContacts.TabIndex = 35;
            this.cbAutContacts.Text = "Kontakty";
            this.cbAutContacts.UseVisualStyleBackColor = true;
            // 
            // cbAutomat
            // 
            this.cbAutomat.AutoSize = true;
            this.cbAutomat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAutomat.Location = new System.Drawing.Point(89, 103);
            this.cbAutomat.Name = "cbAutomat";
            this.cbAutomat.Size = new System.Drawing.Size(121, 17);
            this.cbAutomat.TabIndex = 33;
            this.cbAutomat.Text = "Automaticky synchr.";
            this.cbAutomat.UseVisualStyleBackColor = true;
            this.cbAutomat.CheckedChanged += new System.EventHandler(this.cbAutomat_CheckedChanged);
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox3.Enabled = false;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(36, 334);
            this.pictureBox3.Margin = new Padding(0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(26, 29);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 58;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox2.Enabled = false;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(36, 103);
            this.pictureBox2.Margin = new Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 30);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 57;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox15
            // 
            this.pictureBox15.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox15.Enabled = false;
            this.pictureBox15.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox15.Image")));
            this.pictureBox15.Location = new System.Drawing.Point(36, 17);
            this.pictureBox15.Margin = new Padding(0);
            this.pictureBox15.Name = "pictureBox15";
            this.pictureBox15.Size = new System.Drawing.Size(30, 30);
            this.pictureBox15.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox15.TabIndex = 55;
            this.pictureBox15.TabStop = false;
            // 
            // tpEmail
            // 
            this.tpEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpEmail.Location = new System.Drawing.Point(4, 22);
            this.tpEmail.Name = "tpEmail";
            this.tpEmail.Size = new System.Drawing.Size(657, 584);
            this.tpEmail.TabIndex = 5;
            this.tpEmail.Text = "E-Maily";
            this.tpEmail.UseVisualStyleBackColor = true;
            // 
            // cbAutomaticMailConversation
            // 
            this.cbAutomaticMailConversation.AutoSize = true;
            this.cbAutomaticMailConversation.Location = new System.Drawing.Point(96, 447);
            this.cbAutomaticMailConversation.Name = "cbAutomaticMailConversation";
            this.cbAutomaticMailConversation.Size = new System.Drawing.Size(268, 19);
            this.cbAutomaticMailConversation.TabIndex = 63;
            this.cbAutomaticMailConversation.Text = "automaticky synchronizovat celou konverzaci";
            this.cbAutomaticMailConversation.UseVisualStyleBackColor = true;
            this.cbAutomaticMailConversation.Visible = false;
            // 
            // cbMailConversation
            // 
            this.cbMailConversation.AutoSize = true;
            this.cbMailConversation.Location = new System.Drawing.Point(96, 423);
            this.cbMailConversation.Name = "cbMailConversation";
            this.cbMailConversation.Size = new System.Drawing.Size(200, 19);
            this.cbMailConversation.TabIndex = 62;
            this.cbMailConversation.Text = "synchronizovat celou konverzaci";
            this.cbMailConversation.UseVisualStyleBackColor = true;
            this.cbMailConversation.Visible = false;
            // 
            // cb_accMail
            // 
            this.cb_accMail.AutoSize = true;
            this.cb_accMail.Location = new System.Drawing.Point(96, 398);
            this.cb_accMail.Name = "cb_accMail";
            this.cb_accMail.Size = new System.Drawing.Size(182, 19);
            this.cb_accMail.TabIndex = 61;
            this.cb_accMail.Text = "Automaticky propojit s firmou";
            this.cb_accMail.UseVisualStyleBackColor = true;
            // 
            // lblMailLastSync
            // 
            this.lblMailLastSync.AutoSize = true;
            this.lblMailLastSync.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblMailLastSync.Location = new System.Drawing.Point(93, 514);
            this.lblMailLastSync.Name = "lblMailLastSync";
            this.lblMailLastSync.Size = new System.Drawing.Size(110, 13);
            this.lblMailLastSync.TabIndex = 60;
            this.lblMailLastSync.Text = "Synchronizováno dne";
            // 
            // gbSynchron
            // 
            this.gbSynchron.AutoSize = true;
            this.gbSynchron.BackColor = SystemColors.GradientInactiveCaption;
            this.gbSynchron.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbSynchron.Location = new System.Drawing.Point(33, 474);
            this.gbSynchron.Margin = new Padding(0);
            this.gbSynchron.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbSynchron.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbSynchron.Name = "gbSynchron";
            this.gbSynchron.Size = new System.Drawing.Size(590, 20);
            this.gbSynchron.TabIndex = 58;
            this.gbSynchron.Text = "Synchronizováno";
            this.gbSynchron.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnMailsReset
            // 
            this.btnMailsReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMailsReset.Location = new System.Drawing.Point(490, 509);
            this.btnMailsReset.Name = "btnMailsReset";
            this.btnMailsReset.Size = new System.Drawing.Size(87, 23);
            this.btnMailsReset.TabIndex = 56;
            this.btnMailsReset.Text = "Reset";
            this.btnMailsReset.UseVisualStyleBackColor = true;
            this.btnMailsReset.Click += new System.EventHandler(this.btnMailsReset_Click);
            // 
            // tbMailsLastSync
            // 
            this.tbMailsLastSync.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbMailsLastSync.Location = new System.Drawing.Point(286, 511);
            this.tbMailsLastSync.Name = "tbMailsLastSync";
            this.tbMailsLastSync.ReadOnly = true;
            this.tbMailsLastSync.Size = new System.Drawing.Size(187, 20);
            this.tbMailsLastSync.TabIndex = 57;
            // 
            // cbOutputMailsSubfolders
            // 
            this.cbOutputMailsSubfolders.AutoSize = true;
            this.cbOutputMailsSubfolders.Location = new System.Drawing.Point(111, 280);
            this.cbOutputMailsSubfolders.Name = "cbOutputMailsSubfolders";
            this.cbOutputMailsSubfolders.Size = new System.Drawing.Size(184, 19);
            this.cbOutputMailsSubfolders.TabIndex = 51;
            this.cbOutputMailsSubfolders.Text = "Vybrat automaticky podsložky";
            this.cbOutputMailsSubfolders.UseVisualStyleBackColor = true;
            // 
            // cbInputMailsSubfolders
            // 
            this.cbInputMailsSubfolders.AutoSize = true;
            this.cbInputMailsSubfolders.Location = new System.Drawing.Point(111, 132);
            this.cbInputMailsSubfolders.Name = "cbInputMailsSubfolders";
            this.cbInputMailsSubfolders.Size = new System.Drawing.Size(184, 19);
            this.cbInputMailsSubfolders.TabIndex = 50;
            this.cbInputMailsSubfolders.Text = "Vybrat automaticky podsložky";
            this.cbInputMailsSubfolders.UseVisualStyleBackColor = true;
            // 
            // gbSettingEmail
            // 
            this.gbSettingEmail.AutoSize = true;
            this.gbSettingEmail.BackColor = SystemColors.GradientInactiveCaption;
            this.gbSettingEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbSettingEmail.Location = new System.Drawing.Point(33, 308);
            this.gbSettingEmail.Margin = new Padding(0);
            this.gbSettingEmail.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbSettingEmail.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbSettingEmail.Name = "gbSettingEmail";
            this.gbSettingEmail.Size = new System.Drawing.Size(590, 20);
            this.gbSettingEmail.TabIndex = 46;
            this.gbSettingEmail.Text = "Nastavení podmínek synchronizace";
            this.gbSettingEmail.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // gbMailOut
            // 
            this.gbMailOut.AutoSize = true;
            this.gbMailOut.BackColor = SystemColors.GradientInactiveCaption;
            this.gbMailOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbMailOut.Location = new System.Drawing.Point(33, 165);
            this.gbMailOut.Margin = new Padding(0);
            this.gbMailOut.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbMailOut.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbMailOut.Name = "gbMailOut";
            this.gbMailOut.Size = new System.Drawing.Size(590, 20);
            this.gbMailOut.TabIndex = 45;
            this.gbMailOut.Text = "Složky odchozí pošty";
            this.gbMailOut.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // gbMailInbox
            // 
            this.gbMailInbox.AutoSize = true;
            this.gbMailInbox.BackColor = SystemColors.GradientInactiveCaption;
            this.gbMailInbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbMailInbox.Location = new System.Drawing.Point(33, 17);
            this.gbMailInbox.Margin = new Padding(0);
            this.gbMailInbox.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbMailInbox.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbMailInbox.Name = "gbMailInbox";
            this.gbMailInbox.Size = new System.Drawing.Size(590, 20);
            this.gbMailInbox.TabIndex = 44;
            this.gbMailInbox.Text = "Složky příchozí pošty";
            this.gbMailInbox.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbMailDays
            // 
            this.tbMailDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbMailDays.Location = new System.Drawing.Point(291, 369);
            this.tbMailDays.Name = "tbMailDays";
            this.tbMailDays.Size = new System.Drawing.Size(49, 20);
            this.tbMailDays.TabIndex = 43;
            this.tbMailDays.TextAlign = HorizontalAlignment.Right;
            this.tbMailDays.TextChanged += new System.EventHandler(this.tbMailDays_TextChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox1.Enabled = false;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(36, 504);
            this.pictureBox1.Margin = new Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 33);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 59;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox6.Enabled = false;
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(36, 343);
            this.pictureBox6.Margin = new Padding(0);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(32, 30);
            this.pictureBox6.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 49;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox5.Enabled = false;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(36, 53);
            this.pictureBox5.Margin = new Padding(0);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(34, 23);
            this.pictureBox5.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox5.TabIndex = 48;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox4.Enabled = false;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(36, 199);
            this.pictureBox4.Margin = new Padding(0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(31, 22);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox4.TabIndex = 47;
            this.pictureBox4.TabStop = false;
            // 
            // lbInputMails
            // 
            this.lbInputMails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbInputMails.FormattingEnabled = true;
            this.lbInputMails.Location = new System.Drawing.Point(96, 53);
            this.lbInputMails.Name = "lbInputMails";
            this.lbInputMails.Size = new System.Drawing.Size(493, 56);
            this.lbInputMails.TabIndex = 38;
            // 
            // btnInAdd
            // 
            this.btnInAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnInAdd.Location = new System.Drawing.Point(409, 132);
            this.btnInAdd.Name = "btnInAdd";
            this.btnInAdd.Size = new System.Drawing.Size(87, 23);
            this.btnInAdd.TabIndex = 35;
            this.btnInAdd.Text = "Přidat";
            this.btnInAdd.UseVisualStyleBackColor = true;
            this.btnInAdd.Click += new System.EventHandler(this.btnInAdd_Click);
            // 
            // btnInDel
            // 
            this.btnInDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnInDel.Location = new System.Drawing.Point(502, 132);
            this.btnInDel.Name = "btnInDel";
            this.btnInDel.Size = new System.Drawing.Size(87, 23);
            this.btnInDel.TabIndex = 34;
            this.btnInDel.Text = "Odebrat";
            this.btnInDel.UseVisualStyleBackColor = true;
            this.btnInDel.Click += new System.EventHandler(this.btnInDel_Click);
            // 
            // rbMailBack
            // 
            this.rbMailBack.AutoSize = true;
            this.rbMailBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMailBack.Location = new System.Drawing.Point(96, 370);
            this.rbMailBack.Name = "rbMailBack";
            this.rbMailBack.Size = new System.Drawing.Size(133, 17);
            this.rbMailBack.TabIndex = 42;
            this.rbMailBack.TabStop = true;
            this.rbMailBack.Text = "Synchronizovat zpětně";
            this.rbMailBack.UseVisualStyleBackColor = true;
            this.rbMailBack.CheckedChanged += new System.EventHandler(this.rbMailBack_CheckedChanged);
            // 
            // lbOutputMails
            // 
            this.lbOutputMails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbOutputMails.FormattingEnabled = true;
            this.lbOutputMails.Location = new System.Drawing.Point(96, 199);
            this.lbOutputMails.Name = "lbOutputMails";
            this.lbOutputMails.Size = new System.Drawing.Size(493, 56);
            this.lbOutputMails.TabIndex = 37;
            // 
            // rbMailfrom
            // 
            this.rbMailfrom.AutoSize = true;
            this.rbMailfrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMailfrom.Location = new System.Drawing.Point(96, 343);
            this.rbMailfrom.Name = "rbMailfrom";
            this.rbMailfrom.Size = new System.Drawing.Size(113, 17);
            this.rbMailfrom.TabIndex = 41;
            this.rbMailfrom.TabStop = true;
            this.rbMailfrom.Text = "Synchronizovat od";
            this.rbMailfrom.UseVisualStyleBackColor = true;
            this.rbMailfrom.CheckedChanged += new System.EventHandler(this.rbMailfrom_CheckedChanged);
            // 
            // lblEmailDt
            // 
            this.lblEmailDt.AutoSize = true;
            this.lblEmailDt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblEmailDt.Location = new System.Drawing.Point(353, 373);
            this.lblEmailDt.Name = "lblEmailDt";
            this.lblEmailDt.Size = new System.Drawing.Size(25, 13);
            this.lblEmailDt.TabIndex = 40;
            this.lblEmailDt.Text = "dnů";
            // 
            // btnOutDel
            // 
            this.btnOutDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnOutDel.Location = new System.Drawing.Point(502, 276);
            this.btnOutDel.Name = "btnOutDel";
            this.btnOutDel.Size = new System.Drawing.Size(87, 23);
            this.btnOutDel.TabIndex = 33;
            this.btnOutDel.Text = "Odebrat";
            this.btnOutDel.UseVisualStyleBackColor = true;
            this.btnOutDel.Click += new System.EventHandler(this.btnOutDel_Click);
            // 
            // btnOutAdd
            // 
            this.btnOutAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnOutAdd.Location = new System.Drawing.Point(409, 276);
            this.btnOutAdd.Name = "btnOutAdd";
            this.btnOutAdd.Size = new System.Drawing.Size(87, 23);
            this.btnOutAdd.TabIndex = 36;
            this.btnOutAdd.Text = "Přidat";
            this.btnOutAdd.UseVisualStyleBackColor = true;
            this.btnOutAdd.Click += new System.EventHandler(this.btnOutAdd_Click);
            // 
            // dtPickerEmail
            // 
            this.dtPickerEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dtPickerEmail.Location = new System.Drawing.Point(291, 340);
            this.dtPickerEmail.Name = "dtPickerEmail";
            this.dtPickerEmail.Size = new System.Drawing.Size(146, 20);
            this.dtPickerEmail.TabIndex = 39;
            this.dtPickerEmail.ValueChanged += new System.EventHandler(this.dtPickerEmail_ValueChanged);
            // 
            // tpKontakty
            // 
            this.tpKontakty.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpKontakty.Location = new System.Drawing.Point(4, 22);
            this.tpKontakty.Name = "tpKontakty";
            this.tpKontakty.Size = new System.Drawing.Size(657, 584);
            this.tpKontakty.TabIndex = 4;
            this.tpKontakty.Text = "Kontakty";
            this.tpKontakty.UseVisualStyleBackColor = true;
            // 
            // groupBox12
            //
            this.groupBox12.Controls.Add(this.cbC_SyncNew);
            this.groupBox12.Controls.Add(this.rbCfromOutlook);
            this.groupBox12.Controls.Add(this.cbC_CreateFirm);
            this.groupBox12.Controls.Add(this.cbC_AccUpdate);
            this.groupBox12.Controls.Add(this.cbContactsLet);
            this.groupBox12.Controls.Add(this.cbC_AccNew);
            this.groupBox12.Controls.Add(this.rbCfromCRM);
            this.groupBox12.Controls.Add(this.rbCSynchronize);

            this.groupBox12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox12.Location = new System.Drawing.Point(98, 117);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(518, 120);
            this.groupBox12.TabIndex = 56;
            this.groupBox12.TabStop = false;

            //cbC_SyncNew
            this.cbC_SyncNew.AutoSize = true;
            this.cbC_SyncNew.Location = new System.Drawing.Point(238, 90);
            this.cbC_SyncNew.Name = "cbC_SyncNew";
            this.cbC_SyncNew.Size = new System.Drawing.Size(247, 19);
            this.cbC_SyncNew.TabIndex = 14;
            this.cbC_SyncNew.Text = "Vytvořit kontakt v Outlook, když neexistuje";
            this.cbC_SyncNew.UseVisualStyleBackColor = true;
            this.cbC_SyncNew.CheckedChanged += new System.EventHandler(this.cbC_SyncNew_CheckedChanged);

            //
            // rbCfromOutlook
            // 
            this.rbCfromOutlook.AutoSize = true;
            this.rbCfromOutlook.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbCfromOutlook.Location = new System.Drawing.Point(17, 91);
            this.rbCfromOutlook.Name = "rbCfromOutlook";
            this.rbCfromOutlook.Size = new System.Drawing.Size(101, 17);
            this.rbCfromOutlook.TabIndex = 13;
            this.rbCfromOutlook.TabStop = true;
            this.rbCfromOutlook.Text = "Outlook -> CRM";
            this.rbCfromOutlook.UseVisualStyleBackColor = true;
            this.rbCfromOutlook.CheckedChanged += new System.EventHandler(this.rbCfromOutlook_CheckedChanged);
            // 
            // cbC_CreateFirm 
            // 
            this.cbC_CreateFirm.AutoSize = true;
            this.cbC_CreateFirm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbC_CreateFirm.Location = new System.Drawing.Point(238, 66);
            this.cbC_CreateFirm.Name = "cbC_CreateFirm";
            this.cbC_CreateFirm.Size = new System.Drawing.Size(201, 17);
            this.cbC_CreateFirm.TabIndex = 12;
            this.cbC_CreateFirm.Text = "Vytvořit firmu v CRM, když neexistuje";
            this.cbC_CreateFirm.UseVisualStyleBackColor = true;
            // 
            // cbC_AccUpdate
            // 
            this.cbC_AccUpdate.AutoSize = true;
            this.cbC_AccUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbC_AccUpdate.Location = new System.Drawing.Point(238, 42);
            this.cbC_AccUpdate.Name = "cbC_AccUpdate";
            this.cbC_AccUpdate.Size = new System.Drawing.Size(194, 17);
            this.cbC_AccUpdate.TabIndex = 11;
            this.cbC_AccUpdate.Text = "Propojit s firmou při změně kontaktu";
            this.cbC_AccUpdate.UseVisualStyleBackColor = true;
            this.cbC_AccUpdate.CheckedChanged += new System.EventHandler(this.cbC_AccUpdate_CheckedChanged);
            // 
            // cbContactsLet
            // 
            this.cbContactsLet.AutoSize = true;
            this.cbContactsLet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbContactsLet.Location = new System.Drawing.Point(35, 68);
            this.cbContactsLet.Name = "cbContactsLet";
            this.cbContactsLet.Size = new System.Drawing.Size(170, 17);
            this.cbContactsLet.TabIndex = 9;
            this.cbContactsLet.Text = "Ponechat kontakty z Outlooku";
            this.cbContactsLet.UseVisualStyleBackColor = true;
            // 
            // cbC_AccNew
            // 
            this.cbC_AccNew.AutoSize = true;
            this.cbC_AccNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbC_AccNew.Location = new System.Drawing.Point(238, 18);
            this.cbC_AccNew.Name = "cbC_AccNew";
            this.cbC_AccNew.Size = new System.Drawing.Size(193, 17);
            this.cbC_AccNew.TabIndex = 10;
            this.cbC_AccNew.Text = "Propojit s firmou u nového kontaktu";
            this.cbC_AccNew.UseVisualStyleBackColor = true;
            this.cbC_AccNew.CheckedChanged += new System.EventHandler(this.cbC_AccNew_CheckedChanged);
                        
            // 
            // rbCfromCRM
            // 
            this.rbCfromCRM.AutoSize = true;
            this.rbCfromCRM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbCfromCRM.Location = new System.Drawing.Point(17, 41);
            this.rbCfromCRM.Name = "rbCfromCRM";
            this.rbCfromCRM.Size = new System.Drawing.Size(101, 17);
            this.rbCfromCRM.TabIndex = 8;
            this.rbCfromCRM.Text = "CRM -> Outlook";
            this.rbCfromCRM.UseVisualStyleBackColor = true;
            this.rbCfromCRM.CheckedChanged += new System.EventHandler(this.rbCfromCRM_CheckedChanged);
            // 
            // rbCSynchronize
            // 
            this.rbCSynchronize.AutoSize = true;
            this.rbCSynchronize.Checked = true;
            this.rbCSynchronize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbCSynchronize.Location = new System.Drawing.Point(17, 17);
            this.rbCSynchronize.Name = "rbCSynchronize";
            this.rbCSynchronize.Size = new System.Drawing.Size(98, 17);
            this.rbCSynchronize.TabIndex = 7;
            this.rbCSynchronize.TabStop = true;
            this.rbCSynchronize.Text = "Synchronizovat";
            this.rbCSynchronize.UseVisualStyleBackColor = true;
            this.rbCSynchronize.CheckedChanged += new System.EventHandler(this.rbCSynchronize_CheckedChanged);
            // 
            // lblContactOn
            // 
            this.lblContactOn.AutoSize = true;
            this.lblContactOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblContactOn.Location = new System.Drawing.Point(95, 375);
            this.lblContactOn.Name = "lblContactOn";
            this.lblContactOn.Size = new System.Drawing.Size(110, 13);
            this.lblContactOn.TabIndex = 55;
            this.lblContactOn.Text = "Synchronizováno dne";
            // 
            // gbSynchrContacts
            // 
            this.gbSynchrContacts.AutoSize = true;
            this.gbSynchrContacts.BackColor = SystemColors.GradientInactiveCaption;
            this.gbSynchrContacts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbSynchrContacts.Location = new System.Drawing.Point(35, 96);
            this.gbSynchrContacts.Margin = new Padding(0);
            this.gbSynchrContacts.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbSynchrContacts.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbSynchrContacts.Name = "gbSynchrContacts";
            this.gbSynchrContacts.Size = new System.Drawing.Size(590, 20);
            this.gbSynchrContacts.TabIndex = 50;
            this.gbSynchrContacts.Text = "Nastavení synchronizace";
            this.gbSynchrContacts.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // gbCSynchronizovano
            // 
            this.gbCSynchronizovano.AutoSize = true;
            this.gbCSynchronizovano.BackColor = SystemColors.GradientInactiveCaption;
            this.gbCSynchronizovano.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbCSynchronizovano.Location = new System.Drawing.Point(35, 335);
            this.gbCSynchronizovano.Margin = new Padding(0);
            this.gbCSynchronizovano.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbCSynchronizovano.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbCSynchronizovano.Name = "gbCSynchronizovano";
            this.gbCSynchronizovano.Size = new System.Drawing.Size(590, 20);
            this.gbCSynchronizovano.TabIndex = 49;
            this.gbCSynchronizovano.Text = "Synchronizováno";
            this.gbCSynchronizovano.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnCReset
            // 
            this.btnCReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnCReset.Location = new System.Drawing.Point(492, 370);
            this.btnCReset.Name = "btnCReset";
            this.btnCReset.Size = new System.Drawing.Size(87, 23);
            this.btnCReset.TabIndex = 45;
            this.btnCReset.Text = "Reset";
            this.btnCReset.UseVisualStyleBackColor = true;
            this.btnCReset.Click += new System.EventHandler(this.btnCReset_Click);
            // 
            // gbPrivatContacts
            // 
            this.gbPrivatContacts.AutoSize = true;
            this.gbPrivatContacts.BackColor = SystemColors.GradientInactiveCaption;
            this.gbPrivatContacts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbPrivatContacts.Location = new System.Drawing.Point(35, 252);
            this.gbPrivatContacts.Margin = new Padding(0);
            this.gbPrivatContacts.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbPrivatContacts.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbPrivatContacts.Name = "gbPrivatContacts";
            this.gbPrivatContacts.Size = new System.Drawing.Size(590, 20);
            this.gbPrivatContacts.TabIndex = 48;
            this.gbPrivatContacts.Text = "Soukromé kontakty";
            this.gbPrivatContacts.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbCLastSynch
            // 
            this.tbCLastSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbCLastSynch.Location = new System.Drawing.Point(288, 372);
            this.tbCLastSynch.Name = "tbCLastSynch";
            this.tbCLastSynch.ReadOnly = true;
            this.tbCLastSynch.Size = new System.Drawing.Size(187, 20);
            this.tbCLastSynch.TabIndex = 46;
            // 
            // cbContactsPrivate
            // 
            this.cbContactsPrivate.AutoSize = true;
            this.cbContactsPrivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbContactsPrivate.Location = new System.Drawing.Point(98, 296);
            this.cbContactsPrivate.Name = "cbContactsPrivate";
            this.cbContactsPrivate.Size = new System.Drawing.Size(189, 17);
            this.cbContactsPrivate.TabIndex = 44;
            this.cbContactsPrivate.Text = "Synchronizovat soukromé kontaky";
            this.cbContactsPrivate.UseVisualStyleBackColor = true;
            this.cbContactsPrivate.CheckedChanged += new System.EventHandler(this.cbContactsPrivate_CheckedChanged);
            // 
            // gbContactFolder
            // 
            this.gbContactFolder.AutoSize = true;
            this.gbContactFolder.BackColor = SystemColors.GradientInactiveCaption;
            this.gbContactFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbContactFolder.Location = new System.Drawing.Point(35, 17);
            this.gbContactFolder.Margin = new Padding(0);
            this.gbContactFolder.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbContactFolder.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbContactFolder.Name = "gbContactFolder";
            this.gbContactFolder.Size = new System.Drawing.Size(590, 20);
            this.gbContactFolder.TabIndex = 47;
            this.gbContactFolder.Text = "Volba složky pro uložení kontaktů";
            this.gbContactFolder.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnContactsFolder
            // 
            this.btnContactsFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnContactsFolder.Location = new System.Drawing.Point(385, 54);
            this.btnContactsFolder.Name = "btnContactsFolder";
            this.btnContactsFolder.Size = new System.Drawing.Size(87, 23);
            this.btnContactsFolder.TabIndex = 43;
            this.btnContactsFolder.Text = "Zvolit složku";
            this.btnContactsFolder.UseVisualStyleBackColor = true;
            this.btnContactsFolder.Click += new System.EventHandler(this.btnContacts_Click);
            // 
            // tbCFolder
            // 
            this.tbCFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbCFolder.Location = new System.Drawing.Point(98, 56);
            this.tbCFolder.Name = "tbCFolder";
            this.tbCFolder.ReadOnly = true;
            this.tbCFolder.Size = new System.Drawing.Size(265, 20);
            this.tbCFolder.TabIndex = 42;
            // 
            // pictureBox10
            // 
            this.pictureBox10.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox10.Enabled = false;
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point(38, 365);
            this.pictureBox10.Margin = new Padding(0);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(34, 33);
            this.pictureBox10.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox10.TabIndex = 54;
            this.pictureBox10.TabStop = false;
            // 
            // pictureBox9
            // 
            this.pictureBox9.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox9.Enabled = false;
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(38, 288);
            this.pictureBox9.Margin = new Padding(0);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(31, 31);
            this.pictureBox9.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox9.TabIndex = 53;
            this.pictureBox9.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox8.Enabled = false;
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(38, 51);
            this.pictureBox8.Margin = new Padding(0);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(31, 30);
            this.pictureBox8.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox8.TabIndex = 52;
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox7.Enabled = false;
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(38, 134);
            this.pictureBox7.Margin = new Padding(0);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(32, 30);
            this.pictureBox7.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 51;
            this.pictureBox7.TabStop = false;
            // 
            // tpSchuzky
            // 
            this.tpSchuzky.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpSchuzky.Location = new System.Drawing.Point(4, 22);
            this.tpSchuzky.Name = "tpSchuzky";
            this.tpSchuzky.Padding = new Padding(3);
            this.tpSchuzky.Size = new System.Drawing.Size(657, 584);
            this.tpSchuzky.TabIndex = 2;
            this.tpSchuzky.Text = "Schuzky";
            this.tpSchuzky.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbMfromOutlook);
            this.groupBox1.Controls.Add(this.cbCustomId);
            this.groupBox1.Controls.Add(this.cbMCrmLet);
            this.groupBox1.Controls.Add(this.cbMoutlookLet);
            this.groupBox1.Controls.Add(this.cbMdescription);
            this.groupBox1.Controls.Add(this.rbMfromCRM);
            this.groupBox1.Controls.Add(this.rbMSynchronize);
            this.groupBox1.Location = new System.Drawing.Point(94, 117);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(521, 118);
            this.groupBox1.TabIndex = 61;
            this.groupBox1.TabStop = false;
            // 
            // rbMfromOutlook
            // 
            this.rbMfromOutlook.AutoSize = true;
            this.rbMfromOutlook.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMfromOutlook.Location = new System.Drawing.Point(20, 66);
            this.rbMfromOutlook.Name = "rbMfromOutlook";
            this.rbMfromOutlook.Size = new System.Drawing.Size(101, 17);
            this.rbMfromOutlook.TabIndex = 6;
            this.rbMfromOutlook.TabStop = true;
            this.rbMfromOutlook.Text = "Outlook -> CRM";
            this.rbMfromOutlook.UseVisualStyleBackColor = true;
            this.rbMfromOutlook.CheckedChanged += new System.EventHandler(this.rbMradiosChangedHandler);
            // 
            // cbCustomId
            // 
            this.cbCustomId.AutoSize = true;
            this.cbCustomId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbCustomId.Location = new System.Drawing.Point(291, 89);
            this.cbCustomId.Name = "cbCustomId";
            this.cbCustomId.Size = new System.Drawing.Size(159, 17);
            this.cbCustomId.TabIndex = 5;
            this.cbCustomId.Text = "Vlastní identifikace schůzek";
            this.cbCustomId.UseVisualStyleBackColor = true;
            this.cbCustomId.CheckedChanged += new System.EventHandler(this.cbCustomId_CheckedChanged);
            // 
            // cbMCrmLet
            // 
            this.cbMCrmLet.AutoSize = true;
            this.cbMCrmLet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbMCrmLet.Location = new System.Drawing.Point(291, 66);
            this.cbMCrmLet.Name = "cbMCrmLet";
            this.cbMCrmLet.Size = new System.Drawing.Size(138, 17);
            this.cbMCrmLet.TabIndex = 4;
            this.cbMCrmLet.Text = "Nechat schůzky z CRM";
            this.cbMCrmLet.UseVisualStyleBackColor = true;
            // 
            // cbMoutlookLet
            // 
            this.cbMoutlookLet.AutoSize = true;
            this.cbMoutlookLet.Enabled = false;
            this.cbMoutlookLet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbMoutlookLet.Location = new System.Drawing.Point(291, 43);
            this.cbMoutlookLet.Name = "cbMoutlookLet";
            this.cbMoutlookLet.Size = new System.Drawing.Size(157, 17);
            this.cbMoutlookLet.TabIndex = 3;
            this.cbMoutlookLet.Text = "Nechat schůzky z Outlooku";
            this.cbMoutlookLet.UseVisualStyleBackColor = true;
            // 
            // cbMdescription
            // 
            this.cbMdescription.AutoSize = true;
            this.cbMdescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbMdescription.Location = new System.Drawing.Point(291, 20);
            this.cbMdescription.Name = "cbMdescription";
            this.cbMdescription.Size = new System.Drawing.Size(137, 17);
            this.cbMdescription.TabIndex = 2;
            this.cbMdescription.Text = "Nesynchronizovat pozn";
            this.cbMdescription.UseVisualStyleBackColor = true;
            this.cbMdescription.CheckedChanged += new System.EventHandler(this.cbMdescription_CheckedChanged);
            // 
            // rbMfromCRM
            // 
            this.rbMfromCRM.AutoSize = true;
            this.rbMfromCRM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMfromCRM.Location = new System.Drawing.Point(20, 43);
            this.rbMfromCRM.Name = "rbMfromCRM";
            this.rbMfromCRM.Size = new System.Drawing.Size(101, 17);
            this.rbMfromCRM.TabIndex = 1;
            this.rbMfromCRM.TabStop = true;
            this.rbMfromCRM.Text = "CRM -> Outlook";
            this.rbMfromCRM.UseVisualStyleBackColor = true;
            this.rbMfromCRM.CheckedChanged += new System.EventHandler(this.rbMradiosChangedHandler);
            // 
            // rbMSynchronize
            // 
            this.rbMSynchronize.AutoSize = true;
            this.rbMSynchronize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMSynchronize.Location = new System.Drawing.Point(20, 20);
            this.rbMSynchronize.Name = "rbMSynchronize";
            this.rbMSynchronize.Size = new System.Drawing.Size(98, 17);
            this.rbMSynchronize.TabIndex = 0;
            this.rbMSynchronize.TabStop = true;
            this.rbMSynchronize.Text = "Synchronizovat";
            this.rbMSynchronize.UseVisualStyleBackColor = true;
            this.rbMSynchronize.CheckedChanged += new System.EventHandler(this.rbMradiosChangedHandler);
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.rbMeetAll);
            this.groupBox11.Controls.Add(this.rbMeetFrom);
            this.groupBox11.Controls.Add(this.dtPickerMeeting);
            this.groupBox11.Controls.Add(this.rbMeetBack);
            this.groupBox11.Controls.Add(this.tbMeetDays);
            this.groupBox11.Controls.Add(this.lblMeetBack);
            this.groupBox11.ForeColor = SystemColors.ControlText;
            this.groupBox11.Location = new System.Drawing.Point(94, 241);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(521, 95);
            this.groupBox11.TabIndex = 60;
            this.groupBox11.TabStop = false;
            // 
            // rbMeetAll
            // 
            this.rbMeetAll.AutoSize = true;
            this.rbMeetAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMeetAll.Location = new System.Drawing.Point(20, 63);
            this.rbMeetAll.Name = "rbMeetAll";
            this.rbMeetAll.Size = new System.Drawing.Size(118, 17);
            this.rbMeetAll.TabIndex = 14;
            this.rbMeetAll.TabStop = true;
            this.rbMeetAll.Text = "Synchronizovat vše";
            this.rbMeetAll.UseVisualStyleBackColor = true;
            this.rbMeetAll.CheckedChanged += new System.EventHandler(this.rbMeetAll_CheckedChanged);
            // 
            // rbMeetFrom
            // 
            this.rbMeetFrom.AutoSize = true;
            this.rbMeetFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMeetFrom.Location = new System.Drawing.Point(20, 19);
            this.rbMeetFrom.Name = "rbMeetFrom";
            this.rbMeetFrom.Size = new System.Drawing.Size(113, 17);
            this.rbMeetFrom.TabIndex = 10;
            this.rbMeetFrom.TabStop = true;
            this.rbMeetFrom.Text = "Synchronizovat od";
            this.rbMeetFrom.UseVisualStyleBackColor = true;
            this.rbMeetFrom.CheckedChanged += new System.EventHandler(this.rbMeetFrom_CheckedChanged);
            // 
            // dtPickerMeeting
            // 
            this.dtPickerMeeting.Enabled = false;
            this.dtPickerMeeting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dtPickerMeeting.Location = new System.Drawing.Point(291, 16);
            this.dtPickerMeeting.Name = "dtPickerMeeting";
            this.dtPickerMeeting.Size = new System.Drawing.Size(146, 20);
            this.dtPickerMeeting.TabIndex = 7;
            this.dtPickerMeeting.ValueChanged += new System.EventHandler(this.dtPickerMeeting_ValueChanged);
            // 
            // rbMeetBack
            // 
            this.rbMeetBack.AutoSize = true;
            this.rbMeetBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMeetBack.Location = new System.Drawing.Point(20, 41);
            this.rbMeetBack.Name = "rbMeetBack";
            this.rbMeetBack.Size = new System.Drawing.Size(133, 17);
            this.rbMeetBack.TabIndex = 11;
            this.rbMeetBack.TabStop = true;
            this.rbMeetBack.Text = "Synchronizovat zpětně";
            this.rbMeetBack.UseVisualStyleBackColor = true;
            this.rbMeetBack.CheckedChanged += new System.EventHandler(this.rbMeetBack_CheckedChanged);
            // 
            // tbMeetDays
            // 
            this.tbMeetDays.Enabled = false;
            this.tbMeetDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbMeetDays.Location = new System.Drawing.Point(291, 40);
            this.tbMeetDays.Name = "tbMeetDays";
            this.tbMeetDays.Size = new System.Drawing.Size(49, 20);
            this.tbMeetDays.TabIndex = 12;
            this.tbMeetDays.TextAlign = HorizontalAlignment.Right;
            this.tbMeetDays.TextChanged += new System.EventHandler(this.tbMeetDays_TextChanged);
            // 
            // lblMeetBack
            // 
            this.lblMeetBack.AutoSize = true;
            this.lblMeetBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblMeetBack.Location = new System.Drawing.Point(353, 43);
            this.lblMeetBack.Name = "lblMeetBack";
            this.lblMeetBack.Size = new System.Drawing.Size(25, 13);
            this.lblMeetBack.TabIndex = 13;
            this.lblMeetBack.Text = "dnů";
            // 
            // gbM4
            // 
            this.gbM4.AutoSize = true;
            this.gbM4.BackColor = SystemColors.GradientInactiveCaption;
            this.gbM4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbM4.Location = new System.Drawing.Point(35, 432);
            this.gbM4.Margin = new Padding(0);
            this.gbM4.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbM4.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbM4.Name = "gbM4";
            this.gbM4.Size = new System.Drawing.Size(590, 20);
            this.gbM4.TabIndex = 55;
            this.gbM4.Text = "Synchronizováno";
            this.gbM4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnMeetingFolder
            // 
            this.btnMeetingFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnMeetingFolder.Location = new System.Drawing.Point(385, 55);
            this.btnMeetingFolder.Name = "btnMeetingFolder";
            this.btnMeetingFolder.Size = new System.Drawing.Size(87, 23);
            this.btnMeetingFolder.TabIndex = 43;
            this.btnMeetingFolder.Text = "Zvolit složku";
            this.btnMeetingFolder.UseVisualStyleBackColor = true;
            this.btnMeetingFolder.Click += new System.EventHandler(this.btnMeetingFolder_Click);
            // 
            // gbM1
            // 
            this.gbM1.AutoSize = true;
            this.gbM1.BackColor = SystemColors.GradientInactiveCaption;
            this.gbM1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbM1.Location = new System.Drawing.Point(35, 18);
            this.gbM1.Margin = new Padding(0);
            this.gbM1.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbM1.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbM1.Name = "gbM1";
            this.gbM1.Size = new System.Drawing.Size(590, 20);
            this.gbM1.TabIndex = 51;
            this.gbM1.Text = "Volba složky pro uložení schůzek";
            this.gbM1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbMFolder
            // 
            this.tbMFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbMFolder.Location = new System.Drawing.Point(98, 57);
            this.tbMFolder.Name = "tbMFolder";
            this.tbMFolder.ReadOnly = true;
            this.tbMFolder.Size = new System.Drawing.Size(265, 20);
            this.tbMFolder.TabIndex = 42;
            // 
            // pictureBox14
            // 
            this.pictureBox14.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox14.Enabled = false;
            this.pictureBox14.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox14.Image")));
            this.pictureBox14.Location = new System.Drawing.Point(35, 462);
            this.pictureBox14.Margin = new Padding(0);
            this.pictureBox14.Name = "pictureBox14";
            this.pictureBox14.Size = new System.Drawing.Size(34, 33);
            this.pictureBox14.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox14.TabIndex = 58;
            this.pictureBox14.TabStop = false;
            // 
            // pictureBox13
            // 
            this.pictureBox13.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox13.Enabled = false;
            this.pictureBox13.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13.Image")));
            this.pictureBox13.Location = new System.Drawing.Point(35, 378);
            this.pictureBox13.Margin = new Padding(0);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(31, 31);
            this.pictureBox13.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox13.TabIndex = 57;
            this.pictureBox13.TabStop = false;
            // 
            // pictureBox12
            // 
            this.pictureBox12.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox12.Enabled = false;
            this.pictureBox12.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12.Image")));
            this.pictureBox12.Location = new System.Drawing.Point(35, 124);
            this.pictureBox12.Margin = new Padding(0);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(32, 30);
            this.pictureBox12.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox12.TabIndex = 56;
            this.pictureBox12.TabStop = false;
            // 
            // pictureBox11
            // 
            this.pictureBox11.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox11.Enabled = false;
            this.pictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11.Image")));
            this.pictureBox11.Location = new System.Drawing.Point(35, 48);
            this.pictureBox11.Margin = new Padding(0);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(31, 30);
            this.pictureBox11.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox11.TabIndex = 53;
            this.pictureBox11.TabStop = false;
            // 
            // gbM2
            // 
            this.gbM2.AutoSize = true;
            this.gbM2.BackColor = SystemColors.GradientInactiveCaption;
            this.gbM2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbM2.Location = new System.Drawing.Point(35, 94);
            this.gbM2.Margin = new Padding(0);
            this.gbM2.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbM2.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbM2.Name = "gbM2";
            this.gbM2.Size = new System.Drawing.Size(590, 20);
            this.gbM2.TabIndex = 52;
            this.gbM2.Text = "Nastavení synchronizace";
            this.gbM2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbMLastSynch
            // 
            this.tbMLastSynch.Enabled = false;
            this.tbMLastSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbMLastSynch.Location = new System.Drawing.Point(288, 469);
            this.tbMLastSynch.Name = "tbMLastSynch";
            this.tbMLastSynch.ReadOnly = true;
            this.tbMLastSynch.Size = new System.Drawing.Size(187, 20);
            this.tbMLastSynch.TabIndex = 49;
            // 
            // btMReset
            // 
            this.btMReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btMReset.Location = new System.Drawing.Point(492, 467);
            this.btMReset.Name = "btMReset";
            this.btMReset.Size = new System.Drawing.Size(87, 23);
            this.btMReset.TabIndex = 48;
            this.btMReset.Text = "Reset";
            this.btMReset.UseVisualStyleBackColor = true;
            this.btMReset.Click += new System.EventHandler(this.btMReset_Click);
            // 
            // gbM3
            // 
            this.gbM3.AutoSize = true;
            this.gbM3.BackColor = SystemColors.GradientInactiveCaption;
            this.gbM3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbM3.Location = new System.Drawing.Point(35, 349);
            this.gbM3.Margin = new Padding(0);
            this.gbM3.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbM3.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbM3.Name = "gbM3";
            this.gbM3.Size = new System.Drawing.Size(590, 20);
            this.gbM3.TabIndex = 54;
            this.gbM3.Text = "Soukromé schůzky";
            this.gbM3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rbMprivateSynch
            // 
            this.rbMprivateSynch.AutoSize = true;
            this.rbMprivateSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMprivateSynch.Location = new System.Drawing.Point(114, 378);
            this.rbMprivateSynch.Name = "rbMprivateSynch";
            this.rbMprivateSynch.Size = new System.Drawing.Size(98, 17);
            this.rbMprivateSynch.TabIndex = 44;
            this.rbMprivateSynch.TabStop = true;
            this.rbMprivateSynch.Text = "Synchronizovat";
            this.rbMprivateSynch.UseVisualStyleBackColor = true;
            // 
            // rbMprivateNesynch
            // 
            this.rbMprivateNesynch.AutoSize = true;
            this.rbMprivateNesynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMprivateNesynch.Location = new System.Drawing.Point(114, 405);
            this.rbMprivateNesynch.Name = "rbMprivateNesynch";
            this.rbMprivateNesynch.Size = new System.Drawing.Size(110, 17);
            this.rbMprivateNesynch.TabIndex = 45;
            this.rbMprivateNesynch.TabStop = true;
            this.rbMprivateNesynch.Text = "Nesynchronizovat";
            this.rbMprivateNesynch.UseVisualStyleBackColor = true;
            // 
            // rbMprivatePartSynch
            // 
            this.rbMprivatePartSynch.AutoSize = true;
            this.rbMprivatePartSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbMprivatePartSynch.Location = new System.Drawing.Point(288, 378);
            this.rbMprivatePartSynch.Name = "rbMprivatePartSynch";
            this.rbMprivatePartSynch.Size = new System.Drawing.Size(194, 17);
            this.rbMprivatePartSynch.TabIndex = 46;
            this.rbMprivatePartSynch.TabStop = true;
            this.rbMprivatePartSynch.Text = "Synchronizovat částečně (Předmět)";
            this.rbMprivatePartSynch.UseVisualStyleBackColor = true;
            this.rbMprivatePartSynch.CheckedChanged += new System.EventHandler(this.rbMprivatePartSynch_CheckedChanged);
            // 
            // tbMSubject
            // 
            this.tbMSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbMSubject.Location = new System.Drawing.Point(288, 404);
            this.tbMSubject.Name = "tbMSubject";
            this.tbMSubject.Size = new System.Drawing.Size(291, 20);
            this.tbMSubject.TabIndex = 47;
            // 
            // lblMLastSynchDate
            // 
            this.lblMLastSynchDate.AutoSize = true;
            this.lblMLastSynchDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblMLastSynchDate.Location = new System.Drawing.Point(95, 472);
            this.lblMLastSynchDate.Name = "lblMLastSynchDate";
            this.lblMLastSynchDate.Size = new System.Drawing.Size(110, 13);
            this.lblMLastSynchDate.TabIndex = 50;
            this.lblMLastSynchDate.Text = "Synchronizováno dne";
            // 
            // pictureBox16
            // 
            this.pictureBox16.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox16.Enabled = false;
            this.pictureBox16.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox16.Image")));
            this.pictureBox16.Location = new System.Drawing.Point(35, 124);
            this.pictureBox16.Margin = new Padding(0);
            this.pictureBox16.Name = "pictureBox16";
            this.pictureBox16.Size = new System.Drawing.Size(32, 30);
            this.pictureBox16.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox16.TabIndex = 54;
            this.pictureBox16.TabStop = false;
            // 
            // pictureBox22
            // 
            this.pictureBox22.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox22.Enabled = false;
            this.pictureBox22.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox22.Image")));
            this.pictureBox22.Location = new System.Drawing.Point(35, 49);
            this.pictureBox22.Margin = new Padding(0);
            this.pictureBox22.Name = "pictureBox22";
            this.pictureBox22.Size = new System.Drawing.Size(31, 30);
            this.pictureBox22.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox22.TabIndex = 52;
            this.pictureBox22.TabStop = false;
            // 
            // tpUkoly
            // 
            this.tpUkoly.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpUkoly.Location = new System.Drawing.Point(4, 22);
            this.tpUkoly.Name = "tpUkoly";
            this.tpUkoly.Size = new System.Drawing.Size(657, 584);
            this.tpUkoly.TabIndex = 7;
            this.tpUkoly.Text = "Úkoly";
            this.tpUkoly.UseVisualStyleBackColor = true;
            // 
            // pictureBox26
            // 
            this.pictureBox26.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox26.Enabled = false;
            this.pictureBox26.Image = global::Torratia.Properties.Resources.Date;
            this.pictureBox26.Location = new System.Drawing.Point(35, 363);
            this.pictureBox26.Margin = new Padding(0);
            this.pictureBox26.Name = "pictureBox26";
            this.pictureBox26.Size = new System.Drawing.Size(31, 32);
            this.pictureBox26.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox26.TabIndex = 61;
            this.pictureBox26.TabStop = false;
            // 
            // cbTaskCreateInOutlook
            // 
            this.cbTaskCreateInOutlook.AutoSize = true;
            this.cbTaskCreateInOutlook.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbTaskCreateInOutlook.Location = new System.Drawing.Point(95, 370);
            this.cbTaskCreateInOutlook.Name = "cbTaskCreateInOutlook";
            this.cbTaskCreateInOutlook.Size = new System.Drawing.Size(152, 17);
            this.cbTaskCreateInOutlook.TabIndex = 60;
            this.cbTaskCreateInOutlook.Text = "vytvorit ukol do ms outlook";
            this.cbTaskCreateInOutlook.UseVisualStyleBackColor = true;
            // 
            // gbTaskCreateInOutlook
            // 
            this.gbTaskCreateInOutlook.AutoSize = true;
            this.gbTaskCreateInOutlook.BackColor = SystemColors.GradientInactiveCaption;
            this.gbTaskCreateInOutlook.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbTaskCreateInOutlook.Location = new System.Drawing.Point(32, 332);
            this.gbTaskCreateInOutlook.Margin = new Padding(0);
            this.gbTaskCreateInOutlook.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbTaskCreateInOutlook.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbTaskCreateInOutlook.Name = "gbTaskCreateInOutlook";
            this.gbTaskCreateInOutlook.Size = new System.Drawing.Size(590, 20);
            this.gbTaskCreateInOutlook.TabIndex = 59;
            this.gbTaskCreateInOutlook.Text = "vytvareni ukolu z outlook do crm";
            this.gbTaskCreateInOutlook.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbPrivatTask
            // 
            this.cbPrivatTask.AutoSize = true;
            this.cbPrivatTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbPrivatTask.Location = new System.Drawing.Point(95, 447);
            this.cbPrivatTask.Name = "cbPrivatTask";
            this.cbPrivatTask.Size = new System.Drawing.Size(176, 17);
            this.cbPrivatTask.TabIndex = 45;
            this.cbPrivatTask.Text = "Synchronizovat soukromé úkoly";
            this.cbPrivatTask.UseVisualStyleBackColor = true;
            // 
            // btnTasksFolder
            // 
            this.btnTasksFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnTasksFolder.Location = new System.Drawing.Point(385, 56);
            this.btnTasksFolder.Name = "btnTasksFolder";
            this.btnTasksFolder.Size = new System.Drawing.Size(87, 23);
            this.btnTasksFolder.TabIndex = 44;
            this.btnTasksFolder.Text = "Zvolit složku";
            this.btnTasksFolder.UseVisualStyleBackColor = true;
            this.btnTasksFolder.Click += new System.EventHandler(this.btnTasksFolder_Click);
            // 
            // gbT1
            // 
            this.gbT1.AutoSize = true;
            this.gbT1.BackColor = SystemColors.GradientInactiveCaption;
            this.gbT1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbT1.Location = new System.Drawing.Point(35, 19);
            this.gbT1.Margin = new Padding(0);
            this.gbT1.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbT1.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbT1.Name = "gbT1";
            this.gbT1.Size = new System.Drawing.Size(590, 20);
            this.gbT1.TabIndex = 51;
            this.gbT1.Text = "Volba složky pro uložení úkolů";
            this.gbT1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbTfolderText
            // 
            this.tbTfolderText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbTfolderText.Location = new System.Drawing.Point(98, 58);
            this.tbTfolderText.Name = "tbTfolderText";
            this.tbTfolderText.ReadOnly = true;
            this.tbTfolderText.Size = new System.Drawing.Size(265, 20);
            this.tbTfolderText.TabIndex = 43;
            // 
            // gbT2
            // 
            this.gbT2.AutoSize = true;
            this.gbT2.BackColor = SystemColors.GradientInactiveCaption;
            this.gbT2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbT2.Location = new System.Drawing.Point(35, 94);
            this.gbT2.Margin = new Padding(0);
            this.gbT2.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbT2.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbT2.Name = "gbT2";
            this.gbT2.Size = new System.Drawing.Size(590, 20);
            this.gbT2.TabIndex = 53;
            this.gbT2.Text = "Nastavení synchronizace";
            this.gbT2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // gbT3
            // 
            this.gbT3.AutoSize = true;
            this.gbT3.BackColor = SystemColors.GradientInactiveCaption;
            this.gbT3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbT3.Location = new System.Drawing.Point(32, 403);
            this.gbT3.Margin = new Padding(0);
            this.gbT3.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbT3.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbT3.Name = "gbT3";
            this.gbT3.Size = new System.Drawing.Size(590, 20);
            this.gbT3.TabIndex = 55;
            this.gbT3.Text = "Soukromé úkoly";
            this.gbT3.TextAlign = ContentAlignment.MiddleLeft;            
            // 
            // gbT4
            // 
            this.gbT4.AutoSize = true;
            this.gbT4.BackColor = SystemColors.GradientInactiveCaption;
            this.gbT4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.gbT4.Location = new System.Drawing.Point(32, 484);
            this.gbT4.Margin = new Padding(0);
            this.gbT4.MaximumSize = new System.Drawing.Size(590, 20);
            this.gbT4.MinimumSize = new System.Drawing.Size(590, 20);
            this.gbT4.Name = "gbT4";
            this.gbT4.Size = new System.Drawing.Size(590, 20);
            this.gbT4.TabIndex = 58;
            this.gbT4.Text = "Synchronizováno";
            this.gbT4.TextAlign = ContentAlignment.MiddleLeft;                        
            // 
            // lblTaskOn
            // 
            this.lblTaskOn.AutoSize = true;
            this.lblTaskOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblTaskOn.Location = new System.Drawing.Point(92, 524);
            this.lblTaskOn.Name = "lblTaskOn";
            this.lblTaskOn.Size = new System.Drawing.Size(110, 13);
            this.lblTaskOn.TabIndex = 50;
            this.lblTaskOn.Text = "Synchronizováno dne";
            // 
            // tbTLastSynch
            // 
            this.tbTLastSynch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbTLastSynch.Location = new System.Drawing.Point(285, 521);
            this.tbTLastSynch.Name = "tbTLastSynch";
            this.tbTLastSynch.ReadOnly = true;
            this.tbTLastSynch.Size = new System.Drawing.Size(146, 20);
            this.tbTLastSynch.TabIndex = 47;
            // 
            // btnTReset
            // 
            this.btnTReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnTReset.Location = new System.Drawing.Point(489, 519);
            this.btnTReset.Name = "btnTReset";
            this.btnTReset.Size = new System.Drawing.Size(87, 23);
            this.btnTReset.TabIndex = 46;
            this.btnTReset.Text = "Reset";
            this.btnTReset.UseVisualStyleBackColor = true;
            this.btnTReset.Click += new System.EventHandler(this.btnTReset_Click);
            // 
            // rbTSynchro
            // 
            this.rbTSynchro.AutoSize = true;
            this.rbTSynchro.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbTSynchro.TabStop = true;
            this.rbTSynchro.Name = "rbTSynchro";
            this.rbTSynchro.Location = new System.Drawing.Point(17, 17);
            this.rbTSynchro.Size = new System.Drawing.Size(98, 17);
            this.rbTSynchro.TabIndex = 0;
            this.rbTSynchro.Text = "Synchronizovat";
            this.rbTSynchro.UseVisualStyleBackColor = true;
            this.rbTSynchro.CheckedChanged += new System.EventHandler(this.rbTSynchro_CheckedChanged);
            // 
            // groupBox5a
            // 
            this.groupBox5a.Controls.Add(this.cbTcrmLet);
            this.groupBox5a.Controls.Add(this.rbTfromOutlook);
            this.groupBox5a.Controls.Add(this.cbToutlookLet);
            this.groupBox5a.Controls.Add(this.rbTfromCRM);
            this.groupBox5a.Controls.Add(this.rbTSynchro);
            this.groupBox5a.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, FontStyle.Bold);
            this.groupBox5a.Location = new System.Drawing.Point(98, 117);
            this.groupBox5a.Name = "groupBox5a";
            this.groupBox5a.Size = new System.Drawing.Size(517, 101);
            this.groupBox5a.TabIndex = 48;
            this.groupBox5a.TabStop = false;
            // 
            // rbTfromOutlook
            // 
            this.rbTfromOutlook.AutoSize = true;
            this.rbTfromOutlook.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbTfromOutlook.Location = new System.Drawing.Point(17, 65);
            this.rbTfromOutlook.Name = "rbTfromOutlook";
            this.rbTfromOutlook.Size = new System.Drawing.Size(101, 17);
            this.rbTfromOutlook.TabIndex = 4;
            this.rbTfromOutlook.TabStop = true;
            this.rbTfromOutlook.Text = "Outlook -> CRM";
            this.rbTfromOutlook.UseVisualStyleBackColor = true;
            this.rbTfromOutlook.CheckedChanged += new System.EventHandler(this.rbTfromOutlook_CheckedChanged);
            // 
            // cbToutlookLet
            // 
            this.cbToutlookLet.AutoSize = true;
            this.cbToutlookLet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbToutlookLet.Location = new System.Drawing.Point(253, 42);
            this.cbToutlookLet.Name = "cbToutlookLet";
            this.cbToutlookLet.Size = new System.Drawing.Size(154, 17);
            this.cbToutlookLet.TabIndex = 3;
            this.cbToutlookLet.Text = "Ponechat úkoly z Outlooku";
            this.cbToutlookLet.UseVisualStyleBackColor = true;
            // 
            // rbTfromCRM
            // 
            this.rbTfromCRM.AutoSize = true;
            this.rbTfromCRM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbTfromCRM.Location = new System.Drawing.Point(17, 41);
            this.rbTfromCRM.Name = "rbTfromCRM";
            this.rbTfromCRM.Size = new System.Drawing.Size(101, 17);
            this.rbTfromCRM.TabIndex = 1;
            this.rbTfromCRM.TabStop = true;
            this.rbTfromCRM.Text = "CRM -> Outlook";
            this.rbTfromCRM.UseVisualStyleBackColor = true;
            this.rbTfromCRM.CheckedChanged += new System.EventHandler(this.rbTfromCRM_CheckedChanged);
            // 
            // cbTcrmLet
            // 
            this.cbTcrmLet.AutoSize = true;
            this.cbTcrmLet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbTcrmLet.Location = new System.Drawing.Point(253, 65);
            this.cbTcrmLet.Name = "cbTcrmLet";
            this.cbTcrmLet.Size = new System.Drawing.Size(135, 17);
            this.cbTcrmLet.TabIndex = 5;
            this.cbTcrmLet.Text = "Ponechat úkoly z CRM";
            this.cbTcrmLet.UseVisualStyleBackColor = true;
            // 
            // groupBox8a
            // 
            this.groupBox8a.Controls.Add(this.rbTaskAll);
            this.groupBox8a.Controls.Add(this.lblTaskDays);
            this.groupBox8a.Controls.Add(this.tbTaskDays);
            this.groupBox8a.Controls.Add(this.rbTaskBack);
            this.groupBox8a.Controls.Add(this.rbTaskFrom);
            this.groupBox8a.Controls.Add(this.dtPickerTask);
            this.groupBox8a.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, FontStyle.Bold);
            this.groupBox8a.Location = new System.Drawing.Point(98, 224);
            this.groupBox8a.Name = "groupBox8a";
            this.groupBox8a.Size = new System.Drawing.Size(517, 94);
            this.groupBox8a.TabIndex = 49;
            this.groupBox8a.TabStop = false;
            // 
            // rbTaskAll
            // 
            this.rbTaskAll.AutoSize = true;
            this.rbTaskAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbTaskAll.Location = new System.Drawing.Point(17, 64);
            this.rbTaskAll.Name = "rbTaskAll";
            this.rbTaskAll.Size = new System.Drawing.Size(118, 17);
            this.rbTaskAll.TabIndex = 16;
            this.rbTaskAll.TabStop = true;
            this.rbTaskAll.Text = "Synchronizovat vše";
            this.rbTaskAll.UseVisualStyleBackColor = true;
            this.rbTaskAll.CheckedChanged += new System.EventHandler(this.rbTaskAll_CheckedChanged);
            // 
            // lblTaskDays
            // 
            this.lblTaskDays.AutoSize = true;
            this.lblTaskDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblTaskDays.Location = new System.Drawing.Point(315, 44);
            this.lblTaskDays.Name = "lblTaskDays";
            this.lblTaskDays.Size = new System.Drawing.Size(25, 13);
            this.lblTaskDays.TabIndex = 15;
            this.lblTaskDays.Text = "dnů";
            // 
            // tbTaskDays
            // 
            this.tbTaskDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbTaskDays.Location = new System.Drawing.Point(253, 41);
            this.tbTaskDays.Name = "tbTaskDays";
            this.tbTaskDays.Size = new System.Drawing.Size(49, 20);
            this.tbTaskDays.TabIndex = 14;
            this.tbTaskDays.TextAlign = HorizontalAlignment.Right; 
            // 
            // rbTaskBack
            // 
            this.rbTaskBack.AutoSize = true;
            this.rbTaskBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbTaskBack.Location = new System.Drawing.Point(17, 41);
            this.rbTaskBack.Name = "rbTaskBack";
            this.rbTaskBack.Size = new System.Drawing.Size(133, 17);
            this.rbTaskBack.TabIndex = 13;
            this.rbTaskBack.TabStop = true;
            this.rbTaskBack.Text = "Synchronizovat zpětně";
            this.rbTaskBack.UseVisualStyleBackColor = true;
            this.rbTaskBack.CheckedChanged += new System.EventHandler(this.rbTaskBack_CheckedChanged);
            // 
            // rbTaskFrom
            // 
            this.rbTaskFrom.AutoSize = true;
            this.rbTaskFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.rbTaskFrom.Location = new System.Drawing.Point(17, 17);
            this.rbTaskFrom.Name = "rbTaskFrom";
            this.rbTaskFrom.Size = new System.Drawing.Size(113, 17);
            this.rbTaskFrom.TabIndex = 12;
            this.rbTaskFrom.TabStop = true;
            this.rbTaskFrom.Text = "Synchronizovat od";
            this.rbTaskFrom.UseVisualStyleBackColor = true;
            this.rbTaskFrom.CheckedChanged += new System.EventHandler(this.rbTaskFrom_CheckedChanged);
            // 
            // dtPickerTask
            // 
            this.dtPickerTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dtPickerTask.Location = new System.Drawing.Point(253, 16);
            this.dtPickerTask.Name = "dtPickerTask";
            this.dtPickerTask.Size = new System.Drawing.Size(146, 20);
            this.dtPickerTask.TabIndex = 10;
            this.dtPickerTask.ValueChanged += new System.EventHandler(this.dtPickerTask_ValueChanged);
            // 
            // pictureBox18
            // 
            this.pictureBox18.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox18.Enabled = false;
            this.pictureBox18.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox18.Image")));
            this.pictureBox18.Location = new System.Drawing.Point(35, 439);
            this.pictureBox18.Margin = new Padding(0);
            this.pictureBox18.Name = "pictureBox18";
            this.pictureBox18.Size = new System.Drawing.Size(31, 31);
            this.pictureBox18.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox18.TabIndex = 56;
            this.pictureBox18.TabStop = false;
            // 
            // pictureBox17
            // 
            this.pictureBox17.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox17.Enabled = false;
            this.pictureBox17.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox17.Image")));
            this.pictureBox17.Location = new System.Drawing.Point(35, 514);
            this.pictureBox17.Margin = new Padding(0);
            this.pictureBox17.Name = "pictureBox17";
            this.pictureBox17.Size = new System.Drawing.Size(34, 33);
            this.pictureBox17.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox17.TabIndex = 57;
            this.pictureBox17.TabStop = false;
            // 
            // tpNastaveni
            //
            this.tpNastaveni.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.tpNastaveni.Location = new System.Drawing.Point(4, 22);
            this.tpNastaveni.Name = "tpNastaveni";
            this.tpNastaveni.Padding = new Padding(3);
            this.tpNastaveni.Size = new System.Drawing.Size(657, 584);
            this.tpNastaveni.TabIndex = 3;
            this.tpNastaveni.Text = "Nastavení";
            this.tpNastaveni.UseVisualStyleBackColor = true;
            // 
            // lblBrowserTitle
            // 
            this.lblBrowserTitle.AutoSize = true;
            this.lblBrowserTitle.BackColor = SystemColors.GradientInactiveCaption;
            this.lblBrowserTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblBrowserTitle.Location = new System.Drawing.Point(35, 242);
            this.lblBrowserTitle.Margin = new Padding(0);
            this.lblBrowserTitle.MaximumSize = new System.Drawing.Size(590, 20);
            this.lblBrowserTitle.MinimumSize = new System.Drawing.Size(590, 20);
            this.lblBrowserTitle.Name = "lblBrowserTitle";
            this.lblBrowserTitle.Size = new System.Drawing.Size(590, 20);
            this.lblBrowserTitle.TabIndex = 48;
            this.lblBrowserTitle.Text = "Vyber prohližeč";
            this.lblBrowserTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbBrowser
            // 
            this.cbBrowser.FormattingEnabled = true;
            this.cbBrowser.Location = new System.Drawing.Point(201, 280);
            this.cbBrowser.Name = "cbBrowser";
            this.cbBrowser.Size = new System.Drawing.Size(121, 23);
            this.cbBrowser.TabIndex = 47;
            this.cbBrowser.SelectedIndexChanged += new System.EventHandler(this.cbBrowser_SelectedIndexChanged);
            // 
            // lblPickBrowser
            // 
            this.lblPickBrowser.Location = new System.Drawing.Point(75, 280);
            this.lblPickBrowser.Name = "lblPickBrowser";
            this.lblPickBrowser.Size = new System.Drawing.Size(123, 20);
            this.lblPickBrowser.TabIndex = 46;
            this.lblPickBrowser.Text = "Prohližeč";
            this.lblPickBrowser.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblSystemSetting
            // 
            this.lblSystemSetting.AutoSize = true;
            this.lblSystemSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblSystemSetting.Location = new System.Drawing.Point(75, 20);
            this.lblSystemSetting.Name = "lblSystemSetting";
            this.lblSystemSetting.Size = new System.Drawing.Size(198, 15);
            this.lblSystemSetting.TabIndex = 37;
            this.lblSystemSetting.Text = "Systémové nastavení aplikace";
            // 
            // lblLangSetting
            // 
            this.lblLangSetting.AutoSize = true;
            this.lblLangSetting.BackColor = SystemColors.GradientInactiveCaption;
            this.lblLangSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLangSetting.Location = new System.Drawing.Point(35, 171);
            this.lblLangSetting.Margin = new Padding(0);
            this.lblLangSetting.MaximumSize = new System.Drawing.Size(590, 20);
            this.lblLangSetting.MinimumSize = new System.Drawing.Size(590, 20);
            this.lblLangSetting.Name = "lblLangSetting";
            this.lblLangSetting.Size = new System.Drawing.Size(590, 20);
            this.lblLangSetting.TabIndex = 35;
            this.lblLangSetting.Text = "Jazykové nastavení";
            this.lblLangSetting.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbLanguage
            // 
            this.lbLanguage.Location = new System.Drawing.Point(75, 204);
            this.lbLanguage.Name = "lbLanguage";
            this.lbLanguage.Size = new System.Drawing.Size(120, 17);
            this.lbLanguage.TabIndex = 1;
            this.lbLanguage.Text = "Jazyk";
            this.lbLanguage.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbLanguage
            // 
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            "Czech",
            "English",
            "Deutsch",
            "Polski",
            "Spanish",
            "Italian"});
            this.cbLanguage.Location = new System.Drawing.Point(201, 202);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(121, 23);
            this.cbLanguage.TabIndex = 0;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // pictureBox21
            // 
            this.pictureBox21.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox21.Enabled = false;
            this.pictureBox21.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox21.Image")));
            this.pictureBox21.Location = new System.Drawing.Point(35, 202);
            this.pictureBox21.Margin = new Padding(0);
            this.pictureBox21.Name = "pictureBox21";
            this.pictureBox21.Size = new System.Drawing.Size(32, 31);
            this.pictureBox21.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox21.TabIndex = 38;
            this.pictureBox21.TabStop = false;
            // 
            // pictureBox19
            // 
            this.pictureBox19.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox19.Enabled = false;
            this.pictureBox19.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox19.Image")));
            this.pictureBox19.Location = new System.Drawing.Point(38, 13);
            this.pictureBox19.Margin = new Padding(0);
            this.pictureBox19.Name = "pictureBox19";
            this.pictureBox19.Size = new System.Drawing.Size(31, 32);
            this.pictureBox19.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox19.TabIndex = 36;
            this.pictureBox19.TabStop = false;

            // 
            // pictureBox23
            // 
            this.pictureBox23.Image = global::Torratia.Properties.Resources.Lock;
            this.pictureBox23.Location = new System.Drawing.Point(38, 350);
            this.pictureBox23.Name = "pictureBox23";
            this.pictureBox23.Size = new System.Drawing.Size(29, 30);
            this.pictureBox23.TabIndex = 51;
            this.pictureBox23.TabStop = false;
            // 
            // grpSelectFunctions
            // 
            this.grpSelectFunctions.AutoSize = true;
            this.grpSelectFunctions.BackColor = SystemColors.GradientInactiveCaption;
            this.grpSelectFunctions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.grpSelectFunctions.Location = new System.Drawing.Point(33, 397);
            this.grpSelectFunctions.Margin = new Padding(0);
            this.grpSelectFunctions.MaximumSize = new System.Drawing.Size(590, 20);
            this.grpSelectFunctions.MinimumSize = new System.Drawing.Size(590, 20);
            this.grpSelectFunctions.Name = "grpSelectFunctions";
            this.grpSelectFunctions.Size = new System.Drawing.Size(590, 20);
            this.grpSelectFunctions.TabIndex = 50;
            this.grpSelectFunctions.Text = "Vyber funkcionalit";
            this.grpSelectFunctions.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // grpAdminLock
            // 
            this.grpAdminLock.AutoSize = true;
            this.grpAdminLock.BackColor = SystemColors.GradientInactiveCaption;
            this.grpAdminLock.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.grpAdminLock.Location = new System.Drawing.Point(35, 316);
            this.grpAdminLock.Margin = new Padding(0);
            this.grpAdminLock.MaximumSize = new System.Drawing.Size(590, 20);
            this.grpAdminLock.MinimumSize = new System.Drawing.Size(590, 20);
            this.grpAdminLock.Name = "grpAdminLock";
            this.grpAdminLock.Size = new System.Drawing.Size(590, 20);
            this.grpAdminLock.TabIndex = 49;
            this.grpAdminLock.Text = "Administratorske zamceni";
            this.grpAdminLock.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbAllowContacts
            // 
            this.cbAllowContacts.AutoSize = true;
            this.cbAllowContacts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAllowContacts.Location = new System.Drawing.Point(201, 433);
            this.cbAllowContacts.Name = "cbAllowContacts";
            this.cbAllowContacts.Size = new System.Drawing.Size(68, 17);
            this.cbAllowContacts.TabIndex = 54;
            this.cbAllowContacts.Text = "Kontakty";
            this.cbAllowContacts.UseVisualStyleBackColor = true;
            // 
            // cbAllowMeeting
            // 
            this.cbAllowMeeting.AutoSize = true;
            this.cbAllowMeeting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAllowMeeting.Location = new System.Drawing.Point(201, 459);
            this.cbAllowMeeting.Name = "cbAllowMeeting";
            this.cbAllowMeeting.Size = new System.Drawing.Size(67, 17);
            this.cbAllowMeeting.TabIndex = 55;
            this.cbAllowMeeting.Text = "Schůzky";
            this.cbAllowMeeting.UseVisualStyleBackColor = true;
            // 
            // lblAdminPassword
            // 
            this.lblAdminPassword.Location = new System.Drawing.Point(89, 359);
            this.lblAdminPassword.Name = "lblAdminPassword";
            this.lblAdminPassword.Size = new System.Drawing.Size(106, 21);
            this.lblAdminPassword.TabIndex = 53;
            this.lblAdminPassword.Text = "Heslo:";
            this.lblAdminPassword.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbAdminPassword
            // 
            this.tbAdminPassword.Location = new System.Drawing.Point(201, 359);
            this.tbAdminPassword.Name = "tbAdminPassword";
            this.tbAdminPassword.PasswordChar = '*';
            this.tbAdminPassword.Size = new System.Drawing.Size(241, 21);
            this.tbAdminPassword.TabIndex = 52;
            // 
            // cbAllowEmails
            // 
            this.cbAllowEmails.AutoSize = true;
            this.cbAllowEmails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAllowEmails.Location = new System.Drawing.Point(393, 459);
            this.cbAllowEmails.Name = "cbAllowEmails";
            this.cbAllowEmails.Size = new System.Drawing.Size(56, 17);
            this.cbAllowEmails.TabIndex = 57;
            this.cbAllowEmails.Text = "Emaily";
            this.cbAllowEmails.UseVisualStyleBackColor = true;
            // 
            // cbAllowTasks
            // 
            this.cbAllowTasks.AutoSize = true;
            this.cbAllowTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbAllowTasks.Location = new System.Drawing.Point(393, 433);
            this.cbAllowTasks.Name = "cbAllowTasks";
            this.cbAllowTasks.Size = new System.Drawing.Size(53, 17);
            this.cbAllowTasks.TabIndex = 56;
            this.cbAllowTasks.Text = "Úkoly";
            this.cbAllowTasks.UseVisualStyleBackColor = true;
            // 
            // pictureBox24
            // 
            this.pictureBox24.Image = global::Torratia.Properties.Resources.Browser_icon;
            this.pictureBox24.Location = new System.Drawing.Point(37, 265);
            this.pictureBox24.Name = "pictureBox24";
            this.pictureBox24.Size = new System.Drawing.Size(29, 29);
            this.pictureBox24.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox24.TabIndex = 58;
            this.pictureBox24.TabStop = false;
            // 
            // pictureBox25
            // 
            this.pictureBox25.Image = global::Torratia.Properties.Resources.Calender_Data;
            this.pictureBox25.Location = new System.Drawing.Point(38, 433);
            this.pictureBox25.Name = "pictureBox25";
            this.pictureBox25.Size = new System.Drawing.Size(29, 32);
            this.pictureBox25.TabIndex = 59;
            this.pictureBox25.TabStop = false;
            // 
            // grpDebug
            // 
            this.grpDebug.AutoSize = true;
            this.grpDebug.BackColor = SystemColors.GradientInactiveCaption;
            this.grpDebug.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.grpDebug.Location = new System.Drawing.Point(32, 489);
            this.grpDebug.Margin = new Padding(0);
            this.grpDebug.MaximumSize = new System.Drawing.Size(590, 20);
            this.grpDebug.MinimumSize = new System.Drawing.Size(590, 20);
            this.grpDebug.Name = "grpDebug";
            this.grpDebug.Size = new System.Drawing.Size(590, 20);
            this.grpDebug.TabIndex = 60;
            this.grpDebug.Text = "Debug mode";
            this.grpDebug.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbDebugMode
            // 
            this.cbDebugMode.AutoSize = true;
            this.cbDebugMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbDebugMode.Location = new System.Drawing.Point(201, 536);
            this.cbDebugMode.Name = "cbDebugMode";
            this.cbDebugMode.Size = new System.Drawing.Size(133, 17);
            this.cbDebugMode.TabIndex = 61;
            this.cbDebugMode.Text = "Aktivovat debug mode";
            this.cbDebugMode.UseVisualStyleBackColor = true;
            // 
            // pictureBox27
            // 
            this.pictureBox27.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox27.Enabled = false;
            this.pictureBox27.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox27.Image")));
            this.pictureBox27.Location = new System.Drawing.Point(35, 521);
            this.pictureBox27.Margin = new Padding(0);
            this.pictureBox27.Name = "pictureBox27";
            this.pictureBox27.Size = new System.Drawing.Size(31, 32);
            this.pictureBox27.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox27.TabIndex = 62;
            this.pictureBox27.TabStop = false;
            // 
            // lbCoripoSetting
            // 
            this.lbCoripoSetting.AutoSize = true;
            this.lbCoripoSetting.BackColor = SystemColors.GradientInactiveCaption;
            this.lbCoripoSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbCoripoSetting.Location = new System.Drawing.Point(35, 52);
            this.lbCoripoSetting.Margin = new Padding(0);
            this.lbCoripoSetting.MaximumSize = new System.Drawing.Size(590, 20);
            this.lbCoripoSetting.MinimumSize = new System.Drawing.Size(590, 20);
            this.lbCoripoSetting.Name = "lbCoripoSetting";
            this.lbCoripoSetting.Size = new System.Drawing.Size(590, 20);
            this.lbCoripoSetting.TabIndex = 63;
            this.lbCoripoSetting.Text = "Výber frontendu";
            this.lbCoripoSetting.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // plCoripo
            // 
            this.plCoripo.Controls.Add(this.rbSugar);
            this.plCoripo.Controls.Add(this.rbCoripo);
            this.plCoripo.Location = new System.Drawing.Point(160, 75);
            this.plCoripo.Name = "plCoripo";
            this.plCoripo.Size = new System.Drawing.Size(462, 29);
            this.plCoripo.TabIndex = 66;
            // 
            // rbSugar
            // 
            this.rbSugar.AutoSize = true;
            this.rbSugar.Location = new System.Drawing.Point(41, 4);
            this.rbSugar.Name = "rbSugar";
            this.rbSugar.Size = new System.Drawing.Size(53, 19);
            this.rbSugar.TabIndex = 67;
            this.rbSugar.TabStop = true;
            this.rbSugar.Text = "CRM";
            this.rbSugar.UseVisualStyleBackColor = true;
            this.rbSugar.CheckedChanged += new System.EventHandler(this.rbSugar_CheckedChanged);
            // 
            // rbCoripo
            // 
            this.rbCoripo.AutoSize = true;
            this.rbCoripo.Location = new System.Drawing.Point(233, 4);
            this.rbCoripo.Name = "rbCoripo";
            this.rbCoripo.Size = new System.Drawing.Size(61, 19);
            this.rbCoripo.TabIndex = 68;
            this.rbCoripo.TabStop = true;
            this.rbCoripo.Text = "Coripo";
            this.rbCoripo.UseVisualStyleBackColor = true;
            this.rbCoripo.CheckedChanged += new System.EventHandler(this.rbCoripo_CheckedChanged);
            // 
            // pictureBox28
            // 
            this.pictureBox28.Image = global::Torratia.Properties.Resources.Browser_icon;
            this.pictureBox28.Location = new System.Drawing.Point(38, 75);
            this.pictureBox28.Name = "pictureBox28";
            this.pictureBox28.Size = new System.Drawing.Size(29, 29);
            this.pictureBox28.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox28.TabIndex = 67;
            this.pictureBox28.TabStop = false;
            // 
            // plHash
            // 
            this.plHash.Controls.Add(this.rbMD5);
            this.plHash.Controls.Add(this.rbSHA);
            this.plHash.Location = new System.Drawing.Point(160, 133);
            this.plHash.Name = "plHash";
            this.plHash.Size = new System.Drawing.Size(462, 29);
            this.plHash.TabIndex = 69;
            // 
            // rbSHA
            // 
            this.rbSHA.AutoSize = true;
            this.rbSHA.Location = new System.Drawing.Point(233, 4);
            this.rbSHA.Name = "rbSHA";
            this.rbSHA.Size = new System.Drawing.Size(107, 19);
            this.rbSHA.TabIndex = 68;
            this.rbSHA.TabStop = true;
            this.rbSHA.Text = "SHA256 (FIPS)";
            this.rbSHA.UseVisualStyleBackColor = true;
            this.rbSHA.CheckedChanged += new System.EventHandler(this.rbSHA_CheckedChanged);
            // 
            // rbMD5
            // 
            this.rbMD5.AutoSize = true;
            this.rbMD5.Location = new System.Drawing.Point(41, 4);
            this.rbMD5.Name = "rbMD5";
            this.rbMD5.Size = new System.Drawing.Size(52, 19);
            this.rbMD5.TabIndex = 67;
            this.rbMD5.TabStop = true;
            this.rbMD5.Text = "MD5";
            this.rbMD5.UseVisualStyleBackColor = true;
            this.rbMD5.CheckedChanged += new System.EventHandler(this.rbMD5_CheckedChanged);
            // 
            // lbHash
            // 
            this.lbHash.AutoSize = true;
            this.lbHash.BackColor = SystemColors.GradientInactiveCaption;
            this.lbHash.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lbHash.Location = new System.Drawing.Point(35, 107);
            this.lbHash.Margin = new Padding(0);
            this.lbHash.MaximumSize = new System.Drawing.Size(590, 20);
            this.lbHash.MinimumSize = new System.Drawing.Size(590, 20);
            this.lbHash.Name = "lbHash";
            this.lbHash.Size = new System.Drawing.Size(590, 20);
            this.lbHash.TabIndex = 68;
            this.lbHash.Text = "Nastavení hashováni hesla";
            this.lbHash.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBox29
            // 
            this.pictureBox29.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox29.Enabled = false;
            this.pictureBox29.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox29.Image")));
            this.pictureBox29.Location = new System.Drawing.Point(38, 130);
            this.pictureBox29.Margin = new Padding(0);
            this.pictureBox29.Name = "pictureBox29";
            this.pictureBox29.Size = new System.Drawing.Size(31, 32);
            this.pictureBox29.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox29.TabIndex = 70;
            this.pictureBox29.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(598, 628);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // Configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(689, 661);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl1);              
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));

            this.MaximumSize = new System.Drawing.Size(705, 700);             
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "Configuration";
            this.Text = "RENROLIA CRM Outlook Synchronizer";
            this.FormClosed += new FormClosedEventHandler(this.Configuration_FormClosed);
            this.tabControl1.ResumeLayout(false);
            this.tpVseobecne.ResumeLayout(false);
            this.tpVseobecne.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tpLdap.ResumeLayout(false);
            this.tpLdap.PerformLayout();
            this.tpProxy.ResumeLayout(false);
            this.tpProxy.PerformLayout();
            this.tpCert.ResumeLayout(false);
            this.tpCert.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbContact)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDB)).EndInit();
            this.tpAutomaticSynch.ResumeLayout(false);
            this.tpAutomaticSynch.PerformLayout();
            this.gbAutomSettings.ResumeLayout(false);
            this.gbAutomSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).EndInit();
            this.tpEmail.ResumeLayout(false);
            this.tpEmail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.tpKontakty.ResumeLayout(false);
            this.tpKontakty.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.tpSchuzky.ResumeLayout(false);
            this.tpSchuzky.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            this.tpUkoly.ResumeLayout(false);
            this.tpUkoly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox26)).EndInit();
            this.groupBox8a.ResumeLayout(false);
            this.groupBox8a.PerformLayout();
            this.groupBox5a.ResumeLayout(false);
            this.groupBox5a.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox22)).EndInit();
            this.tpNastaveni.ResumeLayout(false);
            this.tpNastaveni.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox29)).EndInit();
            this.plHash.ResumeLayout(false);
            this.plHash.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox28)).EndInit();
            this.plCoripo.ResumeLayout(false);
            this.plCoripo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox27)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox19)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
