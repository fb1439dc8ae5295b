// Stand-in for the SugarCRM server: SugarCRM splices the client's query strings into the WHERE (and ORDER BY)
// of a MySQL SELECT. This stand-in runs SQLite, so it translates what differs in a MySQL fragment and registers
// SQLite functions for the MySQL-only ones.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SugarCrmStandIn
{
    public sealed class DialectException : Exception
    {
        public DialectException(string message)
            : base(message)
        {
        }
    }

    public static class MySqlDialect
    {
        private const string DbFormat = "yyyy-MM-dd HH:mm:ss";

        // Functions whose names are SQLite keywords or that take MySQL's INTERVAL syntax.
        private static readonly Dictionary<string, string> renamed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "LEFT", "mysql_left" },
            { "RIGHT", "mysql_right" },
            { "IF", "mysql_if" },
            { "DATE_ADD", "mysql_date_add" },
            { "ADDDATE", "mysql_date_add" },
            { "DATE_SUB", "mysql_date_sub" },
            { "SUBDATE", "mysql_date_sub" }
        };

        private static readonly ConcurrentDictionary<string, Regex> likeCache = new ConcurrentDictionary<string, Regex>();

        /// <summary>
        /// Translates a MySQL WHERE or ORDER BY fragment to SQLite: string literals with backslash escapes or double quotes,
        /// '#' comments, '||' and '&amp;&amp;' as OR and AND, '&lt;=&gt;', INTERVAL n UNIT, and function names that SQLite
        /// reserves. A second statement (';') is refused, as MySQL refuses it.
        /// </summary>
        public static string Rewrite(string fragment)
        {
            if (string.IsNullOrEmpty(fragment))
            {
                return fragment;
            }

            var s = fragment;
            var sb = new StringBuilder(s.Length + 16);
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\'' || c == '"')
                {
                    var literal = ReadString(s, ref i, c);
                    sb.Append('\'').Append(literal.Replace("'", "''")).Append('\'');
                    continue;
                }
                if (c == '`')
                {
                    int end = s.IndexOf('`', i + 1);
                    if (end < 0)
                    {
                        throw new DialectException("unterminated identifier");
                    }
                    sb.Append('"').Append(s, i + 1, end - i - 1).Append('"');
                    i = end + 1;
                    continue;
                }
                if (c == ';')
                {
                    throw new DialectException("a query must be one statement (';' is not allowed)");
                }
                if (c == '#' || (c == '-' && i + 2 < s.Length && s[i + 1] == '-' && char.IsWhiteSpace(s[i + 2])))
                {
                    while (i < s.Length && s[i] != '\n')
                    {
                        i++;
                    }
                    continue;
                }
                if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                    sb.Append(' ');
                    continue;
                }
                if (c == '|' && i + 1 < s.Length && s[i + 1] == '|')
                {
                    sb.Append(" OR ");
                    i += 2;
                    continue;
                }
                if (c == '&' && i + 1 < s.Length && s[i + 1] == '&')
                {
                    sb.Append(" AND ");
                    i += 2;
                    continue;
                }
                if (c == '<' && i + 2 < s.Length && s[i + 1] == '=' && s[i + 2] == '>')
                {
                    sb.Append(" IS ");
                    i += 3;
                    continue;
                }
                if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$'))
                    {
                        i++;
                    }
                    var word = s.Substring(start, i - start);
                    bool qualified = start > 0 && s[start - 1] == '.';
                    if (!qualified && string.Equals(word, "INTERVAL", StringComparison.OrdinalIgnoreCase))
                    {
                        sb.Append(ReadInterval(s, ref i));
                        continue;
                    }
                    string replacement;
                    if (!qualified && NextIsParen(s, i) && renamed.TryGetValue(word, out replacement))
                    {
                        sb.Append(replacement);
                    }
                    else
                    {
                        sb.Append(word);
                    }
                    continue;
                }
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }

        /// <summary>Reads a MySQL string literal starting at the quote and returns its value.</summary>
        private static string ReadString(string s, ref int i, char quote)
        {
            var value = new StringBuilder();
            i++;
            while (true)
            {
                if (i >= s.Length)
                {
                    throw new DialectException("unterminated string literal");
                }
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char e = s[i + 1];
                    switch (e)
                    {
                        case '0': value.Append('\0'); break;
                        case 'b': value.Append('\b'); break;
                        case 'n': value.Append('\n'); break;
                        case 'r': value.Append('\r'); break;
                        case 't': value.Append('\t'); break;
                        case 'Z': value.Append('\x1a'); break;
                        // MySQL keeps the backslash of \% and \_ so that LIKE sees them escaped.
                        case '%': value.Append("\\%"); break;
                        case '_': value.Append("\\_"); break;
                        default: value.Append(e); break;
                    }
                    i += 2;
                    continue;
                }
                if (c == quote)
                {
                    if (i + 1 < s.Length && s[i + 1] == quote)
                    {
                        value.Append(quote);
                        i += 2;
                        continue;
                    }
                    i++;
                    return value.ToString();
                }
                value.Append(c);
                i++;
            }
        }

        /// <summary>INTERVAL expr UNIT → expr, 'UNIT' (the arguments of mysql_date_add / mysql_date_sub).</summary>
        private static string ReadInterval(string s, ref int i)
        {
            var m = Regex.Match(s.Substring(i), @"^\s*('[^']*'|-?\d+(?:\.\d+)?)\s+([A-Za-z_]+)");
            if (!m.Success)
            {
                throw new DialectException("INTERVAL must be followed by a number and a unit");
            }
            i += m.Length;
            return m.Groups[1].Value + ", '" + m.Groups[2].Value.ToUpperInvariant() + "'";
        }

        private static bool NextIsParen(string s, int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
            {
                i++;
            }
            return i < s.Length && s[i] == '(';
        }

        /// <summary>Registers MySQL's LIKE (case-insensitive, '\' escapes) and the MySQL functions SQLite lacks.</summary>
        public static void Register(SqliteConnection connection)
        {
            connection.CreateFunction("like", (string pattern, string value) => Like(value, pattern, '\\'), true);
            connection.CreateFunction("like", (string pattern, string value, string escape) =>
                Like(value, pattern, string.IsNullOrEmpty(escape) ? '\\' : escape[0]), true);
            connection.CreateFunction("regexp", (string pattern, string value) =>
                pattern == null || value == null ? (long?)null : Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase) ? 1L : 0L, true);
            connection.CreateFunction("upper", (string value) => value?.ToUpperInvariant(), true);
            connection.CreateFunction("lower", (string value) => value?.ToLowerInvariant(), true);
            connection.CreateFunction("ucase", (string value) => value?.ToUpperInvariant(), true);
            connection.CreateFunction("lcase", (string value) => value?.ToLowerInvariant(), true);
            connection.CreateFunction("char_length", (string value) => value == null ? (long?)null : value.Length, true);
            connection.CreateFunction("now", () => DateTime.UtcNow.ToString(DbFormat, CultureInfo.InvariantCulture), false);
            connection.CreateFunction("sysdate", () => DateTime.UtcNow.ToString(DbFormat, CultureInfo.InvariantCulture), false);
            connection.CreateFunction("utc_timestamp", () => DateTime.UtcNow.ToString(DbFormat, CultureInfo.InvariantCulture), false);
            connection.CreateFunction("curdate", () => DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), false);
            connection.CreateFunction("utc_date", () => DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), false);
            connection.CreateFunction("concat", (object[] args) => Concat(null, args), true);
            connection.CreateFunction("concat_ws", (object[] args) =>
                args.Length == 0 || args[0] == null ? null : Concat(Convert.ToString(args[0], CultureInfo.InvariantCulture), args, 1), true);
            connection.CreateFunction("mysql_left", (string value, long n) =>
                value == null ? null : value.Substring(0, (int)Math.Max(0, Math.Min(n, value.Length))), true);
            connection.CreateFunction("mysql_right", (string value, long n) =>
                value == null ? null : value.Substring(value.Length - (int)Math.Max(0, Math.Min(n, value.Length))), true);
            connection.CreateFunction("mysql_if", (object condition, object then, object otherwise) => IsTrue(condition) ? then : otherwise, true);
            connection.CreateFunction("isnull", (object value) => value == null ? 1L : 0L, true);
            connection.CreateFunction("locate", (string needle, string haystack) => Locate(needle, haystack, 1), true);
            connection.CreateFunction("locate", (string needle, string haystack, long start) => Locate(needle, haystack, start), true);
            connection.CreateFunction("year", (string value) => Part(value, d => d.Year), true);
            connection.CreateFunction("month", (string value) => Part(value, d => d.Month), true);
            connection.CreateFunction("day", (string value) => Part(value, d => d.Day), true);
            connection.CreateFunction("dayofmonth", (string value) => Part(value, d => d.Day), true);
            connection.CreateFunction("hour", (string value) => Part(value, d => d.Hour), true);
            connection.CreateFunction("minute", (string value) => Part(value, d => d.Minute), true);
            connection.CreateFunction("datediff", (string a, string b) =>
            {
                DateTime x, y;
                return TryParse(a, out x) && TryParse(b, out y) ? (long?)(x.Date - y.Date).TotalDays : null;
            }, true);
            connection.CreateFunction("unix_timestamp", () => DateTimeOffset.UtcNow.ToUnixTimeSeconds(), false);
            connection.CreateFunction("unix_timestamp", (string value) =>
            {
                DateTime d;
                return TryParse(value, out d) ? (long?)new DateTimeOffset(d, TimeSpan.Zero).ToUnixTimeSeconds() : null;
            }, true);
            connection.CreateFunction("from_unixtime", (long seconds) =>
                DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime.ToString(DbFormat, CultureInfo.InvariantCulture), true);
            connection.CreateFunction("mysql_date_add", (string value, double amount, string unit) => AddInterval(value, amount, unit), true);
            connection.CreateFunction("mysql_date_sub", (string value, double amount, string unit) => AddInterval(value, -amount, unit), true);
            connection.CreateFunction("date_format", (string value, string format) => DateFormat(value, format), true);
        }

        /// <summary>MySQL's LIKE: '%' and '_' wildcards, an escape character, case-insensitive comparison.</summary>
        public static long? Like(string value, string pattern, char escape)
        {
            if (value == null || pattern == null)
            {
                return null;
            }
            var regex = likeCache.GetOrAdd(escape + pattern, _ =>
            {
                var sb = new StringBuilder("^");
                for (int i = 0; i < pattern.Length; i++)
                {
                    char c = pattern[i];
                    if (c == escape && i + 1 < pattern.Length)
                    {
                        sb.Append(Regex.Escape(pattern[++i].ToString()));
                    }
                    else if (c == '%')
                    {
                        sb.Append(".*");
                    }
                    else if (c == '_')
                    {
                        sb.Append('.');
                    }
                    else
                    {
                        sb.Append(Regex.Escape(c.ToString()));
                    }
                }
                sb.Append('$');
                return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);
            });
            return regex.IsMatch(value) ? 1L : 0L;
        }

        private static string Concat(string separator, object[] args, int from = 0)
        {
            var parts = new List<string>();
            for (int i = from; i < args.Length; i++)
            {
                if (args[i] == null)
                {
                    if (separator == null)
                    {
                        return null;
                    }
                    continue;
                }
                parts.Add(Convert.ToString(args[i], CultureInfo.InvariantCulture));
            }
            return string.Join(separator ?? string.Empty, parts);
        }

        private static bool IsTrue(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is string text)
            {
                double number;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }

        private static long? Locate(string needle, string haystack, long start)
        {
            if (needle == null || haystack == null)
            {
                return null;
            }
            if (start < 1 || start > haystack.Length + 1)
            {
                return 0;
            }
            return haystack.IndexOf(needle, (int)start - 1, StringComparison.OrdinalIgnoreCase) + 1;
        }

        private static bool TryParse(string value, out DateTime result)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result);
        }

        private static long? Part(string value, Func<DateTime, int> part)
        {
            DateTime d;
            return TryParse(value, out d) ? part(d) : (long?)null;
        }

        private static string AddInterval(string value, double amount, string unit)
        {
            DateTime d;
            if (!TryParse(value, out d))
            {
                return null;
            }
            bool dateOnly = value.Trim().Length <= 10;
            switch ((unit ?? string.Empty).ToUpperInvariant())
            {
                case "SECOND": d = d.AddSeconds(amount); dateOnly = false; break;
                case "MINUTE": d = d.AddMinutes(amount); dateOnly = false; break;
                case "HOUR": d = d.AddHours(amount); dateOnly = false; break;
                case "DAY": d = d.AddDays(amount); break;
                case "WEEK": d = d.AddDays(7 * amount); break;
                case "MONTH": d = d.AddMonths((int)amount); break;
                case "YEAR": d = d.AddYears((int)amount); break;
                default: return null;
            }
            return d.ToString(dateOnly ? "yyyy-MM-dd" : DbFormat, CultureInfo.InvariantCulture);
        }

        private static string DateFormat(string value, string format)
        {
            DateTime d;
            if (format == null || !TryParse(value, out d))
            {
                return null;
            }
            var sb = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] != '%' || i + 1 >= format.Length)
                {
                    sb.Append(format[i]);
                    continue;
                }
                char f = format[++i];
                switch (f)
                {
                    case 'Y': sb.Append(d.ToString("yyyy", CultureInfo.InvariantCulture)); break;
                    case 'y': sb.Append(d.ToString("yy", CultureInfo.InvariantCulture)); break;
                    case 'm': sb.Append(d.ToString("MM", CultureInfo.InvariantCulture)); break;
                    case 'c': sb.Append(d.Month.ToString(CultureInfo.InvariantCulture)); break;
                    case 'd': sb.Append(d.ToString("dd", CultureInfo.InvariantCulture)); break;
                    case 'e': sb.Append(d.Day.ToString(CultureInfo.InvariantCulture)); break;
                    case 'H': sb.Append(d.ToString("HH", CultureInfo.InvariantCulture)); break;
                    case 'h': case 'I': sb.Append(d.ToString("hh", CultureInfo.InvariantCulture)); break;
                    case 'i': sb.Append(d.ToString("mm", CultureInfo.InvariantCulture)); break;
                    case 's': case 'S': sb.Append(d.ToString("ss", CultureInfo.InvariantCulture)); break;
                    case 'p': sb.Append(d.Hour < 12 ? "AM" : "PM"); break;
                    case 'T': sb.Append(d.ToString("HH:mm:ss", CultureInfo.InvariantCulture)); break;
                    case 'M': sb.Append(d.ToString("MMMM", CultureInfo.InvariantCulture)); break;
                    case 'b': sb.Append(d.ToString("MMM", CultureInfo.InvariantCulture)); break;
                    case 'W': sb.Append(d.DayOfWeek.ToString()); break;
                    case '%': sb.Append('%'); break;
                    default: sb.Append(f); break;
                }
            }
            return sb.ToString();
        }
    }
}
