using System.Data;

namespace ControlLibrary
{
    /// <summary>
    /// The database conversion's statement builders (moved out of the ConvertDatabases page, which calls them).
    /// </summary>
    public static class ConvertDatabasesSql
    {
        /// <summary>
        /// Doubling ']' keeps a bracketed identifier intact. For example, a]b becomes [a]]b].
        /// </summary>
        public static string EscapeName(string name)     //Escapes a name used inside [ ]
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Builds the column list from the ODBC Columns schema by looking up each column by name.
        /// VARCHAR gets its size appended, for example VARCHAR(50). Other type names are used as
        /// reported. A column missing from the schema is left out of the statement.
        /// </summary>
        public static string CreateTable(DataTable tb, DataTable colList)    //Creates the CREATE TABLE statement
        {
            string tableName = tb.TableName;
            string tableColumn = "TABLE_NAME";
            colList.DefaultView.RowFilter = tableColumn + " = '" + tableName + "'";
            string columns = "";
            int i = 1;
            foreach (DataColumn dc in tb.Columns)
            {
                string soleDB_Name = dc.ColumnName;
                DataRow[] drs = colList.Select(tableColumn + " = '" + tableName + "' AND COLUMN_NAME = '" + soleDB_Name + "'");
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    string type = dr["TYPE_NAME"].ToString();
                    string size = dr["COLUMN_SIZE"].ToString();
                    if (type == "VARCHAR")
                        type += "(" + size + ")";
                    columns += string.Format("[{0}] {1}", EscapeName(dc.ColumnName), type);
                    if (i < tb.Columns.Count)
                        columns += ", ";
                    i++;
                }
            }
            // A column left out of the statement would leave the last separator behind.
            columns = columns.TrimEnd(' ', ',');
            string createSQL = string.Format("CREATE TABLE [{0}] ({1})", EscapeName(tableName), columns);
            return createSQL;
        }
    }
}
