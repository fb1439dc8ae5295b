// Stand-in for the SugarCRM server: what the v4_1 API calls do, independent of SOAP or REST. It follows
// SugarCRM 6.5's behaviour where the add-in depends on it: exact
// select_fields, GUID ids, UTC dates, get_entry_list's deleted flag, last-wins set_entry, e-mail addresses in
// email_addresses / email_addr_bean_rel, only live links in get_relationships, fault 40 on a module the user
// may not write.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SugarCrmStandIn
{
    /// <summary>A SugarCRM API error (SoapError): number, name and description.</summary>
    public sealed class CrmError : Exception
    {
        public CrmError(string number, string name, string description, bool serverFault = false)
            : base(name + ": " + description)
        {
            Number = number;
            ErrorName = name;
            Description = description;
            ServerFault = serverFault;
        }

        public string Number { get; }

        public string ErrorName { get; }

        public string Description { get; }

        /// <summary>Not one of SugarCRM's numbered errors: a failure of the request itself (bad SQL, bad input).</summary>
        public bool ServerFault { get; }

        public static CrmError InvalidLogin()
        {
            return new CrmError("10", "Invalid Login", "Login attempt failed please check the username and password");
        }

        public static CrmError InvalidSession()
        {
            return new CrmError("11", "Invalid Session ID", "The session ID is invalid");
        }

        public static CrmError NoModule(string module)
        {
            return new CrmError("20", "Module Does Not Exist", "This module is not available on this server: " + module);
        }

        public static CrmError NoAccess()
        {
            return new CrmError("40", "Access Denied", "You do not have access");
        }

        public static CrmError Database(string message)
        {
            return new CrmError("Server", "Database failure", message, true);
        }

        public static CrmError BadRequest(string message)
        {
            return new CrmError("Client", "Invalid request", message, true);
        }
    }

    public sealed class Entry
    {
        public string Id { get; set; }

        public string Module { get; set; }

        public List<KeyValuePair<string, string>> Values { get; set; }
    }

    public sealed class Session
    {
        public string Id { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }
    }

    public sealed class FieldInfo
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Label { get; set; }

        public bool Required { get; set; }

        public IReadOnlyList<KeyValuePair<string, string>> Options { get; set; }
    }

    public sealed class ModuleInfo
    {
        public string Key { get; set; }

        public string Label { get; set; }

        public bool CanWrite { get; set; }
    }

    public sealed class Crm
    {
        private const int DefaultListMax = 20;

        private const string DeletedWarning = "Access to this object is denied since it has been deleted or does not exist";

        private static readonly Regex DbDate = new Regex(
            @"^\s*(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[ T]+(\d{1,2})[:.](\d{1,2})(?:[:.](\d{1,2}))?(?:\.\d+)?)?\s*(Z|[+-]\d\d:?\d\d)?\s*$");

        private static readonly string[] RequiredFields =
        {
            "Users.user_name", "Contacts.last_name", "Leads.last_name", "Accounts.name", "Meetings.name", "Meetings.date_start",
            "Meetings.duration_hours", "Tasks.name", "Notes.name", "Documents.document_name", "Opportunities.name", "Cases.name",
            "Bugs.name", "Project.name", "ProjectTask.name", "EmailAddresses.email_address"
        };

        private readonly Store store;

        public Crm(Store store)
        {
            this.store = store;
        }

        /// <summary>Lines for the console (warnings about what a real SugarCRM would do differently).</summary>
        public Action<string> Warn { get; set; } = message => Console.Error.WriteLine("warning: " + message);

        // ------------------------------------------------------------------ sessions

        public (string SessionId, Row User) Login(string userName, string password, string application, IList<KeyValuePair<string, string>> options)
        {
            return Run(() =>
            {
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password))
                {
                    throw CrmError.InvalidLogin();
                }
                var user = store.Query("SELECT * FROM users WHERE user_name = @name AND deleted = 0", ("@name", userName.Trim())).FirstOrDefault();
                if (user == null || !IsActive(user) || !PasswordMatches(user, password))
                {
                    throw CrmError.InvalidLogin();
                }
                var language = options?.LastOrDefault(o => string.Equals(o.Key, "language", StringComparison.OrdinalIgnoreCase)).Value;
                var sessionId = NewSessionId();
                store.Execute("INSERT INTO stand_in_sessions (id, user_id, application, language, date_created, date_last_used, ended) "
                    + "VALUES (@id, @user, @app, @lang, @now, @now, 0)",
                    ("@id", sessionId), ("@user", user.Text("id")), ("@app", application), ("@lang", language ?? "en_us"), ("@now", Store.Now()));
                return (sessionId, user);
            });
        }

        public string SessionLanguage(string sessionId)
        {
            return Run(() => store.Scalar("SELECT language FROM stand_in_sessions WHERE id = @id", ("@id", sessionId)) as string ?? "en_us");
        }

        public int SeamlessLogin(string sessionId)
        {
            return Run(() => FindSession(sessionId) != null ? 1 : 0);
        }

        public void Logout(string sessionId)
        {
            Run(() =>
            {
                Validate(sessionId);
                store.Execute("UPDATE stand_in_sessions SET ended = 1 WHERE id = @id", ("@id", sessionId));
                return 0;
            });
        }

        // ------------------------------------------------------------------ reading

        public Entry GetEntry(string sessionId, string moduleName, string id, IList<string> select)
        {
            return Run(() =>
            {
                Validate(sessionId);
                var module = RequireModule(moduleName);
                var row = store.Query("SELECT * FROM " + module.Table + " WHERE id = @id AND deleted = 0", ("@id", id ?? string.Empty)).FirstOrDefault();
                if (row != null)
                {
                    return ToEntry(module, row, select);
                }
                return new Entry
                {
                    Id = id,
                    Module = module.Name,
                    Values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("warning", DeletedWarning),
                        new KeyValuePair<string, string>("deleted", "1")
                    }
                };
            });
        }

        public (List<Entry> Entries, int Total, int NextOffset) GetEntryList(string sessionId, string moduleName, string query, string orderBy,
            int offset, IList<string> select, int maxResults, int deleted)
        {
            return Run(() =>
            {
                Validate(sessionId);
                var module = RequireModule(moduleName);
                var conditions = new List<string>();
                if (!IsBlank(query))
                {
                    // The caller's where clause is MySQL text. It passes through
                    // MySqlDialect.Rewrite so that SQLite can run it, whereas SugarCRM hands it to
                    // MySQL unchanged. MySQL syntax that the rewrite rejects therefore fails here
                    // as a Database CrmError.
                    conditions.Add("(\n" + MySqlDialect.Rewrite(query) + "\n)");
                }
                // SugarBean::create_new_list_query: 0 = only live rows, 1 = only deleted rows, anything else = both.
                if (deleted == 0 || deleted == 1)
                {
                    conditions.Add(module.Table + ".deleted = " + deleted);
                }
                var where = conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
                var from = " FROM " + module.Table;
                var total = Convert.ToInt32(store.Scalar("SELECT COUNT(*)" + from + where), CultureInfo.InvariantCulture);
                var limit = maxResults > 0 ? maxResults : maxResults == -99 ? -1 : DefaultListMax;
                offset = Math.Max(0, offset);
                var order = IsBlank(orderBy) ? module.Table + ".rowid" : MySqlDialect.Rewrite(orderBy);
                var rows = store.Query("SELECT " + module.Table + ".*" + from + where + " ORDER BY " + order + " LIMIT @limit OFFSET @offset",
                    ("@limit", limit), ("@offset", offset));
                var entries = rows.Select(r => ToEntry(module, r, select)).ToList();
                return (entries, total, offset + entries.Count);
            });
        }

        public List<Entry> GetRelationships(string sessionId, string moduleName, string moduleId, string linkName, string relatedQuery,
            IList<string> relatedFields, string orderBy, int offset, int limit)
        {
            return Run(() =>
            {
                Validate(sessionId);
                var module = RequireModule(moduleName);
                var link = module.Link(linkName);
                if (link == null)
                {
                    Warn($"get_relationships: {module.Name} has no link '{linkName}'; answering an empty list as SugarCRM does");
                    return new List<Entry>();
                }
                if (!IsLive(module, moduleId))
                {
                    return new List<Entry>();
                }
                var target = Schema.Find(link.TargetModule);
                var t = target.Table;
                var parameters = new List<(string, object)> { ("@id", moduleId) };
                if (link.RoleValue != null)
                {
                    parameters.Add(("@role", link.RoleValue));
                }
                var conditions = new List<string>();
                switch (link.Kind)
                {
                    case LinkKind.ManyToMany:
                        conditions.Add($"{t}.id IN (SELECT {link.Table}.{link.OtherColumn} FROM {link.Table} WHERE {link.Table}.{link.ThisColumn} = @id "
                            + $"AND {link.Table}.deleted = 0" + (link.RoleColumn != null ? $" AND {link.Table}.{link.RoleColumn} = @role" : string.Empty) + ")");
                        break;
                    case LinkKind.Children:
                        conditions.Add($"{t}.{link.ThisColumn} = @id" + (link.RoleColumn != null ? $" AND {t}.{link.RoleColumn} = @role" : string.Empty));
                        break;
                    default:
                        conditions.Add($"{t}.id = (SELECT src.{link.ThisColumn} FROM {module.Table} src WHERE src.id = @id"
                            + (link.RoleColumn != null ? $" AND src.{link.RoleColumn} = @role" : string.Empty) + ")");
                        break;
                }
                conditions.Add(t + ".deleted = 0");
                if (!IsBlank(relatedQuery))
                {
                    conditions.Add("(\n" + MySqlDialect.Rewrite(relatedQuery) + "\n)");
                }
                parameters.Add(("@limit", limit > 0 ? limit : -1));
                parameters.Add(("@offset", Math.Max(0, offset)));
                var order = IsBlank(orderBy) ? t + ".rowid" : MySqlDialect.Rewrite(orderBy);
                var rows = store.Query("SELECT " + t + ".*" + " FROM " + t + " WHERE " + string.Join(" AND ", conditions)
                    + " ORDER BY " + order + " LIMIT @limit OFFSET @offset", parameters.ToArray());
                return rows.Select(r => ToEntry(target, r, relatedFields)).ToList();
            });
        }

        public (ModuleDef Module, List<FieldInfo> Fields, List<LinkDef> Links) GetModuleFields(string sessionId, string moduleName, IList<string> fields)
        {
            return Run(() =>
            {
                Validate(sessionId);
                var module = RequireModule(moduleName);
                var wanted = fields == null || fields.Count == 0 ? null : new HashSet<string>(fields.Where(f => f != null), StringComparer.OrdinalIgnoreCase);
                // Labels come from the field name alone: Label turns "date_start" into "Date
                // Start:". Required comes only from "id" and the fixed RequiredFields list.
                // SugarCRM instead reads both from its language files and vardefs. A field with no
                // column is reported as varchar, or as name for "name".
                var list = module.AllFields
                    .Where(f => wanted == null || wanted.Contains(f))
                    .Select(f => new FieldInfo
                    {
                        Name = f,
                        Type = module.Column(f)?.SugarType ?? (f == "name" ? "name" : "varchar"),
                        Label = Label(f),
                        Required = f == "id" || RequiredFields.Contains(module.Name + "." + f),
                        Options = module.Column(f)?.Options ?? new KeyValuePair<string, string>[0]
                    })
                    .ToList();
                var links = module.Links.Where(l => wanted == null || wanted.Contains(l.Name)).OrderBy(l => l.Name, StringComparer.Ordinal).ToList();
                return (module, list, links);
            });
        }

        public List<ModuleInfo> GetAvailableModules(string sessionId, string filter)
        {
            return Run(() =>
            {
                var session = Validate(sessionId);
                bool all = string.Equals(filter, "all", StringComparison.OrdinalIgnoreCase);
                return Schema.Modules
                    .Where(m => all || m.Visible)
                    .Select(m => new ModuleInfo { Key = m.Name, Label = m.Label, CanWrite = CanWrite(session.UserId, m) })
                    .ToList();
            });
        }

        // ------------------------------------------------------------------ writing

        public string SetEntry(string sessionId, string moduleName, IList<KeyValuePair<string, string>> nameValues)
        {
            return Run(() =>
            {
                var session = Validate(sessionId);
                var module = RequireModule(moduleName);
                if (!CanWrite(session.UserId, module))
                {
                    throw CrmError.NoAccess();
                }
                using (var transaction = store.Begin())
                {
                    var id = SaveBean(module, nameValues ?? new KeyValuePair<string, string>[0], session.UserId);
                    transaction.Commit();
                    return id;
                }
            });
        }

        public (int Created, int Failed, int Deleted) SetRelationship(string sessionId, string moduleName, string moduleId, string linkName,
            IList<string> relatedIds, IList<KeyValuePair<string, string>> nameValues, bool delete)
        {
            return Run(() =>
            {
                Validate(sessionId);
                using (var transaction = store.Begin())
                {
                    // As SugarCRM's set_relationships: one count for the call, not one for each related id.
                    if (!ChangeLinks(moduleName, moduleId, linkName, relatedIds, nameValues, delete))
                    {
                        return (0, 1, 0);
                    }
                    transaction.Commit();
                    return delete ? (0, 0, 1) : (1, 0, 0);
                }
            });
        }

        /// <summary>NoteSoap::newSaveFile: attaches the file to the note; "-1" when no note id is given.</summary>
        public string SetNoteAttachment(string sessionId, string noteId, string fileName, string file, string relatedId, string relatedModule)
        {
            return Run(() =>
            {
                var session = Validate(sessionId);
                var notes = Schema.Find("Notes");
                if (!CanWrite(session.UserId, notes))
                {
                    throw CrmError.NoAccess();
                }
                if (IsBlank(noteId))
                {
                    return "-1";
                }
                var content = DecodeFile(file);
                using (var transaction = store.Begin())
                {
                    var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "date_modified", Store.Now() },
                        { "modified_user_id", session.UserId }
                    };
                    if (!IsBlank(fileName))
                    {
                        values["filename"] = fileName;
                    }
                    if (!IsBlank(relatedId) && relatedModule != null)
                    {
                        values["parent_id"] = relatedId;
                        values["parent_type"] = relatedModule;
                    }
                    if (!Exists(notes, noteId))
                    {
                        // SugarCRM's retrieve fails and the save makes a new note.
                        noteId = Store.NewId();
                        values["id"] = noteId;
                        values["name"] = fileName;
                        values["date_entered"] = Store.Now();
                        values["created_by"] = session.UserId;
                        values["assigned_user_id"] = session.UserId;
                        values["deleted"] = 0;
                        store.Insert("notes", values);
                    }
                    else
                    {
                        store.Update("notes", noteId, values);
                    }
                    if (content != null)
                    {
                        SaveFile(noteId, content);
                    }
                    transaction.Commit();
                    return noteId;
                }
            });
        }

        /// <summary>DocumentSoap::saveFile: a new revision of the document with the file; returns the revision id, "-1" without a file.</summary>
        public string SetDocumentRevision(string sessionId, string documentId, string documentName, string revision, string fileName, string file)
        {
            return Run(() =>
            {
                var session = Validate(sessionId);
                var documents = Schema.Find("Documents");
                if (!CanWrite(session.UserId, documents))
                {
                    throw CrmError.NoAccess();
                }
                var content = DecodeFile(file);
                if (content == null)
                {
                    return "-1";
                }
                using (var transaction = store.Begin())
                {
                    var now = Store.Now();
                    var revisionId = Store.NewId();
                    store.Insert("document_revisions", new Dictionary<string, object>
                    {
                        { "id", revisionId },
                        { "document_id", documentId },
                        { "filename", fileName },
                        { "revision", revision },
                        { "date_entered", now },
                        { "date_modified", now },
                        { "created_by", session.UserId },
                        { "deleted", 0 }
                    });
                    SaveFile(revisionId, content);
                    if (Exists(documents, documentId))
                    {
                        var values = new Dictionary<string, object>
                        {
                            { "document_revision_id", revisionId },
                            { "date_modified", now },
                            { "modified_user_id", session.UserId }
                        };
                        if (!IsBlank(documentName))
                        {
                            values["document_name"] = documentName;
                        }
                        store.Update("documents", documentId, values);
                    }
                    else
                    {
                        Warn($"set_document_revision: document {documentId} does not exist; the revision {revisionId} belongs to no document");
                    }
                    transaction.Commit();
                    return revisionId;
                }
            });
        }

        // ------------------------------------------------------------------ seeding (no session: the seed acts as a given user)

        internal void SeedUser(Row values, IEnumerable<string> readOnlyModules)
        {
            Run(() =>
            {
                var users = Schema.Find("Users");
                var id = values.Text("id");
                if (IsBlank(id))
                {
                    id = Store.NewId();
                }
                var now = Store.Now();
                var columns = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "id", id },
                    { "status", "Active" },
                    { "employee_status", "Active" },
                    { "is_admin", 0 },
                    { "date_entered", now },
                    { "date_modified", now },
                    { "created_by", id },
                    { "modified_user_id", id },
                    { "deleted", 0 }
                };
                foreach (var pair in values)
                {
                    var column = users.Column(pair.Key);
                    if (column != null && column.Name != "id")
                    {
                        columns[column.Name] = Normalize(users, column, Store.Format(pair.Value));
                    }
                }
                store.Insert("users", columns);
                foreach (var slot in new[] { "email1", "email2" })
                {
                    if (values.ContainsKey(slot))
                    {
                        SetEmail(users, id, slot == "email1" ? 0 : 1, values.Text(slot), now);
                    }
                }
                foreach (var module in readOnlyModules ?? new string[0])
                {
                    AddReadOnly(id, module);
                }
                return 0;
            });
        }

        internal void AddReadOnly(string userId, string module)
        {
            Run(() =>
            {
                var found = Schema.Find(module) ?? throw new InvalidOperationException("unknown module in the seed: " + module);
                store.Execute("INSERT OR IGNORE INTO stand_in_acl (user_id, module) VALUES (@user, @module)", ("@user", userId), ("@module", found.Name));
                return 0;
            });
        }

        internal void SetConfig(string name, string value)
        {
            Run(() => store.Execute("INSERT OR REPLACE INTO stand_in_config (name, value) VALUES (@n, @v)", ("@n", name), ("@v", value)));
        }

        internal string SeedRecord(string userId, string moduleName, IList<KeyValuePair<string, string>> values)
        {
            return Run(() => SaveBean(RequireModule(moduleName), values, userId));
        }

        internal void SeedLink(string moduleName, string id, string link, IList<string> relatedIds)
        {
            Run(() =>
            {
                if (!ChangeLinks(moduleName, id, link, relatedIds, null, false))
                {
                    throw new InvalidOperationException($"seed: cannot link {moduleName} {id} through '{link}'");
                }
                return 0;
            });
        }

        // ------------------------------------------------------------------ internals

        private T Run<T>(Func<T> work)
        {
            // Each call holds the store's single lock, so requests run one at a time. SQLite and
            // dialect failures come back as a CrmError numbered "Server", which is not one of
            // SugarCRM's numbered errors.
            lock (store.Gate)
            {
                try
                {
                    return work();
                }
                catch (SqliteException e)
                {
                    throw CrmError.Database(e.Message);
                }
                catch (DialectException e)
                {
                    throw CrmError.Database(e.Message);
                }
            }
        }

        private static bool IsBlank(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        private static ModuleDef RequireModule(string name)
        {
            return Schema.Find(name) ?? throw CrmError.NoModule(name);
        }

        private Row FindSession(string sessionId)
        {
            if (IsBlank(sessionId))
            {
                return null;
            }
            return store.Query("SELECT s.id, s.user_id, u.user_name FROM stand_in_sessions s JOIN users u ON u.id = s.user_id "
                + "WHERE s.id = @id AND s.ended = 0 AND u.deleted = 0", ("@id", sessionId.Trim())).FirstOrDefault();
        }

        /// <summary>
        /// A session stays valid until Logout marks it ended. date_last_used is only written, never
        /// checked, so sessions here never time out, unlike SugarCRM's PHP sessions.
        /// </summary>
        private Session Validate(string sessionId)
        {
            var row = FindSession(sessionId) ?? throw CrmError.InvalidSession();
            store.Execute("UPDATE stand_in_sessions SET date_last_used = @now WHERE id = @id", ("@now", Store.Now()), ("@id", row.Text("id")));
            return new Session { Id = row.Text("id"), UserId = row.Text("user_id"), UserName = row.Text("user_name") };
        }

        private static bool IsActive(Row user)
        {
            var status = user.Text("status");
            return IsBlank(status) || string.Equals(status, "Active", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The password is the hex MD5 of the user's password (or its SHA-256), any case; or the LDAP form:
        /// hex TripleDES-CBC (IV "password", zero padding) keyed by the first 24 hex digits of the hash of the server's LDAP key.</summary>
        private bool PasswordMatches(Row user, string password)
        {
            var md5 = user.Text("user_hash");
            var sha = user.Text("user_hash_sha256");
            password = password.Trim();
            if (!IsBlank(md5) && string.Equals(password, md5, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (!IsBlank(sha) && string.Equals(password, sha, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            var key = store.Scalar("SELECT value FROM stand_in_config WHERE name = 'ldap_encryption_key'") as string;
            if (IsBlank(key) || IsBlank(md5) || password.Length % 16 != 0 || !Regex.IsMatch(password, "^[0-9A-Fa-f]+$"))
            {
                return false;
            }
            foreach (var keyHash in new[] { Hex(MD5.HashData(Encoding.UTF8.GetBytes(key))), Hex(SHA256.HashData(Encoding.UTF8.GetBytes(key))) })
            {
                try
                {
                    using (var des = TripleDES.Create())
                    {
                        des.Key = Encoding.UTF8.GetBytes(keyHash.Substring(0, 24));
                        var plain = des.DecryptCbc(Convert.FromHexString(password), Encoding.UTF8.GetBytes("password"), PaddingMode.None);
                        var text = Encoding.UTF8.GetString(plain).TrimEnd('\0');
                        if (string.Equals(Hex(MD5.HashData(Encoding.UTF8.GetBytes(text))), md5, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                catch (CryptographicException)
                {
                }
            }
            return false;
        }

        private static string Hex(byte[] bytes)
        {
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        private static string NewSessionId()
        {
            const string alphabet = "abcdefghijklmnopqrstuvwxyz0123456789";
            var chars = new char[26];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)];
            }
            return new string(chars);
        }

        private bool CanWrite(string userId, ModuleDef module)
        {
            // Write access is only a deny list: a stand_in_acl row for the user, or for "*",
            // blocks the module. SugarCRM's roles and the user's is_admin flag play no part.
            var denied = Convert.ToInt64(store.Scalar("SELECT COUNT(*) FROM stand_in_acl WHERE (user_id = @user OR user_id = '*') AND module = @module",
                ("@user", userId), ("@module", module.Name)), CultureInfo.InvariantCulture);
            return denied == 0;
        }

        private bool Exists(ModuleDef module, string id)
        {
            return !IsBlank(id) && store.Scalar("SELECT 1 FROM " + module.Table + " WHERE id = @id", ("@id", id)) != null;
        }

        private bool IsLive(ModuleDef module, string id)
        {
            return !IsBlank(id) && store.Scalar("SELECT 1 FROM " + module.Table + " WHERE id = @id AND deleted = 0", ("@id", id)) != null;
        }

        /// <summary>An entry with exactly the requested fields in the requested order (all fields when none are requested).</summary>
        private Entry ToEntry(ModuleDef module, Row row, IList<string> select)
        {
            var id = row.Text("id");
            var fields = select == null || select.Count == 0 ? module.AllFields.ToList() : select.Select(f => f ?? string.Empty).ToList();
            List<string> emails = null;
            var values = new List<KeyValuePair<string, string>>(fields.Count);
            foreach (var field in fields)
            {
                var name = field.Trim();
                string value;
                if (ModuleDef.IsHidden(name))
                {
                    value = string.Empty;
                }
                else if (module.Column(name) != null)
                {
                    value = row.Text(name) ?? string.Empty;
                }
                else if (module.HasEmailAddresses && (name.Equals("email1", StringComparison.OrdinalIgnoreCase) || name.Equals("email2", StringComparison.OrdinalIgnoreCase)))
                {
                    emails = emails ?? EmailsOf(module, id).Select(r => r.Text("email_address")).ToList();
                    var index = name.EndsWith("1", StringComparison.Ordinal) ? 0 : 1;
                    value = emails.Count > index ? emails[index] : string.Empty;
                }
                else if (name.Equals("name", StringComparison.OrdinalIgnoreCase) && module.NameFrom != null)
                {
                    value = string.Join(" ", module.NameFrom.Select(c => row.Text(c)).Where(v => !IsBlank(v)));
                }
                else
                {
                    value = string.Empty;
                }
                values.Add(new KeyValuePair<string, string>(field, value));
            }
            return new Entry { Id = id, Module = module.Name, Values = values };
        }

        /// <summary>The record's live e-mail addresses, the primary one first (email1, email2, …).</summary>
        private List<Row> EmailsOf(ModuleDef module, string beanId)
        {
            return store.Query("SELECT r.id AS rel_id, r.primary_address, r.date_created, ea.id AS address_id, ea.email_address, ea.email_address_caps "
                + "FROM email_addr_bean_rel r JOIN email_addresses ea ON ea.id = r.email_address_id "
                + "WHERE r.bean_id = @bean AND r.bean_module = @module AND r.deleted = 0 AND ea.deleted = 0 "
                + "ORDER BY r.primary_address DESC, r.date_created, r.rowid", ("@bean", beanId), ("@module", module.Name));
        }

        /// <summary>Creates or updates a record (SugarCRM's set_entry): later duplicate names win, "id" of an existing row
        /// updates it (a deleted one comes back unless deleted="1" is sent again), an unknown "id" creates the row with
        /// that id, deleted="1" marks it deleted and ends its relationships.</summary>
        private string SaveBean(ModuleDef module, IList<KeyValuePair<string, string>> pairs, string userId)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in pairs)
            {
                if (!IsBlank(pair.Key))
                {
                    values[pair.Key.Trim()] = pair.Value;
                }
            }
            string id;
            values.TryGetValue("id", out id);
            id = id?.Trim();
            bool exists = Exists(module, id);
            if (IsBlank(id))
            {
                id = Store.NewId();
            }

            var now = Store.Now();
            var columns = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in values)
            {
                var column = module.Column(pair.Key);
                if (column == null || column.Name == "id" || column.Name == "date_modified" || ModuleDef.IsHidden(column.Name))
                {
                    continue;
                }
                columns[column.Name] = column.Name == "deleted" ? (IsTrue(pair.Value) ? 1 : 0) : Normalize(module, column, pair.Value);
            }
            if (module.Name == "EmailAddresses" && columns.ContainsKey("email_address"))
            {
                columns["email_address_caps"] = (columns["email_address"] as string)?.Trim().ToUpperInvariant();
            }
            if (module.Name == "Emails" && !columns.ContainsKey("date_sent") && values.ContainsKey("date_start"))
            {
                // Email::save: the non-db date_start (and time_start) become date_sent.
                string time;
                values.TryGetValue("time_start", out time);
                var sent = ParseDate(values["date_start"] + (IsBlank(time) ? string.Empty : " " + time), out bool _);
                if (sent != null)
                {
                    columns["date_sent"] = sent;
                }
            }
            if (module.Column("date_modified") != null)
            {
                columns["date_modified"] = now;
            }
            if (module.Column("modified_user_id") != null)
            {
                columns["modified_user_id"] = userId;
            }

            if (exists)
            {
                // SugarCRM's retrieve skips a deleted row, so the save's UPDATE writes the new bean's deleted=0: the record comes back.
                if (!columns.ContainsKey("deleted") && !IsLive(module, id))
                {
                    columns["deleted"] = 0;
                }
                store.Update(module.Table, id, columns);
            }
            else
            {
                columns["id"] = id;
                SetDefault(module, columns, "date_entered", now);
                SetDefault(module, columns, "date_created", now);
                SetDefault(module, columns, "created_by", userId);
                SetDefault(module, columns, "assigned_user_id", userId);
                SetDefault(module, columns, "deleted", 0);
                if (module.Name == "Meetings")
                {
                    SetDefault(module, columns, "status", "Planned");
                }
                store.Insert(module.Table, columns);
                if (module.Name == "Meetings" && Equals(columns["assigned_user_id"], userId))
                {
                    // Meeting::save: the organizer assigned to the new meeting is its accepted invitee.
                    store.Insert("meetings_users", new Dictionary<string, object>
                    {
                        ["id"] = Guid.NewGuid().ToString(), ["meeting_id"] = id, ["user_id"] = userId,
                        ["required"] = "1", ["accept_status"] = "accept", ["date_modified"] = now, ["deleted"] = 0
                    });
                }
            }

            if (module.Name == "Meetings" && (values.ContainsKey("date_start") || values.ContainsKey("duration_hours") || values.ContainsKey("duration_minutes")))
            {
                // Meeting::save: date_end follows date_start and the duration.
                var row = store.Query("SELECT date_start, duration_hours, duration_minutes FROM meetings WHERE id = @id", ("@id", id)).First();
                DateTime start;
                if (DateTime.TryParseExact(row.Text("date_start"), Store.DbFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                    && (row["duration_hours"] != null || row["duration_minutes"] != null))
                {
                    var end = start.AddHours(Convert.ToDouble(row["duration_hours"] ?? 0L, CultureInfo.InvariantCulture))
                        .AddMinutes(Convert.ToDouble(row["duration_minutes"] ?? 0L, CultureInfo.InvariantCulture));
                    store.Execute("UPDATE meetings SET date_end = @end WHERE id = @id", ("@end", end.ToString(Store.DbFormat, CultureInfo.InvariantCulture)), ("@id", id));
                }
            }

            if (module.HasEmailAddresses)
            {
                foreach (var slot in new[] { "email1", "email2" })
                {
                    string address;
                    if (values.TryGetValue(slot, out address))
                    {
                        SetEmail(module, id, slot == "email1" ? 0 : 1, address, now);
                    }
                }
            }

            object deleted;
            if (columns.TryGetValue("deleted", out deleted) && Convert.ToInt32(deleted, CultureInfo.InvariantCulture) == 1)
            {
                // SugarBean::mark_deleted also ends the record's relationships.
                foreach (var link in module.Links.Where(l => l.Kind == LinkKind.ManyToMany))
                {
                    store.Execute($"UPDATE {link.Table} SET deleted = 1, date_modified = @now WHERE {link.ThisColumn} = @id AND deleted = 0"
                        + (link.RoleColumn != null ? $" AND {link.RoleColumn} = @role" : string.Empty),
                        ("@now", now), ("@id", id), ("@role", link.RoleValue));
                }
            }
            return id;
        }

        private static void SetDefault(ModuleDef module, IDictionary<string, object> columns, string name, object value)
        {
            object current;
            if (module.Column(name) != null && (!columns.TryGetValue(name, out current) || current == null || (current is string s && s.Length == 0)))
            {
                columns[name] = value;
            }
        }

        private static bool IsTrue(string value)
        {
            if (value == null)
            {
                return false;
            }
            value = value.Trim();
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("on", StringComparison.OrdinalIgnoreCase)
                || value.Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A value as the column stores it; dates must be MySQL's 'yyyy-MM-dd HH:mm:ss' (UTC), or an ISO form with an offset.</summary>
        private object Normalize(ModuleDef module, ColumnDef column, string value)
        {
            if (value == null)
            {
                return null;
            }
            switch (column.Kind)
            {
                case ColumnKind.DateTime:
                case ColumnKind.Date:
                    {
                        if (IsBlank(value))
                        {
                            return null;
                        }
                        var parsed = ParseDate(value, out bool hasTime);
                        if (parsed == null)
                        {
                            Warn($"{module.Name}.{column.Name}: '{value}' is not a date MySQL accepts ('yyyy-MM-dd HH:mm:ss'); stored as NULL");
                            return null;
                        }
                        return column.Kind == ColumnKind.Date ? parsed.Substring(0, 10) : parsed;
                    }
                case ColumnKind.Int:
                    {
                        if (IsBlank(value))
                        {
                            return null;
                        }
                        double number;
                        if (double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        {
                            return (long)Math.Truncate(number);
                        }
                        Warn($"{module.Name}.{column.Name}: '{value}' is not a number; stored as NULL");
                        return null;
                    }
                case ColumnKind.Decimal:
                    {
                        double number;
                        return double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : null;
                    }
                case ColumnKind.Bool:
                    return IsTrue(value) ? 1 : 0;
                default:
                    return value;
            }
        }

        /// <summary>'yyyy-MM-dd HH:mm:ss' in UTC, or null when the text is not a date in MySQL's form.</summary>
        private static string ParseDate(string value, out bool hasTime)
        {
            hasTime = false;
            var m = DbDate.Match(value ?? string.Empty);
            if (!m.Success)
            {
                return null;
            }
            try
            {
                int Part(int group) => m.Groups[group].Success ? int.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
                hasTime = m.Groups[4].Success;
                var date = new DateTime(Part(1), Part(2), Part(3), Part(4), Part(5), Part(6), DateTimeKind.Utc);
                if (m.Groups[7].Success && m.Groups[7].Value != "Z")
                {
                    var offset = m.Groups[7].Value.Replace(":", string.Empty);
                    var minutes = int.Parse(offset.Substring(1, 2), CultureInfo.InvariantCulture) * 60 + int.Parse(offset.Substring(3, 2), CultureInfo.InvariantCulture);
                    date = date.AddMinutes(offset[0] == '+' ? -minutes : minutes);
                }
                return date.ToString(Store.DbFormat, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>email1 (slot 0, primary) or email2 (slot 1) of a record, as SugarEmailAddress's legacy save keeps them.</summary>
        private void SetEmail(ModuleDef module, string beanId, int slot, string address, string now)
        {
            var rels = EmailsOf(module, beanId);
            var current = rels.Count > slot ? rels[slot] : null;
            address = address?.Trim();
            if (IsBlank(address))
            {
                if (current != null)
                {
                    store.Execute("UPDATE email_addr_bean_rel SET deleted = 1, date_modified = @now WHERE id = @id", ("@now", now), ("@id", current.Text("rel_id")));
                }
                return;
            }
            var caps = address.ToUpperInvariant();
            if (current != null && current.Text("email_address_caps") == caps)
            {
                if (current.Text("email_address") != address)
                {
                    store.Execute("UPDATE email_addresses SET email_address = @a, date_modified = @now WHERE id = @id",
                        ("@a", address), ("@now", now), ("@id", current.Text("address_id")));
                }
                if (slot == 0 && current.Text("primary_address") != "1")
                {
                    store.Execute("UPDATE email_addr_bean_rel SET primary_address = 1, date_modified = @now WHERE id = @id", ("@now", now), ("@id", current.Text("rel_id")));
                }
                return;
            }
            if (current != null)
            {
                store.Execute("UPDATE email_addr_bean_rel SET deleted = 1, date_modified = @now WHERE id = @id", ("@now", now), ("@id", current.Text("rel_id")));
            }
            var other = rels.FirstOrDefault(r => r != current && r.Text("email_address_caps") == caps);
            if (other != null)
            {
                store.Execute("UPDATE email_addr_bean_rel SET primary_address = @p, date_modified = @now WHERE id = @id",
                    ("@p", slot == 0 ? 1 : 0), ("@now", now), ("@id", other.Text("rel_id")));
                return;
            }
            var addressId = store.Scalar("SELECT id FROM email_addresses WHERE email_address_caps = @caps AND deleted = 0", ("@caps", caps)) as string;
            if (addressId == null)
            {
                addressId = Store.NewId();
                store.Insert("email_addresses", new Dictionary<string, object>
                {
                    { "id", addressId },
                    { "email_address", address },
                    { "email_address_caps", caps },
                    { "invalid_email", 0 },
                    { "opt_out", 0 },
                    { "date_created", now },
                    { "date_modified", now },
                    { "deleted", 0 }
                });
            }
            store.Insert("email_addr_bean_rel", new Dictionary<string, object>
            {
                { "id", Store.NewId() },
                { "email_address_id", addressId },
                { "bean_id", beanId },
                { "bean_module", module.Name },
                { "primary_address", slot == 0 ? 1 : 0 },
                { "reply_to_address", 0 },
                { "date_created", current?.Text("date_created") ?? now },
                { "date_modified", now },
                { "deleted", 0 }
            });
        }

        /// <summary>Adds or removes links; false when SugarCRM's set_relationship would count a failure
        /// (no such module or link, or the record does not exist).</summary>
        private bool ChangeLinks(string moduleName, string moduleId, string linkName, IList<string> relatedIds,
            IList<KeyValuePair<string, string>> nameValues, bool delete)
        {
            var module = Schema.Find(moduleName);
            var link = module?.Link(linkName);
            if (module == null || link == null)
            {
                Warn($"set_relationship: no link '{linkName}' on module '{moduleName}'; counted as failed");
                return false;
            }
            if (!IsLive(module, moduleId))
            {
                return false;
            }
            var target = Schema.Find(link.TargetModule);
            var now = Store.Now();
            foreach (var relatedId in (relatedIds ?? new string[0]).Where(r => !IsBlank(r)).Select(r => r.Trim()))
            {
                switch (link.Kind)
                {
                    case LinkKind.ManyToMany:
                        ChangeManyToMany(link, moduleId, relatedId, nameValues, delete, now);
                        break;
                    case LinkKind.Children:
                        if (delete)
                        {
                            store.Execute($"UPDATE {target.Table} SET {link.ThisColumn} = NULL" + (link.RoleColumn != null ? $", {link.RoleColumn} = NULL" : string.Empty)
                                + $", date_modified = @now WHERE id = @rel AND {link.ThisColumn} = @id", ("@now", now), ("@rel", relatedId), ("@id", moduleId));
                        }
                        else
                        {
                            store.Execute($"UPDATE {target.Table} SET {link.ThisColumn} = @id" + (link.RoleColumn != null ? $", {link.RoleColumn} = @role" : string.Empty)
                                + ", date_modified = @now WHERE id = @rel", ("@id", moduleId), ("@role", link.RoleValue), ("@now", now), ("@rel", relatedId));
                        }
                        break;
                    default:
                        if (delete)
                        {
                            store.Execute($"UPDATE {module.Table} SET {link.ThisColumn} = NULL" + (link.RoleColumn != null ? $", {link.RoleColumn} = NULL" : string.Empty)
                                + $", date_modified = @now WHERE id = @id AND {link.ThisColumn} = @rel", ("@now", now), ("@id", moduleId), ("@rel", relatedId));
                        }
                        else
                        {
                            store.Execute($"UPDATE {module.Table} SET {link.ThisColumn} = @rel" + (link.RoleColumn != null ? $", {link.RoleColumn} = @role" : string.Empty)
                                + ", date_modified = @now WHERE id = @id", ("@rel", relatedId), ("@role", link.RoleValue), ("@now", now), ("@id", moduleId));
                        }
                        break;
                }
            }
            return true;
        }

        private void ChangeManyToMany(LinkDef link, string thisId, string otherId, IList<KeyValuePair<string, string>> nameValues, bool delete, string now)
        {
            var role = link.RoleColumn != null ? $" AND {link.RoleColumn} = @role" : string.Empty;
            if (delete)
            {
                store.Execute($"UPDATE {link.Table} SET deleted = 1, date_modified = @now WHERE {link.ThisColumn} = @a AND {link.OtherColumn} = @b AND deleted = 0" + role,
                    ("@now", now), ("@a", thisId), ("@b", otherId), ("@role", link.RoleValue));
                return;
            }
            var table = Schema.LinkTables.First(t => t.Name == link.Table);
            var extra = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in nameValues ?? new KeyValuePair<string, string>[0])
            {
                var column = table.Columns.FirstOrDefault(c => string.Equals(c.Name, pair.Key, StringComparison.OrdinalIgnoreCase));
                if (column != null && !new[] { "id", "deleted", "date_modified", link.ThisColumn, link.OtherColumn, link.RoleColumn }.Contains(column.Name))
                {
                    extra[column.Name] = pair.Value;
                }
            }
            var existing = store.Scalar($"SELECT id FROM {link.Table} WHERE {link.ThisColumn} = @a AND {link.OtherColumn} = @b AND deleted = 0" + role,
                ("@a", thisId), ("@b", otherId), ("@role", link.RoleValue)) as string;
            extra["date_modified"] = now;
            if (existing != null)
            {
                store.Update(link.Table, existing, extra);
                return;
            }
            extra["id"] = Store.NewId();
            extra[link.ThisColumn] = thisId;
            extra[link.OtherColumn] = otherId;
            if (link.RoleColumn != null)
            {
                extra[link.RoleColumn] = link.RoleValue;
            }
            extra["deleted"] = 0;
            if (table.Columns.Any(c => c.Name == "accept_status") && !extra.ContainsKey("accept_status"))
            {
                extra["accept_status"] = "none";
            }
            if (table.Columns.Any(c => c.Name == "required") && !extra.ContainsKey("required"))
            {
                extra["required"] = "1";
            }
            store.Insert(link.Table, extra);
        }

        private static byte[] DecodeFile(string file)
        {
            if (IsBlank(file))
            {
                return null;
            }
            try
            {
                return Convert.FromBase64String(file.Trim());
            }
            catch (FormatException)
            {
                // Text that is not base64 fails the whole call as a "Client" CrmError. PHP's
                // non-strict base64_decode, which SugarCRM's save uses, skips characters outside
                // the alphabet instead.
                throw CrmError.BadRequest("the file is not base64");
            }
        }

        private void SaveFile(string id, byte[] content)
        {
            // The bytes are kept in the stand_in_files table under the note or revision id.
            // SugarCRM writes them to a file named by that id in its upload directory.
            store.Execute("INSERT OR REPLACE INTO stand_in_files (id, content) VALUES (@id, @content)", ("@id", id), ("@content", content));
        }

        private static string Label(string field)
        {
            var words = field.Split('_').Where(w => w.Length > 0).Select(w => char.ToUpperInvariant(w[0]) + w.Substring(1));
            return string.Join(" ", words) + ":";
        }
    }
}
