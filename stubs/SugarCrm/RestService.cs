// Stand-in for the SugarCRM server: /service/v4_1/rest.php with input_type=JSON and response_type=JSON.
// The method comes from the query string (or the form), the arguments from the form field rest_data: a JSON object
// with named keys, as SugarREST sends it. Replies as SugarCRM does: the result as JSON,
// and an API error as HTTP 200 with {"name","number","description"}. A request the stand-in cannot read gets
// HTTP 400 with the same three keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;

namespace SugarCrmStandIn
{
    /// <summary>
    /// Answers SugarCRM v4_1 REST calls for three methods only: set_relationship,
    /// set_note_attachment and set_document_revision. Any other method, including login or
    /// get_entry_list, which SugarCRM serves, gets HTTP 400 "Unknown method". Handle takes method
    /// and input_type from the query string before the form, and rest_data from the form before the
    /// query string. It picks each name listed in Parameters out of the JSON object, leaving a
    /// missing key null, converts it with Text, Bool, Strings or NameValues, and calls Crm. A
    /// CrmError gives the error object with 200, or 400 when ServerFault is set; any other
    /// exception gives 500.
    /// </summary>
    public sealed class RestService
    {
        private static readonly Dictionary<string, string[]> Parameters = new Dictionary<string, string[]>(StringComparer.Ordinal)
        {
            { "set_relationship", new[] { "session", "module_name", "module_id", "link_field_name", "related_ids", "name_value_list", "delete" } },
            { "set_note_attachment", new[] { "session", "note" } },
            { "set_document_revision", new[] { "session", "note" } }
        };

        private readonly Crm crm;

        public RestService(Crm crm)
        {
            this.crm = crm;
        }

        public (int Status, string Json) Handle(string queryString, byte[] body)
        {
            try
            {
                var query = QueryHelpers.ParseQuery(queryString);
                var form = QueryHelpers.ParseQuery(Encoding.UTF8.GetString(body ?? new byte[0]));
                var method = First(query, "method") ?? First(form, "method");
                var inputType = First(query, "input_type") ?? First(form, "input_type") ?? "JSON";
                var restData = First(form, "rest_data") ?? First(query, "rest_data");
                if (string.IsNullOrEmpty(method))
                {
                    return BadRequest("No method", "The request names no method.");
                }
                string[] names;
                if (!Parameters.TryGetValue(method, out names))
                {
                    return BadRequest("Unknown method", $"The stand-in's REST service serves {string.Join(", ", Parameters.Keys)}, not '{method}'.");
                }
                if (!inputType.Equals("JSON", StringComparison.OrdinalIgnoreCase))
                {
                    return BadRequest("Unsupported input_type", "The stand-in reads input_type=JSON only.");
                }
                JsonNode data;
                try
                {
                    data = string.IsNullOrEmpty(restData) ? null : JsonNode.Parse(restData);
                }
                catch (JsonException e)
                {
                    return BadRequest("Invalid rest_data", "rest_data is not JSON: " + e.Message);
                }
                var args = Arguments(names, data);
                switch (method)
                {
                    case "set_relationship":
                        {
                            var (created, failed, deleted) = crm.SetRelationship(Text(args["session"]), Text(args["module_name"]), Text(args["module_id"]),
                                Text(args["link_field_name"]), Strings(args["related_ids"]), NameValues(args["name_value_list"]), Bool(args["delete"]));
                            return (200, new JsonObject { ["created"] = created, ["failed"] = failed, ["deleted"] = deleted }.ToJsonString());
                        }
                    case "set_note_attachment":
                        {
                            var note = args["note"] as JsonObject ?? new JsonObject();
                            var id = crm.SetNoteAttachment(Text(args["session"]), Text(note["id"]), Text(note["filename"]), Text(note["file"]),
                                Text(note["related_module_id"]), Text(note["related_module_name"]));
                            return (200, new JsonObject { ["id"] = id }.ToJsonString());
                        }
                    default:
                        {
                            var note = args["note"] as JsonObject ?? new JsonObject();
                            var id = crm.SetDocumentRevision(Text(args["session"]), Text(note["id"]), Text(note["document_name"]), Text(note["revision"]),
                                Text(note["filename"]), Text(note["file"]));
                            return (200, new JsonObject { ["id"] = id }.ToJsonString());
                        }
                }
            }
            catch (CrmError e)
            {
                return (e.ServerFault ? 400 : 200, Error(e.ErrorName, e.Number, e.Description));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error in REST request: " + e);
                return (500, Error("Internal error", "Server", e.Message));
            }
        }

        private static (int, string) BadRequest(string name, string description)
        {
            return (400, Error(name, "Client", description));
        }

        private static string Error(string name, string number, string description)
        {
            int numeric;
            JsonNode numberNode = int.TryParse(number, out numeric) ? JsonValue.Create(numeric) : JsonValue.Create(number);
            return new JsonObject { ["name"] = name, ["number"] = numberNode, ["description"] = description }.ToJsonString();
        }

        private static string First(Dictionary<string, Microsoft.Extensions.Primitives.StringValues> values, string key)
        {
            Microsoft.Extensions.Primitives.StringValues value;
            return values.TryGetValue(key, out value) && value.Count > 0 ? value[0] : null;
        }

        /// <summary>The arguments by PHP parameter name, from a JSON object with named keys.</summary>
        private static Dictionary<string, JsonNode> Arguments(string[] names, JsonNode data)
        {
            var args = names.ToDictionary(n => n, n => (JsonNode)null, StringComparer.Ordinal);
            // A JSON array of positional arguments is refused here with 400. SugarCRM's REST
            // service accepts such an array and takes its values in order.
            if (data != null && !(data is JsonObject))
            {
                throw CrmError.BadRequest("rest_data must be a JSON object with named keys");
            }
            foreach (var name in names)
            {
                JsonNode value;
                if (data is JsonObject obj && obj.TryGetPropertyValue(name, out value))
                {
                    args[name] = value;
                }
            }
            return args;
        }

        private static string Text(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            if (node is JsonValue value)
            {
                if (value.TryGetValue(out string s))
                {
                    return s;
                }
                return value.ToJsonString();
            }
            throw CrmError.BadRequest("expected a string, got " + node.ToJsonString());
        }

        private static bool Bool(JsonNode node)
        {
            if (node == null)
            {
                return false;
            }
            if (node is JsonValue value)
            {
                if (value.TryGetValue(out bool b))
                {
                    return b;
                }
                if (value.TryGetValue(out long n))
                {
                    return n != 0;
                }
                if (value.TryGetValue(out string s))
                {
                    s = s.Trim();
                    return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                }
            }
            throw CrmError.BadRequest("delete must be a boolean or 0/1");
        }

        private static List<string> Strings(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            if (node is JsonArray array)
            {
                return array.Select(Text).ToList();
            }
            // SugarCRM accepts a single id as well.
            return new List<string> { Text(node) };
        }

        private static List<KeyValuePair<string, string>> NameValues(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            if (!(node is JsonArray array))
            {
                throw CrmError.BadRequest("name_value_list must be an array");
            }
            return array.Select(item => item as JsonObject ?? throw CrmError.BadRequest("name_value_list items must be {\"name\",\"value\"}"))
                .Select(item => new KeyValuePair<string, string>(Text(item["name"]), Text(item["value"])))
                .ToList();
        }
    }
}
