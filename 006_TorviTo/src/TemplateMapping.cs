/*
 * Loads template mapping rows from the add-in's mapping table and answers two questions about
 * them. It finds the mapping value at a given level for a kernel, and whether a run name is a
 * mapping field. Rows are cached in a static array on first access and never reloaded, so later
 * changes to the table go unseen within the same process.
 */
using System;
using DotNetRoots.DatabaseAccess;
using System.Data;


namespace TorviTo
{
    public class TemplateMappingItem
    {
        private string m_RunName;
        private string m_Kernel;
        private string m_Values;

        public TemplateMappingItem(string _RunName, string _Kernel, string _Values)
        {
            m_RunName = _RunName;
            m_Kernel = _Kernel;
            m_Values = _Values;
        }

        public string RunName
        {
            get
            {
                return m_RunName;
            }
        }

        public string Kernel
        {
            get
            {
                return m_Kernel;
            }
        }

        public string Values
        {
            get
            {
                return m_Values;
            }
        }
    }




    public static class TemplateMapping
    {
        private static TemplateMappingItem[] m_MappingItems;

        public static TemplateMappingItem[] MappingItems
        {
            get
            {
                // Loads on first access only; null database columns become empty strings, so every
                // item's properties are non-null.
                if (m_MappingItems == null)
                {
                    DataTable mapping = AstorCurrentAddIn.Instance.getTemplateMappingTable();
                    m_MappingItems = new TemplateMappingItem[mapping.Rows.Count];

                    int i = 0;

                    string strRunName;
                    string strKernel;
                    string strValues;
                    
                    foreach (DataRow mappItem in mapping.Rows)
                    {
                        strRunName = "";
                        if (!mappItem.IsNull("RunName")) strRunName = (string)mappItem["RunName"];
                        strKernel = "";
                        if (!mappItem.IsNull("Kernel")) strKernel = (string) mappItem["Kernel"];
                        strValues = "";
                        if (!mappItem.IsNull("Values")) strValues = (string) mappItem["Values"];

                        m_MappingItems[i] = new TemplateMappingItem(strRunName, strKernel, strValues);
                        i++;
                    }
                }
                return m_MappingItems;
            }
        }

        public static string FindMappingValue(string _strKernel, int level)
        {
            string values = "";
            string strMatch = "";
            foreach(TemplateMappingItem item in MappingItems)
            {
                // The first row whose kernel matches case-insensitively wins. With no match,
                // values stays empty and the result is an empty string.
                if (String.Compare(item.Kernel, _strKernel, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    values = item.Values;
                    break;
                }
            }
            // Splitting on <Key> leaves the text before the first key at index 0, which is why
            // level + 1 is used below. Example: <Mapping><Key>A</Key><Key>B</Key></Mapping> cleans
            // to "", "A", "B", so level 0 gives A, level 1 gives B and level 2 gives an empty
            // string.
            string[] matches = values.Split(new string[]{"<Key>"}, StringSplitOptions.None);
            for (int i = 0; i < matches.Length;i++ ) 
            {
                matches[i] = matches[i].Replace("<Mapping>","");
                matches[i] = matches[i].Replace("</Mapping>","");
                matches[i] = matches[i].Replace("<Key>","");
                matches[i] = matches[i].Replace("</Key>","");
                matches[i] = matches[i].Replace("\n", "");
                matches[i] = matches[i].Replace("\r", "");
                matches[i] = matches[i].Replace("\a", "");
            }
            if (level + 1 < matches.Length)
            {
                strMatch = matches[level + 1];
            }
            return strMatch;
        }

        public static bool isMappingField(string mappRunName)
        {
            foreach(TemplateMappingItem item in MappingItems)
            {
                // Unlike the kernel lookup, run names are compared exactly and case-sensitively.
                if ( mappRunName == item.RunName )
                    return true;
            }
            return false;
        }


    }
}
