/*
 * Checks the unit lists the database offers for the units window and the way a unit set shows and
 * reads values. The first test walks a chain of lookups: the distance table gives the inch row,
 * that row gives its formats, and the chosen format gives its precisions. Each table call also
 * returns the names of its display and value columns, and later filters depend on them. The second
 * test configures an inch length unit by hand and round-trips values through it.
 */
using System;
using System.Data;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Units;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>
    /// The unit sets: the lists the units window offers (units, their formats and precisions, with the basis type and
    /// factor it stores), and the display and reading of values in a unit set.
    /// </summary>
    public class UnitTests
    {
        public UnitTests()
        {
            string unused = TestData.Folder;
        }

        [Fact]
        public void TheUnitsWindowListsUnitsFormatsAndPrecisions()
        {
            AstorBase db = AstorBase.Instance;
            DataTable lengths = db.GetUnitsOfDistanceTable(out string display, out string value);
            // The filter is built from the display column name the call returned; Single fails
            // unless exactly one row is named inch.
            DataRow inch = lengths.Select(display + " = 'inch'").Single();
            Assert.Equal(8, db.GetUnitsBasisType(inch));
            // Compared to 12 decimal places, so small rounding in the stored factor still passes.
            Assert.Equal(0.0393700787401575, db.GetUnitsFactor(inch, 8), 12);

            DataTable formats = db.GetUnitsFormatTable(inch, out string formatDisplay, out string formatValue);
            // The arrays are compared element by element, so the row order of the format table is
            // checked as well as its contents.
            Assert.Equal(new[] { "Decimal", "Engineering", "Architectural" }, formats.Rows.Cast<DataRow>().Select(r => r[formatDisplay]).ToArray());

            // The format's value column is read and converted to an int, because the precision
            // overload used next takes the format, not the unit row.
            int architectural = Convert.ToInt32(formats.Select(formatDisplay + " = 'Architectural'").Single()[formatValue]);
            DataTable precisions = db.GetUnitsPrecision(architectural, out string precisionDisplay, out _);
            Assert.Equal(new[] { "1/16", "1/32" }, precisions.Rows.Cast<DataRow>().Select(r => r[precisionDisplay]).ToArray());

            DataRow degree = db.GetUnitsOfAngleTable(out string angleDisplay, out _).Select(angleDisplay + " = 'Degree'").Single();
            Assert.Equal(3, db.GetUnitsPrecision(degree, out _, out _).Rows.Count);
            Assert.Equal(3, db.GetUnitsPrecisionOther(out _, out _).Rows.Count);
        }

        [Fact]
        public void AUnitShowsAndReadsValuesInItsFactorAndPrecision()
        {
            var units = new UnitsSet();
            // The basis type and factor match what the database gave for the inch row. Two
            // decimals show up in the "1.00" below.
            units.SetUnit(Unit.eUnitType.LENGTH, (Unit.eSystemUnits)8, 2, (Unit.eSystemRepresentation)1, 0.0393700787401575);
            Unit inch = units.GetUnit(Unit.eUnitType.eLength);

            // 25.4 times the factor 0.03937… gives 1, shown with two decimals.
            Assert.Equal("1.00", inch.GetDisplayString(25.4));
            // With these flags 38.1 becomes 1.5, printed without the padding zero.
            Assert.Equal("1.5", inch.GetDisplayString(38.1, true, false, false, false, ' '));
            // 25400 scales to 1000, and this flag set adds a leading plus and groups thousands
            // with the given comma.
            Assert.Equal("+1,000.00", inch.GetDisplayString(25400, false, true, true, false, ','));
            // Reading runs the factor backwards: 2 divided by 0.03937… gives 50.8.
            Assert.Equal(50.8, inch.GetDoubleValue("2"), 9);
            Assert.True(inch.IsValid(" 2.5 "));
            Assert.False(inch.IsValid("two"));
            // Text that IsValid refuses makes GetDoubleValue throw rather than return a default.
            Assert.Throws<FormatException>(() => inch.GetDoubleValue("two"));

            // A kind with no unit set shows the base value.
            Assert.Equal("12.346", units.GetUnit(Unit.eUnitType.Weight).GetDisplayString(12.3456));
        }
    }
}
