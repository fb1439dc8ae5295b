// Stand-in for the SugarCRM server: its database. One SQLite connection (a file or ":memory:") shared by all
// requests under one lock, with SugarCRM's tables (see Schema.cs) and a few tables of the stand-in's own
// (stand_in_*: sessions, access rules, settings, attached files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SugarCrmStandIn
{
    public sealed class Row : Dictionary<string, object>
    {
        public Row()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public string Text(string column)
        {
            object value;
            return TryGetValue(column, out value) ? Store.Format(value) : null;
        }
    }

    public sealed class Store : IDisposable
    {
        public const string DbFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly SqliteConnection connection;

        public Store(string path)
        {
            // An empty file (Path.GetTempFileName) counts as new too.
            IsNew = path == ":memory:" || !File.Exists(path) || new FileInfo(path).Length == 0;
            var builder = new SqliteConnectionStringBuilder { DataSource = path };
            connection = new SqliteConnection(builder.ToString());
            connection.Open();
            MySqlDialect.Register(connection);
            Execute("PRAGMA foreign_keys = OFF");
            CreateSchema();
        }

        /// <summary>The database did not exist before: the seed goes into it.</summary>
        public bool IsNew { get; }

        /// <summary>Every request holds this while it works with the database.</summary>
        public object Gate { get; } = new object();

        public static string Now()
        {
            return DateTime.UtcNow.ToString(DbFormat, CultureInfo.InvariantCulture);
        }

        public static string NewId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>A database value as the API returns it: text, "" for NULL, invariant numbers.</summary>
        public static string Format(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            if (value is double d)
            {
                return d.ToString("0.##########", CultureInfo.InvariantCulture);
            }
            if (value is byte[] bytes)
            {
                return Convert.ToBase64String(bytes);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public List<Row> Query(string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = Command(sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                var rows = new List<Row>();
                while (reader.Read())
                {
                    var row = new Row();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        var name = reader.GetName(i);
                        if (!row.ContainsKey(name))
                        {
                            row[name] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                    }
                    rows.Add(row);
                }
                return rows;
            }
        }

        public object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = Command(sql, parameters))
            {
                var value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        public int Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = Command(sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public SqliteTransaction Begin()
        {
            return connection.BeginTransaction();
        }

        /// <summary>Inserts a row; values by column name.</summary>
        public void Insert(string table, IDictionary<string, object> values)
        {
            var names = values.Keys.ToList();
            var sql = "INSERT INTO " + table + " (" + string.Join(", ", names) + ") VALUES ("
                + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")";
            Execute(sql, names.Select((n, i) => ("@p" + i, values[n])).ToArray());
        }

        /// <summary>Updates the row with this id; values by column name.</summary>
        public void Update(string table, string id, IDictionary<string, object> values)
        {
            if (values.Count == 0)
            {
                return;
            }
            var names = values.Keys.ToList();
            var sql = "UPDATE " + table + " SET " + string.Join(", ", names.Select((n, i) => n + " = @p" + i)) + " WHERE id = @id";
            var parameters = names.Select((n, i) => ("@p" + i, values[n])).ToList();
            parameters.Add(("@id", id));
            Execute(sql, parameters.ToArray());
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        private SqliteCommand Command(string sql, (string Name, object Value)[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
            {
                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            }
            return command;
        }

        private void CreateSchema()
        {
            var sql = new StringBuilder();
            foreach (var module in Schema.Modules)
            {
                sql.Append(CreateTable(module.Table, module.Columns));
            }
            foreach (var table in Schema.LinkTables)
            {
                sql.Append(CreateTable(table.Name, table.Columns));
                foreach (var column in table.Indexed)
                {
                    sql.AppendFormat("CREATE INDEX IF NOT EXISTS idx_{0}_{1} ON {0} ({1}, deleted);\n", table.Name, column);
                }
            }
            sql.Append("CREATE INDEX IF NOT EXISTS idx_email_addresses_caps ON email_addresses (email_address_caps, deleted);\n");
            sql.Append("CREATE INDEX IF NOT EXISTS idx_users_user_name ON users (user_name);\n");
            sql.Append("CREATE TABLE IF NOT EXISTS stand_in_sessions (id TEXT PRIMARY KEY, user_id TEXT NOT NULL, "
                + "application TEXT, language TEXT, date_created TEXT, date_last_used TEXT, ended INTEGER NOT NULL DEFAULT 0);\n");
            sql.Append("CREATE TABLE IF NOT EXISTS stand_in_acl (user_id TEXT NOT NULL, module TEXT COLLATE NOCASE NOT NULL, "
                + "PRIMARY KEY (user_id, module));\n");
            sql.Append("CREATE TABLE IF NOT EXISTS stand_in_config (name TEXT PRIMARY KEY, value TEXT);\n");
            sql.Append("CREATE TABLE IF NOT EXISTS stand_in_files (id TEXT PRIMARY KEY, content BLOB);\n");
            Execute(sql.ToString());
        }

        private static string CreateTable(string name, IEnumerable<ColumnDef> columns)
        {
            var parts = columns.Select(c => c.Name == "id"
                ? "id TEXT COLLATE NOCASE PRIMARY KEY"
                : c.Name == "deleted" ? "deleted INTEGER NOT NULL DEFAULT 0" : c.Name + " " + c.SqlType);
            return "CREATE TABLE IF NOT EXISTS " + name + " (" + string.Join(", ", parts) + ");\n";
        }
    }
}
