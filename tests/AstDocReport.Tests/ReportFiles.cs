using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using AstDocReport;
using Program.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AstDocReport.Tests
{
    /// <summary>The inputs the tests share, and what they check an RTF file by.</summary>
    internal static class ReportFiles
    {
        /// <summary>The hand-made report XML shipped for the host's report-xml command.</summary>
        public static string SampleXml
        {
            get { return Path.Combine(TestEnvironment.RepoRoot, "examples", "data", "report.xml"); }
        }

        /// <summary>The COM object set up for the sample XML, as the host sets it before asking for an output.</summary>
        public static AstDocReportCOMInterface SampleCom(bool mathMl, bool greek)
        {
            AstDocReportCOMInterface com = new AstDocReportCOM();
            com.XmlPath = SampleXml;
            com.SupportMathMl = mathMl;
            com.MakeGreekSubstitutions = greek;
            return com;
        }

        /// <summary>One output of the sample XML through the COM interface, in a new folder; returns the file.</summary>
        public static string Generate(bool mathMl, bool greek, OutputReportType type, string extension)
        {
            string file = Path.Combine(TestEnvironment.NewFolder(), "report" + extension);
            SampleCom(mathMl, greek).GenerateReportFromXML(file, type);
            Assert.True(File.Exists(file), "nothing written for " + type);
            return file;
        }

        /// <summary>An RTF file is whole: one outer group, balanced braces, and the header tables.</summary>
        public static string ReadRtf(string file)
        {
            Assert.True(File.Exists(file), "no RTF written: " + file);
            string rtf = File.ReadAllText(file, Encoding.ASCII);
            Assert.StartsWith("{\\rtf1\\ansi", rtf);
            int depth = 0;
            for (int i = 0; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\')
                    i++;
                else if (rtf[i] == '{')
                    depth++;
                else if (rtf[i] == '}')
                {
                    depth--;
                    Assert.True(depth > 0 || i == rtf.TrimEnd().Length - 1, "the outer group ends before the end of the file");
                }
            }
            Assert.Equal(0, depth);
            Assert.Contains("{\\fonttbl", rtf);
            Assert.Contains("{\\colortbl", rtf);
            Assert.Contains("{\\stylesheet", rtf);
            return rtf;
        }

        /// <summary>A report of two load cases with the same check: LC1 at 62 %, LC2 at 71 %.</summary>
        public static DocumentReport TwoLoadCases()
        {
            var report = new DocumentReport { Name = "Joint", SubTitle = "Two load cases" };
            report.AddDescription("Joint data");
            report.AddParagraph("End plate joint");
            foreach (string[] lc in new[] { new[] { "LC1", "62%", "Bolt check one" }, new[] { "LC2", "71%", "Bolt check two" } })
            {
                report.AddLoadCase(lc[0]);
                report.AddChapter("Resistance");
                report.AddSection("Bolt shear");
                report.AddParagraph("Shear resistance of one bolt", ParagraphStatus.kNoneBold);
                report.AddParagraph(lc[2]);
                report.AddParagraph("Verification satisfied", ParagraphStatus.kCheckOK);
                report.AddParagraph(lc[1], ParagraphStatus.kWorkRatio);
            }
            return report;
        }

        public static void WriteBlankPicture(string file, ImageFormat format)
        {
            using (var bitmap = new Bitmap(8, 6, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
                bitmap.Save(file, format);
            }
        }
    }
}
