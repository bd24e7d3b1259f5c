/*
 * Runs the list generator the way the host does, through AstBomStarter or AsAccess, on extracts
 * written by the BomTestBase helpers. Each test then checks the files written, the project and
 * add-in records, or the derived-object update the starter reports. Tests that open forms first
 * queue steps on a BomDialogDriver, each keyed by a form name and acting on that form. A Pending
 * value of 0 at the end shows that every queued step ran.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;
using DSCROOTSCOMLib;
using Host;
using TorviTo;
using Xunit;

namespace TorviTo.Tests
{
    /// <summary>The list generator's jobs, started as the host starts them.</summary>
    public class BomJobTests : BomTestBase
    {
        [Fact]
        public void TextList_HasOneRowPerPartInMarkOrder_AndReportsTheUsedObjects()
        {
            // With 6 the starter writes a text export, and CommunicationCode stays 6 on success.
            AstBomStarter starter = Run(VendorPartsList, 6);

            Assert.Equal(6, starter.CommunicationCode);
            // Rows are identified by their first space-separated word, so beams b1 and b2 must
            // come before plates p1 and p2.
            var rows = Rows(File.ReadAllText(OnlyFile("TextExport_1_*.txt")));
            Assert.Equal(new[] { "b1", "b2", "p1", "p2" }, rows.Select(r => r.Split(' ')[0]));
            // In row p1 the last column equals the quantity times the one before it: 2 × 4.7 =
            // 9.4.
            Assert.Matches(@"^p1\s+PL 10x200x300\s+2\s+S235\s+300\s+4\.7\s+9\.4$", rows[2]);
            UpdReqDerivedObject upd = starter.UpdDerivedObject;
            // All four parts are both used and selected, and each used object carries the kPosNum
            // token.
            Assert.Equal(4, upd.UsedObjects.Count);
            Assert.Equal(4, upd.SelectionObjects.Count);
            Assert.All(upd.UsedObjects, o => Assert.Contains("kPosNum", o.Tokens));
            Assert.Equal(VendorPartsList, upd.TemplateKey);
        }

        [Fact]
        public void SavedReport_IsPreviewedAndExportedToPdf()
        {
            AstBomStarter starter = Run(VendorPartsList, 2);
            // With 2 a report is saved beside the detail file, with the .rdf extension.
            string rdf = Path.ChangeExtension(starter.DetailFullPathName, "rdf");
            Assert.True(File.Exists(rdf));
            string pdf = Path.Combine(Folder, "list.pdf");

            using (var driver = new BomDialogDriver())
            {
                // PreviewScript queues the preview steps on the driver with the pdf path before
                // PreviewRdf opens the forms they act on.
                Host.Program.PreviewScript(driver, pdf);
                Assert.Equal(1, new AsAccess(false).PreviewRdf(rdf));
                Assert.Equal(0, driver.Pending);
            }

            // The exported pdf must have exactly one page, and that page must show the section
            // text "PL 20x250x400".
            using (var document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                Assert.Equal(1, document.NumberOfPages);
                Assert.Contains("PL 20x250x400", document.GetPage(1).Text);
            }
        }

        [Fact]
        public void ViewedList_SavedByTheUser_IsRegisteredInTheProject()
        {
            string rdf = Path.Combine(Folder, "Viewed.rdf");
            // CommunicationCode 1001 here leads to the viewer form that the driver closes.
            int extract = WriteExtract(Parts);
            var starter = new AstBomStarter
            {
                ModelPath = Folder, ModelName = "Model.dwg", ModelExtractKey = extract,
                TemplateKey = VendorPartsList, TemplateLocation = 0, CommunicationCode = 1001
            };
            using (var driver = new BomDialogDriver())
            {
                // Closing asks whether to save the report: the first answer (Yes), then the file.
                driver.Then("frmViewerForm", f => f.Close()).Then("DialogForm", f => BomDialogDriver.ChooseFile(f, rdf));
                starter.Execute();
                Assert.Equal(0, driver.Pending);
            }

            Assert.True(File.Exists(rdf));
            var project = AstorCurrentProject.Instance;
            // The cache is reset before the query, so the query sees the project as stored after
            // Execute.
            project.ResetCache();
            int template = BomDbAccess.templateNameExists(eReportLocation.kProject, "Parts list");
            Assert.NotEqual(-1, template);
            // Single requires exactly one report row for the saved file, and that row must link
            // the extract and the "Parts list" template.
            var report = project.Query("SELECT ModelExtract, Template, Status FROM Reports WHERE FileName = ?", rdf).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(extract, Convert.ToInt32(report[0]));
            Assert.Equal(template, Convert.ToInt32(report[1]));
        }

        [Fact]
        public void DesignerUse_MakesTheListOfTheChosenExtract()
        {
            int extract = WriteExtract(Parts);
            // An empty Model.dwg is enough for the model file to exist in the folder.
            File.WriteAllText(Path.Combine(Folder, "Model.dwg"), "");
            int code = 1001;
            var access = new AsAccess(false);
            using (var driver = new BomDialogDriver())
            {
                // The steps run in order: use the design, accept the extract, check that the
                // viewer's first page shows IPE300, close it, then choose the file to save to.
                driver.Then("frmDesignerForm", f => BomDialogDriver.Field<Button>(f, "btnUse").PerformClick())
                      .Then("frmModelExtractSelection", f => BomDialogDriver.Field<Button>(f, "btnOk").PerformClick())
                      .Then("frmViewerForm", f =>
                      {
                          var viewer = BomDialogDriver.Field<DataDynamics.ActiveReports.Viewer.Viewer>(f, "viewer1");
                          Assert.Contains(viewer.Document.Pages[0].Items, i => i.Text == "IPE300");
                          f.Close();
                      })
                      .Then("DialogForm", f => BomDialogDriver.ChooseFile(f, Path.Combine(Folder, "Used.rdf")));
                Assert.Equal(1, access.DesignBomAs(VendorPartsList, eReportLocation.kAdvance, -1, Folder, "Model.dwg", ref code));
                Assert.Equal(0, driver.Pending);
                Assert.DoesNotContain(driver.Log, l => l.Contains("failed"));
            }

            // The code returned through ref packs the template and its location: VendorPartsList ×
            // 16 plus the value of kAdvance.
            Assert.Equal(VendorPartsList * 16 + (int)eReportLocation.kAdvance, code);
            Assert.True(File.Exists(Path.Combine(Folder, "Used.rdf")));
        }

        [Fact]
        public void DstvList_WritesTheHeaderAndARecordForBeamsAndPlates()
        {
            AstBomStarter starter = Run(VendorDstvList, 2);

            // The .stv file is written beside the detail file, and its second line holds 1 and the
            // model name, separated by a semicolon.
            string[] lines = File.ReadAllLines(Path.ChangeExtension(starter.DetailFullPathName, "stv"));
            Assert.Equal("1;Test model", lines[1]);
            // The records are semicolon-separated lines: H lines for beam b1 and plate p2, and a W
            // line that names p1.
            Assert.Contains("H;1;;;b1;S355;1;HEA200;3000;127.5", lines);
            Assert.Contains("H;1;;;p2;S355;1;PL 20x250x400;400;15.7", lines);
            Assert.Contains(lines, l => l.StartsWith("W;") && l.Contains(";p1;"));
        }

        [Fact]
        public void Designer_CopiesExportsAndImportsATemplate()
        {
            // A fresh name for each run keeps template rows left by earlier runs from satisfying
            // the assertions.
            string name = "Copy test " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string exportFile = Path.Combine(Folder, "templates.temp");
            File.WriteAllText(Path.Combine(Folder, "Model.dwg"), "");
            int code = 0;
            using (var driver = new BomDialogDriver())
            {
                // DesignerScript queues the designer steps that use this name and export file, and
                // DesignBomAs then opens the forms they act on.
                Host.Program.DesignerScript(driver, name, exportFile);
                new AsAccess(false).DesignBomAs(VendorPartsList, eReportLocation.kAdvance, -1, Folder, "Model.dwg", ref code);
                Assert.Equal(0, driver.Pending);
            }

            // code starts at 0 and must come back as -1 from this designer session.
            Assert.Equal(-1, code);
            string export = File.ReadAllText(exportFile);
            Assert.Contains("<Template name=\"" + name + "\"", export);
            var names = AstorCurrentAddIn.Instance.Query("SELECT RunName FROM ReportTemplates").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToList();
            Assert.Contains(name, names);
            // The copy is listed as "Copy 1 " plus the name, alongside the template itself.
            Assert.Contains("Copy 1 " + name, names);
        }

        [Fact]
        public void DesignerPageSetupBorderAndGroupOrder_AreFollowedByTheListOfTheTemplate()
        {
            File.WriteAllText(Path.Combine(Folder, "Model.dwg"), "");
            BomDbAccess.Init(Path.Combine(Folder, "Model.dwg"));
            var vendor = new BomTemplate(VendorPartsList, eReportLocation.kAdvance, -1, Folder, "Model.dwg");
            // The vendor template is saved again as a user template under a unique name, so the
            // designer's actions change only this copy.
            int key = BomDbAccess.SaveTemplate(eReportLocation.kUser, vendor.ReportDefinitionXml.InnerXml, vendor.ReportTypeKey, "Actions " + Guid.NewGuid().ToString("N"), -1, 1, "", "");
            int code = 0;
            using (var driver = new BomDialogDriver())
            {
                Host.Program.DesignerActionsScript(driver);
                // After the actions script's steps, one more step closes the designer form.
                driver.Then("frmDesignerForm", f => f.Close());
                new AsAccess(false).DesignBomAs(key, eReportLocation.kUser, -1, Folder, "Model.dwg", ref code);
                Assert.Equal(0, driver.Pending);
            }

            // The list is then run from the edited user template with 2, and the .rdf it writes is
            // loaded back.
            AstBomStarter starter = Host.Program.RunBomStarter(Folder, WriteExtract(Parts), key, (int)eReportLocation.kUser, 2);
            var document = new DataDynamics.ActiveReports.Document.Document();
            document.Load(Path.ChangeExtension(starter.DetailFullPathName, "rdf"));
            DataDynamics.ActiveReports.Document.Page page = document.Pages[0];
            // A4 landscape, a one-inch left margin, the marks bordered, and the group moved first (by name) heads the rows.
            Assert.Equal(new[] { 11.69f, 8.27f }, new[] { page.Width, page.Height });
            var rows = page.Rows();
            // b1's row is found by its first cell, so the row just before it must be the group
            // line holding only HEA200.
            int b1 = rows.FindIndex(r => r[0].Text == "b1");
            Assert.Equal(1f, rows[b1][0].Left);
            Assert.True(rows[b1][0].Border.Left && rows[b1][0].Border.Bottom);
            Assert.Equal(new[] { "HEA200" }, rows[b1 - 1].Select(i => i.Text));
        }

        [Fact]
        public void InvalidTemplate_ReturnsMinusOneAndWritesNothing()
        {
            // No template has key 999, so the code must become -1 and BomFolder must stay empty.
            AstBomStarter starter = Run(999, 6);

            Assert.Equal(-1, starter.CommunicationCode);
            Assert.Empty(Directory.GetFiles(BomFolder));
        }

        [Fact]
        public void DeleteDataSourceFile_RemovesTheProcessData()
        {
            // A text run leaves the process XML behind, and DeleteDataSourceFile must remove it.
            Run(VendorPartsList, 6);
            string processXml = BomUtils.GetProcessXMLFullPath();
            Assert.True(File.Exists(processXml));

            new AsAccess(false).DeleteDataSourceFile();

            Assert.False(File.Exists(processXml));
        }

        [Fact]
        public void DcReport_WritesSectionsAndLines()
        {
            // The report writer runs without any starter or project: start a report, add a section
            // and a line, then read back the XML it builds.
            var writer = new AstDcReport.AstDcReportWriter();
            writer.StartReport("Checks");
            writer.addSection("Beams");
            writer.addLine("b1 ok");

            string xml = writer.writeXml();

            Assert.Contains("<name>Beams</name>", xml);
            Assert.Contains("b1 ok", xml);
        }
    }
}
