using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Program.Tests;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The database conversion's CREATE TABLE statement, built from a source table and the ODBC columns schema.</summary>
    public class ConvertDatabasesSqlTests
    {
        /// <summary>Rows as OdbcConnection.GetSchema("Columns") gives them.</summary>
        private static DataTable ColumnsSchema(params string[][] rows)
        {
            var schema = new DataTable("Columns");
            foreach (string column in new[] { "TABLE_NAME", "COLUMN_NAME", "TYPE_NAME", "COLUMN_SIZE" })
                schema.Columns.Add(column);
            foreach (string[] row in rows)
                schema.Rows.Add(row);
            return schema;
        }

        private static DataTable Source(string name, params string[] columns)
        {
            var table = new DataTable(name);
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }

        [Fact]
        public void TheStatementMakesTheTableWithTheSourceTypes()
        {
            DataTable schema = ColumnsSchema(
                new[] { "Other", "Name", "INTEGER", "4" },
                new[] { "My Table", "Name", "VARCHAR", "50" },
                new[] { "My Table", "Count", "INTEGER", "4" });
            string sql = ConvertDatabasesSql.CreateTable(Source("My Table", "Name", "Count"), schema);
            Assert.Equal("CREATE TABLE [My Table] ([Name] VARCHAR(50), [Count] INTEGER)", sql);

            string file = Path.Combine(TestEnvironment.NewFolder(), "target.db");
            using (var connection = new OdbcConnection("Driver=SQLite3;Database=" + file))
            {
                connection.Open();
                new OdbcCommand(sql, connection).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO [My Table] VALUES ('a', 2)", connection).ExecuteNonQuery();
            }
            Assert.Equal(2L, System.Convert.ToInt64(TestData.QueryFile(file, "SELECT [Count] FROM [My Table]").Rows[0][0]));
        }

        [Fact]
        public void AColumnTheSchemaDoesNotHoldIsLeftOut()
        {
            DataTable schema = ColumnsSchema(new[] { "T", "A", "DOUBLE", "8" }, new[] { "T", "C", "VARCHAR", "10" });
            Assert.Equal("CREATE TABLE [T] ([A] DOUBLE, [C] VARCHAR(10))", ConvertDatabasesSql.CreateTable(Source("T", "A", "B", "C"), schema));
            Assert.Equal("CREATE TABLE [a]]b] ([A] DOUBLE)", ConvertDatabasesSql.CreateTable(Source("a]b", "A"), ColumnsSchema(new[] { "a]b", "A", "DOUBLE", "8" })));
        }
    }
}
