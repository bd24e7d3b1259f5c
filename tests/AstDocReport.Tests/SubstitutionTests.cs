/*
 * Generates the sample report XML through the COM object with the MathML and Greek switches set in
 * different ways, then reads the HTML, text and RTF outputs. The sample's texts hold sub and sup
 * tags and Greek letter names such as gamma. HTML turns the tags into markup only with MathML on,
 * and turns the names into letters only when Greek is on as well. The text output drops the tags
 * but keeps the names. RTF writes subscripts, superscripts and Unicode letters with both switches
 * on, and the plain tags with both off.
 */
using System.IO;
using Program.Tests;
using Xunit;

namespace AstDocReport.Tests
{
    /// <summary>MathML markup and Greek letters: when the outputs turn the texts' names and tags into them.</summary>
    public class SubstitutionTests
    {
        private static string Html(bool mathMl, bool greek)
        {
            // Each call writes its HTML into a new folder.
            return File.ReadAllText(ReportFiles.Generate(mathMl, greek, OutputReportType.kOutputHTML, ".html"));
        }

        [Fact]
        public void Html_UnescapesMarkupWithMathMlAndSwapsGreekOnlyWithBoth()
        {
            string both = Html(true, true);
            Assert.Contains("f<sub>y</sub> = 235 N/mm<sup>2</sup>, \u03b3<sub>M0</sub>", both);
            Assert.Contains("\u03c3<sub>c</sub>", both);

            string mathOnly = Html(true, false);
            // With MathML alone the tags become markup, but "gamma" stays a word.
            Assert.Contains("gamma<sub>M0</sub>", mathOnly);

            // Greek substitution happens only inside the MathML step.
            string neither = Html(false, true);
            // Without MathML the tags are escaped as plain text, and the Greek switch has no
            // effect.
            Assert.Contains("f&lt;sub&gt;y&lt;/sub&gt;", neither);
            Assert.Contains("gamma&lt;sub&gt;M0", neither);
        }

        [Fact]
        public void TextReports_KeepGreekNamesButDropTheMarkup()
        {
            AstDocReportCOMInterface com = ReportFiles.SampleCom(true, true);
            string folder = TestEnvironment.NewFolder();
            // Both outputs come from one COM object with the text first, so the HTML shows the
            // switches as the text report left them.
            com.GenerateReportFromXML(Path.Combine(folder, "full.txt"), OutputReportType.kOutputFullTXT);
            com.GenerateReportFromXML(Path.Combine(folder, "report.html"), OutputReportType.kOutputHTML);

            string text = File.ReadAllText(Path.Combine(folder, "full.txt"));
            // The tags go and their content stays, so f<sub>y</sub> becomes fy, and gamma stays
            // spelled out even with Greek on.
            Assert.Contains("fy = 235 N/mm2, gammaM0 = 1.00", text);
            // The text report's switch-off is undone for the outputs that follow.
            Assert.Contains("\u03b3<sub>M0</sub>", File.ReadAllText(Path.Combine(folder, "report.html")));
        }

        [Fact]
        public void Rtf_WritesSubAndSuperscriptAndGreekWithBoth_AndPlainTextOtherwise()
        {
            string folder = TestEnvironment.NewFolder();
            AstDocReportCOMInterface com = ReportFiles.SampleCom(true, true);
            com.GenerateReportFromXML(Path.Combine(folder, "both.rtf"), OutputReportType.kOutputRTF);
            string rtf = ReportFiles.ReadRtf(Path.Combine(folder, "both.rtf"));
            // \sub and \super are RTF's subscript and superscript controls.
            Assert.Contains("\\sub y}", rtf);
            Assert.Contains("\\super 2}", rtf);
            Assert.Contains("\\u947?}{\\f0\\fs22\\cf1\\sub M0}", rtf);
            Assert.Contains("\\u8804? f", rtf);                      // the sign "less or equal"

            com = ReportFiles.SampleCom(false, false);
            com.GenerateReportFromXML(Path.Combine(folder, "plain.rtf"), OutputReportType.kOutputRTF);
            rtf = ReportFiles.ReadRtf(Path.Combine(folder, "plain.rtf"));
            Assert.Contains("f<sub>y</sub> = 235 N/mm<sup>2</sup>, gamma<sub>M0</sub>", rtf);
            // With neither switch on, no subscript control is written anywhere.
            Assert.DoesNotContain("\\sub ", rtf);
        }
    }
}
