using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The gratings database (AstorGratings, through ODBC): the grating classes (GratingStandardMaster,
    /// GratingVariableMaster: ClassName, ClassRunName, TableName) and one table of gratings per class (Name, RunName).
    /// </summary>
    public class AstorGratings : DatabaseAccessBasis
    {
        private static AstorGratings s_instance;

        private AstorGratings() : base("AstorGratings")
        {
        }

        public static AstorGratings Instance
        {
            get { return s_instance ?? (s_instance = new AstorGratings()); }
        }

        public DataTable getGratingsTable(string tableName)
        {
            DataTable table = ReadTable(tableName).Copy();
            table.TableName = tableName;
            return table;
        }

        /// <summary>A grating class table, keyed by ClassName.</summary>
        public DataTable getGratingTableForPS(string tableName, out string keyColumn)
        {
            keyColumn = "ClassName";
            return getGratingsTable(tableName);
        }

        /// <summary>The gratings of a class (its ClassName) in a class table.</summary>
        public DataTable getGratingsForPS(string className, string classTableName, out string keyColumn, out string sortColumn)
        {
            keyColumn = "Name";
            sortColumn = "RunName";
            DataRow[] classes = ReadTable(classTableName).Select(AstorBase.TextEquals("ClassName", className));
            return classes.Length == 0 ? null : getGratingsTable(Convert.ToString(classes[0]["TableName"]));
        }

        /// <summary>The grating classes whose ClassName is among the selected items.</summary>
        public DataTable getFilteredGratingTableForPS(string tableName, DataTable selection, string itemsKeyColumn)
        {
            var keys = new HashSet<string>(selection.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[itemsKeyColumn])));
            DataTable all = ReadTable(tableName);
            DataTable result = all.Clone();
            foreach (DataRow row in all.Rows)
                if (keys.Contains(Convert.ToString(row["ClassName"])))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>
        /// The selected items as rows of their table: the gratings of the master class (masterKeyValue) where there is
        /// one, else the rows of the class table itself; keyColumn names the column the items' keys match.
        /// </summary>
        public DataTable getSelectionForPSList(DataTable selection, string itemsKeyColumn, string tableName, string keyColumn,
            string describeColumn, string sortColumn, string masterKeyValue, int masterTableId)
        {
            DataTable source = null;
            string column = keyColumn;
            if (!string.IsNullOrEmpty(masterKeyValue) && masterKeyValue != "-")
            {
                source = getGratingsForPS(masterKeyValue, tableName, out column, out _);
            }
            if (source == null)
            {
                source = ReadTable(tableName);
                column = keyColumn;
            }
            var keys = new HashSet<string>(selection.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[itemsKeyColumn])));
            DataTable result = source.Clone();
            if (!source.Columns.Contains(column))
                return result;
            foreach (DataRow row in source.Rows)
                if (keys.Contains(Convert.ToString(row[column])))
                    result.ImportRow(row);
            return result;
        }
    }
}
