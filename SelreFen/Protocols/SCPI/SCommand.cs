/*
 * Compiles a command pattern into a case-insensitive header regex and a tree of parameter slots,
 * then tests received headers and parameter tokens against them. The constructor splits the
 * pattern at its first space. Each header node becomes a long-or-short alternation, and each
 * "#(...)" adds one capture group whose allowed values go into suffixSets in the same order.
 * MatchHeader reads those captures. MatchParameters tries the optional groups from all present
 * down to none; Collect flattens the slot tree for each choice, and Fit and FitSlot type each
 * token.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using SelreFen.Protocols.SCPI.ScpiListener;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A registered command: its pattern and its handler.
    /// </summary>
    /// <remarks>
    /// The header is written in long form (the short form runs to its last upper-case letter or digit);
    /// "[...]" marks an optional node or parameter group, "#(a,b)" a numeric suffix, "?" a query.
    /// A parameter slot is &lt;Numeric&gt;, &lt;Boolean&gt;, &lt;QuoteStr&gt;, &lt;UnquoStr&gt; or literals, joined by "|".
    /// </remarks>
    public class SCommand
    {
        /// <summary>
        /// A node is a run of letters, digits, "_" or "*". Group 2 holds the text inside "#(...)"
        /// when a suffix is declared.
        /// </summary>
        private static readonly Regex NodeRegex = new Regex(@"[A-Za-z0-9_*]+(#\(([^)]*)\))?");
        /// <summary>
        /// Group 1 is the number with its exponent and group 4 any trailing letters, taken as a
        /// unit. In "1e" the exponent has no digits, so "e" becomes the unit.
        /// </summary>
        private static readonly Regex NumberRegex = new Regex(@"^([+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?)([A-Za-z]*)$");

        private readonly Regex header;
        /// <summary>
        /// One entry per "#(...)" node, in pattern order; null means any suffix is allowed.
        /// </summary>
        private readonly List<int[]> suffixSets = new List<int[]>();
        /// <summary>
        /// The top-level parameter sequence: an int is an index into slots, and a
        /// List&lt;object&gt; is an optional group.
        /// </summary>
        private readonly List<object> parameters;
        /// <summary>
        /// The alternatives of each slot, split at "|", in the order the slots appear in the
        /// pattern.
        /// </summary>
        private readonly List<string[]> slots = new List<string[]>();
        /// <summary>
        /// Every optional group, with inner groups listed before the group that encloses them. A
        /// group's index is its bit in the MatchParameters mask.
        /// </summary>
        private readonly List<List<object>> groups = new List<List<object>>();

        public SCommand(string pattern, OnCommandEventHandler handler)
        {
            Pattern = pattern;
            Handler = handler;

            int blank = pattern.IndexOf(' ');
            string headerPattern = blank < 0 ? pattern : pattern.Substring(0, blank);
            string parameterPattern = blank < 0 ? string.Empty : pattern.Substring(blank + 1).Trim();

            // "?" is escaped first so it stays literal. NodeRegex matches neither the backslash
            // nor "?", so the escape survives the replacement.
            string regex = NodeRegex.Replace(headerPattern.Replace("?", "\\?"), m =>
            {
                string node = m.Value.Split('#')[0];
                // Both forms are upper-cased: "VOLTage" gives "VOLTAGE|VOLT", and the final regex
                // ignores case anyway.
                string alternatives = Regex.Escape(node.ToUpperInvariant()) + "|" + Regex.Escape(ShortForm(node).ToUpperInvariant());
                if (!m.Groups[1].Success)
                {
                    return "(?:" + alternatives + ")";
                }

                // "#(1,2)" gives {1,2}. An entry that is not an integer makes int.Parse throw
                // here, at registration.
                int[] set = Array.ConvertAll(m.Groups[2].Value.Split(','), s => int.Parse(s.Trim(), CultureInfo.InvariantCulture));
                // "#(-1)" on its own stores null, so any suffix passes.
                suffixSets.Add(set.Length == 1 && set[0] == -1 ? null : set);
                // This is the only capturing group; everything else uses "(?:". That keeps capture
                // i+1 lined up with suffixSets[i].
                return "(?:" + alternatives + ")(-?\\d+)?";
            });
            // Brackets become optional non-capturing groups only after the nodes are replaced, so
            // the inserted text holds no brackets to rewrite. Example: "MEASure:VOLTage#(1,2)?"
            // becomes ^(?:MEASURE|MEAS):(?:VOLTAGE|VOLT)(-?\d+)?\?$.
            header = new Regex("^" + regex.Replace("[", "(?:").Replace("]", ")?") + "$", RegexOptions.IgnoreCase);

            int position = 0;
            // Parsing fills slots and groups as a side effect; both must be complete before any
            // match is tried.
            parameters = ParseSequence(parameterPattern, ref position);
        }

        /// <summary>
        /// The pattern the command was registered with.
        /// </summary>
        public string Pattern { get; private set; }

        /// <summary>
        /// The handler that runs the command.
        /// </summary>
        public OnCommandEventHandler Handler { get; private set; }

        /// <summary>
        /// The short form of a node or literal: the text up to its last character that is not lower case.
        /// </summary>
        public static string ShortForm(string node)
        {
            // Scans from the end. "MEASure" stops at the second "S" and gives "MEAS"; "*IDN" gives
            // itself.
            for (int i = node.Length - 1; i >= 0; i--)
            {
                if (!char.IsLower(node[i]))
                {
                    return node.Substring(0, i + 1);
                }
            }

            // With no upper-case letter, digit or symbol anywhere, including the empty string, the
            // node is its own short form.
            return node;
        }

        /// <summary>
        /// Whether a received header names this command; gives the numeric suffixes.
        /// </summary>
        internal bool MatchHeader(string receivedHeader, out int[] numericSuffix)
        {
            // Allocated before the match so the out value is set even when the header fails.
            numericSuffix = new int[suffixSets.Count];
            Match match = header.Match(receivedHeader);
            if (!match.Success)
            {
                return false;
            }

            for (int i = 0; i < suffixSets.Count; i++)
            {
                int[] set = suffixSets[i];
                Group group = match.Groups[i + 1];
                // A missing suffix defaults to 1 when 1 is allowed or any value is, and otherwise
                // to the first listed value: with #(2,3), "VOLT" gives 2.
                int value = group.Success ? int.Parse(group.Value, CultureInfo.InvariantCulture) : (set == null || Array.IndexOf(set, 1) >= 0 ? 1 : set[0]);
                // An explicit suffix outside the set rejects this command. With #(1,2), "VOLT5"
                // fails here, and the listener goes on to try later commands.
                if (set != null && Array.IndexOf(set, value) < 0)
                {
                    return false;
                }

                numericSuffix[i] = value;
            }

            return true;
        }

        /// <summary>
        /// Fits the received parameters into the pattern's slots; null when they do not fit.
        /// </summary>
        internal ParamInfo[] MatchParameters(string[] tokens, IList<UnitInfo> units)
        {
            // Every optional group present first, then fewer of them.
            for (int mask = (1 << groups.Count) - 1; mask >= 0; mask--)
            {
                // Example: "<Numeric>[,<Boolean>][,<QuoteStr>]" with tokens 5,1. Mask 3 has three
                // slots for two tokens. Mask 2 puts "1" in the QuoteStr slot and fails. Mask 1
                // fits Numeric and Boolean.
                List<int> active = new List<int>();
                // The first choice that fits wins. A mask that sets an inner group's bit while its
                // enclosing group's bit is off repeats the list of a smaller mask.
                Collect(parameters, mask, active);
                ParamInfo[] result = Fit(active, tokens, units);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        private ParamInfo[] Fit(List<int> active, string[] tokens, IList<UnitInfo> units)
        {
            // Extra tokens are allowed only when the last active slot accepts <UnquoStr>; they are
            // joined back into that slot.
            bool restInLast = active.Count > 0 && tokens.Length > active.Count
                && Array.IndexOf(slots[active[active.Count - 1]], "<UnquoStr>") >= 0;
            if (tokens.Length != active.Count && !restInLast)
            {
                return null;
            }

            // One entry per slot of the whole pattern, so a handler finds each parameter at a
            // fixed index. Slots left out stay Empty with an empty Value.
            ParamInfo[] result = new ParamInfo[slots.Count];
            for (int i = 0; i < slots.Count; i++)
            {
                result[i] = new ParamInfo { Value = string.Empty, Type = ParameterType.Empty };
            }

            for (int i = 0; i < active.Count; i++)
            {
                // Tokens arrive trimmed, so with two active slots the tokens A, b, c give the last
                // slot "b,c", without spaces.
                string token = i == active.Count - 1 && restInLast ? string.Join(",", tokens, i, tokens.Length - i) : tokens[i];
                ParamInfo info = FitSlot(slots[active[i]], token, units);
                if (info == null)
                {
                    return null;
                }

                result[active[i]] = info;
            }

            return result;
        }

        private static ParamInfo FitSlot(string[] alternatives, string token, IList<UnitInfo> units)
        {
            bool quoted = token.Length >= 2 && token[0] == '"' && token[token.Length - 1] == '"';
            foreach (string alternative in alternatives)
            {
                // The first pass tries literals only, so a literal such as "MAXimum" wins over
                // <Numeric> in the same slot whatever their order.
                if (alternative.StartsWith("<"))
                {
                    continue;
                }

                string literal = alternative.Trim('"');
                // A quoted literal is compared with the token's inner text and needs a quoted
                // token. A plain literal is compared with the raw token, so a quoted token never
                // matches it.
                string text = alternative.StartsWith("\"") ? (quoted ? token.Substring(1, token.Length - 2) : null) : token;
                if (text != null && (string.Equals(text, literal, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(text, ShortForm(literal), StringComparison.OrdinalIgnoreCase)))
                {
                    // Value is the literal as written, not as received: "max" against "MAXimum"
                    // gives "MAXimum".
                    return new ParamInfo { Value = alternative, Type = quoted ? ParameterType.String : ParameterType.Character };
                }
            }

            // The second pass tries the typed alternatives in the order they are listed.
            foreach (string alternative in alternatives)
            {
                switch (alternative)
                {
                    case "<Numeric>":
                    case "<Numerric>":
                        string number = ToNumber(token, units);
                        if (number != null)
                        {
                            return new ParamInfo { Value = number, Type = ParameterType.Numeric };
                        }

                        break;
                    case "<Boolean>":
                        // Only the text 0 or 1 passes; ON and OFF must be listed as literals.
                        if (token == "0" || token == "1")
                        {
                            return new ParamInfo { Value = token, Type = ParameterType.Boolean };
                        }

                        break;
                    case "<QuoteStr>":
                        if (quoted)
                        {
                            // The quotes are kept in Value.
                            return new ParamInfo { Value = token, Type = ParameterType.String };
                        }

                        break;
                    case "<UnquoStr>":
                        // Any non-empty token that does not start with a quote passes, digits
                        // included.
                        if (token.Length > 0 && !token.StartsWith("\""))
                        {
                            return new ParamInfo { Value = token, Type = ParameterType.UnquotedString };
                        }

                        break;
                }
            }

            return null;
        }

        private static string ToNumber(string token, IList<UnitInfo> units)
        {
            Match match = NumberRegex.Match(token);
            if (!match.Success)
            {
                return null;
            }

            string suffix = match.Groups[4].Value;
            if (suffix.Length == 0)
            {
                // With no unit the token comes back as sent, minus a leading "+": "+1.5e3" gives
                // "1.5e3".
                return token.TrimStart('+');
            }

            // The mantissa is scaled by the first unit whose name matches, ignoring case. A unit
            // "kHz" with Factor 1000 turns "2kHz" into "2000". An unknown unit returns null, so
            // the slot does not fit.
            foreach (UnitInfo unit in units)
            {
                if (string.Equals(unit.Unit, suffix, StringComparison.OrdinalIgnoreCase))
                {
                    double value = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * unit.Factor;
                    // "R" gives text that parses back to the same double under the invariant
                    // culture.
                    return value.ToString("R", CultureInfo.InvariantCulture);
                }
            }

            return null;
        }

        private void Collect(List<object> sequence, int mask, List<int> active)
        {
            // Depth-first walk: slot indexes keep pattern order. A group contributes only when its
            // bit is set, and its inner groups only through it. IndexOf finds the group by
            // reference.
            foreach (object element in sequence)
            {
                if (element is int)
                {
                    active.Add((int)element);
                }
                else if ((mask & (1 << groups.IndexOf((List<object>)element))) != 0)
                {
                    Collect((List<object>)element, mask, active);
                }
            }
        }

        /// <summary>
        /// Reads slots (their index in <see cref="slots"/>) and optional groups up to "]" or the end.
        /// </summary>
        private List<object> ParseSequence(string text, ref int position)
        {
            List<object> sequence = new List<object>();
            // A nested call stops at its closing "]" and leaves position on it; the caller then
            // steps past it.
            while (position < text.Length && text[position] != ']')
            {
                char c = text[position];
                if (c == ',' || c == ' ')
                {
                    position++;
                }
                else if (c == '[')
                {
                    position++;
                    List<object> group = ParseSequence(text, ref position);
                    position++;
                    groups.Add(group);
                    sequence.Add(group);
                }
                else
                {
                    StringBuilder atom = new StringBuilder();
                    // An atom runs to the next ",", "[" or "]". It is trimmed as a whole before
                    // being split at "|".
                    while (position < text.Length && ",[]".IndexOf(text[position]) < 0)
                    {
                        atom.Append(text[position++]);
                    }

                    slots.Add(atom.ToString().Trim().Split('|'));
                    // The sequence records the slot's index, which is also its place in the
                    // ParamInfo array that Fit builds.
                    sequence.Add(slots.Count - 1);
                }
            }

            return sequence;
        }
    }
}
