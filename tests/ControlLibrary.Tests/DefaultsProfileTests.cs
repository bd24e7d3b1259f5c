using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using ControlLibrary.Defaults;
using DotNetRoots.DatabaseAccess;
using Program.Tests;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>
    /// The defaults editor's profile jobs below its window: a profile exported to a file (as its Export button does)
    /// and imported again as a new profile (as its Import button does), then made the current defaults.
    /// </summary>
    public class DefaultsProfileTests
    {
        private readonly AstorSettings m_settings;

        public DefaultsProfileTests()
        {
            string unused = TestData.Folder;
            m_settings = AstorSettings.Instance;
        }

        /// <summary>The tables of the export, named as the window names them before writing.</summary>
        private DataSet ExportedTables()
        {
            var tables = new DataSet();
            foreach (string db in new[] { "Default_INT", "Default_DBL", "Default_STR",
                "Default_SubGroups", "Default_Groups", "Default_GroupAssignment" })
            {
                DataTable table = m_settings.ReadTable(db).Copy();
                table.TableName = db;
                tables.Tables.Add(table);
            }
            return tables;
        }

        [Fact]
        public void AProfileExportedAndImportedAgainBecomesTheCurrentDefaults()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "profile.xml");
            DefaultsFiler.WriteTableToFile(ExportedTables(), file);

            var tables = new List<DataTable>();
            DefaultsFiler.ReadTableFromFile(ref tables, file, "Imported");
            Assert.Equal(new[] { "Default_INT_Imported", "Default_DBL_Imported", "Default_STR_Imported", "Default_SubGroups", "Default_Groups", "Default_GroupAssignment" },
                tables.Select(t => t.TableName).ToArray());

            m_settings.AddDefaultsTable(tables[0], "Default_INT");
            m_settings.AddDefaultsTable(tables[1], "Default_DBL");
            m_settings.AddDefaultsTable(tables[2], "Default_STR");
            m_settings.AddTable(tables[3]);
            m_settings.AddProfile("Imported");

            Assert.Contains("Imported", m_settings.GetDefaultsProfiles());
            DataRow height = m_settings.ReadTable("Default_DBL_Imported").Select("Key = 'C40_DimensionTextHeight'").Single();
            Assert.Equal(2.5, (double)height["Value"]);
            Assert.Equal("DSC", m_settings.ReadTable("Default_STR_Imported").Select("Key = 'ODBC_OwnerKey'").Single()["Value"]);

            m_settings.SetNumberValueInTable("C40_DimensionTextHeight", 3.5, "Default_DBL_Imported");
            m_settings.SetStringValueInTable("ODBC_OwnerKey", "UK1", "Default_STR_Imported");
            m_settings.SetProfileAsDefault("Imported");

            Assert.Equal("Imported", m_settings.GetDefaultsCurrentProfile());
            Assert.Equal(3.5, (double)m_settings.ReadTable("Default_DBL").Select("Key = 'C40_DimensionTextHeight'").Single()["Value"]);
            Assert.Equal("UK1", m_settings.GetDefaultString("ODBC_OwnerKey"));
        }

        [Fact]
        public void ExportWritesNoLegacyTextFile()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "profile.txt");
            DefaultsFiler.WriteTableToFile(ExportedTables(), file);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ALegacyTextFileIsImportedIntoTheProfilesTables()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "legacy.txt");
            // Fields: marker, key, type, value, then type name, tab, bitmap, unit, group, kind, short and long text, hidden.
            File.WriteAllText(file,
                "\"P:\",\"Legacy\"\r\n" +
                "\"I:\",C40_ColorOfAxes,INT,5,INT,Drawing,0,1,3,2,Colour,Axis colour,0\r\n" +
                "\"I:\",C40_ScaleFactor,DBL,0.25,DBL,Drawing,0,8,3,0,Scale,Scale factor,0\r\n" +
                "\"I:\",C40_LinetypeFilename,STR,\"say \"\"hi\"\"\",STR,Drawing,0,0,3,0,Linetypes,\r\nLinetype file,1\r\n",
                Encoding.GetEncoding(1252));
            var tables = new List<DataTable>
            {
                m_settings.ReadTable("Default_INT").Clone(),
                m_settings.ReadTable("Default_DBL").Clone(),
                m_settings.ReadTable("Default_STR").Clone()
            };

            DefaultsFiler.ReadTableFromFile(ref tables, file, "Legacy");

            Assert.Equal(new[] { "Default_INT_Legacy", "Default_DBL_Legacy", "Default_STR_Legacy" }, tables.Select(t => t.TableName).ToArray());
            DataRow colour = tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("C40_ColorOfAxes", colour["Key"]);
            Assert.Equal(5, colour["Value"]);
            // The short and long texts, tab, kind, unit, group, bitmap, hidden flag and type name follow the key and value.
            Assert.Equal(new object[] { "Colour", "Axis colour", "Drawing", 2, 1, 3, 0, 0, "INT" },
                Enumerable.Range(2, 9).Select(i => colour[i]).ToArray());
            Assert.Equal(0.25, tables[1].Rows[0]["Value"]);
            // A record may go on over the next line, and doubled quotes in a text value become one.
            DataRow text = tables[2].Rows.Cast<DataRow>().Single();
            Assert.Equal("say \"hi\"", text["Value"]);
            Assert.Equal("Linetype file", text["Long"]);
            Assert.Equal(1, text["Hidden"]);
        }
    }
}
