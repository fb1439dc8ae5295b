/*
 * Holds one shared SOAP client for the CRM web service, plus a culture and resource manager for
 * localized text, all configured from application settings. The constructor builds the client with
 * the configured timeout and points it at the configured URL. Connect calls TryLoginToCRM, which
 * reads credentials, TLS, certificate and proxy settings, logs in, and stores the session id in
 * sessionID and in saved settings. The data methods take a session id and either call the SOAP
 * client or delegate to SugarREST; most throw ArgumentException when the client is missing, and
 * Logout ends the session saved in settings.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Resources;
using log4net;

namespace Torratia
{
	public sealed class SingletonServiceCRM
	{
		/// <summary>
		/// One log4net logger is shared by every instance and call.
		/// </summary>
		static ILog Log = LogManager.GetLogger(typeof(SingletonServiceCRM));
		/// <summary>
		/// Set once, lazily, by Instance while holding _syncObj.
		/// </summary>
		static SingletonServiceCRM _instance = null;
		/// <summary>
		/// Built from the Language setting when the instance is created and exposed to callers for
		/// localized text.
		/// </summary>
		public CultureInfo cul;
		public ResourceManager locRM;
		private static readonly object _syncObj = new object();

		/// <summary>
		/// The constructor is private, so Instance is the only way to obtain an object. _soap must
		/// be assigned before LoadSoapURL runs, because LoadSoapURL sets _soap.Url.
		/// </summary>
		SingletonServiceCRM()
		{
			locRM = new ResourceManager("Torratia.Language.Lang",
				System.Reflection.Assembly.GetExecutingAssembly());
			cul = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.Language);
			_soap = new cz.crmserver.sugarsoap();
			_soap.Timeout = Properties.Settings.Default.SugarTimeout;
			LoadSoapURL();
		}

		#region Singleton

		public static SingletonServiceCRM Instance
		{
			get
			{
				// The unlocked check skips the lock once the instance exists. The second check
				// inside the lock stops two threads that both passed the first check from each
				// creating an instance.
				if (_instance == null)
				{
					lock (_syncObj)
					{
						if (_instance == null)
						{
							_instance = new SingletonServiceCRM();
						}
					}
				}
				return _instance;
			}
		}

		#endregion //Singleton

		#region SOAP web service

		/// <summary>
		/// Credentials are reloaded from settings on each TryLoginToCRM. urlCRM starts empty, so
		/// the first LoadSoapURL applies any non-empty SugarUrl setting.
		/// </summary>
		string password = string.Empty;
		string username = string.Empty;
		string urlCRM = string.Empty;
		private cz.crmserver.sugarsoap _soap = null;
		public String sessionID = string.Empty;

		/// <summary>
		/// Load URL to soap web service
		/// </summary>
		/// <returns>true - if loaded</returns>
		public bool LoadSoapURL()
		{
			// The URL is reassigned only when the SugarUrl setting differs from the last one
			// applied; for example, a setting X gives _soap.Url "X/service/v4_1/soap.php". If
			// SugarUrl is empty it equals urlCRM, true is returned and _soap.Url is left
			// untouched.
			if (!urlCRM.Equals(Properties.Settings.Default.SugarUrl))
			{
				urlCRM = Properties.Settings.Default.SugarUrl;
				try
				{
					// Instance the web service endpoint. 
					// Sets the url for SOAP request.
					_soap.Url = urlCRM + "/service/v4_1/soap.php";
					return true;
				}
				catch (UriFormatException fe)
				{
					Log.Error("Uri format error.", fe);
					return false;
				}
				catch (Exception ex)
				{
					Log.Error("WSSugarCRM constructor error.", ex);
					return false;
				}
			}
			else
				return true;
		}
		/// <summary>
		/// Init connection to CRM
		/// </summary>
		/// <returns>true - if connected</returns>
		public bool Connect()
		{
			// Any exception thrown by TryLoginToCRM is logged here and reported as false.
			Log.Info("Connecting to CRM...");
			try
			{
				if (!TryLoginToCRM())
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				Log.Error("Login to CRM error.", ex);
				return false;
			}
		}

		/// <summary>
		/// Login to CRM web service with the LDAP or the CRM password.
		/// </summary>
		/// <returns>true - if logedin, false - if not</returns>
		public bool TryLoginToCRM()
		{
			Log.Info("Logging into CRM...");
			// The culture is recreated from the setting on each login, so a changed Language
			// setting takes effect without restarting.
			var cul_curr = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.Language);
			cz.crmserver.user_auth userAuth = new cz.crmserver.user_auth();
			username = Properties.Settings.Default.SugarUser;

			// Password, LDAP or CRM
			if (Properties.GUI.Default.cbLDAP)
			{
				password = Properties.Settings.Default.LdapPassword;
			}
			else
			{
				password = Properties.Settings.Default.SugarPassword;
			}

			// TrustCert a security protocol: the certificate of the CRM's server is trusted, the others are checked
			if (Properties.GUI.Default.cbTrustCert)
			{
				// ServicePointManager settings are process-wide, so they affect every HTTP request
				// the process makes. A certificate passes if it has no policy errors, or if the
				// request host equals the host of urlCRM, compared ignoring case. urlCRM is read
				// when validation runs, not when the callback is assigned.
				System.Net.ServicePointManager.ServerCertificateValidationCallback =
				((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None
					|| (sender is System.Net.HttpWebRequest && ((System.Net.HttpWebRequest)sender).RequestUri.Host.Equals(new Uri(urlCRM).Host, StringComparison.OrdinalIgnoreCase)));
				System.Net.ServicePointManager.Expect100Continue = true;
				// cbSecurityProtocol is parsed case-insensitively as a SecurityProtocolType name.
				// An unknown name throws, and Connect turns that into false.
				System.Net.ServicePointManager.SecurityProtocol = (System.Net.SecurityProtocolType)Enum.Parse(typeof(System.Net.SecurityProtocolType), Properties.GUI.Default.cbSecurityProtocol, true);
			}
			else
			{
				// Without cbTrustCert, TLS 1.0, 1.1 and 1.2 are allowed and the custom callback is
				// removed, so default certificate validation applies.
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
				System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
			}

			// Set urlCRM
			if (!LoadSoapURL())
				return false;

			userAuth.user_name = username;

			// Login is attempted only when username, password and URL are all non-empty; otherwise
			// the method logs and returns false.
			if (!username.Equals(string.Empty) && !password.Equals(string.Empty) && !urlCRM.Equals(string.Empty))
			{
				// The culture name is converted to the form sent to the server: "cs-CZ" becomes
				// "cs_CZ". Only "en_US" is also lowercased, giving "en_us".
				string lang = cul_curr.Name.Replace("-", "_");
				if (lang == "en_US")
					lang = lang.ToLower();

				userAuth.password = password;
				cz.crmserver.entry_value loginResult = null;

				cz.crmserver.name_value[] nvLogin = {
					new cz.crmserver.name_value() {name = "language", value = lang}
				};

				// Use default settings on not (PROXY or don't exist PROXY in app.config file) or touch proxy setting in Properies/Settings
				// If Proxy is specified - in every login request update proxy
				try
				{
					if (Properties.GUI.Default.cbProxy)
					{
						System.Net.IWebProxy wp = new System.Net.WebProxy(string.Format("http://{0}:{1}", Properties.Settings.Default.tbProxyUrl, Properties.Settings.Default.tbProxyPort, true));

						// Explicit credentials are used only when both the proxy user name and
						// password are set; the stored password first passes through
						// Helper.Decrypt. Otherwise the current user's default credentials are
						// sent.
						if (!string.IsNullOrEmpty(Properties.Settings.Default.tbProxyUserName) && !string.IsNullOrEmpty(Properties.Settings.Default.tbProxyPwd))
						{
							wp.Credentials = new System.Net.NetworkCredential(Properties.Settings.Default.tbProxyUserName, Helper.Decrypt(Properties.Settings.Default.tbProxyPwd, "PROXY_PASSWORD_KEY_PLACEHOLDER"));
						}
						else
						{
							wp.Credentials = System.Net.CredentialCache.DefaultCredentials;
						}
						// The proxy host is pinged with a 2000 ms timeout. The proxy is assigned
						// when Send returns a reply and cleared on PingException. Any other
						// exception from Send reaches the outer catch, and the method returns
						// false.
						Ping ping = new Ping();
						try
						{
							PingReply reply = ping.Send(Properties.Settings.Default.tbProxyUrl, 2000);
							if (reply != null)
							{
								_soap.Proxy = wp;
							}
							else
							{
								_soap.Proxy = null;
							}
						}
						catch (PingException pe)
						{
							Log.Error("Exception while ping proxy", pe);
							_soap.Proxy = null;
						}
					}
					else
						_soap.Proxy = null;

					Log.Debug("start login: " + DateTime.Now.ToString());
					// Instance refers to this same object, so the call uses this object's _soap;
					// "Torratia" is sent as the application name.
					loginResult = Instance._soap.login(userAuth, "Torratia", nvLogin);
					Log.Debug(string.Format("End login: {0}, {1}", DateTime.Now, loginResult != null ? "logged in" : "no login"));
				}
				catch (Exception ex)
				{
					Log.Error("Wrong login to SugarCRM", ex);
					return false;
				}

				// Success needs a non-null result with a non-empty id. The user_id value and the
				// session id are saved to settings and persisted with Save, so Logout and later
				// runs can read them.
				if (loginResult != null && !loginResult.id.Equals(string.Empty))
				{
					Properties.Settings.Default.SugarUserID = Helper.Get_value_by_name(loginResult.name_value_list, "user_id");

					sessionID = loginResult.id;
					Properties.Settings.Default.SugarSessionID = loginResult.id;
					Properties.Settings.Default.Save();
					return true;
				}
				else
				{
					Log.Error("No login result");
					return false;
				}
			}
			else
			{
				Log.Error("Login data not entered");
				return false;
			}
		}


		public void Logout()
		{
			// Test for was the user erlier logged out?
			try
			{
				// An empty saved session means there is nothing to end. logout is sent only when
				// seamless_login returns 1 for the saved session, and failures are logged rather
				// than thrown.
				if (!Properties.Settings.Default.SugarSessionID.Equals(string.Empty))
				{
					if (_soap.seamless_login(Properties.Settings.Default.SugarSessionID) == 1)
						_soap.logout(Properties.Settings.Default.SugarSessionID);
				}
			}
			catch (Exception ex)
			{
				Log.Error("Logout error", ex);
			}
		}

		public cz.crmserver.get_server_info_result GetServerInfo()
		{
			if (_soap != null)
				return _soap.get_server_info();
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		// Create or update entry
		// Create - do not provide return id 
		public cz.crmserver.new_set_entry_result SetEntry(string session, string moduleName, cz.crmserver.name_value[] nameValueArray)
		{
			if (string.IsNullOrEmpty(session))
				throw new ArgumentNullException("Session not defined");
			if (string.IsNullOrEmpty(moduleName))
				throw new ArgumentNullException("Module name not defined");

			// SOAP faults with code name "40", or with the message "access denied" in any case,
			// are logged and shown as a "CustomWarning" status, and null is returned, so callers
			// must handle null. Every other SoapException is rethrown.
			if (_soap != null)
            {
				try
				{
					return _soap.set_entry(session, moduleName, nameValueArray);
				}
				catch (System.Web.Services.Protocols.SoapException se)
                {
					// Return null for Soap Fault and Access denied (user do not have access right!)
					if ((se.Code != null && se.Code.Name.Equals("40")) || !string.IsNullOrEmpty(se.Message) && se.Message.ToLower().Equals("access denied"))
                    {
						Log.Warn($"Cannot process set_entry for module name {moduleName}.", se);
						StatusProvider.Instance.AddStatusText("CustomWarning", $"{se.Message}({(se.Detail != null ? se.Detail.InnerText : string.Empty)})");
						return null;
                    }
					else
						throw se;
                }
            }
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		public cz.crmserver.new_set_relationship_list_result SetRelationship(
			string session, string moduleName, string moduleId, string linkFieldName, string[] relatedIdArray,
			cz.crmserver.name_value[] nameValueArray, int delete)
		{
			if (string.IsNullOrEmpty(session))
				throw new ArgumentNullException("Session not defined");
			if (string.IsNullOrEmpty(moduleName))
				throw new ArgumentNullException("Module name not defined");

			if (_soap != null)
            {
				try
				{
					// The request itself is made through SugarREST; _soap is only checked as a
					// precondition. The SoapException handling below applies only if SugarREST
					// throws one.
					return SugarREST.SetRelationship(session, moduleName, moduleId, linkFieldName, relatedIdArray, nameValueArray, delete);
				}
				catch (System.Web.Services.Protocols.SoapException se)
				{
					// Return null for Soap Fault and Access denied (user do not have access right!)
					if ((se.Code != null && se.Code.Name.Equals("40")) || !string.IsNullOrEmpty(se.Message) && se.Message.ToLower().Equals("access denied"))
					{
						Log.Warn($"Cannot process set_relationship for module name {moduleName} and link field name {linkFieldName}.", se);
						StatusProvider.Instance.AddStatusText("CustomWarning", $"{se.Message}({(se.Detail != null ? se.Detail.InnerText : string.Empty)})");
						return null;
					}
					else
						throw se;
				}

			}
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}


		public cz.crmserver.get_entry_result_version2 GetEntry(string session, string moduleName, string id,
			string[] selectFieldArray, cz.crmserver.link_name_to_fields_array[] linkNameToFieldsArray, bool trackView)
		{
			if (_soap != null)
				return _soap.get_entry(session, moduleName, id, selectFieldArray, linkNameToFieldsArray, trackView);
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		public cz.crmserver.get_entry_list_result_version2 GetEntryList(
			string session, string moduleName, string query, string orderBy, int offset, string[] selectFieldArray,
			cz.crmserver.link_name_to_fields_array[] linkNameToFieldsArray, int maxResults, int deleted, bool favorites)
		{
			if (_soap != null)
				return _soap.get_entry_list(session, moduleName, query, orderBy, offset, selectFieldArray,
					linkNameToFieldsArray, maxResults, deleted, favorites);
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		public cz.crmserver.get_entry_result_version2 GetRelationships(
			string session, string moduleName, string moduleId, string linkFieldName, string relatedModuleQuery,
			string[] relatedFieldArray, cz.crmserver.link_name_to_fields_array[] relatedModuleLinkNameToFieldsArray,
			int deleted, string orderBy)
		{
			// Offset 0 and a limit of Int32.MaxValue request every related record in a single
			// response.
			if (_soap != null)
				return _soap.get_relationships(session, moduleName, moduleId, linkFieldName, relatedModuleQuery, relatedFieldArray,
					relatedModuleLinkNameToFieldsArray, deleted, orderBy, 0, Int32.MaxValue);
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		/// <summary>
		/// Delegates to SugarREST without checking _soap or the session.
		/// </summary>
		public cz.crmserver.new_set_entry_result SetNoteAttachment(string session, cz.crmserver.new_note_attachment note)
		{
			return SugarREST.SetNoteAttachment(session, note);
		}

		public cz.crmserver.new_module_fields GetModuleFields(string session, string moduleName, string[] fields)
		{
			if (_soap != null)
				return _soap.get_module_fields(session, moduleName, fields);
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		public cz.crmserver.module_list GetAvailableModules(string session, string filter)
		{
			if (_soap != null)
				return _soap.get_available_modules(session, filter);
			else throw new ArgumentException("SOAP endpoint not initialized.");
		}

		/// <summary>
		/// Delegates to SugarREST without checking _soap or the session.
		/// </summary>
		public cz.crmserver.new_set_entry_result SetDocumentRevision(string session, cz.crmserver.document_revision document)
		{
			return SugarREST.SetDocumentRevision(session, document);
		}

		#endregion

	}
}
