/*
 * Checks a DocumentReport built in code by ReportFiles.TwoLoadCases in three ways. A text output
 * leaves an XML copy beside it, which the COM object can read back. The conclusion text states the
 * overall status and the work ratio. Pictures added as paragraphs are embedded in the RTF and
 * linked from the HTML. Each test writes into a new folder from TestEnvironment.NewFolder, so one
 * test's files never meet another's.
 */
using System.Drawing.Imaging;
using System.IO;
using Program.Tests;
using Xunit;

namespace AstDocReport.Tests
{
    /// <summary>The rules of a report built in code, as the joint design builds it.</summary>
    public class DocumentReportTests
    {
        [Fact]
        public void BuiltReport_WritesItsXmlBesideEachOutput_ButAComConversionDoesNot()
        {
            // The XML takes the output's name with the .xml extension, so joint.txt gives
            // joint.xml in the same folder.
            string folder = TestEnvironment.NewFolder();
            DocumentReport report = ReportFiles.TwoLoadCases();
            Assert.True(report.GenerateConclusionReport(Path.Combine(folder, "joint.txt")));
            Assert.True(File.Exists(Path.Combine(folder, "joint.xml")));
            // LC2 is the second load case TwoLoadCases adds, so finding it shows the later load
            // case reached the XML too.
            Assert.Contains("<Name>LC2</Name>", File.ReadAllText(Path.Combine(folder, "joint.xml")));

            AstDocReportCOMInterface com = new AstDocReportCOM();
            // XmlPath must be set before GenerateReportFromXML, because that call reads the report
            // from this file.
            com.XmlPath = Path.Combine(folder, "joint.xml");
            com.GenerateReportFromXML(Path.Combine(folder, "again.txt"), OutputReportType.kOutputFullTXT);
            Assert.Contains("=== LC2 ===", File.ReadAllText(Path.Combine(folder, "again.txt")));
            // A report read back from XML writes no XML of its own, which sets this path apart
            // from the built report's.
            Assert.False(File.Exists(Path.Combine(folder, "again.xml")));
        }

        [Fact]
        public void Conclusion_SaysAllSatisfiedWhenNothingFailed()
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "joint.txt");
            ReportFiles.TwoLoadCases().GenerateConclusionReport(file);

            string text = File.ReadAllText(file);
            Assert.Contains("Status: All verifications are satisfied.", text);
            // The ratio shown is LC2's 71% rather than LC1's 62%.
            Assert.Contains("Bolt shear - Work ratio: 71%", text);
        }

        [Fact]
        public void Pictures_AreEmbeddedInRtfAndLinkedInHtml()
        {
            string folder = TestEnvironment.NewFolder();
            // Both pictures are 8 by 6 pixel blanks, which is where picw8 and pich6 in the RTF
            // come from.
            ReportFiles.WriteBlankPicture(Path.Combine(folder, "side.bmp"), ImageFormat.Bmp);
            ReportFiles.WriteBlankPicture(Path.Combine(folder, "top.jpg"), ImageFormat.Jpeg);
            DocumentReport report = ReportFiles.TwoLoadCases();
            // The paragraph text is the bare file name, and the pictures sit in the same folder as
            // the outputs written below.
            report.AddParagraph("side.bmp", ParagraphStatus.kPicture);
            report.AddParagraph("top.jpg", ParagraphStatus.kPicture);
            report.m_bSupportMathMl = true;

            report.GenerateDetailedRTFReport(Path.Combine(folder, "joint.rtf"));
            report.GenerateDetailedReport(Path.Combine(folder, "joint.html"));

            string rtf = ReportFiles.ReadRtf(Path.Combine(folder, "joint.rtf"));
            // RTF (Rich Text Format) writes the BMP as a device-independent bitmap group and the
            // JPEG as a jpegblip group, each carrying the 8 by 6 size.
            Assert.Contains("{\\pict\\dibitmap0\\picw8\\pich6", rtf);
            Assert.Contains("{\\pict\\jpegblip\\picw8\\pich6", rtf);
            string html = File.ReadAllText(Path.Combine(folder, "joint.html"));
            // The HTML refers to each picture by its bare name instead of embedding it.
            Assert.Contains("<img src=\"side.bmp\">", html);
            Assert.Contains("<img src=\"top.jpg\">", html);
        }
    }
}
