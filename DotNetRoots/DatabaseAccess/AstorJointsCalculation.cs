using System.Globalization;
using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorJointsCalculation, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorJointsCalculation : DatabaseAccessBasis
    {
        private static AstorJointsCalculation s_instance;

        private AstorJointsCalculation() : base("AstorJointsCalculation")
        {
        }

        public static AstorJointsCalculation Instance
        {
            get { return s_instance ?? (s_instance = new AstorJointsCalculation()); }
        }

        private static double D(object o) { return o == null || o == DBNull.Value ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture); }

        private double Scalar(string sql, params object[] values)
        {
            DataTable t = Query(sql, values);
            return t.Rows.Count == 0 ? 0 : D(t.Rows[0][0]);
        }

        /// <summary>A table read with the given query (the first argument names the table, for the cache).</summary>
        /// <summary>gammaM0, gammaM1, gammaM2, gammaM3, gammaM3ser, gammaM4, gammaM5, gammaM6ser, gammaM7, gammaMc.</summary>
        public double getPartialSafetyFactors(string name) { return Scalar("SELECT [Value] FROM PartialSafetyFactors WHERE [Name] = ?", name); }

        public string getWeldName(int id)
        {
            DataTable t = Query("SELECT [Name] FROM WeldNames WHERE [ID] = ?", id);
            return t.Rows.Count == 0 ? "" : Convert.ToString(t.Rows[0][0]);
        }

        /// <summary>Correlation factor beta_w of fillet welds (EN 1993-1-8 Table 4.1) for the steel of the parts joined.</summary>
        public double getFilletWeldCorrelationFactorBeta(string steel)
        {
            double b = Scalar("SELECT [Beta] FROM FilletWeldCorrelation WHERE ? LIKE [Steel] || '%'", steel ?? "");
            return b == 0 ? 1.0 : b;
        }

        /// <summary>Yield strength fyb of the bolt grade (N/mm2, EN 1993-1-8 Table 3.1).</summary>
        public double getBoltsYieldStrength(string grade, string standard) { return Scalar("SELECT [Fyb] FROM BoltGrades WHERE [Grade] = ?", grade ?? ""); }

        /// <summary>Ultimate strength fub of the bolt grade (N/mm2); with bAnyStandard the grade alone decides.</summary>
        public double getBoltNominalUltimateTensileStrength(string standard, string grade, bool bAnyStandard)
        {
            return Scalar("SELECT [Fub] FROM BoltGrades WHERE [Grade] = ?", grade ?? "");
        }

        /// <summary>Tensile stress area As of the bolt diameter (mm2).</summary>
        public double getBoltTensileStressArea(string standard, double diameter, bool bAnyStandard)
        {
            return Scalar("SELECT [As] FROM BoltTensileArea WHERE abs([Diameter] - ?) < 0.01", diameter);
        }

        /// <summary>Imperfection factor alpha of the buckling curve (EN 1993-1-1 Table 6.1).</summary>
        public double getImperfectionFactorAlpha(string curve) { return Scalar("SELECT [Alpha] FROM ImperfectionFactors WHERE [Curve] = ?", curve ?? ""); }

        /// <summary>The concrete class's strength f_ck (N/mm2, EN 1992-1-1 Table 3.1; alpha_cc = k_j = 1), to which the
        /// callers apply gamma_c and beta_j = 2/3 themselves, and its secant modulus E_cm (N/mm2, same table).</summary>
        public double getDesignBearingStrength(string concreteClass, out double ecm)
        {
            ecm = Scalar("SELECT [Ecm] FROM ConcreteClasses WHERE [Class] = ?", concreteClass ?? "");
            return Scalar("SELECT [Fck] FROM ConcreteClasses WHERE [Class] = ?", concreteClass ?? "");
        }

        /// <summary>Oversized hole diameter for the bolt (EN 1090-2 Table 11).</summary>
        public double getOversizedHoleDiameter(double boltDiameter)
        {
            double d = Scalar("SELECT [Hole] FROM OversizedHoles WHERE abs([Diameter] - ?) < 0.01", boltDiameter);
            return d == 0 ? boltDiameter + (boltDiameter <= 24 ? 5 : 8) : d;
        }

        /// <summary>
        /// The alpha of EN 1993-1-8 Figure 6.11 (effective length of a stiffened column flange or end plate) for
        /// lambda1 and lambda2: the chart's curves approximated by alpha0 = 2.75 + 1.25/lambda1 (the limit curve
        /// lambda1 = 1.25/(alpha - 2.75)), bounded to [2 pi, 8], and reduced towards 2 pi where lambda2 falls below
        /// the curve's knee lambda2,lim = (alpha0^1.785 / 29.2) lambda1.
        /// </summary>
        public double getAlpha(double lambda1, double lambda2)
        {
            const double min = 2 * Math.PI, max = 8.0;
            if (lambda1 <= 0) return max;
            if (lambda1 >= 0.9) return min;
            double a0 = Math.Max(min, Math.Min(max, 2.75 + 1.25 / lambda1));
            double l2lim = Math.Pow(a0, 1.785) / 29.2 * lambda1 + 0.1;
            if (lambda2 >= l2lim) return a0;
            double f = Math.Max(0, lambda2) / l2lim;
            return min + (a0 - min) * f;
        }

        /// <summary>The database's wording of a report key (table EC3_PRP), which comes before the embedded one; null where it has none.</summary>
        public string getResourceValueEC3(string key)
        {
            foreach (DataRow row in ReadTable("EC3_PRP").Select(AstorBase.TextEquals("Key", key)))
                return Convert.ToString(row["Text"]);
            return null;
        }

        /// <summary>The joint parameters a module describes in its report: description, parameter expression and type, in order.</summary>
        public void getJointParametersDescription(string module, out List<string> descriptions, out List<string> values, out List<int> types)
        {
            descriptions = new List<string>(); values = new List<string>(); types = new List<int>();
            DataTable t = Query("SELECT [Description], [Value], [Type] FROM JointParametersDescription WHERE [Module] = ? ORDER BY [Position]", module ?? "");
            foreach (DataRow r in t.Rows)
            {
                descriptions.Add(Convert.ToString(r[0]));
                values.Add(Convert.ToString(r[1]));
                types.Add(Convert.ToInt32(r[2], CultureInfo.InvariantCulture));
            }
        }
    }
}
