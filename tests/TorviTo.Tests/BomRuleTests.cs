/*
 * Tests the rules that the parts lists rest on: grouping and quantities in the vendor parts list,
 * how BomSorting takes its keys from a template, unit read-back and conversion, header and
 * bent-beam XML, and DSTV tag values. Run, Rows, OnlyFile and the part lines of
 * semicolon-separated fields come from BomTestBase. BomUtils.AutomaticTests is static and shared,
 * so tests that depend on it set it first, and one that turns it on turns it off again in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using DSCROOTSCOMLib;
using TorviTo;
using Xunit;

namespace TorviTo.Tests
{
    /// <summary>The rules the lists rest on: grouping of equal parts, sorting keys, DSTV token values.</summary>
    public class BomRuleTests : BomTestBase
    {
        [Fact]
        public void EqualPartsOfDifferentMainParts_AreOneRowWithTheQuantitiesAdded()
        {
            // Equal marks under two main parts become one row: b1 is 1+1 = 2 pieces weighing 127.5
            // × 2 = 255, and p1 is 2+1 = 3 pieces of 4.71 shown as 4.7, making 14.13, shown as
            // 14.1.
            Run(VendorPartsList, 6,
                "Beam;B1;b1;HEA200;1;S355;3000;127.5",
                "Plate;B1;p1;PL 10x200x300;2;S235;300;4.71;200;10",
                "Beam;B2;b1;HEA200;1;S355;3000;127.5",
                "Plate;B2;p1;PL 10x200x300;1;S235;300;4.71;200;10");

            var rows = Rows(File.ReadAllText(OnlyFile("TextExport_1_*.txt")));
            Assert.Equal(2, rows.Count);
            Assert.Matches(@"^b1\s+HEA200\s+2\s+S355\s+3000\s+127\.5\s+255$", rows[0]);
            Assert.Matches(@"^p1\s+PL 10x200x300\s+3\s+S235\s+300\s+4\.7\s+14\.1$", rows[1]);
        }

        private static XmlNode ReportType(string xml)
        {
            var doc = new XmlDocument();
            // Wraps the fragment in the element path that BomSorting and BomUnits read from.
            doc.LoadXml("<ActiveReportsLayout><ReportType>" + xml + "</ReportType></ActiveReportsLayout>");
            return doc.SelectSingleNode("//ReportType");
        }

        [Fact]
        public void Sorting_WithoutSettings_IsByMarkThenNameThenSortId()
        {
            // Set to a known value because the flag is static and other tests change it.
            BomUtils.AutomaticTests = false;
            var sorting = new BomSorting(null, false);

            // Without a template the keys are mark, name and SortId; SortId comes last in every
            // case tested, so rows equal on the other keys still get an order.
            Assert.Equal(new[] { "IPNum", "IName", "SortId" }, sorting.Sort);
            Assert.Equal(eSortingDirection.kUp, sorting.direction);
            Assert.Equal(new[] { eSortType.kAlphaNumeric, eSortType.kLexicographic, eSortType.kAlphaNumeric }, sorting.SortType);
        }

        [Fact]
        public void Sorting_FromTheTemplate_TakesItsKeysAndFirstDirection_ThenTheSortId()
        {
            BomUtils.AutomaticTests = false;
            var sorting = new BomSorting(ReportType("<Sorting><Sort key=\"IName\" dir=\"Down\"/><Sort key=\"IPNum\" dir=\"Up\"/></Sorting>"), false);

            Assert.Equal(new[] { "IName", "IPNum", "SortId" }, sorting.Sort);
            // Only the first Sort element's direction counts; the second key's "Up" is not used.
            Assert.Equal(eSortingDirection.kDown, sorting.direction);
            Assert.Equal(eSortType.kLexicographic, sorting.SortType[0]);
        }

        [Fact]
        public void MainPartSorting_WithoutItsNode_HasOnlyAnEmptyKeyAndTheSortId()
        {
            BomUtils.AutomaticTests = false;
            // True asks for the main-part sorting, whose own node this template lacks, so only an
            // empty key comes before SortId.
            var sorting = new BomSorting(ReportType("<Sorting><Sort key=\"IName\" dir=\"Up\"/></Sorting>"), true);

            Assert.Equal(new[] { "", "SortId" }, sorting.Sort);
        }

        [Fact]
        public void Marks_WithTheSameStart_AreSortedShortestFirst()
        {
            Run(VendorPartsList, 6,
                "Beam;B1;b1-22;HEA200;1;S355;3000;127.5",
                "Beam;B1;b1;HEA220;1;S355;3000;127.5",
                "Beam;B1;b1-2;HEA240;1;S355;3000;127.5");

            var rows = Rows(File.ReadAllText(OnlyFile("TextExport_1_*.txt")));
            // Alphanumeric order puts a shorter mark before a longer one with the same start: b1,
            // then b1-2, then b1-22.
            Assert.Equal(new[] { "b1", "b1-2", "b1-22" }, rows.Select(r => r.Split(' ')[0]));
        }

        [Fact]
        public void PartsWithoutMainPart_SortedByMainPartMark_AreAllListedWithTheirIds()
        {
            // The extract is written, edited on disk, and only then read through BomDbAccess.
            int extract = WriteExtract(Parts);
            string file = Directory.GetFiles(Path.Combine(Folder, "Model", "Extracts")).Single();
            var doc = new XmlDocument();
            doc.Load(file);
            // Unnumbered parts stand directly under parts; one id is part of another.
            foreach (string id in new[] { "u3", "u12", "u1" })
            {
                XmlElement part = doc.CreateElement("part");
                part.SetAttribute("id", id);
                part.SetAttribute("name", "HEA100");
                part.SetAttribute("class", "Beam");
                part.InnerXml = "<length>1000</length><weight>16.7</weight>";
                // Added in the order u3, u12, u1, which is neither ordinal nor numeric, so the id
                // check below proves a full listing rather than insertion order.
                doc.SelectSingleNode("//modelExtract/parts").AppendChild(part);
            }
            doc.Save(file);
            File.WriteAllText(Path.Combine(Folder, "Model.dwg"), "");
            BomDbAccess.Init(Path.Combine(Folder, "Model.dwg"));
            var vendor = new BomTemplate(VendorPartsList, eReportLocation.kAdvance, -1, Folder, "Model.dwg");
            // Swaps the vendor template's mark sort for main-part mark descending; the optional
            // space matches "/>" written with or without a space.
            string xml = Regex.Replace(vendor.ReportDefinitionXml.InnerXml, "<Sort key=\"IPNum\" dir=\"Up\" ?/>", "<Sort key=\"IMNum\" dir=\"Down\" />");
            // A fresh name each run keeps the saved user template from clashing with one saved
            // earlier.
            int key = BomDbAccess.SaveTemplate(eReportLocation.kUser, xml, vendor.ReportTypeKey, "By main part " + Guid.NewGuid().ToString("N"), -1, 1, "", "");

            AstBomStarter starter = Host.Program.RunBomStarter(Folder, extract, key, (int)eReportLocation.kUser, 6);

            var rows = Rows(File.ReadAllText(OnlyFile("TextExport_*.txt")));
            Assert.Equal(5, rows.Count);
            // The three unnumbered HEA100 parts group into one row of 3 with a total of 3 × 16.7 =
            // 50.1.
            Assert.Contains(rows, r => Regex.IsMatch(r, @"HEA100\s+3\s.*50\.1$"));
            // Every unnumbered part is listed among the used objects; ordinal order gives u1, u12,
            // u3.
            Assert.Equal(new[] { "u1", "u12", "u3" }, starter.UpdDerivedObject.UsedObjects.Select(o => o.ObjectId).Where(i => i.StartsWith("u")).OrderBy(i => i, StringComparer.Ordinal));
        }

        [Fact]
        public void Units_WrittenBackAfterReading_KeepTheLengthUnitOfTheTemplate()
        {
            XmlNode type = ReportType("<UnitLength type=\"4\" repre=\"5\" prec=\"6\" />");
            var units = new BomUnits();
            units.ReadUnits(type);

            units.writeUnits(type);

            // Reading and writing back leaves type 4, representation 5 and precision 6 as they
            // were.
            Assert.Equal("<UnitLength type=\"4\" repre=\"5\" prec=\"6\" />", type.InnerXml);
        }

        [Fact]
        public void AnchorUnfoldedLength_IsGivenInTheListsLengthUnit()
        {
            var units = new BomUnits();
            units.ReadUnits(ReportType("<UnitLength type=\"3\" repre=\"3\" prec=\"3\" />"));
            ((UnitClass)units.astUnitOfDistance).Factor = 0.001; // metres
            var attrs = new BomLogicAttributeSet();

            new BomLogicItemAnchor(LogicItemType.kAnchor, new BomAnchorItem { UnfoldedLength = 1250 }).fillAttributes(ref attrs, ref units);

            Assert.StartsWith("1.25", attrs.Data("IUnfoldedLength") as string);
        }

        [Fact]
        public void HeaderUnderAutomaticTests_LeavesOutDateAndTime()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<header><modelFilename>Model.dwg</modelFilename></header>");
            var header = new BomHeader(doc.DocumentElement, @"C:\jobs\Extract1.xml");
            var text = new StringWriter();
            var writer = new XmlTextWriter(text);
            var info = new LogicSummaryInfo();
            // Turned on only around the writes and off again in finally, even when a write throws.
            BomUtils.AutomaticTests = true;
            try
            {
                header.WriteXml(ref writer);
                new BomLogicHeader(header).writeXml(ref writer, ref info);
            }
            finally { BomUtils.AutomaticTests = false; }

            // The extract path given to the header does not show, and neither do date or time
            // elements.
            Assert.DoesNotMatch("<(Extract|Date|Time|ShortDate)>", text.ToString());
        }

        [Fact]
        public void BentBeamXml_WritesTheBentRadiusBesideTheBeamRadius()
        {
            var text = new StringWriter();
            var writer = new XmlTextWriter(text);
            var info = new LogicSummaryInfo();
            writer.WriteStartElement("SItem");
            new BomBentBeamItem { BentRadius = 500 }.WriteXml(ref writer, true, ref info);
            writer.WriteEndElement();

            var doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            Assert.Single(doc.SelectNodes("/SItem/IRadius"));
            // The beam radius element is still written once, and the bent radius of 500 gets an
            // element of its own.
            Assert.Equal("500", doc.SelectSingleNode("/SItem/IBentRadius")?.InnerText);
        }

        private static DstvTag Tag(string type, int length, int decimals, string value)
        {
            // A one-row table with the text and int columns that DstvTag reads from.
            var t = new DataTable();
            foreach (string c in new[] { "Key", "RunName", "Type", "Value" }) t.Columns.Add(c, typeof(string));
            foreach (string c in new[] { "Editable", "Length", "Decimal" }) t.Columns.Add(c, typeof(int));
            DataRow row = t.NewRow();
            row["Key"] = "1"; row["RunName"] = "tag"; row["Type"] = type; row["Value"] = value;
            row["Editable"] = 1; row["Length"] = length; row["Decimal"] = decimals;
            return new DstvTag(row);
        }

        private static string Evaluate(DstvTag tag, bool spaces = false)
        {
            var attrs = new BomLogicAttributeSet();
            attrs.AddAttr("IName", "HEA200");
            // 3000.46 gives "3000.5" at one decimal and "3000" at none.
            attrs.AddAttr("ILength", 3000.46);
            // A zero number, used to show that zero evaluates to empty text.
            attrs.AddAttr("IQuantity", 0);
            GenericString tokens;
            attrs.FillTokens(out tokens);
            return attrs.EvaluateDstvTagItem(ref tokens, ref tag, spaces);
        }

        [Fact]
        public void DstvText_IsTheTokenValueCutToTheTagLength()
        {
            Assert.Equal("HEA200", Evaluate(Tag("Text", 10, 0, "%IName")));
            // A length of 3 cuts "HEA200" to "HEA".
            Assert.Equal("HEA", Evaluate(Tag("Text", 3, 0, "%IName")));
            // Text around the token is kept; "x HEA200 y" is 10 characters and fits within 20.
            Assert.Equal("x HEA200 y", Evaluate(Tag("Text", 20, 0, "x %IName y")));
        }

        [Fact]
        public void DstvNumber_IsRoundedToTheTagDecimals()
        {
            Assert.Equal("3000.5", Evaluate(Tag("Number", 8, 1, "%ILength")));
            Assert.Equal("3000", Evaluate(Tag("Number", 8, 0, "%ILength")));
        }

        [Fact]
        public void DstvZeroOrUnknownToken_IsEmpty_OrASpaceWhenTheTemplateAsksForSpaces()
        {
            // A zero number gives empty text, not "0".
            Assert.Equal("", Evaluate(Tag("Number", 5, 0, "%IQuantity")));
            Assert.Equal("", Evaluate(Tag("Text", 10, 0, "%INoSuchToken")));
            // With spaces on, an unknown token gives one space instead of empty text.
            Assert.Equal(" ", Evaluate(Tag("Text", 10, 0, "%INoSuchToken"), true));
        }
    }
}
