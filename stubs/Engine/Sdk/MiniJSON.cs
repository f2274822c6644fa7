// Stand-in for MiniJSON and its MiniJsonExtensions helpers: JSON text <-> Hashtable/ArrayList/string/double/bool/null.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Parses JSON text: objects become Hashtable, arrays ArrayList, numbers double. Null when the text isn't valid JSON.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var p = new Parser(json);
            try
            {
                object value = p.Value();
                p.SkipSpace();
                return p.AtEnd ? value : null;
            }
            catch (FormatException) { return null; }
        }

        /// <summary>Writes a value as JSON: IDictionary as an object, other IEnumerable (arrays, lists) as an array.</summary>
        public static string Serialize(object value)
        {
            var sb = new StringBuilder();
            Write(value, sb);
            return sb.ToString();
        }

        sealed class Parser
        {
            readonly string s;
            int i;
            public Parser(string s) { this.s = s; }
            public bool AtEnd => i >= s.Length;

            public void SkipSpace() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

            char Next()
            {
                SkipSpace();
                if (i >= s.Length) throw new FormatException("unexpected end");
                return s[i];
            }

            void Expect(char c) { if (Next() != c) throw new FormatException("expected " + c); i++; }

            public object Value()
            {
                char c = Next();
                switch (c)
                {
                    case '{': return Object();
                    case '[': return Array();
                    case '"': return String();
                    case 't': Word("true"); return true;
                    case 'f': Word("false"); return false;
                    case 'n': Word("null"); return null;
                    default:
                        if (c == '-' || char.IsDigit(c)) return Number();
                        throw new FormatException("unexpected " + c);
                }
            }

            void Word(string w)
            {
                if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) throw new FormatException("expected " + w);
                i += w.Length;
            }

            Hashtable Object()
            {
                var table = new Hashtable();
                i++;
                if (Next() == '}') { i++; return table; }
                while (true)
                {
                    if (Next() != '"') throw new FormatException("expected a key");
                    string key = String();
                    Expect(':');
                    table[key] = Value();
                    char c = Next();
                    i++;
                    if (c == '}') return table;
                    if (c != ',') throw new FormatException("expected , or }");
                }
            }

            ArrayList Array()
            {
                var list = new ArrayList();
                i++;
                if (Next() == ']') { i++; return list; }
                while (true)
                {
                    list.Add(Value());
                    char c = Next();
                    i++;
                    if (c == ']') return list;
                    if (c != ',') throw new FormatException("expected , or ]");
                }
            }

            string String()
            {
                var sb = new StringBuilder();
                i++;
                while (true)
                {
                    if (i >= s.Length) throw new FormatException("unterminated string");
                    char c = s[i++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    if (i >= s.Length) throw new FormatException("unterminated string");
                    char e = s[i++];
                    switch (e)
                    {
                        case '"': case '\\': case '/': sb.Append(e); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (i + 4 > s.Length) throw new FormatException("bad \\u escape");
                            sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            i += 4;
                            break;
                        default: throw new FormatException("bad escape");
                    }
                }
            }

            double Number()
            {
                int start = i;
                while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
                if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    throw new FormatException("bad number");
                return d;
            }
        }

        static void Write(object v, StringBuilder sb)
        {
            switch (v)
            {
                case null: sb.Append("null"); return;
                case string str: WriteString(str, sb); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case char ch: WriteString(ch.ToString(), sb); return;
                case float f: sb.Append(Real(f, f.ToString("R", CultureInfo.InvariantCulture))); return;
                case double d: sb.Append(Real(d, d.ToString("R", CultureInfo.InvariantCulture))); return;
                case decimal m: sb.Append(m.ToString(CultureInfo.InvariantCulture)); return;
                case Enum e: WriteString(e.ToString(), sb); return;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry en in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(en.Key.ToString(), sb);
                        sb.Append(':');
                        Write(en.Value, sb);
                    }
                    sb.Append('}');
                    return;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (object item in list)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(item, sb);
                    }
                    sb.Append(']');
                    return;
            }
            if (v is IConvertible c && IsInteger(c.GetTypeCode())) sb.Append(c.ToString(CultureInfo.InvariantCulture));
            else WriteString(v.ToString(), sb);
        }

        // JSON has no NaN or infinity: they are written as null.
        static string Real(double d, string text) => double.IsNaN(d) || double.IsInfinity(d) ? "null" : text;

        static bool IsInteger(TypeCode t) => t >= TypeCode.SByte && t <= TypeCode.UInt64;

        static void WriteString(string str, StringBuilder sb)
        {
            sb.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}

/// <summary>The MiniJSON helpers that src calls (global, as the callers import no namespace for them).</summary>
public static class MiniJsonExtensions
{
    /// <summary>The JSON object in the text as a Hashtable; null for null/empty text, invalid JSON or a non-object.</summary>
    public static Hashtable HashtableFromJson(this string json) => MiniJSON.Json.Deserialize(json) as Hashtable;

    public static string ToJson(this Hashtable obj) => MiniJSON.Json.Serialize(obj);

    /// <summary>As ToJson(Hashtable); the two flags (false, false at the one call site) change nothing in this stand-in.</summary>
    public static string ToJson(this Hashtable obj, bool flag1, bool flag2) => MiniJSON.Json.Serialize(obj);

    public static string ToJson(this ArrayList obj) => MiniJSON.Json.Serialize(obj);
    public static string ToJson(this IList obj) => MiniJSON.Json.Serialize(obj);
    public static string ToJson(this IDictionary obj) => MiniJSON.Json.Serialize(obj);
}
