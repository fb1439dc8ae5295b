// Part of the stand-in for Outlook/Office/VSTO (not the real product): evaluates Outlook (Jet) filter strings for Items.Find and Items.Restrict.

namespace OfficeStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Outlook's Jet filter syntax, the part the add-in writes:
    /// <code>
    /// filter  := or
    /// or      := and { OR and }
    /// and     := not { AND not }
    /// not     := NOT not | "(" or ")" | clause
    /// clause  := "[" property "]" op literal
    /// op      := = | &lt;&gt; | &lt; | &lt;= | &gt; | &gt;=
    /// literal := 'text' ('' inside is ') | "text" ("" inside is ") | a bare word or number (True, 2, ...)
    /// </code>
    /// The property is a built-in property of the item (by name, any case) or else one of its user properties; an item that
    /// has neither does not match. Text compares ignoring case. Dates: the literal is read in the current culture
    /// (as DateTime.ToString("g") writes it; the invariant culture is tried next) and both sides are cut to the minute.
    /// Yes/no, numbers and enumerations compare by value. "@SQL=" (DASL) filters are not supported (COMException).
    /// </summary>
    internal static class ItemFilter
    {
        internal static readonly IComparer<object> SortComparer = new KeyComparer();

        internal static Func<OutlookItem, bool> Parse(string filter)
        {
            if (filter == null || filter.Trim().Length == 0)
            {
                throw OutlookErrors.Condition("Cannot parse condition: the filter is empty.");
            }

            if (filter.TrimStart().StartsWith("@SQL=", StringComparison.OrdinalIgnoreCase))
            {
                throw OutlookErrors.Condition("The stand-in does not support DASL (@SQL=) filters: " + filter);
            }

            Parser parser = new Parser(filter);
            Func<OutlookItem, bool> result = parser.ParseOr();
            parser.ExpectEnd();
            return result;
        }

        /// <summary>The value that Sort orders by; null when the item has no such property.</summary>
        internal static object SortKey(OutlookItem item, string property)
        {
            object value;
            return item.TryGetFilterValue(property, out value) ? value : null;
        }

        private static bool Evaluate(OutlookItem item, string property, string op, string literal)
        {
            object value;
            if (!item.TryGetFilterValue(property, out value))
            {
                // A name that is neither a built-in nor a user property gives no match here.
                // Outlook instead raises an error for a property it does not know.
                return false;
            }

            int? comparison = Compare(value, literal);
            if (comparison == null)
            {
                return false;
            }

            int c = comparison.Value;
            switch (op)
            {
                case "=":
                    return c == 0;
                case "<>":
                    return c != 0;
                case "<":
                    return c < 0;
                case "<=":
                    return c <= 0;
                case ">":
                    return c > 0;
                case ">=":
                    return c >= 0;
                default:
                    return false;
            }
        }

        /// <summary>Compares an item's value with a literal; null when the literal cannot be read as the value's type.</summary>
        private static int? Compare(object value, string literal)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            if (value is string)
            {
                return string.Compare((string)value, literal, StringComparison.CurrentCultureIgnoreCase);
            }

            if (value is DateTime)
            {
                DateTime date;
                if (!TryParseDate(literal, out date))
                {
                    return null;
                }

                return ToMinute((DateTime)value).CompareTo(ToMinute(date));
            }

            if (value is bool)
            {
                bool flag;
                if (!TryParseBool(literal, out flag))
                {
                    return null;
                }

                return ((bool)value).CompareTo(flag);
            }

            if (value is Enum)
            {
                double number;
                if (TryParseNumber(literal, out number))
                {
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(number);
                }

                try
                {
                    object parsed = Enum.Parse(value.GetType(), literal.Trim(), true);
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(parsed, CultureInfo.InvariantCulture));
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }

            if (value is IConvertible)
            {
                double number;
                if (!TryParseNumber(literal, out number))
                {
                    return null;
                }

                return Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(number);
            }

            return null;
        }

        private static bool TryParseDate(string literal, out DateTime date)
        {
            return DateTime.TryParse(literal, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                || DateTime.TryParse(literal, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date);
        }

        private static bool TryParseBool(string literal, out bool flag)
        {
            string text = literal.Trim();
            if (bool.TryParse(text, out flag))
            {
                return true;
            }

            if (text.Equals("yes", StringComparison.OrdinalIgnoreCase) || text == "1" || text == "-1")
            {
                flag = true;
                return true;
            }

            if (text.Equals("no", StringComparison.OrdinalIgnoreCase) || text == "0")
            {
                flag = false;
                return true;
            }

            return false;
        }

        private static bool TryParseNumber(string literal, out double number)
        {
            return double.TryParse(literal, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                || double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private static DateTime ToMinute(DateTime value)
        {
            return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0);
        }

        private enum TokenKind
        {
            Property,
            Operator,
            Literal,
            Word,
            Open,
            Close,
            End
        }

        private struct Token
        {
            public TokenKind Kind;
            public string Text;
            public int Position;
        }

        private sealed class Parser
        {
            private readonly string text;
            private readonly List<Token> tokens = new List<Token>();
            private int index;

            public Parser(string text)
            {
                this.text = text;
                this.Tokenize();
            }

            public Func<OutlookItem, bool> ParseOr()
            {
                Func<OutlookItem, bool> left = this.ParseAnd();
                while (this.IsWord("OR"))
                {
                    this.index++;
                    Func<OutlookItem, bool> first = left;
                    Func<OutlookItem, bool> second = this.ParseAnd();
                    left = item => first(item) || second(item);
                }

                return left;
            }

            public void ExpectEnd()
            {
                if (this.Current.Kind != TokenKind.End)
                {
                    throw this.Error("unexpected \"" + this.Current.Text + "\"");
                }
            }

            private Token Current
            {
                get { return this.tokens[this.index]; }
            }

            private Func<OutlookItem, bool> ParseAnd()
            {
                Func<OutlookItem, bool> left = this.ParseNot();
                while (this.IsWord("AND"))
                {
                    this.index++;
                    Func<OutlookItem, bool> first = left;
                    Func<OutlookItem, bool> second = this.ParseNot();
                    left = item => first(item) && second(item);
                }

                return left;
            }

            private Func<OutlookItem, bool> ParseNot()
            {
                if (this.IsWord("NOT"))
                {
                    this.index++;
                    Func<OutlookItem, bool> inner = this.ParseNot();
                    return item => !inner(item);
                }

                if (this.Current.Kind == TokenKind.Open)
                {
                    this.index++;
                    Func<OutlookItem, bool> inner = this.ParseOr();
                    if (this.Current.Kind != TokenKind.Close)
                    {
                        throw this.Error("\")\" expected");
                    }

                    this.index++;
                    return inner;
                }

                return this.ParseClause();
            }

            private Func<OutlookItem, bool> ParseClause()
            {
                if (this.Current.Kind != TokenKind.Property)
                {
                    throw this.Error("a [property] expected");
                }

                string property = this.Current.Text;
                this.index++;
                if (this.Current.Kind != TokenKind.Operator)
                {
                    throw this.Error("a comparison operator expected");
                }

                string op = this.Current.Text;
                this.index++;
                if (this.Current.Kind != TokenKind.Literal && this.Current.Kind != TokenKind.Word)
                {
                    throw this.Error("a value expected");
                }

                string literal = this.Current.Text;
                this.index++;
                return item => Evaluate(item, property, op, literal);
            }

            private bool IsWord(string keyword)
            {
                return this.Current.Kind == TokenKind.Word && string.Equals(this.Current.Text, keyword, StringComparison.OrdinalIgnoreCase);
            }

            private System.Runtime.InteropServices.COMException Error(string what)
            {
                return OutlookErrors.Condition(string.Format(
                    CultureInfo.InvariantCulture,
                    "Cannot parse condition. Error at \"{0}\": {1}.",
                    this.text.Substring(Math.Min(this.Current.Position, this.text.Length)),
                    what));
            }

            private void Tokenize()
            {
                int i = 0;
                while (true)
                {
                    while (i < this.text.Length && char.IsWhiteSpace(this.text[i]))
                    {
                        i++;
                    }

                    if (i >= this.text.Length)
                    {
                        this.tokens.Add(new Token { Kind = TokenKind.End, Text = string.Empty, Position = i });
                        return;
                    }

                    int start = i;
                    char c = this.text[i];
                    if (c == '[')
                    {
                        int close = this.text.IndexOf(']', i + 1);
                        if (close < 0)
                        {
                            throw this.TokenError(start, "\"]\" expected");
                        }

                        this.tokens.Add(new Token { Kind = TokenKind.Property, Text = this.text.Substring(i + 1, close - i - 1).Trim(), Position = start });
                        i = close + 1;
                    }
                    else if (c == '\'' || c == '"')
                    {
                        StringBuilder value = new StringBuilder();
                        i++;
                        while (true)
                        {
                            if (i >= this.text.Length)
                            {
                                throw this.TokenError(start, "the quoted value is not closed");
                            }

                            if (this.text[i] == c)
                            {
                                if (i + 1 < this.text.Length && this.text[i + 1] == c)
                                {
                                    value.Append(c);
                                    i += 2;
                                    continue;
                                }

                                i++;
                                break;
                            }

                            value.Append(this.text[i]);
                            i++;
                        }

                        this.tokens.Add(new Token { Kind = TokenKind.Literal, Text = value.ToString(), Position = start });
                    }
                    else if (c == '(' || c == ')')
                    {
                        this.tokens.Add(new Token { Kind = c == '(' ? TokenKind.Open : TokenKind.Close, Text = c.ToString(), Position = start });
                        i++;
                    }
                    else if (c == '=' || c == '<' || c == '>')
                    {
                        string op = c.ToString();
                        if (i + 1 < this.text.Length && (c == '<' || c == '>') && (this.text[i + 1] == '=' || (c == '<' && this.text[i + 1] == '>')))
                        {
                            op += this.text[i + 1];
                        }

                        this.tokens.Add(new Token { Kind = TokenKind.Operator, Text = op, Position = start });
                        i += op.Length;
                    }
                    else
                    {
                        while (i < this.text.Length && !char.IsWhiteSpace(this.text[i]) && "[]()'\"=<>".IndexOf(this.text[i]) < 0)
                        {
                            i++;
                        }

                        this.tokens.Add(new Token { Kind = TokenKind.Word, Text = this.text.Substring(start, i - start), Position = start });
                    }
                }
            }

            private System.Runtime.InteropServices.COMException TokenError(int position, string what)
            {
                return OutlookErrors.Condition(string.Format(
                    CultureInfo.InvariantCulture,
                    "Cannot parse condition. Error at \"{0}\": {1}.",
                    this.text.Substring(position),
                    what));
            }
        }

        /// <summary>Orders sort keys: missing values first, text ignoring case, other values by their own order.</summary>
        private sealed class KeyComparer : IComparer<object>
        {
            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }

                string sx = x as string;
                string sy = y as string;
                if (sx != null || sy != null)
                {
                    return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
                }

                if (x.GetType() == y.GetType() && x is IComparable)
                {
                    return ((IComparable)x).CompareTo(y);
                }

                return string.Compare(x.GetType().FullName, y.GetType().FullName, StringComparison.Ordinal);
            }
        }
    }
}
