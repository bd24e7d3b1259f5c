using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// One of the product's databases, reached through ODBC with the connection string that
    /// DataSources gives for its name. Tables read whole are cached until ResetCache.
    /// </summary>
    public abstract class DatabaseAccessBasis
    {
        private readonly Dictionary<string, DataTable> m_tables = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

        protected DatabaseAccessBasis(string databaseName)
        {
            DatabaseName = databaseName;
        }

        public string DatabaseName { get; }

        public OdbcConnection OpenConnection()
        {
            var connection = new OdbcConnection(DataSources.getDBConnectionString(DatabaseName));
            connection.Open();
            return connection;
        }

        /// <summary>The whole table, read once and then kept.</summary>
        public virtual DataTable ReadTable(string tableName)
        {
            DataTable table;
            if (!m_tables.TryGetValue(tableName, out table))
            {
                table = Query("SELECT * FROM [" + tableName.Replace("]", "]]") + "]");
                table.TableName = tableName;
                m_tables[tableName] = table;
            }
            return table;
        }

        /// <summary>The rows that the query selects, read once under the table's name and then kept.</summary>
        public virtual DataTable ReadTable(string tableName, string sql)
        {
            DataTable table;
            string key = tableName + "\n" + sql;
            if (!m_tables.TryGetValue(key, out table))
            {
                table = Query(sql);
                table.TableName = tableName;
                m_tables[key] = table;
            }
            return table;
        }

        /// <summary>A copy of the whole table, which the caller may change and hand back to the Save methods.</summary>
        protected DataTable Copy(string tableName)
        {
            return ReadTable(tableName).Copy();
        }

        /// <summary>Runs a query whose values are passed as ODBC parameters (? in the text).</summary>
        public DataTable Query(string sql, params object[] values)
        {
            using (var connection = OpenConnection())
            using (var command = NewCommand(connection, sql, values))
            using (var adapter = new OdbcDataAdapter(command))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>Runs a statement whose values are passed as ODBC parameters, and drops the cache.</summary>
        public int Execute(string sql, params object[] values)
        {
            ResetCache();
            using (var connection = OpenConnection())
            using (var command = NewCommand(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        /// <summary>The connection string of this database.</summary>
        public string ConnectionString
        {
            get { return DataSources.getDBConnectionString(DatabaseName); }
        }

        // The list-template stores (vendor, user and project databases) share these tables.
        public DataTable getReportCategoriesTable() { return ReadTable("ReportCategories"); }

        public DataTable getReportTypeTable() { return ReadTable("ReportType"); }

        public DataTable getReportTemplatesTable() { return ReadTable("ReportTemplates"); }

        /// <summary>Deletes a template row; true when one was deleted.</summary>
        public bool deleteReportTemplate(int key)
        {
            return Execute("DELETE FROM ReportTemplates WHERE [Key] = ?", key) > 0;
        }

        /// <summary>Deletes a template's stored XML definition.</summary>
        public bool deleteReportTemplateDefinition(int key)
        {
            return Execute("DELETE FROM ReportTemplateDefinition WHERE [Key] = ?", key) > 0;
        }

        /// <summary>The report type of a template, or -1.</summary>
        public int getTemplateType(int templateKey)
        {
            foreach (DataRow row in getReportTemplatesTable().Select("[Key] = " + templateKey))
                if (!row.IsNull("Type")) return Convert.ToInt32(row["Type"]);
            return -1;
        }

        /// <summary>The key of the report type of that name, or -1.</summary>
        public int getReportTypeKey(string runName)
        {
            foreach (DataRow row in getReportTypeTable().Rows)
                if (Convert.ToString(row["RunName"]) == runName) return Convert.ToInt32(row["Key"]);
            return -1;
        }

        public virtual void ResetCache()
        {
            m_tables.Clear();
        }

        private static OdbcCommand NewCommand(OdbcConnection connection, string sql, object[] values)
        {
            var command = new OdbcCommand(sql, connection);
            foreach (object value in values)
                command.Parameters.AddWithValue("?", value ?? DBNull.Value);
            return command;
        }
    }
}
