/*
 * Shows localized progress messages in a single shared status form. Callers pass resource keys,
 * which are looked up in the CRM service's resource manager under the culture from the Language
 * setting, formatted with any arguments, and appended to the form.
 */
using System.Globalization;
using System.Resources;

namespace Torratia
{
    public sealed class StatusProvider
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(StatusProvider));
        private static readonly object _syncObj = new object();

        private static StatusProvider _instance;

        private StatusForm _statusForm;
        private CultureInfo _cultureInfo;
        private ResourceManager _resources;

        /// <summary>
        /// The culture and resource manager are read once, so later changes to the Language setting
        /// do not reach this instance.
        /// </summary>
        private StatusProvider()
        {
            _statusForm = new StatusForm();
            _cultureInfo = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.Language);
            _resources = SingletonServiceCRM.Instance.locRM;
        }

        /// <summary>
        /// Double-checked locking, so threads that first access the instance at the same time still
        /// create only one form.
        /// </summary>
        public static StatusProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new StatusProvider();
                        }
                    }
                }

                return _instance;
            }
        }

        public void ClearStatus()
        {
            if (_statusForm != null)
            {
                _statusForm.ClearText();
            }
        }

        public string GetLocalizedStatusText(string resourceText)
        {
            if (!string.IsNullOrEmpty(resourceText))
            {
                return _resources.GetString(resourceText, _cultureInfo);
            }

            return string.Empty;
        }

        /// <summary>
        /// The resource text serves as the format string. For example, a resource of "{0} of {1}"
        /// with arguments 3 and 10 gives "3 of 10".
        /// </summary>
        public string GetLocalizedStatusText(string resourceText, params object[] args)
        {
            if (!string.IsNullOrEmpty(resourceText))
            {
                return string.Format(_resources.GetString(resourceText, _cultureInfo), args);
            }

            return string.Empty;
        }

        /// <summary>
        /// Empty keys are silently ignored, so no blank line reaches the form.
        /// </summary>
        public void AddStatusText(string resourceText)
        {
            if (!string.IsNullOrEmpty(resourceText))
            {
                ShowStatusText(_resources.GetString(resourceText, _cultureInfo));
            }
        }

        public void AddStatusText(string resourceText, params object[] args)
        {
            if (!string.IsNullOrEmpty(resourceText))
            {
                ShowStatusText(string.Format(_resources.GetString(resourceText, _cultureInfo), args));
            }
        }

        private void ShowStatusText(string text)
        {
            if (_statusForm != null)
            {
                _statusForm.AddText(text);
            }
        }

        public void ShowStatus()
        {
            if (_statusForm != null)
            {
                _statusForm.ShowForm();
            }
        }

        public void HideStatus()
        {
            if (_statusForm != null)
            {
                _statusForm.HideForm();
            }
        }
    }
}
