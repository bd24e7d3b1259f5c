/*
 * Tests AstorBase's stud export, import and unit conversion on the test copies of the databases.
 * Export writes a standard and the rows it depends on into a separate file, which
 * TestData.QueryFile reads back over ODBC. Importing that file restores a standard after its
 * set-bolt rows and the standard itself were deleted. The conversion test shows set-bolt rows in
 * inches and scaled force units and edits and adds rows in those units. It then converts them back
 * into the base table, saves it and checks the stored values.
 */
using System.Data;
using System.IO;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Units;
using Program.Tests;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>
    /// The studs editor's export and import (its Export and Import buttons below the window), and the bolt settings
    /// it shows in the user's units and saves back in the base units.
    /// </summary>
    public class StudsExportTests
    {
        private readonly AstorBase m_base;

        public StudsExportTests()
        {
            string unused = TestData.Folder;
            m_base = AstorBase.Instance;
        }

        private static int Count(string file, string sql)
        {
            // Reads the single value of a COUNT query. Convert accepts whatever numeric type the
            // driver returns.
            return System.Convert.ToInt32(TestData.QueryFile(file, sql).Rows[0][0]);
        }

        [Fact]
        public void AStudStandardIsExportedWithTheGradesDiametersAndSourcesItUses()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "studs.mdb");
            // Exports one standard. The file then holds three of its set-bolt rows, one grade,
            // diameters 19 and 22 with one parameter row each, and one source.
            m_base.ExportStudEditorStuds(file, "Headed stud", "", 0);

            Assert.Equal(3, Count(file, "SELECT COUNT(*) FROM StudSetBolts WHERE Standard = 'Headed stud'"));
            Assert.Equal(1, Count(file, "SELECT COUNT(*) FROM StudStandards"));
            Assert.Equal("St37-3K", TestData.QueryFile(file, "SELECT Grade FROM StudGrades").Rows.Cast<DataRow>().Single()[0]);
            Assert.Equal(new[] { 19.0, 22.0 }, TestData.QueryFile(file, "SELECT Diameter FROM StudDiameters ORDER BY Diameter").Rows.Cast<DataRow>().Select(r => System.Convert.ToDouble(r[0])).ToArray());
            Assert.Equal(2, Count(file, "SELECT COUNT(*) FROM StudDiameterParameters"));
            Assert.Equal(1, Count(file, "SELECT COUNT(*) FROM StudSources"));
        }

        [Fact]
        public void AnExportedStandardIsImportedBackAfterItWasDeleted()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "studs.mdb");
            // A second standard with one set-bolt row is built first, so the round trip runs on
            // rows the test itself made.
            m_base.AddStudToStandard("Shear stud", "UK1");
            m_base.Execute("INSERT INTO StudSetBolts (Standard, Grade, Diameter, Length, Weight, ABolt, BBolt, Corners, Source, Author) VALUES ('Shear stud', '4.6', 16, 50, 0.1, 8, 30, 0, 'Catalogue', 'UK1')");
            m_base.ExportStudEditorStuds(file, "Shear stud", "", 0);

            DataTable settings = m_base.GetSetBoltsTable();
            // The rows matched by the standard-only filter are deleted and saved before the
            // standard itself is removed, and the assert confirms none remain.
            foreach (DataRow row in settings.Select(m_base.GetSetBoltsFilterCriteria("Shear stud", "", -1)))
                row.Delete();
            m_base.SaveSetBoltsTable(settings);
            m_base.DeleteStudFromStandard("Shear stud");
            Assert.Empty(m_base.GetSetBoltsTable().Select(m_base.GetSetBoltsFilterCriteria("Shear stud", "", -1)));

            m_base.ImportStudEditorStuds(file);

            Assert.Contains("Shear stud", m_base.getStudStandard(out string name, out _).Rows.Cast<DataRow>().Select(r => r[name]));
            // After import, the row is found again by grade 4.6 and diameter 16 with its length of
            // 50.
            DataRow imported = m_base.GetSetBoltsTable().Select(m_base.GetSetBoltsFilterCriteria("Shear stud", "4.6", 16)).Single();
            Assert.Equal(50.0, imported["Length"]);
        }

        [Fact]
        public void BoltSettingsAreShownInTheUsersUnitsAndSavedInTheBaseUnits()
        {
            var inch = new UnitsSet();
            // A factor of 1/25.4 turns stored millimetres into inches. Row 3's length of 100 shows
            // as 3.937…, and 5 in entered saves as 127.
            inch.SetUnit(Unit.eUnitType.LENGTH, (Unit.eSystemUnits)8, 2, 0, 1 / 25.4);
            var tonne = new UnitsSet();
            // Weights use the force unit with a factor of 0.001. A stored 0.34 shows as 0.00034,
            // and 0.0005 entered saves as 0.5.
            tonne.SetUnit(Unit.eUnitType.FORCE, (Unit.eSystemUnits)1010, 3, 0, 0.001);

            DataTable settings = m_base.GetSetBoltsTable();
            DataTable shown = m_base.GetConvertedSetBoltsTable(inch, tonne);
            DataRow row = shown.Select("ID = 3").Single();
            Assert.Equal(100 / 25.4, (double)row["Length"], 9);
            Assert.Equal(0.00034, (double)row["Weight"], 9);

            row["Length"] = 5.0;
            DataRow added = shown.NewRow();
            // The added row is given ABolt 10 along with the inch set and is saved as 10. The
            // Length and Weight set after it are converted.
            m_base.ModifySetBoltsStudRow(added, "Headed stud", "St37-3K", 22, 10, 35, 0, "UK1", "Catalogue", inch);
            added["Length"] = 6.0;
            added["Weight"] = 0.0005;
            shown.Rows.Add(added);
            // Writes the shown rows back into settings in base units. Edited row 3 and the added
            // row are then the two saved rows for St37-3K at diameter 22.
            m_base.ConvertSetBoltsTableRows(shown, settings, inch, tonne);
            m_base.SaveSetBoltsTable(settings);

            DataRow[] saved = m_base.GetSetBoltsTable().Select(m_base.GetSetBoltsFilterCriteria("Headed stud", "St37-3K", 22), "Length ASC");
            Assert.Equal(new[] { 127.0, 152.4 }, saved.Select(r => System.Math.Round((double)r["Length"], 6)).ToArray());
            Assert.Equal(0.5, (double)saved[1]["Weight"], 9);
            Assert.Equal(10.0, (double)saved[1]["ABolt"], 9);
        }
    }
}
