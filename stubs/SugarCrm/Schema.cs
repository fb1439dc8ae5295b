// Stand-in for the SugarCRM server: the modules, tables, columns and relationship links it knows.
// Table and column names follow SugarCRM 6.5 (the v4_1 API); only what the add-in touches, plus what a
// search needs, is declared. This is not SugarCRM's vardefs, only a small copy of their shape.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SugarCrmStandIn
{
    public enum ColumnKind
    {
        Id,
        Varchar,
        Text,
        DateTime,
        Date,
        Int,
        Bool,
        Decimal,
        Enum
    }

    public sealed class ColumnDef
    {
        public ColumnDef(string name, ColumnKind kind)
        {
            Name = name;
            Kind = kind;
        }

        public string Name { get; }

        public ColumnKind Kind { get; }

        /// <summary>An enum's options in SugarCRM's order: key (stored) and label (shown).</summary>
        public IReadOnlyList<KeyValuePair<string, string>> Options { get; set; } = new KeyValuePair<string, string>[0];

        public string SqlType
        {
            get
            {
                switch (Kind)
                {
                    case ColumnKind.Int:
                    case ColumnKind.Bool:
                        return "INTEGER";
                    case ColumnKind.Decimal:
                        // Decimal columns such as amount are stored as SQLite REAL, a binary
                        // floating-point value. SugarCRM's MySQL tables keep currency in
                        // fixed-point DECIMAL columns, so amounts stored here can come back
                        // rounded.
                        return "REAL";
                    default:
                        // Text columns compare case-insensitively through SQLite's NOCASE, which
                        // folds ASCII letters only. Here 'É' and 'é' differ in = and ORDER BY,
                        // while the case-insensitive MySQL collations used under SugarCRM treat
                        // them as equal. Dates and datetimes are also stored as text, not as MySQL
                        // DATE or DATETIME values.
                        return "TEXT COLLATE NOCASE";
                }
            }
        }

        public string SugarType
        {
            get
            {
                switch (Kind)
                {
                    case ColumnKind.Id: return "id";
                    case ColumnKind.Text: return "text";
                    case ColumnKind.DateTime: return "datetime";
                    case ColumnKind.Date: return "date";
                    case ColumnKind.Int: return "int";
                    case ColumnKind.Bool: return "bool";
                    case ColumnKind.Decimal: return "currency";
                    case ColumnKind.Enum: return "enum";
                    default: return "varchar";
                }
            }
        }
    }

    public enum LinkKind
    {
        /// <summary>A relationship table holds both ids.</summary>
        ManyToMany,
        /// <summary>The related rows hold this record's id in a column (one-to-many).</summary>
        Children,
        /// <summary>This record holds the related id in a column (many-to-one).</summary>
        Parent
    }

    public sealed class LinkDef
    {
        public string Name { get; set; }

        public LinkKind Kind { get; set; }

        public string TargetModule { get; set; }

        /// <summary>ManyToMany: the relationship table.</summary>
        public string Table { get; set; }

        /// <summary>ManyToMany: the column with this record's id. Children: the column of the related table.
        /// Parent: the column of this record's table.</summary>
        public string ThisColumn { get; set; }

        /// <summary>ManyToMany: the column with the related id.</summary>
        public string OtherColumn { get; set; }

        /// <summary>Optional role column (bean_module, parent_type) and its value.</summary>
        public string RoleColumn { get; set; }

        public string RoleValue { get; set; }

        public string Relationship { get; set; }
    }

    public sealed class ModuleDef
    {
        private readonly Dictionary<string, LinkDef> links = new Dictionary<string, LinkDef>(StringComparer.OrdinalIgnoreCase);

        public string Name { get; set; }

        public string Table { get; set; }

        public string Label { get; set; }

        public bool HasEmailAddresses { get; set; }

        /// <summary>A computed "name" field: the concatenation of these columns.</summary>
        public string[] NameFrom { get; set; }

        /// <summary>Shown by get_available_modules with the filter "default".</summary>
        public bool Visible { get; set; } = true;

        public List<ColumnDef> Columns { get; } = new List<ColumnDef>();

        public IEnumerable<LinkDef> Links
        {
            get { return links.Values; }
        }

        public ColumnDef Column(string name)
        {
            return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public LinkDef Link(string name)
        {
            LinkDef link;
            return name != null && links.TryGetValue(name, out link) ? link : null;
        }

        public void AddLink(LinkDef link)
        {
            links[link.Name] = link;
        }

        /// <summary>Fields that are not columns: e-mail addresses and the computed name.</summary>
        public IEnumerable<string> VirtualFields
        {
            get
            {
                if (HasEmailAddresses)
                {
                    yield return "email1";
                    yield return "email2";
                }
                if (NameFrom != null && Column("name") == null)
                {
                    yield return "name";
                }
            }
        }

        public static bool IsHidden(string field)
        {
            return field.StartsWith("user_hash", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>All fields in the order get_entry_list returns them when no select_fields are given.</summary>
        public IEnumerable<string> AllFields
        {
            get
            {
                return Columns.Where(c => !IsHidden(c.Name)).Select(c => c.Name).Concat(VirtualFields);
            }
        }

        public bool IsField(string name)
        {
            return (Column(name) != null && !IsHidden(name))
                || VirtualFields.Any(v => string.Equals(v, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public sealed class LinkTableDef
    {
        public string Name { get; set; }

        public List<ColumnDef> Columns { get; } = new List<ColumnDef>();

        public string[] Indexed { get; set; }
    }

    public static class Schema
    {
        private const string BaseColumns =
            "id:id date_entered:datetime date_modified:datetime modified_user_id:id created_by:id description:text deleted:bool assigned_user_id:id";

        private static readonly Dictionary<string, ModuleDef> modules = new Dictionary<string, ModuleDef>(StringComparer.OrdinalIgnoreCase);

        private static readonly List<LinkTableDef> linkTables = new List<LinkTableDef>();

        static Schema()
        {
            Module("Users", "users", "Users", true, new[] { "first_name", "last_name" },
                "id:id user_name:varchar user_hash:varchar user_hash_sha256:varchar first_name:varchar last_name:varchar "
                + "title:varchar department:varchar phone_home:varchar phone_mobile:varchar phone_work:varchar phone_fax:varchar "
                + "status:varchar employee_status:varchar is_admin:bool reports_to_id:id "
                + "date_entered:datetime date_modified:datetime modified_user_id:id created_by:id description:text deleted:bool");
            Module("Contacts", "contacts", "Contacts", true, new[] { "first_name", "last_name" },
                BaseColumns + " salutation:varchar first_name:varchar last_name:varchar title:varchar department:varchar "
                + "do_not_call:bool phone_home:varchar phone_mobile:varchar phone_work:varchar phone_other:varchar phone_fax:varchar "
                + "primary_address_street:varchar primary_address_city:varchar primary_address_state:varchar "
                + "primary_address_postalcode:varchar primary_address_country:varchar "
                + "alt_address_street:varchar alt_address_city:varchar alt_address_state:varchar "
                + "alt_address_postalcode:varchar alt_address_country:varchar "
                + "assistant:varchar assistant_phone:varchar lead_source:varchar reports_to_id:id birthdate:date campaign_id:id");
            Module("Accounts", "accounts", "Accounts", true, null,
                BaseColumns + " name:varchar account_type:varchar industry:varchar annual_revenue:varchar phone_fax:varchar "
                + "billing_address_street:varchar billing_address_city:varchar billing_address_state:varchar "
                + "billing_address_postalcode:varchar billing_address_country:varchar rating:varchar phone_office:varchar "
                + "phone_alternate:varchar website:varchar ownership:varchar employees:varchar ticker_symbol:varchar "
                + "shipping_address_street:varchar shipping_address_city:varchar shipping_address_state:varchar "
                + "shipping_address_postalcode:varchar shipping_address_country:varchar parent_id:id sic_code:varchar campaign_id:id");
            Module("Meetings", "meetings", "Meetings", false, null,
                BaseColumns + " name:varchar location:varchar password:varchar join_url:varchar duration_hours:int duration_minutes:int "
                + "date_start:datetime date_end:datetime parent_type:varchar status:varchar type:varchar parent_id:id "
                + "reminder_time:int email_reminder_time:int email_reminder_sent:bool outlook_id:varchar sequence:int "
                + "repeat_type:varchar repeat_interval:int repeat_dow:varchar repeat_until:date repeat_count:int "
                + "repeat_parent_id:id recurring_source:varchar acm_id_c:varchar");
            Module("Tasks", "tasks", "Tasks", false, null,
                BaseColumns + " name:varchar status:varchar date_due_flag:bool date_due:datetime date_start_flag:bool date_start:datetime "
                + "parent_type:varchar parent_id:id contact_id:id priority:varchar");
            Module("Emails", "emails", "Emails", false, null,
                "id:id date_entered:datetime date_modified:datetime assigned_user_id:id modified_user_id:id created_by:id deleted:bool "
                + "date_sent:datetime message_id:varchar name:varchar type:varchar status:varchar flagged:bool reply_to_status:bool "
                + "intent:varchar mailbox_id:id parent_type:varchar parent_id:id "
                + "from_addr:varchar reply_to_addr:varchar to_addrs:text cc_addrs:text bcc_addrs:text description:text "
                + "description_html:text raw_source:text");
            Module("Notes", "notes", "Notes", false, null,
                BaseColumns + " name:varchar file_mime_type:varchar filename:varchar parent_type:varchar parent_id:id "
                + "contact_id:id portal_flag:bool embed_flag:bool");
            var documents = Module("Documents", "documents", "Documents", false, new[] { "document_name" },
                BaseColumns + " document_name:varchar doc_id:varchar doc_type:varchar doc_url:varchar active_date:date exp_date:date "
                + "category_id:enum subcategory_id:varchar status_id:varchar document_revision_id:id related_doc_id:id "
                + "related_doc_rev_id:id is_template:bool template_type:varchar");
            // SugarCRM's document_category_dom (en_us), keys as SugarCRM has them ("Knowledege Base" included).
            documents.Column("category_id").Options = new[]
            {
                new KeyValuePair<string, string>(string.Empty, string.Empty),
                new KeyValuePair<string, string>("Marketing", "Marketing"),
                new KeyValuePair<string, string>("Knowledege Base", "Knowledge Base"),
                new KeyValuePair<string, string>("Sales", "Sales")
            };
            var revisions = Module("DocumentRevisions", "document_revisions", "Document Revisions", false, null,
                "id:id change_log:varchar document_id:id doc_id:varchar doc_type:varchar doc_url:varchar date_entered:datetime "
                + "created_by:id filename:varchar file_ext:varchar file_mime_type:varchar revision:varchar deleted:bool date_modified:datetime");
            revisions.Visible = false;
            var addresses = Module("EmailAddresses", "email_addresses", "Email Addresses", false, null,
                "id:id email_address:varchar email_address_caps:varchar invalid_email:bool opt_out:bool "
                + "date_created:datetime date_modified:datetime deleted:bool");
            addresses.Visible = false;
            Module("Leads", "leads", "Leads", true, new[] { "first_name", "last_name" },
                BaseColumns + " salutation:varchar first_name:varchar last_name:varchar title:varchar department:varchar "
                + "phone_home:varchar phone_mobile:varchar phone_work:varchar phone_other:varchar phone_fax:varchar "
                + "primary_address_street:varchar primary_address_city:varchar primary_address_state:varchar "
                + "primary_address_postalcode:varchar primary_address_country:varchar status:varchar account_name:varchar "
                + "account_id:id contact_id:id opportunity_id:id converted:bool lead_source:varchar birthdate:date");
            Module("Opportunities", "opportunities", "Opportunities", false, null,
                BaseColumns + " name:varchar opportunity_type:varchar campaign_id:id lead_source:varchar amount:decimal "
                + "amount_usdollar:decimal currency_id:id date_closed:date next_step:varchar sales_stage:varchar probability:int");
            Module("Cases", "cases", "Cases", false, null,
                BaseColumns + " name:varchar case_number:int type:varchar status:varchar priority:varchar resolution:text "
                + "work_log:text account_id:id state:varchar");
            Module("Bugs", "bugs", "Bugs", false, null,
                BaseColumns + " name:varchar bug_number:int type:varchar status:varchar priority:varchar resolution:varchar "
                + "work_log:text found_in_release:varchar fixed_in_release:varchar source:varchar product_category:varchar");
            Module("Project", "project", "Projects", false, null,
                BaseColumns + " name:varchar estimated_start_date:date estimated_end_date:date status:varchar priority:varchar");
            Module("ProjectTask", "project_task", "Project Tasks", false, null,
                "id:id date_entered:datetime date_modified:datetime project_id:id project_task_id:int name:varchar status:varchar "
                + "description:text date_start:date date_finish:date duration:int duration_unit:varchar percent_complete:int "
                + "priority:varchar parent_task_id:int milestone_flag:bool order_number:int task_number:int "
                + "assigned_user_id:id modified_user_id:id created_by:id deleted:bool");

            LinkTable("accounts_contacts", "contact_id account_id");
            LinkTable("accounts_opportunities", "opportunity_id account_id");
            LinkTable("accounts_bugs", "account_id bug_id");
            LinkTable("meetings_contacts", "meeting_id contact_id", "required:varchar accept_status:varchar");
            LinkTable("meetings_users", "meeting_id user_id", "required:varchar accept_status:varchar");
            LinkTable("contacts_users", "contact_id user_id");
            LinkTable("emails_beans", "email_id bean_id", "bean_module:varchar campaign_data:text");
            LinkTable("documents_accounts", "document_id account_id");
            LinkTable("documents_bugs", "document_id bug_id");
            LinkTable("documents_cases", "document_id case_id");
            LinkTable("documents_opportunities", "document_id opportunity_id");
            LinkTable("contacts_cases", "contact_id case_id", "contact_role:varchar");
            LinkTable("contacts_bugs", "contact_id bug_id", "contact_role:varchar");
            LinkTable("opportunities_contacts", "contact_id opportunity_id", "contact_role:varchar");
            LinkTable("projects_accounts", "account_id project_id");
            LinkTable("projects_contacts", "contact_id project_id");
            LinkTable("email_addr_bean_rel", "email_address_id bean_id",
                "bean_module:varchar primary_address:bool reply_to_address:bool date_created:datetime");

            ManyToMany("Users", "meetings", "Meetings", "meetings_users", "user_id", "meeting_id");
            ManyToMany("Users", "contacts_sync", "Contacts", "contacts_users", "user_id", "contact_id");
            ManyToMany("Contacts", "accounts", "Accounts", "accounts_contacts", "contact_id", "account_id");
            ManyToMany("Contacts", "meetings", "Meetings", "meetings_contacts", "contact_id", "meeting_id");
            ManyToMany("Contacts", "cases", "Cases", "contacts_cases", "contact_id", "case_id");
            ManyToMany("Contacts", "bugs", "Bugs", "contacts_bugs", "contact_id", "bug_id");
            ManyToMany("Contacts", "opportunities", "Opportunities", "opportunities_contacts", "contact_id", "opportunity_id");
            ManyToMany("Contacts", "project", "Project", "projects_contacts", "contact_id", "project_id");
            ManyToMany("Accounts", "opportunities", "Opportunities", "accounts_opportunities", "account_id", "opportunity_id");
            ManyToMany("Accounts", "bugs", "Bugs", "accounts_bugs", "account_id", "bug_id");
            ManyToMany("Accounts", "documents", "Documents", "documents_accounts", "account_id", "document_id");
            ManyToMany("Accounts", "project", "Project", "projects_accounts", "account_id", "project_id");
            ManyToMany("Documents", "bugs", "Bugs", "documents_bugs", "document_id", "bug_id");
            ManyToMany("Documents", "cases", "Cases", "documents_cases", "document_id", "case_id");
            ManyToMany("Documents", "opportunities", "Opportunities", "documents_opportunities", "document_id", "opportunity_id");

            // E-mails and the records they are archived to: emails_beans with the record's module in bean_module.
            foreach (var module in new[] { "Contacts", "Accounts", "Cases", "Bugs", "Leads", "Opportunities", "Project", "ProjectTask", "Tasks", "Users" })
            {
                var linkName = module == "ProjectTask" ? "projecttask" : module.ToLowerInvariant();
                Add("Emails", new LinkDef
                {
                    Name = linkName,
                    Kind = LinkKind.ManyToMany,
                    TargetModule = module,
                    Table = "emails_beans",
                    ThisColumn = "email_id",
                    OtherColumn = "bean_id",
                    RoleColumn = "bean_module",
                    RoleValue = module,
                    Relationship = "emails_" + modules[module].Table + "_rel"
                });
                Add(module, new LinkDef
                {
                    Name = "emails",
                    Kind = LinkKind.ManyToMany,
                    TargetModule = "Emails",
                    Table = "emails_beans",
                    ThisColumn = "bean_id",
                    OtherColumn = "email_id",
                    RoleColumn = "bean_module",
                    RoleValue = module,
                    Relationship = "emails_" + modules[module].Table + "_rel"
                });
            }

            // One-to-many through a column of the related table, with SugarCRM's parent_type role where it has one.
            OneToMany("Accounts", "cases", "Cases", "accounts", "account_id", null);
            OneToMany("Accounts", "leads", "Leads", "accounts", "account_id", null);
            OneToMany("Accounts", "meetings", "Meetings", "accounts", "parent_id", "Accounts");
            OneToMany("Accounts", "tasks", "Tasks", "accounts", "parent_id", "Accounts");
            OneToMany("Accounts", "notes", "Notes", "accounts", "parent_id", "Accounts");
            OneToMany("Contacts", "tasks", "Tasks", "contacts", "contact_id", null);
            OneToMany("Contacts", "notes", "Notes", "contact", "contact_id", null);
            OneToMany("Tasks", "notes", "Notes", "tasks", "parent_id", "Tasks");
            OneToMany("Emails", "notes", "Notes", "emails", "parent_id", "Emails");
            OneToMany("Meetings", "notes", "Notes", "meetings", "parent_id", "Meetings");
            OneToMany("Cases", "notes", "Notes", "cases", "parent_id", "Cases");
            OneToMany("Opportunities", "notes", "Notes", "opportunities", "parent_id", "Opportunities");
            OneToMany("Leads", "notes", "Notes", "leads", "parent_id", "Leads");
            OneToMany("Bugs", "notes", "Notes", "bugs", "parent_id", "Bugs");
            OneToMany("Project", "projecttask", "ProjectTask", "project", "project_id", null);
            OneToMany("Documents", "revisions", "DocumentRevisions", "document", "document_id", null);
        }

        public static IEnumerable<ModuleDef> Modules
        {
            get { return modules.Values; }
        }

        public static IEnumerable<LinkTableDef> LinkTables
        {
            get { return linkTables; }
        }

        /// <summary>The module by its name, case-insensitive ("Projecttask" is ProjectTask); null when unknown.</summary>
        public static ModuleDef Find(string name)
        {
            ModuleDef module;
            return name != null && modules.TryGetValue(name.Trim(), out module) ? module : null;
        }

        public static ModuleDef ByTable(string table)
        {
            return modules.Values.FirstOrDefault(m => string.Equals(m.Table, table, StringComparison.OrdinalIgnoreCase));
        }

        private static ModuleDef Module(string name, string table, string label, bool emails, string[] nameFrom, string columns)
        {
            var module = new ModuleDef
            {
                Name = name,
                Table = table,
                Label = label,
                HasEmailAddresses = emails,
                NameFrom = nameFrom
            };
            module.Columns.AddRange(ParseColumns(columns));
            modules[name] = module;
            return module;
        }

        private static void LinkTable(string name, string keys, string extra = null)
        {
            var keyNames = keys.Split(' ');
            var table = new LinkTableDef { Name = name, Indexed = keyNames };
            table.Columns.Add(new ColumnDef("id", ColumnKind.Id));
            table.Columns.AddRange(keyNames.Select(k => new ColumnDef(k, ColumnKind.Id)));
            if (extra != null)
            {
                table.Columns.AddRange(ParseColumns(extra));
            }
            table.Columns.Add(new ColumnDef("date_modified", ColumnKind.DateTime));
            table.Columns.Add(new ColumnDef("deleted", ColumnKind.Bool));
            linkTables.Add(table);
        }

        private static IEnumerable<ColumnDef> ParseColumns(string spec)
        {
            foreach (var part in spec.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split(':');
                yield return new ColumnDef(pair[0], ParseKind(pair[1]));
            }
        }

        private static ColumnKind ParseKind(string kind)
        {
            switch (kind)
            {
                case "id": return ColumnKind.Id;
                case "text": return ColumnKind.Text;
                case "datetime": return ColumnKind.DateTime;
                case "date": return ColumnKind.Date;
                case "int": return ColumnKind.Int;
                case "bool": return ColumnKind.Bool;
                case "decimal": return ColumnKind.Decimal;
                case "enum": return ColumnKind.Enum;
                default: return ColumnKind.Varchar;
            }
        }

        private static void Add(string module, LinkDef link)
        {
            modules[module].AddLink(link);
        }

        /// <summary>Declares both sides of a many-to-many relationship; the reverse link is named after the module.</summary>
        private static void ManyToMany(string module, string link, string target, string table, string thisColumn, string otherColumn)
        {
            Add(module, new LinkDef
            {
                Name = link,
                Kind = LinkKind.ManyToMany,
                TargetModule = target,
                Table = table,
                ThisColumn = thisColumn,
                OtherColumn = otherColumn,
                Relationship = table
            });
            var reverse = module == "Users" && link == "contacts_sync" ? "user_sync"
                : module == "Users" ? "users"
                : modules[module].Name.ToLowerInvariant();
            if (modules[target].Link(reverse) == null)
            {
                Add(target, new LinkDef
                {
                    Name = reverse,
                    Kind = LinkKind.ManyToMany,
                    TargetModule = module,
                    Table = table,
                    ThisColumn = otherColumn,
                    OtherColumn = thisColumn,
                    Relationship = table
                });
            }
        }

        /// <summary>Declares a one-to-many relationship (the related table holds the id) and its reverse (many-to-one).</summary>
        private static void OneToMany(string module, string link, string target, string reverse, string column, string role)
        {
            var relationship = modules[module].Table + "_" + modules[target].Table;
            Add(module, new LinkDef
            {
                Name = link,
                Kind = LinkKind.Children,
                TargetModule = target,
                ThisColumn = column,
                RoleColumn = role == null ? null : "parent_type",
                RoleValue = role,
                Relationship = relationship
            });
            Add(target, new LinkDef
            {
                Name = reverse,
                Kind = LinkKind.Parent,
                TargetModule = module,
                ThisColumn = column,
                RoleColumn = role == null ? null : "parent_type",
                RoleValue = role,
                Relationship = relationship
            });
        }
    }
}
