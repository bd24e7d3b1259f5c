using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The settings database: the program's default values, strings (Default_STR) and integers
    /// (Default_INT), by key or by group and name.
    /// </summary>
    public class AstorSettings : DatabaseAccessBasis
    {
        private static AstorSettings s_instance;

        private AstorSettings() : base("AstorSettings")
        {
        }

        public static AstorSettings Instance
        {
            get { return s_instance ?? (s_instance = new AstorSettings()); }
        }

        /// <summary>The value of a default text setting by its key, or "" where there is none.</summary>
        public string GetDefaultString(string key)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_STR WHERE Key = ?", key).Rows)
                return Convert.ToString(row[0]);
            return string.Empty;
        }

        /// <summary>The default string of the group, or an empty string where there is none.</summary>
        public string GetDefaultString(int group, string name)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_STR WHERE GroupId = ? AND Name = ?", group, name).Rows)
                return Convert.ToString(row[0]);
            return string.Empty;
        }

        /// <summary>The default integer of the group, or 0 where there is none.</summary>
        public int GetDefaultInt(int group, string name)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_INT WHERE GroupId = ? AND Name = ?", group, name).Rows)
                return Convert.ToInt32(row[0]);
            return 0;
        }
    }
}
