// Stand-in for the SugarCRM server: /service/v4_1/soap.php. Dispatches on the Body's element (not SOAPAction),
// reads the arguments by name, answers with the v4_1 WSDL's types, and turns SugarCRM errors into faults whose
// faultcode is the error number (10 Invalid Login, 11 Invalid Session ID, 20 Module Does Not Exist, 40 Access Denied).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SugarCrmStandIn
{
    /// <summary>
    /// Parses each SOAP request body, routes it by the method name to the matching Crm call, and
    /// writes the result as the v4_1 response type for that method. A CrmError becomes an HTTP 500
    /// fault that carries its number, or "SOAP-ENV:" plus that number when it is marked as a server
    /// fault. Any other exception becomes a generic Server fault and is logged with the method
    /// name.
    /// </summary>
    public sealed class SoapService
    {
        private const string Ns = SoapNs.Sugar;

        private readonly Crm crm;

        public SoapService(Crm crm)
        {
            this.crm = crm;
        }

        /// <summary>Handles one request body; returns the HTTP status and the response envelope.</summary>
        public (int Status, byte[] Body) Handle(byte[] body)
        {
            string method = null;
            try
            {
                var request = SoapRequest.Parse(body);
                method = request.Method;
                return (200, Dispatch(request));
            }
            catch (CrmError e)
            {
                var code = e.ServerFault ? "SOAP-ENV:" + e.Number : e.Number;
                return (500, SoapWriter.Fault(Ns, code, e.ErrorName, e.Description));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error in " + (method ?? "SOAP request") + ": " + e);
                return (500, SoapWriter.Fault(Ns, "SOAP-ENV:Server", "Internal error", e.Message));
            }
        }

        private byte[] Dispatch(SoapRequest r)
        {
            switch (r.Method)
            {
                case "login":
                    return Login(r);
                case "seamless_login":
                    return SoapWriter.Response(r.Method, Ns, w => w.Int("return", crm.SeamlessLogin(r.Arg("session").AsString())));
                case "logout":
                    crm.Logout(r.Arg("session").AsString());
                    return SoapWriter.Response(r.Method, Ns, null);
                case "get_server_info":
                    return ServerInfo(r);
                case "get_entry":
                    {
                        var entry = crm.GetEntry(r.Arg("session").AsString(), r.Arg("module_name").AsString(), r.Arg("id").AsString(),
                            r.Arg("select_fields").AsStringList());
                        return EntryResult(r.Method, new List<Entry> { entry });
                    }
                case "get_entry_list":
                    return EntryList(r);
                case "get_relationships":
                    {
                        var entries = crm.GetRelationships(r.Arg("session").AsString(), r.Arg("module_name").AsString(), r.Arg("module_id").AsString(),
                            r.Arg("link_field_name").AsString(), r.Arg("related_module_query").AsString(), r.Arg("related_fields").AsStringList(),
                            r.Arg("order_by").AsString(), r.Arg("offset").AsInt(0), r.Arg("limit").AsInt(-1));
                        return EntryResult(r.Method, entries);
                    }
                case "set_entry":
                    {
                        var id = crm.SetEntry(r.Arg("session").AsString(), r.Arg("module_name").AsString(), r.Arg("name_value_list").AsNameValues());
                        return SoapWriter.Response(r.Method, Ns, w => w.Struct("return", "new_set_entry_result", () => w.String("id", id)));
                    }
                case "get_module_fields":
                    return ModuleFields(r);
                case "get_available_modules":
                    return AvailableModules(r);
                default:
                    throw new CrmError("Client", "Operation '" + r.Method + "' is not defined in the WSDL for this service",
                        "The stand-in serves login, seamless_login, logout, get_server_info, get_entry, get_entry_list, "
                        + "get_relationships, set_entry, get_module_fields and get_available_modules.", true);
            }
        }

        private byte[] Login(SoapRequest r)
        {
            var auth = r.Arg("user_auth");
            var (sessionId, user) = crm.Login(auth.Field("user_name").AsString(), auth.Field("password").AsString(),
                r.Arg("application_name").AsString(), r.Arg("name_value_list").AsNameValues());
            var values = new List<KeyValuePair<string, string>>
            {
                Pair("user_id", user.Text("id")),
                Pair("user_name", user.Text("user_name")),
                Pair("user_language", crm.SessionLanguage(sessionId)),
                Pair("user_is_admin", user.Text("is_admin") == "1" ? "1" : "0")
            };
            return SoapWriter.Response(r.Method, Ns, w => w.Struct("return", "entry_value", () =>
            {
                w.String("id", sessionId);
                w.String("module_name", "Users");
                w.NameValues("name_value_list", values);
            }));
        }

        private static byte[] ServerInfo(SoapRequest r)
        {
            var utc = DateTime.UtcNow;
            return SoapWriter.Response(r.Method, Ns, w => w.Struct("return", "get_server_info_result", () =>
            {
                w.String("flavor", "CE");
                // The flavor and version are fixed here, whereas a SugarCRM server reports those
                // of its own installation.
                w.String("version", "6.5.26");
                w.String("gmt_time", utc.ToString(Store.DbFormat, CultureInfo.InvariantCulture));
                w.String("server_time", utc.ToLocalTime().ToString(Store.DbFormat, CultureInfo.InvariantCulture));
            }));
        }

        private byte[] EntryList(SoapRequest r)
        {
            var (entries, total, next) = crm.GetEntryList(r.Arg("session").AsString(), r.Arg("module_name").AsString(), r.Arg("query").AsString(),
                r.Arg("order_by").AsString(), r.Arg("offset").AsInt(0), r.Arg("select_fields").AsStringList(), r.Arg("max_results").AsInt(0),
                r.Arg("deleted").AsInt(0));
            return SoapWriter.Response(r.Method, Ns, w => w.Struct("return", "get_entry_list_result_version2", () =>
            {
                w.Int("result_count", entries.Count);
                w.Int("total_count", total);
                w.Int("next_offset", next);
                Entries(w, entries);
                // relationship_list is always empty because link_name_to_fields_array is never
                // read, while SugarCRM returns related records when links are requested.
                w.Array("relationship_list", "tns:link_list2", new object[0], _ => { });
            }));
        }

        private static byte[] EntryResult(string method, List<Entry> entries)
        {
            return SoapWriter.Response(method, Ns, w => w.Struct("return", "get_entry_result_version2", () =>
            {
                Entries(w, entries);
                w.Array("relationship_list", "tns:link_list2", new object[0], _ => { });
            }));
        }

        private static void Entries(SoapWriter w, List<Entry> entries)
        {
            w.Array("entry_list", "tns:entry_value", entries, e => w.Struct("item", "entry_value", () =>
            {
                w.String("id", e.Id);
                w.String("module_name", e.Module);
                w.NameValues("name_value_list", e.Values);
            }));
        }

        private byte[] ModuleFields(SoapRequest r)
        {
            var (module, fields, links) = crm.GetModuleFields(r.Arg("session").AsString(), r.Arg("module_name").AsString(), r.Arg("fields").AsStringList());
            return SoapWriter.Response(r.Method, Ns, w => w.Struct("return", "new_module_fields", () =>
            {
                w.String("module_name", module.Name);
                w.String("table_name", module.Table);
                w.Array("module_fields", "tns:field", fields, f => w.Struct("item", "field", () =>
                {
                    w.String("name", f.Name);
                    w.String("type", f.Type);
                    w.String("group", string.Empty);
                    w.String("label", f.Label);
                    w.Int("required", f.Required ? 1 : 0);
                    w.NameValues("options", f.Options);
                    w.String("default_value", string.Empty);
                }));
                w.Array("link_fields", "tns:link_field", links, l => w.Struct("item", "link_field", () =>
                {
                    w.String("name", l.Name);
                    w.String("type", "link");
                    w.String("relationship", l.Relationship);
                    w.String("module", l.TargetModule);
                    w.String("bean_name", l.TargetModule);
                }));
            }));
        }

        private byte[] AvailableModules(SoapRequest r)
        {
            var modules = crm.GetAvailableModules(r.Arg("session").AsString(), r.Arg("filter").AsString());
            return SoapWriter.Response(r.Method, Ns, w => w.Struct("return", "module_list", () =>
                w.Array("modules", "tns:module_list_entry", modules, m => w.Struct("item", "module_list_entry", () =>
                {
                    w.String("module_key", m.Key);
                    w.String("module_label", m.Label);
                    w.Bool("favorite_enabled", false);
                    // All six ACLs come from the single CanWrite flag: list, view and export are
                    // always granted, and the other three only with CanWrite. favorite_enabled is
                    // always false. SugarCRM instead checks each action against the user's access
                    // rights.
                    var acls = new[] { "edit", "delete", "list", "view", "import", "export" }
                        .Select(a => Pair(a, (a == "list" || a == "view" || a == "export" || m.CanWrite) ? "true" : "false"))
                        .ToList();
                    w.Array("acls", "tns:acl_list_entry", acls, a => w.Struct("item", "acl_list_entry", () =>
                    {
                        w.String("action", a.Key);
                        w.String("access", a.Value);
                    }));
                }))));
        }

        private static KeyValuePair<string, string> Pair(string name, string value)
        {
            return new KeyValuePair<string, string>(name, value ?? string.Empty);
        }
    }
}
