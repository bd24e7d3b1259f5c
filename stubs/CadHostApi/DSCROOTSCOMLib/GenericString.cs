// Stands in for the host's token table and substitution (DSCROOTSCOMLib.GenericString): tokens are known by
// name (addToken, setStringsArray) and given values (sAdd?Entry); create replaces each %Name or %Name% in the
// text with the token's value, the longest known name first. Unknown or unvalued tokens stay as written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DSCROOTSCOMLib
{
    public class GenericString
    {
        private readonly HashSet<string> m_tokens = new HashSet<string>();
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
        private StringArray m_strings;

        public void addToken(ref string name)
        {
            m_tokens.Add(name);
        }

        public void setStringsArray(StringArray strings)
        {
            m_strings = strings;
        }

        public void sAddSEntry(ref string name, ref string value, eEntry entry)
        {
            m_tokens.Add(name);
            m_values[name] = value ?? "";
        }

        public void sAddLEntry(ref string name, ref int value, eEntry entry)
        {
            m_tokens.Add(name);
            m_values[name] = value.ToString(CultureInfo.CurrentCulture);
        }

        public void sAddDEntry(ref string name, ref double value, eEntry entry, ref string format)
        {
            m_tokens.Add(name);
            m_values[name] = string.IsNullOrEmpty(format) ? value.ToString(CultureInfo.CurrentCulture) : value.ToString(format, CultureInfo.CurrentCulture);
        }

        public void create(StringWrap text)
        {
            string s = text.text;
            if (string.IsNullOrEmpty(s)) return;
            var result = new StringBuilder();
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == '%')
                {
                    string best = null;
                    foreach (string name in m_values.Keys)
                        if (name.Length > 0 && string.CompareOrdinal(s, i + 1, name, 0, name.Length) == 0 && (best == null || name.Length > best.Length))
                            best = name;
                    if (best != null)
                    {
                        result.Append(m_values[best]);
                        i += 1 + best.Length;
                        if (i < s.Length && s[i] == '%') i++;
                        continue;
                    }
                }
                result.Append(s[i]);
                i++;
            }
            text.text = result.ToString();
        }
    }
}
