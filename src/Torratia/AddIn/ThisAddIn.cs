/*
 * Wires an Outlook add-in to a CRM: on Startup it sets up logging, settings and static shared
 * state, then hooks Outlook events for new mail, deleted calendar and task items, sent items and
 * newly opened inspectors. A background thread checks the licence with a web service, counting
 * skipped checks and failed calls in saved settings, and sets licenceValidate, which gates
 * automatic synchronisation. Automatic synchronisation runs on a System.Timers.Timer: SetTimer
 * decides whether today is a sync day, StopTimer stops the timer and arms it again for the chosen
 * mode, and each elapse starts AutSync on a new thread, which calls the ribbon. The static fields
 * are read by other classes and by several threads, and static members such as SetInspectorHandler
 * need application to be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Torratia.com.sugarcrm_addons;
using System.Data;
using Microsoft.Office.Tools.Outlook;
using System.Globalization;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using Office = Microsoft.Office.Core;
using log4net;
using System.Net;
using System.Collections.Concurrent;
using System.Text;
using Torratia.Properties;
using Newtonsoft.Json;
using System.Diagnostics;
using RestSharp;
using Newtonsoft.Json.Converters;

namespace Torratia
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Shared logger for the whole add-in; its root level is set from the DebugMode setting by
        /// ConfigureLoggerLevel.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ThisAddIn));

        /// <summary>
        /// Static copy of the Outlook Application, assigned in ThisAddIn_Startup; the static
        /// handlers and helpers below read it, so they must not run before Startup has set it.
        /// </summary>
        public static Microsoft.Office.Interop.Outlook.Application application;
        /// <summary>
        /// Set by SetCalendarFolder; stays null if that lookup throws, and it is passed to
        /// MeetingHelper as the folder for appointment checks.
        /// </summary>
        public static Folder calendarFolder = null;
        public static Folder tasksFolder = null;
        /// <summary>
        /// Null until Startup creates the list; InitializeEmailEvents empties and refills it from
        /// the folder settings.
        /// </summary>
        public static List<Items> items = null;
        public static Dictionary<string, ICollection<string>> contactIdDuplicity = new Dictionary<string, ICollection<string>>();
        public static Dictionary<string, string> countryCollection = new Dictionary<string, string>();
        /// <summary>
        /// Drives automatic synchronisation; Elapsed is hooked to TimerEventProcessor in Startup
        /// and raised on a thread-pool thread, and Interval is set only in StopTimer.
        /// </summary>
        public static System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// Windows Forms timer, so its Tick runs on Outlook's UI thread; it polls the count of open
        /// inspectors at its default 100 ms interval.
        /// </summary>
        public static System.Windows.Forms.Timer inspectorTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Starts true, is set to false in Startup and is then decided by InitConnection; SetTimer
        /// and AutSync do nothing while it is false.
        /// </summary>
        public static bool licenceValidate = true;
        public static bool meetingIdSettingSet = false;
        public static System.Resources.ResourceManager locRM;
        /// <summary>
        /// Licence web service client; InitConnection sets its proxy and credentials before each
        /// call.
        /// </summary>
        public static License_server soapLicense;
        public static CultureInfo cul;
        public static Ribbon ribbon;
        /// <summary>
        /// Holds only the most recently started thread, which is either the licence check or an
        /// automatic sync.
        /// </summary>
        private static Thread tInitialization;
        /// <summary>
        /// Count of open inspectors seen at the last poll, so a tick can tell whether a new one
        /// appeared.
        /// </summary>
        private static int inspectorCount;

        /// <summary>
        /// Function triggered upon creation of a new mail item.
        /// </summary>
        /// <param name="item">An instance of Outlook.Mailitem</param>
        private void IncomingMail(Object item)
        {
            // Exceptions raised inside the worker thread are not caught here; only failures up to
            // starting the thread reach the log.
            try
            {
                // Other items added to a watched folder, such as meeting requests or reports, are
                // ignored.
                if (item is MailItem)
                {
                    var mailItem = item as MailItem;
                    if (mailItem != null)
                    {
                        // Each new mail is imported on its own thread so the CRM call does not
                        // block the Outlook event that raised ItemAdd.
                        Thread threadEmail = new Thread(() =>
                        {
                            EmailsWindow.ImportIncomingMailItemToCrm(mailItem);
                        });

                        threadEmail.Start();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Logged only; the mail stays in Outlook without being imported.
                Log.Error("Error in new email incoming event.", e);
            }

        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            // Loads the log4net configuration before anything is logged.
            log4net.Config.XmlConfigurator.Configure();

            try
            {
                Log.Info("Configuring Logger level...");
                // Overrides the configured root level from the DebugMode setting.
                ConfigureLoggerLevel();
                Log.Info("Done configuring Logger level...");

                // Must be set before any of the steps below, which all go through the static
                // application field.
                application = Application;

                Log.Info(string.Format("Outlook_Plugin v{0}", GetPluginVersion()));
                Log.Info(string.Format("Outlook ver.: {0}", application.Version));
                Log.Info(string.Format("Outlook ConnectionMode.: {0}", application.Session.ExchangeConnectionMode));
                Log.Info(string.Format("is 64bit MS Office: {0}", Environment.Is64BitProcess));
                Log.Info(string.Format("OS ver.: {0}", Environment.OSVersion));
                Log.Info(string.Format("is 64bit OS: {0}", Environment.Is64BitOperatingSystem));
                Log.Info(string.Format("Machine name: {0}", Environment.MachineName));

                //Define email folder list for mail conversation
                items = new List<Items>();


                // When CallUpgrade is true, values from the previous version's user settings are
                // copied into both settings classes, and the flag is cleared and saved so this
                // runs only once.
                if (Properties.Settings.Default.CallUpgrade)
                {
                    Properties.Settings.Default.Upgrade();
                    Properties.GUI.Default.Upgrade();
                    Properties.Settings.Default.CallUpgrade = false;
                    Properties.Settings.Default.Save();
                    Properties.GUI.Default.Save();
                }
                //Allways not activated mail conversation and auto mail conversation
                Properties.GUI.Default.cbMailConversation = false;
                Properties.GUI.Default.cbAutomaticMailConversation = false;

                // Localised messages come from the Torratia.Language.Lang resources in this
                // assembly, read with the culture from Helper.GetCulture.
                locRM = new System.Resources.ResourceManager("Torratia.Language.Lang",
                                                       System.Reflection.Assembly.GetExecutingAssembly());
                soapLicense = new License_server();
                // Stays false until InitConnection decides, so the SetTimer call below sees a
                // licence that is not yet validated unless the licence thread has already
                // finished.
                licenceValidate = false;
                // Hooked only once per startup; the handler re-arms the timer itself through
                // StopTimer.
                timer.Elapsed += new ElapsedEventHandler(TimerEventProcessor);
                // The status window is created on Outlook's thread: the timer and the synchronisation threads pass their texts to it.
                StatusProvider.Instance.ClearStatus();
                // Culture used with locRM for localised message boxes.
                cul = Helper.GetCulture();
                

                // The licence check and the mail hooks both depend on TestConnection;
                // InitConnection turns it off when no key is set or the limit of failed checks is
                // reached.
                if (Properties.Settings.Default.TestConnection)
                {
                    // The licence call runs off Outlook's thread, so startup goes on while the
                    // server answers.
                    tInitialization = new Thread(InitConnection);
                    tInitialization.Start();
                    InitializeEmailEvents();
                }

                // Replaces the saved custom meeting id choice from the connection mode on every
                // start, before it is read below.
                SetAutoCustomMeetings();

                Helper.LoadModules();
                Helper.LoadDocumentCategories();
                // With startUp false no sync starts now; the timer is only stopped and armed again
                // for the configured mode.
                SetTimer(false);
                // Calendar and task folders are resolved and their delete hooks attached; if
                // either throws, the remaining steps are skipped by the catch below.
                SetCalendarEvents();
                SetTasksEvents();

                if (Properties.GUI.Default.cbMeetingCustomIds)
                    SetInspectorHandler();
            }
            catch (System.Exception ex)
            {
                // Any failure above ends startup here, so later hooks such as the inspector
                // polling are not attached.
                Log.Fatal("Chyba pri inicializaci pluginu v MS Outlook.", ex);
            }

        }
        /// <summary>
        /// If the application is online mode, set MeetingCustomIds on true
        /// </summary>
        private void SetAutoCustomMeetings()
        {
            bool value = false;
            // For example, an online or cached Exchange connection gives true, while a
            // non-Exchange profile or offline mode gives false.
            var exchangeMode = application.Session.ExchangeConnectionMode;
            //olNoExchange (Not Exchange Account)
            if (exchangeMode == OlExchangeConnectionMode.olNoExchange || exchangeMode == OlExchangeConnectionMode.olOffline)
            {
                value = false;
            }
            else
            {
                value = true;
            }
            // Both settings get the same value in memory; nothing is saved here.
            Properties.GUI.Default.cbMeetingCustomIds = value;
            Properties.Settings.Default.MeetingCustomIds = value;
        }

        public static void SetInspectorHandler()
        {
            // Baseline taken before polling starts, so inspectors already open are not handled.
            inspectorCount = application.Inspectors.Count;
            // When the count has grown since the last tick, only the inspector at index Count is
            // handled; Outlook collections are 1-based, so that is the last one, e.g. a count
            // going from 2 to 3 handles Inspectors[3].
            inspectorTimer.Tick += new System.EventHandler((o, e) =>
            {
                if (inspectorCount < application.Inspectors.Count)
                    NewInspectorHandler(application.Inspectors[application.Inspectors.Count]);
                // Stored on every tick, so a drop after an inspector closes becomes the new
                // baseline.
                inspectorCount = application.Inspectors.Count;
            });
            // Start is needed because a Windows Forms timer is created disabled.
            inspectorTimer.Start();
        }

        private static void NewInspectorHandler(object objectInspector)
        {
            if (objectInspector is Microsoft.Office.Interop.Outlook.Inspector)
            {
                var inspector = objectInspector as Microsoft.Office.Interop.Outlook.Inspector;
                // The opened item can be of any type; MeetingHelper.CheckAppointmentId receives it
                // as an object together with the calendar folder.
                if (inspector.CurrentItem != null)
                    MeetingHelper.CheckAppointmentId(inspector.CurrentItem, "Inspector opened", calendarFolder);
            }
        }

        /// <summary>
        /// Get folders items from data
        /// </summary>
        private static void GetMailFolderItems(System.Data.DataTable folders, ref List<Items> items)
        {
            // Each entry gives the arguments of GetFolderFromID: the key as the folder entry id
            // and the value as the store id.
            var folderList = EmailHelper.GetDictionaryFromDataTable(folders);
            if (folderList != null)
            {
                foreach (KeyValuePair<string, string> folderData in folderList)
                {
                    // The cast yields null if the result is not a Folder, and such entries are
                    // skipped.
                    var folder = application.Session.GetFolderFromID(folderData.Key, folderData.Value) as Folder;

                    if (folder != null && folder.Items != null)
                        items.Add(folder.Items);
                }
            }
        }

        /// <summary>
        /// Hooks the new e-mails of the mail folders of the settings to IncomingMail; the Items stay referenced in items.
        /// </summary>
        private void InitializeEmailEvents()
        {
            // Emptied first so the list holds only the folders in the current settings.
            items.Clear();
            GetMailFolderItems(Properties.Settings.Default.MailsInputFolders, ref items);
            GetMailFolderItems(Properties.Settings.Default.MailsOutputFolders, ref items);
            foreach (Items folderItems in items)
            {
                // New items in both input and output folders go to IncomingMail.
                folderItems.ItemAdd += IncomingMail;
            }
        }

        private void SetCalendarFolderDeleteItemEvent()
        {
            if (calendarFolder != null)
            {
                // Removing first keeps a single subscription however often this is called;
                // removing a handler that was never added has no effect.
                calendarFolder.BeforeItemMove -= MeetingHelper.CalendarItem_Deleted;
                calendarFolder.BeforeItemMove += MeetingHelper.CalendarItem_Deleted;
            }
        }

        private void SetTaskFolderDeleteItemEvent()
        {
            if (tasksFolder != null)
            {
                tasksFolder.BeforeItemMove -= TaskHelper.TaskItem_Deleted;
                tasksFolder.BeforeItemMove += TaskHelper.TaskItem_Deleted;
            }
        }

        /// <summary>
        /// Custom meeting ids are set on sending an appointment, when they are switched on.
        /// </summary>
        public static void SetAppointmentSendEvent()
        {
            // Always removed first, so switching the option off unhooks the handler and switching
            // it on adds it exactly once.
            application.ItemSend -= SendAppointmentHandler;
            if (Properties.GUI.Default.cbMeetingCustomIds)
            {
                application.ItemSend += SendAppointmentHandler;
            }
        }

        private void SetCalendarEvents()
        {
            // The folder must be resolved first, because the delete hook is skipped while
            // calendarFolder is null.
            SetCalendarFolder();
            SetCalendarFolderDeleteItemEvent();

            if (Properties.GUI.Default.cbMeetingCustomIds)
                SetAppointmentSendEvent();
        }

        private void SetTasksEvents()
        {
            SetTaskFolder();
            SetTaskFolderDeleteItemEvent();
        }

        /// <summary>
        /// Initializes reference to the Outlook calendar folder.
        /// </summary>
        private void SetCalendarFolder()
        {
            try
            {
                // Saved ids take precedence; only when either id is empty is the default calendar
                // used and its ids and name saved, so later starts take the first branch.
                if (!String.IsNullOrEmpty(Properties.Settings.Default.OLmeetingsEntryID) && !String.IsNullOrEmpty(Properties.Settings.Default.OLmeetingsStoreID))
                {
                    calendarFolder = application.Session.GetFolderFromID(Properties.Settings.Default.OLmeetingsEntryID, Properties.Settings.Default.OLmeetingsStoreID) as Folder;
                }
                else
                {
                    calendarFolder = application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar) as Folder;
                    Properties.Settings.Default.OLmeetingsEntryID = calendarFolder.EntryID;
                    Properties.Settings.Default.OLmeetingsStoreID = calendarFolder.StoreID;
                    Properties.GUI.Default.tbMFolderText = calendarFolder.Name;
                    Properties.GUI.Default.Save();
                    Properties.Settings.Default.Save();
                }

                // Adds the CRMID text property to the folder when it is missing, so repeated
                // starts do not add it twice.
                if (calendarFolder != null && calendarFolder.UserDefinedProperties.Find("CRMID") == null)
                {
                    calendarFolder.UserDefinedProperties.Add("CRMID", OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
            }
            catch (System.Exception exception)
            {
                // Logged only; calendarFolder keeps its earlier value, which is null on a first
                // failure.
                Log.Error("Error initializing the calendar folder reference", exception);
            }
        }

        /// <summary>
        /// Initializes reference to the Outlook task folder.
        /// </summary>
        private Folder SetTaskFolder()
        {
            // Same lookup as the calendar: saved ids first, else the default tasks folder, whose
            // ids and name are then saved.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.OLtasksEntryID) && !String.IsNullOrEmpty(Properties.Settings.Default.OLtasksStoreID))
            {
                tasksFolder = application.Session.GetFolderFromID(Properties.Settings.Default.OLtasksEntryID, Properties.Settings.Default.OLtasksStoreID) as Folder;
            }
            else
            {
                tasksFolder = application.Session.GetDefaultFolder(OlDefaultFolders.olFolderTasks) as Folder;
                Properties.Settings.Default.OLtasksEntryID = tasksFolder.EntryID;
                Properties.Settings.Default.OLtasksStoreID = tasksFolder.StoreID;
                Properties.GUI.Default.tbTfolderText = tasksFolder.Name;
                Properties.GUI.Default.Save();
                Properties.Settings.Default.Save();
            }

            // Has no try/catch, so a failure here reaches the catch in ThisAddIn_Startup and ends
            // startup.
            if (tasksFolder != null)
            {
                if (tasksFolder.UserDefinedProperties.Find("CRMID") == null)
                {
                    tasksFolder.UserDefinedProperties.Add("CRMID", OlUserPropertyType.olText, Type.Missing, Type.Missing);
                }
                if (tasksFolder.UserDefinedProperties.Find("CUSTFROM") == null)
                {
                    // CUSTFROM and CUSTTO are date-time properties, added like CRMID only when
                    // missing.
                    tasksFolder.UserDefinedProperties.Add("CUSTFROM", OlUserPropertyType.olDateTime, Type.Missing, Type.Missing);
                }
                if (tasksFolder.UserDefinedProperties.Find("CUSTTO") == null)
                {
                    tasksFolder.UserDefinedProperties.Add("CUSTTO", OlUserPropertyType.olDateTime, Type.Missing, Type.Missing);
                }
            }

            return tasksFolder;
        }

        /// <summary>
        /// ItemSend fires for every item sent, not only appointments; the item arrives as sender,
        /// and cancel is left unchanged so sending goes on.
        /// </summary>
        private static void SendAppointmentHandler(object sender, ref bool cancel)
        {
            MeetingHelper.CheckAppointmentId(sender, "sending a message", calendarFolder, false);
        }

        public static string GetPluginVersion()
        {
            string version = string.Empty;
            try
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    System.Reflection.AssemblyName assemblyName = assembly.GetName();

                    if (assemblyName != null)
                    {
                        Version v = assemblyName.Version;
                        if (v != null)
                            version = v.ToString();
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Error("Error by checking plugin version.", e);
            }

            return version;
        }

        private void InitConnection()
        {
            bool error = false;
            // Diagnostic text sent to the licence server with the check.
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("Outlook_Plugin v{0}", GetPluginVersion()));
            sb.AppendFormat("Outlook ver.: {0}\r\n", application.Version);
            sb.AppendFormat("is 64bit MS Office: {0}\r\n", Environment.Is64BitProcess);
            sb.AppendFormat("OS ver.: {0}\r\n", Environment.OSVersion);
            sb.AppendFormat("is 64bit OS: {0}\r\n", Environment.Is64BitOperatingSystem);
            sb.AppendFormat("Machine name: {0}", Environment.MachineName);

            string module_application = "outlook_plugin";
            string module_key = Properties.Settings.Default.LicenseKey;

            // Without a key, checks are switched off and the method returns before touching
            // licenceValidate, which stays false from startup.
            if (module_key == null || module_key.Equals(string.Empty))
            {
                Properties.Settings.Default.TestConnection = false;
                return;
            }

            CheckLicense_return Result = null;
            // The server is called only when Check exceeds 10; otherwise Check is counted up.
            // Starting from 0, startups with Check 0 to 10 skip the call and the one with Check 11
            // resets it and calls, so one start in twelve reaches the server.
            if (Properties.Settings.Default.Check > 10)
            {
                Properties.Settings.Default.Check = 0;
                
                if(Properties.GUI.Default.cbProxy)
                {
                    // Proxy address is built from the host and port settings.
                    IWebProxy px = new WebProxy(string.Format("http://{0}:{1}", Settings.Default.tbProxyUrl, Settings.Default.tbProxyPort));

                    if (!String.IsNullOrEmpty(Properties.Settings.Default.tbProxyUserName) && !String.IsNullOrEmpty(Properties.Settings.Default.tbProxyPwd))
                    {
                        // The proxy password is kept encrypted in settings and decrypted only for
                        // this credential.
                        px.Credentials = new NetworkCredential(Settings.Default.tbProxyUserName, Helper.Decrypt(Properties.Settings.Default.tbProxyPwd, "PROXY_PASSWORD_KEY_PLACEHOLDER"));
                    }
                    else
                    {
                        // Without a stored proxy user and password the client sends the default
                        // Windows credentials.
                        soapLicense.UseDefaultCredentials = true;
                    }
                    soapLicense.Proxy = px;
                }
                else
                {
                    // Clearing the proxy lets the client fall back to its default connection.
                    soapLicense.Proxy = null;
                }

                try
                {
                    // Sends the module name, key, CRM address and user, and the diagnostic text.
                    Result = soapLicense.CheckLicense(module_application, module_key, Properties.Settings.Default.SugarUrl, Properties.Settings.Default.SugarUser, sb.ToString());
                }
                catch (System.Exception)
                {
                    // When more than 20 attempts have been counted, the user is told and checks
                    // are switched off.
                    Properties.Settings.Default.RepeatConnect += 1;
                    //V pripade cykloveho overeni licence a chyby v pripojeni uzivateli se ukaze chyba.
                    if (Settings.Default.RepeatConnect > 20)
                    {
                        licenceValidate = false;
                        Properties.Settings.Default.TestConnection = false;
                        MessageBox.Show(locRM.GetString("err_licence_not_checked", cul));
                    }
                    error = true;
                    Properties.Settings.Default.Save();
                }
                

                // After a failed call the licence still counts as valid until more than 20
                // attempts are counted; past that it is invalid, checks stop and RepeatConnect is
                // set to -1.
                if (error)
                {
                    Properties.Settings.Default.RepeatConnect += 1;
                    if (Settings.Default.RepeatConnect > 20)
                    {
                        licenceValidate = false;
                        Properties.Settings.Default.TestConnection = false;
                        Properties.Settings.Default.RepeatConnect = -1;
                    }
                    else
                    {
                        licenceValidate = true;
                    }
                }
                else
                {
                    // A valid answer resets the failure count.
                    if (Result.Status)
                    {
                        licenceValidate = true;
                        Properties.Settings.Default.RepeatConnect = 0;
                    }
                    else
                    {
                        // RepeatConnect of -1 marks that the limit was already reached, and then
                        // no more is counted.
                        if (Result.Status == false && Properties.Settings.Default.RepeatConnect != -1)
                        {
                            Properties.Settings.Default.RepeatConnect += 1;
                            if (Settings.Default.RepeatConnect > 20)
                            {
                                licenceValidate = false;
                                Properties.Settings.Default.TestConnection = false;
                                Properties.Settings.Default.RepeatConnect = -1;
                            }
                            else
                            {
                                licenceValidate = true;
                            }
                        }
                    }
                }
            }
            else
            {
                Properties.Settings.Default.Check += 1;
                // A skipped check counts as valid without contacting the server.
                Properties.Settings.Default.RepeatConnect += 1;
                licenceValidate = true;
            }

            // Invalidate makes Office query the ribbon callbacks again, so controls follow the new
            // licence state.
            if (Ribbon.solutionRibbon != null)
                Ribbon.solutionRibbon.Invalidate();

            // Saves the Check and RepeatConnect counters so they carry over to the next start.
            Properties.Settings.Default.Save();
            // With automatic start on, modules are reloaded and SetTimer(true) may run a sync at
            // once on this thread.
            if (licenceValidate && Properties.GUI.Default.cbAutStart)
            {
                Helper.LoadModules();
                Helper.LoadDocumentCategories();
                SetTimer(true);
            }
        }

        //Automatic synchronization with CRM
        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // Stops the timer and arms it again for the next run before syncing, so the next
            // elapse is measured from now.
            StopTimer();
            // Status text is reset each run; the window is shown only when automatic runs are not
            // set to run minimised.
            StatusProvider.Instance.ClearStatus();
            if (!Properties.GUI.Default.cbAutMinimized)
                StatusProvider.Instance.ShowStatus();
            // The sync runs on a new thread so the timer thread returns at once.
            tInitialization = new Thread(AutSync);
            tInitialization.Start();
        }

        private static void AutSync()
        {
            // Both are checked again because they can change between arming the timer and its
            // elapse.
            if (ThisAddIn.licenceValidate && Properties.GUI.Default.cbAutomat)
            {
                // The day-of-week check applies to every mode; on a day that is not ticked, the
                // timer is only armed again.
                if (IsSyncDayOfWeek())
                    ribbon.AutomaticSync_Start();
                else
                    ThisAddIn.StopTimer();
            }
        }

        /// <summary>
        /// Set Automatic synchronization, hour, day, time etc
        /// cbAutStart, rbAutPeriod, rbAutDaily, cbAutMinutes
        /// </summary>
        public static void SetTimer(bool startUp)
        {
            // StopTimer also arms the timer again for the configured mode.
            if(!licenceValidate)
            {
                StopTimer();
                return;
            }
            //If Automatic synchro is Checked
            if (Properties.GUI.Default.cbAutomat)
            {
                //Is sync day .... OK
                bool isDateValid = false;
                // Daily mode: today must be one of the ticked weekdays.
                if (Properties.GUI.Default.rbAutDaily)
                {
                    isDateValid = IsSyncDayOfWeek();
                }

                //sync after "value" days
                if (Properties.GUI.Default.rbAutPeriod)
                {
                    int syncDays = 0;
                    // A value that does not parse gives 0.
                    int.TryParse(Properties.GUI.Default.tbAutPerDays, out syncDays);
                    // Values above 300 are reset to 1 and written back to the setting in memory.
                    if (syncDays > 300)
                    {
                        syncDays = 1;
                        Properties.GUI.Default.tbAutPerDays = "1";
                    }
                    // Exact date match: with the last sync on day 1 and a period of 3, only day 4
                    // is valid, and any later day is not.
                    if (Torratia.Properties.Settings.Default.AutomaticLastSynchronization.AddDays(syncDays).Date.Equals(DateTime.Now.Date))
                    {
                        isDateValid = true;
                    }
                }

                if (isDateValid)
                {
                    //If running synchronization today repeated, not run this day
                    if (Torratia.Properties.Settings.Default.AutomaticLastSynchronization.Date.Equals(DateTime.Now.Date) && !Properties.GUI.Default.cbAutStart && !Properties.GUI.Default.cbAutMinutes)
                    {
                        return;
                    }
                    else
                    {
                        // On the start-up path a sync runs at once on the caller's thread;
                        // otherwise the timer is only armed.
                        if (startUp)
                        {
                            AutSync();
                        }
                        else
                            StopTimer();
                    }
                }
                else
                {
                    StopTimer();
                }
            }
            else
            {
                // With automatic sync off the timer is stopped and not armed again.
                timer.Stop();
            }
        }

        /// <summary>
        /// Is synchronization runned?
        /// </summary>
        public static bool IsTimerRunning()
        {
            // True while the timer is armed; it does not show whether a sync thread is still
            // running.
            return timer.Enabled;
        }

        /// <summary>
        /// Stop timer and Set new Interval
        /// </summary>
        public static void StopTimer()
        {
            // Stop first so the new Interval takes effect from now.
            if (timer.Enabled)
            {
                timer.Stop();
            }
            //If sync every "X" minutes
            if (Properties.GUI.Default.cbAutMinutes)
            {
                int minutes = 0;
                int.TryParse(Properties.GUI.Default.tbAutMinutes, out minutes);
                if (minutes > 0)
                {
                    // For example, 15 minutes gives 900000 ms; zero or text that does not parse
                    // leaves the timer stopped.
                    timer.Interval = minutes * 60 * 1000;
                    timer.Start();
                }
            }
            else
            {
                //Day
                if (Properties.GUI.Default.rbAutDaily)
                {
                    DateTime localDate = DateTime.Now.Date;
                    // Time until the next local midnight, e.g. at 22:30 the interval is 1.5 hours,
                    // 5400000 ms.
                    var timeToNextRun = localDate.AddDays(1) - DateTime.Now;
                    timer.Interval = (int)timeToNextRun.TotalMilliseconds;
                    timer.Start();
                }
                else
                {
                    //Period
                    if (Properties.GUI.Default.rbAutPeriod)
                    {
                        int syncDays = 0;
                        int.TryParse(Properties.GUI.Default.tbAutPerDays, out syncDays);
                        if (syncDays > 0)
                        {
                            DateTime localDate = DateTime.Now.Date;
                            var timeToNextRun = localDate.AddDays(syncDays) - DateTime.Now;
                            // Capped at int.MaxValue, about 24.8 days, since System.Timers.Timer
                            // rejects a larger Interval; e.g. a period of 2 at 18:00 gives 30
                            // hours.
                            timer.Interval = Math.Min(timeToNextRun.TotalMilliseconds, int.MaxValue);
                            timer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Is today chosen day od week for synchronization?
        /// </summary>
        /// <returns>True, if day is ok</returns>
        private static bool IsSyncDayOfWeek()
        {
            // Each weekday maps to its own checkbox; if none is ticked, no day qualifies.
            bool isDayOk = false;
            //Is sync day .... OK
            switch (DateTime.Now.DayOfWeek){
                case DayOfWeek.Monday:
                    if(Properties.GUI.Default.cbAutPo)
                        isDayOk = true;
                    break;
                case DayOfWeek.Tuesday:
                    if (Properties.GUI.Default.cbAutUt)
                        isDayOk = true; 
                    break;
                case DayOfWeek.Wednesday:
                    if (Properties.GUI.Default.cbAutSt)
                        isDayOk = true;
                    break;
                case DayOfWeek.Thursday:
                    if (Properties.GUI.Default.cbAutCt)
                        isDayOk = true;
                    break;
                case DayOfWeek.Friday:
                    if (Properties.GUI.Default.cbAutPa)
                        isDayOk = true;
                    break;
                case DayOfWeek.Saturday:
                    if (Properties.GUI.Default.cbAutSo)
                        isDayOk = true;
                    break;
                case DayOfWeek.Sunday:
                    if (Properties.GUI.Default.cbAutNe)
                        isDayOk = true;
                    break;
            }
            return isDayOk;
        }

        /// <summary>
        /// Sets log level depending on DebugMode setting.
        /// </summary>
        public static void ConfigureLoggerLevel()
        {
            // DebugMode selects Debug, otherwise Info; the cast expects log4net's default
            // hierarchy repository.
            if (Properties.Settings.Default.DebugMode)
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Debug;
            else
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Info;
            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Provides Ribbon UI for Outlook.
        /// </summary>
        /// <returns>new Ribbon instance</returns>
        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            // Kept in the static field so AutSync can start synchronisation through it; it is null
            // until Office asks for the ribbon.
            ribbon = new Ribbon();
            return ribbon;
        }

       

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            // Called from FinishInitialization before OnStartup, so the handlers are attached
            // before Startup is raised.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        
        #endregion
    }
}
