/*
 * Provides an open ODBC connection to a rules database and reads the column layout of its tables.
 * On first use, the Connection property finds a data folder in the registry, reads an XML
 * configuration file there, and picks the connection string that matches the process bitness. On
 * every access, it reopens the shared connection if it is closed or broken. GetColumns goes
 * through Connection, so any table query first sets up or repairs that one static connection.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Odbc;
using Microsoft.VisualBasic;

namespace LantaVia
{
    public class RulesDbAccess
    {
        /// <summary>
        /// The single connection shared by every caller of Connection and GetColumns; it is public,
        /// so other code can replace or clear it and force a fresh setup.
        /// </summary>
        public static OdbcConnection ThisConnection;

        public static OdbcConnection Connection
        {
            get
            {
                OdbcConnection result;
                try
                {
                    // Only the first call, or a call after this field is reset to null, reads the
                    // registry and configuration file; later calls go straight to the state check.
                    if (ThisConnection == null)
                    {
                        ThisConnection = new OdbcConnection();

                        bool storeConnectionString = true;

                        // A missing registry value comes back as null, and Convert.ToString turns
                        // that into an empty string, so the fixed default folder below is used.
                        string dataPath = Convert.ToString(LantaVia.My.MyProject.Computer.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Welvidex\\AdvanceSteel\\2012\\Environment", "DataPath", null));

                        if (String.Equals(dataPath, "") == true)
                        {
                            dataPath = "C:\\Documents and Settings\\All Users\\Application Data\\Welvidex\\AdvanceSteel\\2012\\";
                        }

                        if (storeConnectionString == true)
                        {
                            string file;

                            // Avoids a doubled or missing separator, so "...\2012\" and "...\2012"
                            // give the same file path.
                            if (dataPath.EndsWith("\\"))
                            {
                                file = dataPath + "Configuration\\DatabaseConfiguration.xml";
                            }
                            else
                            {
                                file = dataPath + "\\Configuration\\DatabaseConfiguration.xml";
                            }

                            DataSet ds = new DataSet();
                            // The XML is loaded into a DataSet whose first table must have
                            // Platform, Name and Value columns; a missing file throws here and
                            // reaches the caller.
                            FileStream fileStream = new FileStream(file, FileMode.Open);
                            ds.ReadXml(fileStream);
                            // A pointer size of 4 bytes means a 32-bit process, so the x86 row is
                            // used; otherwise the x64 row is. In each loop the first matching row
                            // wins because of the break.
                            if (IntPtr.Size == 4)
                            {
                                for (int nI = 0; nI <= (ds.Tables[0].Rows.Count - 1); nI++)
                                {                                   
                                    if (String.Equals(ds.Tables[0].Rows[nI]["Platform"].ToString(), "x86") == true &&
                                        String.Equals(ds.Tables[0].Rows[nI]["Name"].ToString(), "AstorRules") == true)
                                    {
                                        ThisConnection.ConnectionString = ds.Tables[0].Rows[nI]["Value"].ToString();
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int nI = 0; nI <= (ds.Tables[0].Rows.Count - 1); nI++)
                                {                                   
                                    if (String.Equals(ds.Tables[0].Rows[nI]["Platform"].ToString(), "x64") == true &&
                                        String.Equals(ds.Tables[0].Rows[nI]["Name"].ToString(), "AstorRules") == true)
                                    {
                                        ThisConnection.ConnectionString = ds.Tables[0].Rows[nI]["Value"].ToString();
                                        break;
                                    }
                                }

                                // Only the 64-bit branch has this fallback: when no row matched, a
                                // hard-coded string for a fixed database file is used.
                                if (ThisConnection.ConnectionString == "")
                                {
                                    ThisConnection.ConnectionString = "DRIVER={Advance ODBC Driver};UID=;PWD=;DBQ=C:\\Documents and Settings\\All Users\\Application Data\\Welvidex\\AdvanceSteel\\2009\\Steel\\Data\\AstorRules.mdb";
                                }
                            }

                            fileStream.Close();

                        }
                    }
                    
                    
                    // Checked on every access, so callers get an open connection even if an
                    // earlier one dropped.
                    if (ThisConnection.State == ConnectionState.Broken ||

                        ThisConnection.State == ConnectionState.Closed)
                    {
                        try
                        {
                            try { ThisConnection.Open(); }
                            catch (Exception) { }
                            if (ThisConnection.State == ConnectionState.Broken ||
                        ThisConnection.State == ConnectionState.Closed)
                            {
                                // Second attempt swaps the Access driver name for the Advance ODBC
                                // driver and opens again; an exception from the first Open is
                                // ignored, and one from this second Open is passed to the
                                // caller.
                                ThisConnection.ConnectionString = ThisConnection.ConnectionString.Replace("Microsoft Access Driver (*.mdb, *.accdb)", "Advance ODBC Driver");
                                ThisConnection.Open();
                            }
                        }
                        catch (Exception ex) { throw; }
                    }

                    // The shared instance is returned, and the next access reopens it if a caller
                    // closed it.
                    result = ThisConnection;
                }
                catch (Exception ex)
                {
                    throw;
                }
                return result;
            }
        }

        internal static DataColumnCollection GetColumns(string TableName)
        {
            DataColumnCollection result;

            try
            {
                string query;
                OdbcDataAdapter da;
                OdbcConnection connection = Connection;

                // QuoteIdentifier uses the quote characters of the connected driver, so table
                // names with spaces or reserved words still work.
                query = "SELECT * FROM " + new OdbcCommandBuilder().QuoteIdentifier(TableName, connection);

                da = new OdbcDataAdapter(query, connection);

                DataSet ds = new DataSet();
                // Fill reads every row even though only the column schema is returned; an open
                // connection stays open afterwards.
                da.Fill(ds);
                // Null is returned when the query gives no result table.
                if (ds.Tables.Count > 0)
                {
                    result = ds.Tables[0].Columns;
                }
                else
                {
                    result = null;
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return result;
        }
    }
}
