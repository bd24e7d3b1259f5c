using System.IO;
using Program.Tests;
using Xunit;

namespace AstDocReport.Tests
{
    /// <summary>The RTF report shows every load case in turn, or merges them into the governing one.</summary>
    public class LoadCaseDisplayTests
    {
        private static string Rtf(eDisplayOptions display)
        {
            DocumentReport report = ReportFiles.TwoLoadCases();
            report.DisplayOptions = display;
            string file = Path.Combine(TestEnvironment.NewFolder(), "joint.rtf");
            Assert.True(report.GenerateDetailedRTFReport(file));
            return ReportFiles.ReadRtf(file);
        }

        [Fact]
        public void ForAllLoadcases_ShowsEachLoadCaseInTurn()
        {
            string rtf = Rtf(eDisplayOptions.ForAllLoadcases);

            Assert.Contains("\\b\\i LC1}", rtf);
            Assert.Contains("\\b\\i LC2}", rtf);
            Assert.Contains(" 62%}", rtf);
            Assert.Contains(" 71%}", rtf);
            Assert.True(rtf.IndexOf("LC1}") < rtf.IndexOf("LC2}"));
        }

        [Fact]
        public void OtherOptions_MergeIntoTheGoverningLoadCase_AndFilterItsParagraphs()
        {
            string simplified = Rtf(eDisplayOptions.Simplified);
            Assert.Contains("Bolt shear - LC2}", simplified);          // the higher ratio governs
            Assert.Contains(" 71%}", simplified);
            Assert.DoesNotContain(" 62%}", simplified);
            Assert.DoesNotContain("\\b\\i LC1}", simplified);
            Assert.DoesNotContain("Bolt check two", simplified);         // plain description text dropped
            Assert.DoesNotContain("Shear resistance of one bolt", simplified);   // bold titles dropped
            Assert.Contains("Verification satisfied", simplified);

            // Detailed keeps a section that has results with all of its paragraphs.
            string detailed = Rtf(eDisplayOptions.Detailed);
            Assert.Contains("Bolt shear - LC2}", detailed);
            Assert.Contains("Bolt check two", detailed);
            Assert.Contains("\\b Shear resistance of one bolt}", detailed);
        }
    }
}
