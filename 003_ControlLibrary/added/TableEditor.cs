using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using DotNetRoots.DatabaseAccess;

namespace ControlLibrary
{
    /// <summary>
    /// The table editor: any table of the base database, picked from the list of its tables. A row is found by all
    /// of its original values when it is saved.
    /// </summary>
    public class TableEditor : DatabaseTableEditor
    {
        public TableEditor()
            : base(AstorBase.Instance, BaseTables(), AllColumns, "IDS_TE_TITLE")
        {
        }

        private static IList<string> BaseTables()
        {
            try
            {
                using (OdbcConnection connection = AstorBase.Instance.OpenConnection())
                    return connection.GetSchema("Tables").Rows.Cast<DataRow>()
                        .Where(r => Convert.ToString(r["TABLE_TYPE"]) == "TABLE")
                        .Select(r => Convert.ToString(r["TABLE_NAME"])).OrderBy(n => n).ToList();
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                return new List<string>();
            }
        }

        private static string[] AllColumns(string tableName)
        {
            return AstorBase.Instance.ReadTable(tableName).Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
        }
    }
}
