using System;
using System.Data;
using System.Globalization;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product's default settings: table Defaults (Section, Name, Value) of database AstorSettings, the
    /// section being a settings type number; and the anchor defaults (table AnchorDefaults).
    /// </summary>
    public class AstorSettings : DatabaseAccessBasis
    {
        public enum SettingsTypes
        {
            General = 0,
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

        private string Value(string section, string name)
        {
            DataTable t = Query("SELECT [Value] FROM Defaults WHERE [Section] = ? AND [Name] = ?", section, name);
            return t.Rows.Count == 0 ? null : Convert.ToString(t.Rows[0][0], CultureInfo.InvariantCulture);
        }

        public string GetDefaultString(int section, string name) { return Value(section.ToString(CultureInfo.InvariantCulture), name) ?? ""; }
        public string GetDefaultString(DotNetConstants.eDatabases db, string name) { return GetDefaultString((int)db, name); }

        public double GetDefaultDouble(int section, string name) { return ToDouble(Value(section.ToString(CultureInfo.InvariantCulture), name)); }
        public double GetDefaultDouble(DotNetConstants.eDatabases db, string name) { return GetDefaultDouble((int)db, name); }

        public int GetDefaultInt(int section, string name) { return (int)Math.Round(GetDefaultDouble(section, name)); }
        public int GetDefaultInt(DotNetConstants.eDatabases db, string name) { return (int)Math.Round(GetDefaultDouble(db, name)); }

        private static double ToDouble(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>The anchor of the given defaults key: standard, set, material, diameter and a second value (length or distance).</summary>
        public void GetAnchorDefaults(int key, out string standard, out string set, out string material, out double diameter, out double secondValue)
        {
            standard = set = material = "";
            diameter = secondValue = 0;
            DataTable t = Query("SELECT [Standard], [AnchorSet], [Material], [Diameter], [SecondValue] FROM AnchorDefaults WHERE [Key] = ?", key);
            if (t.Rows.Count == 0) return;
            DataRow r = t.Rows[0];
            standard = Convert.ToString(r[0]); set = Convert.ToString(r[1]); material = Convert.ToString(r[2]);
            diameter = Convert.ToDouble(r[3], CultureInfo.InvariantCulture); secondValue = Convert.ToDouble(r[4], CultureInfo.InvariantCulture);
        }
    }
}
