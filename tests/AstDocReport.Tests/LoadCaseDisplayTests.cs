/*
 * Runs reports through GenerateDetailedRTFReport under different eDisplayOptions and checks the
 * RTF text. The main input is the two-load-case report, with LC1 at 62% and LC2 at 71%.
 * ForAllLoadcases keeps each load case under its own heading with its own ratio. Simplified and
 * Detailed merge the load cases into one, and a merged title names the governing load case.
 * Simplified also drops description and bold paragraphs. Small hand-built reports with load cases
 * that do not line up check that the merge still writes a report.
 */
using System.IO;
using Program.Tests;
using Xunit;

namespace AstDocReport.Tests
{
    /// <summary>The RTF report shows every load case in turn, or merges them into the governing one.</summary>
    public class LoadCaseDisplayTests
    {
        /// <summary>
        /// Builds the two-load-case report with the given option, writes it to a new folder and
        /// returns the text once ReadRtf has found it well formed.
        /// </summary>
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

            // Load case headings are written bold italic, so "\b\i LC1}" means LC1 got its own
            // heading.
            Assert.Contains("\\b\\i LC1}", rtf);
            Assert.Contains("\\b\\i LC2}", rtf);
            Assert.Contains(" 62%}", rtf);
            Assert.Contains(" 71%}", rtf);
            // LC1 comes before LC2, the order in which TwoLoadCases adds them.
            Assert.True(rtf.IndexOf("LC1}") < rtf.IndexOf("LC2}"));
        }

        [Fact]
        public void OtherOptions_MergeIntoTheGoverningLoadCase_AndFilterItsParagraphs()
        {
            string simplified = Rtf(eDisplayOptions.Simplified);
            // A merged section is titled "section - load case", here "Bolt shear - LC2".
            Assert.Contains("Bolt shear - LC2}", simplified);          // the higher ratio governs
            Assert.Contains(" 71%}", simplified);
            // LC1's 62% is gone entirely; it is not shown next to the governing 71%.
            Assert.DoesNotContain(" 62%}", simplified);
            Assert.DoesNotContain("\\b\\i LC1}", simplified);
            Assert.DoesNotContain("Bolt check two", simplified);         // plain description text dropped
            Assert.DoesNotContain("Shear resistance of one bolt", simplified);   // bold titles dropped
            // Check results stay in Simplified while descriptions and titles go.
            Assert.Contains("Verification satisfied", simplified);

            // Detailed keeps a section that has results with all of its paragraphs.
            string detailed = Rtf(eDisplayOptions.Detailed);
            // The merged title is the same as in Simplified; only the paragraphs kept differ.
            Assert.Contains("Bolt shear - LC2}", detailed);
            Assert.Contains("Bolt check two", detailed);
            // Here the kept bold title is written with \b alone.
            Assert.Contains("\\b Shear resistance of one bolt}", detailed);
        }

        /// <summary>
        /// Builds a Simplified report from string arrays, giving every section a passing check and
        /// a 50% ratio. For example, { "LC2", "Resistance|Bolt shear" } adds load case LC2 with
        /// chapter Resistance and its one section, Bolt shear.
        /// </summary>
        private static DocumentReport Merged(params string[][] loadCases)
        {
            // Each load case is its name, then chapters as "chapter|section|section...".
            DocumentReport report = new DocumentReport { Name = "Joint", DisplayOptions = eDisplayOptions.Simplified };
            foreach (string[] loadCase in loadCases)
            {
                report.AddLoadCase(loadCase[0]);
                for (int c = 1; c < loadCase.Length; c++)
                {
                    // names[0] is the chapter and the rest are its sections, so "Resistance" alone
                    // gives a chapter with no sections.
                    string[] names = loadCase[c].Split('|');
                    report.AddChapter(names[0]);
                    for (int s = 1; s < names.Length; s++)
                    {
                        report.AddSection(names[s]);
                        report.AddParagraph("Verification satisfied", ParagraphStatus.kCheckOK);
                        report.AddParagraph("50%", ParagraphStatus.kWorkRatio);
                    }
                }
            }
            return report;
        }

        [Fact]
        public void Merge_TakesLoadCasesOfOtherShapes()
        {
            // The first load case has no chapters; a matched chapter has no sections.
            string folder = TestEnvironment.NewFolder();
            // For these two shapes only the return value is checked; the files are not read.
            Assert.True(Merged(new[] { "LC1" }, new[] { "LC2", "Resistance|Bolt shear" }).GenerateDetailedRTFReport(Path.Combine(folder, "a.rtf")));
            Assert.True(Merged(new[] { "LC1", "Resistance" }, new[] { "LC2", "Resistance|Bolt shear" }).GenerateDetailedRTFReport(Path.Combine(folder, "b.rtf")));

            // Several incoming chapters and sections match one by substring, then one matches none.
            DocumentReport report = Merged(new[] { "LC1", "Bolt resistance|Bolt shear" },
                                           new[] { "LC2", "Bolt|Bolt|shear|Weld throat", "resistance|Bolt shear", "Welds|Weld size" });
            // LC2's "Bolt" chapter and its "Bolt" and "shear" sections are substrings of LC1's
            // names, while "Weld throat" and "Welds" match nothing in LC1.
            Assert.True(report.GenerateDetailedRTFReport(Path.Combine(folder, "c.rtf")));
            string rtf = ReportFiles.ReadRtf(Path.Combine(folder, "c.rtf"));
            // The sections and chapters that match nothing still reach the output, titled with
            // LC2's name.
            Assert.Contains("Weld throat - LC2}", rtf);
            Assert.Contains("Welds - LC2}", rtf);
        }
    }
}
