/*
 * Runs contact, meeting, task and email synchronizations through one process-wide instance and
 * lets only one run proceed at a time. Every public method follows the same order: try to take the
 * shared monitor without waiting, connect the CRM service singleton, run the matching
 * synchronization class or classes, log out in an inner finally, and release the monitor in the
 * outer finally only when it was taken. A caller that finds the monitor held gets a modal warning
 * and returns without syncing. A failed connection adds a status key instead of throwing, while an
 * exception from a run is logged in the inner catch, rethrown, logged again by the outer catch and
 * rethrown to the caller.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using log4net;
using Torratia.Properties;

namespace Torratia
{
    /// <summary>
    /// This class will be used to synchronize data.
    /// </summary>
    public sealed class SynchronizationProvider
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SynchronizationProvider));

        /// <summary>
        /// Created on first access to Instance and then reused for the life of the process.
        /// </summary>
        private static SynchronizationProvider _instance;
        /// <summary>
        /// Guards only the creation of _instance and is separate from the lock that serializes
        /// synchronizations.
        /// </summary>
        private static readonly object _syncObj = new object();
        /// <summary>
        /// Static and shared by every Synchronize method, so a bulk run and a single-item run of
        /// any type exclude each other, for example SynchronizeTask while SynchronizeContacts runs.
        /// </summary>
        private static readonly object _syncMonitorObject = new object();

        /// <summary>
        /// Private, so Instance is the only way to obtain the object.
        /// </summary>
        private SynchronizationProvider()
        {
        }

        public static SynchronizationProvider Instance
        {
            get
            {
                // The unlocked check skips locking once the instance exists; the check repeated
                // inside the lock stops a second thread that also saw null from building another
                // instance.
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new SynchronizationProvider();
                        }
                    }
                }
                return _instance;
            }
        }

        #region Methods        

        /// <summary>
        /// Synchronizes all meetings.
        /// </summary>
        public void SynchronizeMeetings()
        {
            // Stays false when the monitor is busy; the outer finally relies on it, because
            // Monitor.Exit on a monitor not held by this thread throws
            // SynchronizationLockException.
            Boolean lockedTaken = false;

            try
            {
                // TryEnter without a timeout returns at once instead of queueing. Monitor is
                // reentrant, so a thread already inside a run would take it again.
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        // Created before Connect, so its constructor runs even when the connection
                        // then fails.
                        MeetingSynchronization meetingSync = new MeetingSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            meetingSync.SynchronizeMeetings();
                        }
                        else
                        {
                            // A failed connection is reported only as a status key; nothing is
                            // thrown and the inner finally still calls Logout.
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error by synchronization meetings.", e);
                        // Rethrowing sends the exception to the outer catch, which logs it a
                        // second time before passing it to the caller.
                        throw e;
                    }
                    finally
                    {
                        // Runs after success, after failure and after a failed Connect, but not in
                        // the busy case, where no connection was attempted.
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    // MessageBox.Show blocks this thread until the user closes the warning; the
                    // method then returns normally without syncing.
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing meetings", e);
                // Rethrows to the caller only after the finally below has released the monitor, so
                // the lock does not stay held after an error.
                throw e;
            }
            finally
            {
                // Exit only when TryEnter succeeded; otherwise another caller owns the monitor.
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes a meeting defined by its id
        /// </summary>
        public void SynchronizeMeeting(Outlook.AppointmentItem appointmentItem)
        {
            // Checked before the lock and the debug line, since both the log text and the error
            // messages read properties of the item.
            if (appointmentItem == null)
            {
                throw new ArgumentNullException();
            }
            // String.Format runs before Log.Debug is called, so the item's properties are read and
            // formatted even when debug logging is off.
            Log.Debug(String.Format("appointment Class: {0}\nmesageClass: {1}\ncategories: {2}\nGlobalAppointmentID: {3}\nstatus: {4}", appointmentItem.Class, appointmentItem.MessageClass, appointmentItem.Categories, appointmentItem.GlobalAppointmentID, appointmentItem.MeetingStatus));
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        MeetingSynchronization meetingSync = new MeetingSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            // Only this one appointment is passed on; no full meeting run happens
                            // here.
                            meetingSync.SynchronizeSelectedMeetingToCrm(appointmentItem);
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(String.Format("Error by synchronization meeting {0}({1}).", appointmentItem.EntryID, appointmentItem.Subject), e);
                        // Unlike the other methods here, a single-meeting failure also posts the
                        // err_synchronize status before rethrowing.
                        StatusProvider.Instance.AddStatusText("err_synchronize");
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                // Reads EntryID and Subject again for the outer entry, so one failure appears
                // twice in the log with the same item details.
                Log.Error(String.Format("Error by synchronizing meeting {0}({1}).", appointmentItem.EntryID, appointmentItem.Subject), e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes all contacts.
        /// </summary>
        public void SynchronizeContacts()
        {
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        // Same sequence as SynchronizeMeetings with ContactSynchronization; a busy
                        // monitor or a failed connection leaves contacts untouched.
                        ContactSynchronization contactSync = new ContactSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            // Runs only after a successful Connect and works within that one
                            // connection until the inner finally logs out.
                            contactSync.SynchronizeContacts();
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error by synchronization contacts.", e);
                        // The inner message says "synchronization" and the outer one
                        // "synchronizing", which tells apart the two log entries of one failure.
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing contacts", e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes a contact defined by its id
        /// </summary>
        public void SynchronizeContact(Outlook.ContactItem contactItem)
        {
            // A null contact throws before the monitor is touched, so no warning box appears and
            // no lock is held.
            if (contactItem == null)
            {
                throw new ArgumentNullException();
            }

            Boolean lockedTaken = false;

            try
            {
                // Same non-blocking attempt as the bulk methods, so a single contact is refused,
                // not queued, while any other run holds the monitor.
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        ContactSynchronization contactSync = new ContactSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            // Only the selected contact is handed to the contact synchronizer.
                            contactSync.SynchronizeSelectedContactToCrm(contactItem);
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        // FullNameAndCompany identifies the contact in the log next to its
                        // EntryID.
                        Log.Error(String.Format("Error by synchronization contact {0}({1}).", contactItem.EntryID, contactItem.FullNameAndCompany), e);
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Error by synchronizing contact {0}({1}).", contactItem.EntryID, contactItem.FullNameAndCompany), e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes all tasks.
        /// </summary>
        public void SynchronizeTasks()
        {
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        // Created inside the inner try, so an exception from this constructor is
                        // also logged twice and is still followed by Logout.
                        TaskSynchronization taskSync = new TaskSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            taskSync.SynchronizeTasks();
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error by synchronization tasks.", e);
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }


                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing tasks", e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes a task defined by its id
        /// </summary>
        public void SynchronizeTask(Outlook.TaskItem taskItem)
        {
            // Same null guard as the other single-item methods; the exception carries no parameter
            // name.
            if (taskItem == null)
            {
                throw new ArgumentNullException();
            }

            Boolean lockedTaken = false;

            try
            {
                // If the monitor is busy the task is not synchronized, and the caller learns of it
                // only through the warning box.
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        TaskSynchronization taskSync = new TaskSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            // Hands this one task to the task synchronizer.
                            taskSync.SynchronizeSelectedTaskToCrm(taskItem);
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        // Unlike SynchronizeMeeting, no err_synchronize status is posted here; the
                        // failure only reaches the log and the caller.
                        Log.Error(String.Format("Error by synchronization task {0}({1}).", taskItem.EntryID, taskItem.Subject), e);
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Error by synchronizing task {0}({1}).", taskItem.EntryID, taskItem.Subject), e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes all emails.
        /// </summary>
        public void SynchronizeEmails()
        {
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        // Emails run only through this method, SynchronizeSelectedEmails and the
                        // automatic run; SynchronizeAll leaves them out.
                        EmailSynchronization emailSync = new EmailSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            emailSync.SynchronizeEmails();
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error by synchronization emails.", e);
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing emails", e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Takes no item, so which emails are processed is decided inside EmailSynchronization.
        /// </summary>
        public void SynchronizeSelectedEmails()
        {
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        EmailSynchronization emailSync = new EmailSynchronization();
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            emailSync.SynchronizeSelectedEmails();
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error by synchronization selected emails.", e);
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing selected emails.", e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Synchronizes all objects.
        /// </summary>
        public void SynchronizeAll()
        {
            // Runs contacts, meetings and tasks, in that order, under one lock and one CRM
            // connection; emails are not included.
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            // Here the synchronization objects are created only after Connect
                            // succeeds, unlike in the single-type methods. An exception in an
                            // earlier step skips the later ones, because nothing catches between
                            // steps.
                            ContactSynchronization contactSync = new ContactSynchronization();
                            contactSync.SynchronizeContacts();
                            
                            MeetingSynchronization meetingSync = new MeetingSynchronization();
                            meetingSync.SynchronizeMeetings();

                            TaskSynchronization taskSync = new TaskSynchronization();
                            taskSync.SynchronizeTasks();
                        }
                        else
                        {
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error by synchronization all.", e);
                        throw e;
                    }
                    finally
                    {
                        // One Logout covers all three steps.
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing all", e);
                throw e;
            }
            finally
            {
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }

        /// <summary>
        /// Automatic counterpart of SynchronizeAll: each type, emails included, runs only if its
        /// GUI setting is enabled, in the order contacts, meetings, tasks, emails.
        /// </summary>
        public void SynchronizeAllAutomatic()
        {
            Boolean lockedTaken = false;

            try
            {
                Monitor.TryEnter(_syncMonitorObject, ref lockedTaken);
                if (lockedTaken)
                {
                    try
                    {
                        //připojení k CRM
                        if (SingletonServiceCRM.Instance.Connect())
                        {
                            // The start and finish status keys bracket the enabled steps; with
                            // every option off, both are still posted and the timestamp is still
                            // saved.
                            StatusProvider.Instance.AddStatusText("sAutomaticSync");
                            // Each flag is read at the moment of the check, so a setting changed
                            // between calls applies to the next automatic run.
                            if (GUI.Default.cbAutContacts)
                            {
                                ContactSynchronization contactSync = new ContactSynchronization();
                                contactSync.SynchronizeContacts();
                            }
                            if (GUI.Default.cbAutMeetings)
                            {
                                MeetingSynchronization meetingSync = new MeetingSynchronization();
                                meetingSync.SynchronizeMeetings();
                            }
                            if (GUI.Default.cbAutTasks)
                            {
                                TaskSynchronization taskSync = new TaskSynchronization();
                                taskSync.SynchronizeTasks();
                            }
                            if (GUI.Default.cbAutEmail)
                            {
                                EmailSynchronization emailSync = new EmailSynchronization();
                                emailSync.SynchronizeEmails();
                            }
                            StatusProvider.Instance.AddStatusText("sAutSyncFinish");
                            // Stored as local time and saved only after every enabled step
                            // finished without an exception; a failed run or a failed connection
                            // leaves the previous value.
                            Settings.Default.AutomaticLastSynchronization = System.DateTime.Now;
                            Settings.Default.Save();
                        }
                        else
                        {
                            // With no connection no step runs, the finish status is not posted and
                            // the last-sync time stays unchanged.
                            StatusProvider.Instance.AddStatusText("err_connection_fail");
                        }
                    }
                    catch (Exception e)
                    {
                        // Uses the same log text as SynchronizeAll, so the log alone does not tell
                        // an automatic run from a manual one.
                        Log.Error("Error by synchronization all.", e);
                        throw e;
                    }
                    finally
                    {
                        SingletonServiceCRM.Instance.Logout();
                    }
                }
                else
                {
                    // The automatic path also shows the modal busy warning, so an automatic call
                    // that finds another run active blocks until the box is closed.
                    MessageBox.Show(StatusProvider.Instance.GetLocalizedStatusText("warn_OtherSynchronizationRunning"), StatusProvider.Instance.GetLocalizedStatusText("err_warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (Exception e)
            {
                Log.Error("Error by synchronizing all", e);
                throw e;
            }
            finally
            {
                // Also runs after a rethrow, releasing the monitor for the next synchronization.
                if (lockedTaken)
                {
                    Monitor.Exit(_syncMonitorObject);
                }
            }
        }
        #endregion
    }
}
