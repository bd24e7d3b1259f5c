using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorSettings, reached through ODBC (data source of the same name).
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

        /// <summary>The default value of the name (table Defaults: Name, Value) as a number; 0 where it is missing or can't be read.</summary>
        public double GetDefaultDouble(string name)
        {
            try
            {
                DataTable table = Query("SELECT Value FROM Defaults WHERE Name = ?", name);
                double value;
                if (table.Rows.Count > 0 && double.TryParse(Convert.ToString(table.Rows[0][0], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return value;
            }
            catch (Exception)
            {
            }
            return 0;
        }
    }
}
