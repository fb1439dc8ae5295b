using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;
using Torratia.Properties;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// Starts the stand-in CRM server on a free port with a fresh database, and the add-in in the stand-in Outlook
    /// as OutlookHost does. Globals.ThisAddIn is set once per AppDomain: every test that needs the add-in shares this one.
    /// </summary>
    public sealed class AddInFixture : IDisposable
    {
        public const string User = "admin";
        public const string Password = "admin";
        public const string UserId = "1a000000-0000-4000-8000-000000000001";

        private readonly Process server;

        public AddInFixture()
        {
            // Mono's settings provider resets only the values it has loaded (none yet): load them first.
            Settings.Default.Hash.ToString();
            GUI.Default.cbProxy.ToString();
            Settings.Default.Reset();
            GUI.Default.Reset();

            string repository = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));
            string serverDirectory = Path.Combine(repository, "stubs", "SugarCrm", "bin", "Debug", "net10.0");
            string database = Path.Combine(Path.GetTempPath(), "torratia-tests-" + Guid.NewGuid().ToString("N") + ".db");
            server = Process.Start(new ProcessStartInfo("dotnet",
                "\"" + Path.Combine(serverDirectory, "SugarCrm.dll") + "\" --port 0 --db \"" + database + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            server.ErrorDataReceived += (sender, e) => { };
            server.BeginErrorReadLine();
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on "))
            {
            }

            Assert.NotNull(line);
            CrmUrl = line.Substring("listening on ".Length).TrimEnd('/');

            Settings.Default.SugarUrl = CrmUrl;
            Settings.Default.SugarUser = User;
            Settings.Default.SugarPassword = Md5(Password);
            Settings.Default.Torratia_com_sugarcrm_addons_License_server = CrmUrl + "/license/soap.php";
            Settings.Default.Save(); // the add-in's first start (CallUpgrade) reloads the settings from the file

            Outlook = new OutlookApplication("Mailbox", "Admin", "admin@example.com");
            Host = new AddInHost(Outlook);
            AddIn = new ThisAddIn(Host.Factory, Host);
            Ribbon = (Ribbon)Host.Start(AddIn);
            RibbonUI = new RibbonUI();
            Ribbon.Ribbon_Load(RibbonUI);
        }

        public string CrmUrl { get; private set; }

        public OutlookApplication Outlook { get; private set; }

        public AddInHost Host { get; private set; }

        public ThisAddIn AddIn { get; private set; }

        public Ribbon Ribbon { get; private set; }

        public RibbonUI RibbonUI { get; private set; }

        public MAPIFolder Folder(OlDefaultFolders folder)
        {
            return Outlook.Session.GetDefaultFolder(folder);
        }

        public static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(text))).Replace("-", string.Empty);
            }
        }

        public void Dispose()
        {
            Host.Stop(AddIn);
            if (!server.HasExited)
            {
                server.Kill();
            }

            server.Dispose();
        }
    }

    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<AddInFixture>
    {
    }
}
