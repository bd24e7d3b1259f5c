using System.Data;
using System.Data.Odbc;
using System.IO;
using Program.Tests;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The database conversion: the database file the user picks, opened as the page opens it.</summary>
    public class ConvertDatabasesTests
    {
        [Fact]
        public void TheConversionReadsTheTablesOfTheFileChosen()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "old.mdb");
            using (var connection = new OdbcConnection("Driver=SQLite3;Database=" + file))
            {
                connection.Open();
                new OdbcCommand("CREATE TABLE USR_Mine (SectionName TEXT, OwnerText TEXT)", connection).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO USR_Mine VALUES ('MY200', 'ME1')", connection).ExecuteNonQuery();
            }

            // The page's connection string is its driver part with the file's path appended; each table is read so.
            var table = new DataTable();
            using (var adapter = new OdbcDataAdapter("SELECT * FROM [USR_Mine]", Properties.Settings.Default._SQL_Driver_x86 + file))
                adapter.Fill(table);
            Assert.Equal("MY200", table.Rows[0]["SectionName"]);
        }
    }
}
