/*
 * Caches, per beam name, a one-character profile type class looked up from the section's internal
 * name, in a static dictionary that lives for the whole process.
 */
using System.Collections.Generic;

namespace TorviTo
{
    internal class ProfileTypeClass
    {
        const string SEPARATOR = "#@§@#";

        static Dictionary<string, char> m_ProfTypeClassDictionary = new Dictionary<string, char>();

        private ProfileTypeClass()
        {

        }

        /// <summary>
        /// Only the first successful add per beam name is kept. The part after the separator is
        /// looked up through BomDbAccess, and only a one-character result is stored, so any other
        /// result leaves the name uncached and open to a later retry.
        /// </summary>
        public static void add(string _beamName, string sectionInternalName)
        {
            if (!m_ProfTypeClassDictionary.ContainsKey(_beamName))
            {
                string secIntClass, secIntName;
                if (splitSectionInternalName(sectionInternalName, out secIntClass, out secIntName))
                {
                    string profTypeClass = BomDbAccess.getProfileTypeClass(secIntName);
                    if (profTypeClass.Length == 1)
                    {
                        m_ProfTypeClassDictionary.Add(_beamName, profTypeClass[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached character as a string, or an empty string for an unknown beam name.
        /// </summary>
        public static string getClass(string _beamName)
        {
            string ret = "";
            char profTypeClass;
            if (m_ProfTypeClassDictionary.ContainsKey(_beamName))
            {
                if (m_ProfTypeClassDictionary.TryGetValue(_beamName, out profTypeClass))
                {
                    ret = profTypeClass.ToString();
                }
            }
            return ret;
        }

        /// <summary>
        /// Splits at the first separator, so "A#@§@#B" gives "A" and "B"; without a separator both
        /// outputs are empty and false is returned.
        /// </summary>
        public static bool splitSectionInternalName(string sectionInternalName, out string secIntClass, out string secIntName)
        {
            secIntClass = "";
            secIntName = "";

            int ix = sectionInternalName.IndexOf(SEPARATOR);
            if (-1 < ix)
            {
                secIntClass = sectionInternalName.Substring(0, ix);
                secIntName = sectionInternalName.Substring(ix + SEPARATOR.Length);

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
