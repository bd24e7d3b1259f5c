using System;
using System.Data;
using System.Globalization;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product's default settings, by group (settings section) and name: tables Default_STR, Default_INT and
    /// Default_DBL of database AstorSettings; and the anchor defaults (table AnchorDefaults).
    /// </summary>
    public class AstorSettings : DatabaseAccessBasis
    {
        public enum SettingsTypes
        {
            NSA = 0,
        }

        private static AstorSettings s_instance;

        private AstorSettings() : base("AstorSettings")
        {
        }

        public static AstorSettings Instance
        {
            get { return s_instance ?? (s_instance = new AstorSettings()); }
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

        /// <summary>The default number of the group, or 0 where there is none.</summary>
        public double GetDefaultDouble(int group, string name)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_DBL WHERE GroupId = ? AND Name = ?", group, name).Rows)
                return Convert.ToDouble(row[0], CultureInfo.InvariantCulture);
            return 0;
        }

        public string GetDefaultString(DotNetConstants.eDatabases db, string name) { return GetDefaultString((int)db, name); }
        public int GetDefaultInt(DotNetConstants.eDatabases db, string name) { return GetDefaultInt((int)db, name); }
        public double GetDefaultDouble(DotNetConstants.eDatabases db, string name) { return GetDefaultDouble((int)db, name); }

        /// <summary>The anchor of the given defaults key: standard, set, material, diameter and a second value (length or distance).</summary>
        public void GetAnchorDefaults(int key, out string standard, out string set, out string material, out double diameter, out double secondValue)
        {
            standard = set = material = "";
            diameter = secondValue = 0;
            DataTable t = Query("SELECT Standard, AnchorSet, Material, Diameter, SecondValue FROM AnchorDefaults WHERE KeyId = ?", key);
            if (t.Rows.Count == 0) return;
            DataRow r = t.Rows[0];
            standard = Convert.ToString(r[0]); set = Convert.ToString(r[1]); material = Convert.ToString(r[2]);
            diameter = Convert.ToDouble(r[3], CultureInfo.InvariantCulture); secondValue = Convert.ToDouble(r[4], CultureInfo.InvariantCulture);
        }
    }
}
