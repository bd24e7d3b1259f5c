using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace DotNetRoots
{
    /// <summary>
    /// The connection strings of the product's databases, as the data folder's
    /// Configuration\DatabaseConfiguration.xml lists them (Name, Platform, Value).
    /// </summary>
    public static class DataSources
    {
        private static Dictionary<string, string> s_connectionStrings;

        public static string getDBConnectionString(string databaseName)
        {
            if (s_connectionStrings == null)
            {
                var found = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var ds = new DataSet();
                ds.ReadXml(Path.Combine(AstRegistry.AdvanceSteelDataPath, "Configuration", "DatabaseConfiguration.xml"));
                string platform = IntPtr.Size == 4 ? "x86" : "x64";
                foreach (DataRow row in ds.Tables[0].Rows)
                    if (row["Platform"].ToString() == platform)
                        found[row["Name"].ToString()] = row["Value"].ToString();
                s_connectionStrings = found;
            }
            string value;
            if (!s_connectionStrings.TryGetValue(databaseName, out value))
                throw new ArgumentException("No database named " + databaseName + " in the database configuration.");
            return value;
        }

        /// <summary>The connection string of the database behind one of the host's data source names.</summary>
        public static string getDBConnectionString(DSCROOTSCOMLib.eDSN dsn)
        {
            return getDBConnectionString(DatabaseName(dsn));
        }

        /// <summary>The database that each of the host's data source names stands for.</summary>
        public static string DatabaseName(DSCROOTSCOMLib.eDSN dsn)
        {
            switch (dsn)
            {
                case DSCROOTSCOMLib.eDSN.eDSNGeneral: return "AstorBase";
                case DSCROOTSCOMLib.eDSN.eDSNControl: return "AstorControl";
                case DSCROOTSCOMLib.eDSN.eDSNRules: return "AstorRules";
                case DSCROOTSCOMLib.eDSN.eDSNDefaultUnits: return "AstorSettings";
                case DSCROOTSCOMLib.eDSN.eDSNUserUnits: return "AstorProfiles";
                case DSCROOTSCOMLib.eDSN.eDSNNewGratingsDownload: return "AstorGratings";
                default: throw new ArgumentException("No database for the data source " + dsn + ".");
            }
        }
    }
}
