// Stands in for the host's list of strings co-class (DSCROOTSCOMLib.StringArrayClass).
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public class StringArrayClass : StringArray
    {
        private readonly List<string> m_items = new List<string>();

        public void setLength(int length)
        {
            if (length < m_items.Count) m_items.RemoveRange(length, m_items.Count - length);
            while (m_items.Count < length) m_items.Add("");
        }

        public void sAppend(ref string value) { m_items.Add(value); }
    }
}
