// Stand-in for the SugarCRM server: SugarCRM splices the client's query strings into the WHERE (and ORDER BY)
// of a MySQL SELECT. This stand-in runs SQLite, so it translates what the add-in's fragments need of MySQL:
// string literals with backslash escapes, and LIKE / UPPER / LOWER as MySQL compares text.
using System;
using System.Collections.Concurrent;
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
        private static readonly ConcurrentDictionary<string, Regex> likeCache = new ConcurrentDictionary<string, Regex>();

        /// <summary>
        /// Translates a MySQL WHERE or ORDER BY fragment to SQLite: string literals in single or double quotes with
        /// MySQL's escapes ('' and \' \\ \n …) become SQLite literals. A second statement (';') is refused, as MySQL refuses it.
        /// </summary>
        public static string Rewrite(string fragment)
        {
            if (string.IsNullOrEmpty(fragment))
            {
                return fragment;
            }

            var sb = new StringBuilder(fragment.Length + 16);
            int i = 0;
            while (i < fragment.Length)
            {
                char c = fragment[i];
                if (c == '\'' || c == '"')
                {
                    var literal = ReadString(fragment, ref i, c);
                    sb.Append('\'').Append(literal.Replace("'", "''")).Append('\'');
                    continue;
                }
                if (c == ';')
                {
                    throw new DialectException("a query must be one statement (';' is not allowed)");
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
                        case 'n': value.Append('\n'); break;
                        case 'r': value.Append('\r'); break;
                        case 't': value.Append('\t'); break;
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

        /// <summary>Registers MySQL's LIKE (case-insensitive, '\' escapes) and a Unicode UPPER / LOWER.</summary>
        public static void Register(SqliteConnection connection)
        {
            connection.CreateFunction("like", (string pattern, string value) => Like(value, pattern, '\\'), true);
            connection.CreateFunction("like", (string pattern, string value, string escape) =>
                Like(value, pattern, string.IsNullOrEmpty(escape) ? '\\' : escape[0]), true);
            connection.CreateFunction("upper", (string value) => value?.ToUpperInvariant(), true);
            connection.CreateFunction("lower", (string value) => value?.ToLowerInvariant(), true);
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
    }
}
