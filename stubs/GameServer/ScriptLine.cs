// Stand-in for the game's servers: one line of the answer script (on request N send message M
// with these fields). It computes nothing of the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GameServer
{
    /// <summary>
    /// <c>on &lt;requestId&gt; send &lt;messageId&gt; [type:value ...]</c>, or <c>on connect send ...</c>.
    /// Types: int, long, byte, bool, float, short, ushort, string (quote with "" to hold spaces).
    /// </summary>
    public class ScriptLine
    {
        /// <summary>The request id answered, or null for a push right after a client connects.</summary>
        public int? RequestId;
        public ushort MessageId;
        public object[] Fields;

        /// <summary>Parses a line; null for an empty or # line. Errors name the line number.</summary>
        public static ScriptLine Parse(string line, int lineNumber)
        {
            string trimmed = line.Trim();
            if (trimmed.Length == 0 || trimmed.StartsWith("#"))
            {
                return null;
            }
            try
            {
                List<string> words = Split(trimmed);
                if (words.Count < 4 || words[0] != "on" || words[2] != "send")
                {
                    throw new FormatException("expected 'on <requestId|connect> send <messageId> [type:value ...]'");
                }
                ScriptLine result = new ScriptLine();
                result.RequestId = words[1] == "connect" ? null : ushort.Parse(words[1], CultureInfo.InvariantCulture);
                result.MessageId = ushort.Parse(words[3], CultureInfo.InvariantCulture);
                List<object> fields = new List<object>();
                for (int i = 4; i < words.Count; i++)
                {
                    fields.Add(ParseField(words[i]));
                }
                result.Fields = fields.ToArray();
                return result;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                throw new FormatException("Script line " + lineNumber + ": " + e.Message + " in: " + line, e);
            }
        }

        private static object ParseField(string word)
        {
            int colon = word.IndexOf(':');
            if (colon < 0)
            {
                throw new FormatException("field '" + word + "' is not type:value");
            }
            string type = word.Substring(0, colon);
            string value = word.Substring(colon + 1);
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (type)
            {
                case "int": return int.Parse(value, c);
                case "long": return long.Parse(value, c);
                case "byte": return byte.Parse(value, c);
                case "short": return short.Parse(value, c);
                case "ushort": return ushort.Parse(value, c);
                case "float": return float.Parse(value, c);
                case "string": return value;
                case "bool":
                    if (value != "true" && value != "false" && value != "1" && value != "0")
                    {
                        throw new FormatException("bool value '" + value + "' is not true/false/1/0");
                    }
                    return value == "true" || value == "1";
                default:
                    throw new FormatException("unknown field type '" + type + "'");
            }
        }

        /// <summary>Splits on spaces outside double quotes; quotes are dropped, \" and \\ escape.</summary>
        private static List<string> Split(string line)
        {
            if (Regex.Replace(line, Word, "").Trim().Length > 0)
            {
                throw new FormatException("unclosed quote");
            }
            List<string> words = new List<string>();
            foreach (Match m in Regex.Matches(line, Word))
            {
                words.Add(Regex.Replace(m.Value, Quoted, q => Regex.Replace(q.Groups[1].Value, @"\\(.)", "$1")));
            }
            return words;
        }

        private const string Quoted = @"""((?:[^""\\]|\\.)*)""";
        private const string Word = @"(?:""(?:[^""\\]|\\.)*""|[^\s""])+";
    }
}
