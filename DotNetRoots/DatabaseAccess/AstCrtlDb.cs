using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The control database: the localised prompts of the user interface (GUI_PRP) and of the
    /// program's messages and reports (UPS_PRP), each a table of ID and Text.
    /// </summary>
    public class AstCrtlDb : DatabaseAccessBasis
    {
        private static AstCrtlDb s_instance;

        private AstCrtlDb() : base("AstorControl")
        {
        }

        public static AstCrtlDb Instance
        {
            get { return s_instance ?? (s_instance = new AstCrtlDb()); }
        }

        public string readGUI_PRP(int id)
        {
            return ReadPrompt("GUI_PRP", id);
        }

        public string readUPS_PRP(int id)
        {
            return ReadPrompt("UPS_PRP", id);
        }

        /// <summary>The prompt's text, or an empty string where the table has no such prompt or can't be read.</summary>
        private string ReadPrompt(string tableName, int id)
        {
            try
            {
                foreach (DataRow row in ReadTable(tableName).Select("ID = " + id))
                    return Convert.ToString(row["Text"]);
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }
    }
}
