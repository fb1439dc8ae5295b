using log4net;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Torratia
{
    /// <summary>
    /// Formulář nastavování přihlašovacích dat, a defaultního prohlížeče
    /// </summary>
    public partial class Configuration : Form
    {
        /// <summary>
        /// Static and keyed to the Configuration type, so every partial file of this form logs
        /// under one shared logger category.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Configuration));

        // Slovník pro browsery, na Client komptech
        public static readonly Dictionary<string, string> browsers = new Dictionary<string, string>{
            { "FIREFOX.EXE", "Firefox" },
            { "Google Chrome", "Google Chrome" },
            {"IEXPLORE.EXE", "Internet Explorer" },
            { "Microsoft Edge", "Microsoft Edge" }
        };

    }
   
}
