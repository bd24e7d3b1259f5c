using System;
using System.Data;
using System.Globalization;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>Section properties of the profiles (table SectionProperties: Class, Section, A mm2, Iy mm4, Wply and Wplz mm3).</summary>
    public class AstorProfiles : DatabaseAccessBasis
    {
        private static AstorProfiles s_instance;

        private AstorProfiles() : base("AstorProfiles")
        {
        }

        public static AstorProfiles Instance
        {
            get { return s_instance ?? (s_instance = new AstorProfiles()); }
        }

        private double Read(string column, string sectionClass, string section)
        {
            DataTable t = Query("SELECT [" + column + "] FROM SectionProperties WHERE [Section] = ?", (section ?? "").Replace(" ", ""));
            return t.Rows.Count == 0 || t.Rows[0][0] == DBNull.Value ? 0 : Convert.ToDouble(t.Rows[0][0], CultureInfo.InvariantCulture);
        }

        public double getSectionalArea(string sectionClass, string section) { return Read("A", sectionClass, section); }
        public double getMomentOfInertia(string sectionClass, string section) { return Read("Iy", sectionClass, section); }
        public double getPlasticCrossSectModulus(string sectionClass, string section, bool rotated) { return Read(rotated ? "Wplz" : "Wply", sectionClass, section); }
    }
}
