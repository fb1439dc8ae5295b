// Stand-in for Outlook's host part (not Outlook): starts the add-in as Outlook and VSTO do, in one plain window.

namespace OutlookHost
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using OfficeStandIn;
    using Torratia;

    /// <summary>
    /// <c>mono OutlookHost.exe MAILBOX.json [--crm URL] [--user NAME] [--password PASSWORD] [--licence URL]</c>:
    /// loads the mailbox into the in-memory Outlook, writes the given settings into the add-in's settings, runs the VSTO
    /// lifecycle of ThisAddIn, shows the window, and on closing stops the add-in and saves the mailbox back.
    /// </summary>
    internal static class Program
    {
        private const string Usage = "usage: OutlookHost.exe MAILBOX.json [--crm URL] [--user NAME] [--password PASSWORD] [--licence URL]";

        [STAThread]
        private static int Main(string[] args)
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.Combine(directory, "Torratia.dll.config");
            if (AppDomain.CurrentDomain.SetupInformation.ConfigurationFile != config)
            {
                // VSTO runs an add-in in its own application domain, whose configuration file is the add-in's .dll.config.
                AppDomainSetup setup = new AppDomainSetup { ApplicationBase = directory, ConfigurationFile = config };
                int code = AppDomain.CreateDomain("Torratia", null, setup).ExecuteAssembly(typeof(Program).Assembly.Location, args);
                Environment.Exit(code); // the add-in's own threads do not keep the host alive
            }

            if (args.Length == 0 || args.Length % 2 == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            string mailbox = Path.GetFullPath(args[0]);
            try
            {
                WriteSettings(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            OutlookApplication outlook = Mailbox.Load(mailbox);
            AddInHost host = new AddInHost(outlook);
            ThisAddIn addIn = new ThisAddIn(host.Factory, host);
            IRibbonExtensibility ribbon = host.Start(addIn);
            try
            {
                Application.Run(new HostWindow(outlook, ribbon, mailbox));
            }
            finally
            {
                host.Stop(addIn);
                Mailbox.Save(outlook, mailbox);
            }

            return 0;
        }

        /// <summary>Points the add-in at a CRM and a licence service: its user settings, saved before the start.</summary>
        private static void WriteSettings(string[] args)
        {
            Type type = typeof(ThisAddIn).Assembly.GetType("Torratia.Properties.Settings");
            ApplicationSettingsBase settings = (ApplicationSettingsBase)type.GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
            for (int i = 1; i < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--crm":
                        settings["SugarUrl"] = value.TrimEnd('/');
                        break;
                    case "--user":
                        settings["SugarUser"] = value;
                        break;
                    case "--password":
                        HashAlgorithm hash = (bool)settings["UseSHA"] ? (HashAlgorithm)SHA256.Create() : MD5.Create();
                        settings["SugarPassword"] = BitConverter.ToString(hash.ComputeHash(Encoding.ASCII.GetBytes(value))).Replace("-", string.Empty).ToLowerInvariant();
                        break;
                    case "--licence":
                        settings["Torratia_com_sugarcrm_addons_License_server"] = value;
                        break;
                    default:
                        throw new ArgumentException("unknown option " + args[i] + "\n" + Usage);
                }
            }

            settings.Save();
        }
    }
}
