// Stand-in for Outlook's host part (not Outlook): the mailbox file (plain JSON) loaded into the in-memory Outlook and saved back.

namespace OutlookHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Office.Interop.Outlook;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using OfficeStandIn;

    /// <summary>
    /// The file: <c>{ "store", "storeId", "user", "address", "folders": [ folder ] }</c>, where a folder is
    /// <c>{ "name", "entryId", "itemType", "items": [ item ], "folders": [ folder ] }</c> and an item is
    /// <c>{ "type", "entryId", "created", "modified", "fields": { property: value }, "recipients": [ { "name", "address", "type" } ],
    /// "userProperties": [ { "name", "type", "value" } ] }</c>. The store's default folders (Inbox, Calendar, Contacts, ...)
    /// are matched by name. Items keep their EntryIDs (Restore); attachments and recurrences are not kept.
    /// </summary>
    internal static class Mailbox
    {
        /// <summary>Properties that follow from others (To from the recipients, End from Start and Duration, ...).</summary>
        private static readonly string[] Derived = { "To", "HTMLBody", "ConversationTopic", "FullName", "End", "CreationTime", "LastModificationTime" };

        public static OutlookApplication Load(string path)
        {
            JObject file;
            using (JsonTextReader reader = new JsonTextReader(File.OpenText(path)) { DateParseHandling = DateParseHandling.None })
            {
                file = JObject.Load(reader);
            }

            OutlookApplication outlook = new OutlookApplication((string)file["store"] ?? "Mailbox", (string)file["user"], (string)file["address"]);
            if (file["storeId"] != null)
            {
                outlook.Session.DefaultStore.StoreID = (string)file["storeId"];
            }

            LoadFolders(outlook.Session.DefaultStore, file["folders"]);
            return outlook;
        }

        public static void Save(OutlookApplication outlook, string path)
        {
            OutlookFolder store = outlook.Session.DefaultStore;
            Recipient user = outlook.Session.CurrentUser;
            JObject file = new JObject
            {
                { "store", store.Name },
                { "storeId", store.StoreID },
                { "user", user.Name },
                { "address", user.Address },
                { "folders", new JArray(store.SubFolders.Select(f => SaveFolder(outlook, f))) }
            };
            File.WriteAllText(path + ".new", file.ToString(Formatting.Indented));
            File.Copy(path + ".new", path, true);
            File.Delete(path + ".new");
        }

        /// <summary>The item's own properties (name and value) that differ from those of a new item of its type.</summary>
        public static IEnumerable<KeyValuePair<string, object>> Fields(OutlookItem item)
        {
            OutlookItem blank = item.Session.NewItem(TypeOf(item), null);
            foreach (PropertyInfo property in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                bool simple = type == typeof(string) || type == typeof(DateTime) || type == typeof(bool) || type == typeof(int) || type.IsEnum;
                if (simple && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0 && !Derived.Contains(property.Name))
                {
                    object value = property.GetValue(item, null);
                    if (!Equals(value, property.GetValue(blank, null)))
                    {
                        yield return new KeyValuePair<string, object>(property.Name, value);
                    }
                }
            }
        }

        public static OlItemType TypeOf(OutlookItem item)
        {
            return item is OutlookContactItem ? OlItemType.olContactItem
                : item is OutlookAppointmentItem ? OlItemType.olAppointmentItem
                : item is OutlookTaskItem ? OlItemType.olTaskItem
                : OlItemType.olMailItem;
        }

        private static void LoadFolders(OutlookFolder parent, JToken folders)
        {
            foreach (JToken json in folders ?? new JArray())
            {
                string name = (string)json["name"];
                OlItemType itemType = json["itemType"] != null ? json["itemType"].ToObject<OlItemType>() : OlItemType.olMailItem;
                OutlookFolder folder = parent.SubFolders.FirstOrDefault(f => f.Name == name) ?? parent.AddFolder(name, itemType);
                if (json["entryId"] != null)
                {
                    folder.EntryID = (string)json["entryId"];
                }

                foreach (JToken item in json["items"] ?? new JArray())
                {
                    LoadItem(folder, item);
                }

                LoadFolders(folder, json["folders"]);
            }
        }

        private static void LoadItem(OutlookFolder folder, JToken json)
        {
            OlItemType type = json["type"] != null ? json["type"].ToObject<OlItemType>() : folder.DefaultItemType;
            OutlookItem item = folder.CreateItem(type);
            foreach (JProperty field in json["fields"] ?? new JObject())
            {
                PropertyInfo property = item.GetType().GetProperty(field.Name);
                property.SetValue(item, field.Value.ToObject(property.PropertyType), null);
            }

            OutlookRecipients recipients = RecipientsOf(item);
            foreach (JToken recipient in json["recipients"] ?? new JArray())
            {
                recipients.Add((string)recipient["name"], (string)recipient["address"], (int?)recipient["type"] ?? (int)OlMailRecipientType.olTo);
            }

            foreach (JToken property in json["userProperties"] ?? new JArray())
            {
                OlUserPropertyType propertyType = property["type"] != null ? property["type"].ToObject<OlUserPropertyType>() : OlUserPropertyType.olText;
                UserProperty userProperty = item.UserProperties.Add((string)property["name"], propertyType);
                userProperty.Value = propertyType == OlUserPropertyType.olDateTime ? (object)property["value"].ToObject<DateTime>()
                    : propertyType == OlUserPropertyType.olYesNo ? (object)property["value"].ToObject<bool>()
                    : propertyType == OlUserPropertyType.olText ? (object)(string)property["value"]
                    : property["value"].ToObject<double>();
            }

            DateTime now = DateTime.Now;
            // Here the EntryID and the creation and modification times are set from the file. In
            // Outlook these properties are read-only: the store assigns the EntryID when the item
            // is saved, and Outlook sets the times itself.
            item.Restore((string)json["entryId"] ?? "00000000" + Guid.NewGuid().ToString("N").ToUpperInvariant(),
                json["created"] != null ? json["created"].ToObject<DateTime>() : now,
                json["modified"] != null ? json["modified"].ToObject<DateTime>() : now);
        }

        private static JObject SaveFolder(OutlookApplication outlook, OutlookFolder folder)
        {
            return new JObject
            {
                { "name", folder.Name },
                { "entryId", folder.EntryID },
                { "itemType", folder.DefaultItemType.ToString() },
                { "items", new JArray(folder.Contents.Where(i => i.GetType() != typeof(OutlookMeetingItem)).Select(SaveItem)) },
                { "folders", new JArray(folder.SubFolders.Select(f => SaveFolder(outlook, f))) }
            };
        }

        private static JObject SaveItem(OutlookItem item)
        {
            JObject json = new JObject
            {
                { "type", TypeOf(item).ToString() },
                { "entryId", item.EntryID },
                { "created", item.CreationTime },
                { "modified", item.LastModificationTime },
                { "fields", new JObject(Fields(item).Select(f => new JProperty(f.Key, f.Value is Enum ? f.Value.ToString() : f.Value))) }
            };
            OutlookRecipients recipients = RecipientsOf(item);
            if (recipients != null && recipients.Count > 0)
            {
                json["recipients"] = new JArray(recipients.Cast<OutlookRecipient>()
                    .Select(r => new JObject { { "name", r.Name }, { "address", r.Address }, { "type", r.Type } }));
            }

            OutlookUserProperties properties = (OutlookUserProperties)item.UserProperties;
            if (properties.Count > 0)
            {
                json["userProperties"] = new JArray(properties.Select(p => new JObject
                {
                    { "name", p.Name }, { "type", p.Type.ToString() }, { "value", JToken.FromObject((object)p.Value ?? string.Empty) }
                }));
            }

            return json;
        }

        private static OutlookRecipients RecipientsOf(OutlookItem item)
        {
            OutlookMailItem mail = item as OutlookMailItem;
            OutlookAppointmentItem appointment = item as OutlookAppointmentItem;
            return (OutlookRecipients)(mail != null ? mail.Recipients : appointment != null ? appointment.Recipients : null);
        }
    }
}
