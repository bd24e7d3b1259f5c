/*
 * Generates the sample report in each of the four output types through ReportFiles.Generate and
 * checks the written file for fixed phrases and markup. The short text holds the status and work
 * ratios but not the descriptive paragraph that the full text holds. The RTF is checked for its
 * table, colour table and contents fields, and the HTML for headings and aligned cells. The last
 * test feeds a cut-off XML and expects no file.
 */
using System.IO;
using Xunit;

namespace AstDocReport.Tests
{
    /// <summary>The four outputs, each as the CAD host asks for it through the COM interface.</summary>
    public class ComOutputTests
    {
        /// <summary>
        /// Returns the path of the generated file, which each test reads back from disk.
        /// </summary>
        private static string Generate(OutputReportType type, string extension)
        {
            return ReportFiles.Generate(true, true, type, extension);
        }

        [Fact]
        public void SmallTxt_GivesTheConclusionAndTheWorkRatios()
        {
            string text = File.ReadAllText(Generate(OutputReportType.kOutputSmallTXT, ".txt"));

            Assert.Contains("Base plate design", text);
            Assert.Contains("Status: Failed verifications: 1", text);
            Assert.Contains("Bearing pressure: Verification failed", text);
            // A 106% ratio is above 100%, which matches the single failed bearing-pressure
            // verification in the status line.
            Assert.Contains("Bearing pressure - Work ratio: 106%", text);
            // The column description appears only in the full report, which FullTxt checks.
            Assert.DoesNotContain("Column HEA 240", text);
        }

        [Fact]
        public void FullTxt_HoldsEveryParagraphAndTableRow()
        {
            string text = File.ReadAllText(Generate(OutputReportType.kOutputFullTXT, ".txt"));

            Assert.Contains("Column HEA 240 on a 20 mm base plate with four anchors.", text);
            Assert.Contains("Anchor | Grade | Length [mm]", text);
            Assert.Contains("=== LC2 - wind ===", text);
            Assert.Contains("[FAILED] Verification failed", text);
            Assert.Contains("[WARNING] Verification not necessary: no uplift", text);
        }

        [Fact]
        public void Rtf_IsWellFormedWithContentsTableAndColours()
        {
            string rtf = ReportFiles.ReadRtf(Generate(OutputReportType.kOutputRTF, ".rtf"));

            Assert.Contains("\\deflang1033", rtf);                     // the language id from the control database
            // Doubled backslashes in the C# literal match single backslashes in the RTF field
            // codes for the contents table and its links.
            Assert.Contains("TOC \\\\o \"1-2\"", rtf);
            Assert.Contains("HYPERLINK \\\\l \"_Toc", rtf);
            Assert.Contains("\\page", rtf);
            Assert.Contains("\\clbrdrt\\brdrs", rtf);                 // bordered table
            Assert.Contains(" Length [mm]}\\cell", rtf);
            Assert.Contains("\\red255\\green0\\blue0;", rtf);          // Fail is red
            Assert.Contains("\\red0\\green128\\blue0;", rtf);          // Success is green
            Assert.Contains("\\b\\i Verification failed}", rtf);
            Assert.Contains("Base plate design}", rtf);
        }

        [Fact]
        public void Html_ShowsTheTablesAndParagraphs()
        {
            string html = File.ReadAllText(Generate(OutputReportType.kOutputHTML, ".html"));

            Assert.Contains("<h1>Base plate design</h1>", html);
            Assert.Contains("<th align=\"right\">Length [mm]</th>", html);
            Assert.Contains("<td align=\"center\">5.6</td>", html);
            Assert.Contains("<p class=\"s2\">Verification failed</p>", html);
            Assert.Contains("<h2>LC2 - wind</h2>", html);
        }

        [Fact]
        public void ATruncatedReportXml_FailsAndLeavesNoOutput()
        {
            string folder = Program.Tests.TestEnvironment.NewFolder();
            string xml = Path.Combine(folder, "truncated.xml");
            // Only the first 1500 characters of the sample are written, so the XML ends
            // mid-document; the sample must be at least that long or Substring throws.
            File.WriteAllText(xml, File.ReadAllText(ReportFiles.SampleXml).Substring(0, 1500));
            var report = new AstDocReport.DocumentReport { m_bUseExistingXML = true, m_strExistingXML = xml };

            string file = Path.Combine(folder, "report.txt");
            // GenerateShortReport must return false and must not leave a partial file behind.
            Assert.False(report.GenerateShortReport(file));
            Assert.False(File.Exists(file));
        }
    }
}
