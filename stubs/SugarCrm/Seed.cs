// Stand-in for the SugarCRM server: loads seed.json (users, settings, records and their links) into a new database.
// The file may carry // comments. Records go through the same save as set_entry (e-mail addresses included).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace SugarCrmStandIn
{
    public static class Seed
    {
        public static void Load(Crm crm, string path)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (var document = JsonDocument.Parse(File.ReadAllText(path), options))
            {
                var root = document.RootElement;
                JsonElement settings;
                if (root.TryGetProperty("settings", out settings))
                {
                    JsonElement key;
                    if (settings.TryGetProperty("ldap_encryption_key", out key))
                    {
                        crm.SetConfig("ldap_encryption_key", key.GetString());
                    }
                    foreach (var module in Strings(settings, "read_only_modules"))
                    {
                        crm.AddReadOnly("*", module);
                    }
                }

                string actingUser = null;
                foreach (var user in Array(root, "users"))
                {
                    var values = new Row();
                    foreach (var property in user.EnumerateObject().Where(p => p.Value.ValueKind != JsonValueKind.Array && p.Value.ValueKind != JsonValueKind.Object))
                    {
                        values[property.Name] = Text(property.Value);
                    }
                    crm.SeedUser(values, Strings(user, "read_only_modules"));
                    actingUser = actingUser ?? values.Text("id");
                }

                foreach (var record in Array(root, "records"))
                {
                    var module = record.GetProperty("module").GetString();
                    var values = record.GetProperty("values").EnumerateObject()
                        .Select(p => new KeyValuePair<string, string>(p.Name, Text(p.Value)))
                        .ToList();
                    crm.SeedRecord(actingUser, module, values);
                }

                foreach (var link in Array(root, "relationships"))
                {
                    crm.SeedLink(link.GetProperty("module").GetString(), link.GetProperty("id").GetString(), link.GetProperty("link").GetString(),
                        Strings(link, "related_ids").ToList());
                }
            }
        }

        private static IEnumerable<JsonElement> Array(JsonElement element, string name)
        {
            JsonElement value;
            return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Array
                ? value.EnumerateArray().ToList()
                : Enumerable.Empty<JsonElement>();
        }

        private static IEnumerable<string> Strings(JsonElement element, string name)
        {
            return Array(element, name).Select(e => e.GetString());
        }

        private static string Text(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                    return "1";
                case JsonValueKind.False:
                    return "0";
                default:
                    return value.GetRawText();
            }
        }
    }
}
