using System;
using System.Data;
using System.Globalization;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product's base data: materials (table Materials: Name, RunName, Fu, Fy, E in N/mm2) and bolt sets
    /// (table BoltDimensions: Standard, Diameter, HeadHeight, NutHeight, WasherThickness, HeadWidth, NutWidth in mm).
    /// </summary>
    public class AstorBase : DatabaseAccessBasis
    {
        private static AstorBase s_instance;

        private AstorBase() : base("AstorBase")
        {
        }

        public static AstorBase Instance
        {
            get { return s_instance ?? (s_instance = new AstorBase()); }
        }

        private static double D(object o) { return o == DBNull.Value ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture); }

        /// <summary>Fills the run name, ultimate and yield strength and elastic modulus of the named material (N/mm2).</summary>
        public void readMaterialEfforts(string name, ref string runName, ref double fu, ref double fy, ref double e)
        {
            DataTable t = Query("SELECT [RunName], [Fu], [Fy], [E] FROM Materials WHERE [Name] = ? OR [RunName] = ?", name, name);
            if (t.Rows.Count == 0) return;
            runName = Convert.ToString(t.Rows[0][0]);
            fu = D(t.Rows[0][1]); fy = D(t.Rows[0][2]); e = D(t.Rows[0][3]);
        }

        private DataRow Bolt(string standard, double diameter)
        {
            DataTable t = Query("SELECT [HeadHeight], [NutHeight], [WasherThickness], [HeadWidth], [NutWidth] FROM BoltDimensions WHERE [Standard] = ? AND abs([Diameter] - ?) < 0.01", standard ?? "", diameter);
            if (t.Rows.Count == 0)
                t = Query("SELECT [HeadHeight], [NutHeight], [WasherThickness], [HeadWidth], [NutWidth] FROM BoltDimensions WHERE abs([Diameter] - ?) < 0.01", diameter);
            return t.Rows.Count == 0 ? null : t.Rows[0];
        }

        /// <summary>The head height, nut height and washer thickness of the bolt.</summary>
        public void getBoltThicknesses(string standard, string material, double diameter, out double head, out double nut, out double washer)
        {
            DataRow r = Bolt(standard, diameter);
            head = r == null ? 0 : D(r[0]); nut = r == null ? 0 : D(r[1]); washer = r == null ? 0 : D(r[2]);
        }

        public double getBoltHeadWidth(string standard, string material, double diameter) { DataRow r = Bolt(standard, diameter); return r == null ? 0 : D(r[3]); }
        public double getNutHeadWidth(string standard, string material, double diameter) { DataRow r = Bolt(standard, diameter); return r == null ? 0 : D(r[4]); }
    }
}
