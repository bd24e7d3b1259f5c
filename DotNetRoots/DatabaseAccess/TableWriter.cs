using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// Writes the changed rows of an in-memory table back to a table of the same name in a database: added rows are
    /// inserted, changed rows updated and deleted rows deleted, found by their key columns' original values. Only the
    /// columns that the database table has are written. Every value goes as an ODBC parameter.
    /// </summary>
    public static class TableWriter
    {
        public static void Save(DatabaseAccessBasis db, DataTable table, string tableName, params string[] keyColumns)
        {
            if (table == null)
                return;
            HashSet<string> dbColumns = new HashSet<string>(
                db.Query("SELECT * FROM " + Quote(tableName) + " WHERE 1 = 0").Columns.Cast<DataColumn>().Select(c => c.ColumnName),
                StringComparer.OrdinalIgnoreCase);
            List<DataColumn> columns = table.Columns.Cast<DataColumn>().Where(c => dbColumns.Contains(c.ColumnName)).ToList();
            foreach (DataRow row in table.Rows.Cast<DataRow>().ToList())
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        db.Execute("INSERT INTO " + Quote(tableName) + " (" + string.Join(", ", columns.Select(c => Quote(c.ColumnName))) +
                            ") VALUES (" + string.Join(", ", columns.Select(c => "?")) + ")",
                            columns.Select(c => row[c]).ToArray());
                        break;
                    case DataRowState.Modified:
                        db.Execute("UPDATE " + Quote(tableName) + " SET " + string.Join(", ", columns.Select(c => Quote(c.ColumnName) + " = ?")) +
                            " WHERE " + KeyClause(keyColumns),
                            columns.Select(c => row[c]).Concat(keyColumns.Select(k => row[k, DataRowVersion.Original])).ToArray());
                        break;
                    case DataRowState.Deleted:
                        db.Execute("DELETE FROM " + Quote(tableName) + " WHERE " + KeyClause(keyColumns),
                            keyColumns.Select(k => row[k, DataRowVersion.Original]).ToArray());
                        break;
                }
            }
            table.AcceptChanges();
            db.ResetCache();
        }

        public static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>The key cells matched with SQLite's IS (equal, or both empty): "= ?" never matches an empty (NULL) cell.</summary>
        private static string KeyClause(string[] keyColumns)
        {
            return string.Join(" AND ", keyColumns.Select(k => Quote(k) + " IS ?"));
        }
    }
}
