/*
 * Produces the four report outputs in two ways. ReportXml hands an existing XML file to the COM
 * report object once per output type. Report builds a DocumentReport line by line from "key:
 * value" input and calls one generator per output type. Both walk s_reportOutputs, name each
 * output by appending its suffix to the base path, delete any old file first, and return 0 only
 * when PrintWritten finds all four files. Report also draws a blank picture for each missing image
 * and changes the process's current directory to the output folder before generating.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using AstDocReport;

namespace Host
{
    /// <summary>
    /// The host's part for 007 (the report library): converting a report XML through the COM interface, and
    /// building a report in code as the joint design does.
    /// </summary>
    public static partial class Program
    {
        // The four outputs, each with the file name it gets after the base name.
        private static readonly KeyValuePair<OutputReportType, string>[] s_reportOutputs =
        {
            new KeyValuePair<OutputReportType, string>(OutputReportType.kOutputSmallTXT, "-small.txt"),
            new KeyValuePair<OutputReportType, string>(OutputReportType.kOutputFullTXT, "-full.txt"),
            new KeyValuePair<OutputReportType, string>(OutputReportType.kOutputRTF, ".rtf"),
            new KeyValuePair<OutputReportType, string>(OutputReportType.kOutputHTML, ".html"),
        };

        /// <summary>
        /// report-xml &lt;file.xml&gt; &lt;outbase&gt; [--no-mathml] [--no-greek]: AstDocReportCOM turns the XML
        /// file into the four outputs, as the CAD host calls it.
        /// </summary>
        private static int ReportXml(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: host report-xml <file.xml> <outbase> [--no-mathml] [--no-greek]");
                return 2;
            }
            // Both paths are made absolute first, so a relative base such as results/joint
            // resolves against the current directory before its folder is created.
            string xml = Path.GetFullPath(args[0]);
            string outBase = Path.GetFullPath(args[1]);
            if (!File.Exists(xml))
            {
                Console.Error.WriteLine("No such file: " + xml);
                return 1;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(outBase));

            AstDocReportCOMInterface report = new AstDocReportCOM();
            report.XmlPath = xml;
            // Each switch is recognised anywhere in the arguments, and its presence turns the
            // option off.
            report.SupportMathMl = Array.IndexOf(args, "--no-mathml") < 0;
            report.MakeGreekSubstitutions = Array.IndexOf(args, "--no-greek") < 0;

            int written = 0;
            foreach (var output in s_reportOutputs)
            {
                string file = outBase + output.Value;
                // Any file from an earlier run is removed first (Delete does nothing when it is
                // absent), so PrintWritten's existence check reports only what this call wrote.
                File.Delete(file);
                report.GenerateReportFromXML(file, output.Key);
                written += PrintWritten(output.Key.ToString(), file);
            }
            // The messages are read through the class type because the variable holds the
            // interface.
            Console.WriteLine("status message: " + ((AstDocReportCOM)report).StatusMsg);
            Console.WriteLine("work ratio message: " + ((AstDocReportCOM)report).WorkRatioMsg);
            return written == s_reportOutputs.Length ? 0 : 1;
        }

        /// <summary>
        /// report &lt;outbase&gt; &lt;input file | "key: value" ...&gt;: builds a DocumentReport from the input lines
        /// (see ReportInputHelp) and writes the four outputs, as the joint design does.
        /// </summary>
        private static int Report(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: host report <outbase> <input file | \"key: value\" ...>");
                Console.Error.WriteLine(ReportInputHelp);
                return 2;
            }
            string outBase = Path.GetFullPath(args[0]);
            string outDir = Path.GetDirectoryName(outBase);
            Directory.CreateDirectory(outDir);

            // Exactly one further argument naming an existing file is read as the input; otherwise
            // every argument after the base is one line.
            string[] lines = args.Length == 2 && File.Exists(args[1]) ? File.ReadAllLines(args[1]) : ArgsAfter(args, 1);

            DocumentReport report = new DocumentReport();
            DocumentTable table = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    Console.Error.WriteLine("Not a \"key: value\" line: " + line);
                    return 2;
                }
                // The key is split off at the first colon and lower-cased, so the value may itself
                // hold colons: formula: a:b keeps a:b.
                string key = line.Substring(0, colon).Trim().ToLowerInvariant();
                string value = line.Substring(colon + 1).Trim();
                // A table collects only the row lines directly below it. Any other key ends it, so
                // a later row is reported as ignored.
                if (key != "row")
                    table = null;
                // The Add methods return false when there is nothing to attach to. Such lines are
                // reported but do not stop the build, unlike an unknown key, which ends the
                // command with 2 before any output is written.
                bool done = true;
                switch (key)
                {
                    case "name": report.Name = value; break;
                    case "subtitle": report.SubTitle = value; break;
                    case "mathml": report.m_bSupportMathMl = bool.Parse(value); break;
                    case "greek": report.m_bMakeGreekSubstitutions = bool.Parse(value); break;
                    // Display names are matched case-insensitively against eDisplayOptions; an
                    // unknown name throws, and Main turns that into 1.
                    case "display": report.DisplayOptions = (eDisplayOptions)Enum.Parse(typeof(eDisplayOptions), value, true); break;
                    case "description": done = report.AddDescription(value); break;
                    case "loadcase": done = report.AddLoadCase(value); break;
                    case "chapter": done = report.AddChapter(value); break;
                    case "section": done = report.AddSection(value); break;
                    case "subsection": done = report.AddSubSection(value); break;
                    case "paragraph": done = report.AddParagraph(value); break;
                    case "ok": done = report.AddParagraph(value, ParagraphStatus.kCheckOK); break;
                    case "failed": done = report.AddParagraph(value, ParagraphStatus.kCheckFailed); break;
                    case "warning": done = report.AddParagraph(value, ParagraphStatus.kWarning); break;
                    case "bold": done = report.AddParagraph(value, ParagraphStatus.kNoneBold); break;
                    case "ratio": done = report.AddParagraph(value, ParagraphStatus.kWorkRatio); break;
                    case "formula": done = report.AddParagraph(value, ParagraphStatus.kFormulaOrSimpleText); break;
                    case "picture":
                        // The joint's picture is the host's: a blank one is drawn where the file isn't there.
                        string picture = Path.Combine(outDir, value);
                        if (!File.Exists(picture))
                            WriteBlankPicture(picture);
                        // The paragraph keeps the file name as given; it is found later through
                        // the output folder, which is set as the current directory.
                        done = report.AddParagraph(value, ParagraphStatus.kPicture);
                        break;
                    case "table":
                        // A table belongs to the current description, so a table line before any
                        // description line is ignored.
                        if (report.CurrentDescription == null)
                            done = false;
                        else
                        {
                            table = new DocumentTable { Name = value, Row = new TableRow[0] };
                            report.CurrentDescription.AddTable(table);
                        }
                        break;
                    case "row":
                        if (table == null)
                            done = false;
                        else
                        {
                            // Cells are split on |: row: Bolt | M20 | 4 gives Bolt, M20 and 4. The
                            // first cell is left-aligned and the rest are centred.
                            string[] cells = value.Split('|');
                            var row = new TableRow { Column = new TableColumn[cells.Length] };
                            for (int i = 0; i < cells.Length; i++)
                                row.Column[i] = new TableColumn { Text = cells[i].Trim(), Align = i == 0 ? TableAlignment.left : TableAlignment.center };
                            // The row array grows by one element per row line.
                            TableRow[] rows = table.Row;
                            Array.Resize(ref rows, rows.Length + 1);
                            rows[rows.Length - 1] = row;
                            table.Row = rows;
                        }
                        break;
                    default:
                        Console.Error.WriteLine("Unknown key \"" + key + "\"." + Environment.NewLine + ReportInputHelp);
                        return 2;
                }
                if (!done)
                    Console.Error.WriteLine("Ignored (nothing to add it to): " + line);
            }

            // Where the report's pictures are looked for: beside the output (see RTFDocumentReport).
            Environment.CurrentDirectory = outDir;
            int written = 0;
            foreach (var output in s_reportOutputs)
            {
                string file = outBase + output.Value;
                File.Delete(file);
                bool rc;
                switch (output.Key)
                {
                    // The small text output comes from GenerateConclusionReport and the full text
                    // one from GenerateShortReport; HTML is the remaining case.
                    case OutputReportType.kOutputSmallTXT: rc = report.GenerateConclusionReport(file); break;
                    case OutputReportType.kOutputFullTXT: rc = report.GenerateShortReport(file); break;
                    case OutputReportType.kOutputRTF: rc = report.GenerateDetailedRTFReport(file); break;
                    default: rc = report.GenerateDetailedReport(file); break;
                }
                written += PrintWritten(output.Key + " (returned " + rc + ")", file);
                // An XML file left beside an output is found by swapping the last extension:
                // out/j-small.txt is checked as out/j-small.xml.
                string xml = file.Substring(0, file.LastIndexOf('.')) + ".xml";
                if (File.Exists(xml))
                    Console.WriteLine("  with its XML: " + xml);
            }
            return written == s_reportOutputs.Length ? 0 : 1;
        }

        private const string ReportInputHelp =
            "Input lines (\"key: value\"): name, subtitle, mathml (true/false), greek (true/false), display (Detailed, Simplified,\n" +
            "DetailedForFailedChecksOnly, None, ForAllLoadcases), description, table, row (cells split by |), loadcase, chapter,\n" +
            "section, subsection, and paragraphs: paragraph, ok, failed, warning, bold, picture (a file beside the output),\n" +
            "ratio (e.g. 85%), formula. Each adds to the report in the order given.";

        /// <summary>
        /// Returns 1 when the file exists and 0 otherwise, so callers can sum the results and
        /// compare the total with the number of outputs.
        /// </summary>
        private static int PrintWritten(string what, string file)
        {
            if (File.Exists(file))
            {
                Console.WriteLine(what + ": wrote " + file + " (" + new FileInfo(file).Length + " bytes)");
                return 1;
            }
            Console.WriteLine(what + ": no file written (" + file + ")");
            return 0;
        }

        private static void WriteBlankPicture(string file)
        {
            // The picture is 64 by 48 and all white. The format follows the extension: BMP for
            // .bmp, JPEG for any other name.
            using (var bitmap = new Bitmap(64, 48, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
                bitmap.Save(file, file.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Bmp : ImageFormat.Jpeg);
            }
        }

        private static string[] ArgsAfter(string[] args, int count)
        {
            // Math.Max keeps the length at zero when count exceeds the number of arguments, giving
            // an empty array.
            string[] rest = new string[Math.Max(0, args.Length - count)];
            Array.Copy(args, count, rest, 0, rest.Length);
            return rest;
        }
    }
}
