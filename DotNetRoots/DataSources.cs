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

        /// <summary>The databases that the host's data source names (DSCROOTSCOMLib.eDSN) stand for.</summary>
        private static readonly Dictionary<string, string> s_dsnDatabases = new Dictionary<string, string>
        {
            { "eDSNGeneral", "AstorBase" },
            { "eDSNControl", "AstorControl" },
            { "eDSNRules", "AstorRules" },
            { "eDSNDefaultUnits", "AstorSettings" },
            { "eDSNUserUnits", "AstorProfiles" },
            { "eDSNNewGratingsDownload", "AstorGratings" },
        };

        /// <summary>
        /// The connection string of the database behind one of the host's data source names. The host's enum is
        /// taken by its member names, since the host's API itself is built on this library.
        /// </summary>
        public static string getDBConnectionString<TDsn>(TDsn dsn) where TDsn : Enum
        {
            string database;
            if (!s_dsnDatabases.TryGetValue(dsn.ToString(), out database))
                throw new ArgumentException("No database for the data source " + dsn + ".");
            return getDBConnectionString(database);
        }
    }
}
