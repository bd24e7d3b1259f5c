/*
 * Turns a semicolon-separated parts file into an XML model extract under <outdir>\Model\Extracts,
 * gives it the next free key in the project database, then runs AstBomStarter with that key, a
 * template key, a location and an operation code, and prints the BOM folder's new files and the
 * used objects it reports. The designer and preview commands queue BomDialogDriver steps with
 * Then, one step per form they act on, before the call that opens the designer or viewer. Each
 * queued step is applied to the form it names. DcReport builds an XML report from name=line|line
 * arguments. Each command returns 0 on success or the usage exit code 2 when it has too few
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DotNetRoots.DatabaseAccess;
using DSCROOTSCOMLib;
using TorviTo;

namespace Host
{
    /// <summary>
    /// The host's part for the list generator (006): it writes the model extract of a model into
    /// &lt;model&gt;\Extracts and registers it in the project database, then starts AstBomStarter
    /// or AsAccess as the host does, and prints what came back and which files were written.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// The name stem from which every path here is built: outdir\Model with its Extracts and
        /// BOM folders, and the empty outdir\Model.dwg beside it.
        /// </summary>
        private const string BomModelName = "Model";

        /// <summary>
        /// Every command calls this when it has too few arguments and returns its exit code 2.
        /// </summary>
        private static int BomUsage()
        {
            Console.Error.WriteLine("usage: host bom <parts file> <template key> <RDF|XLS|HTML|TXT|VIEW> <outdir> [location 0|1|2]");
            Console.Error.WriteLine("       host bom-dstv <parts file> <template key> <outdir> [location]");
            Console.Error.WriteLine("       host bom-designer <outdir> <template key> <copy name> <export file>");
            Console.Error.WriteLine("       host bom-preview <report .rdf> <pdf file>");
            Console.Error.WriteLine("       host dc-report <xml file> <report name> <section>=<line>[|<line>...] ...");
            return 2;
        }

        /// <summary>A part of the host's model, one line of the parts file:
        /// class;main part mark;part mark;name;quantity;material;length;weight[;width;thickness].</summary>
        public class BomInputPart
        {
            public string Class, MainPart, Mark, Name, Material;
            public int Quantity;
            /// <summary>
            /// Fields 6 to 9 are optional and read as 0 when absent or empty. Width and Thickness
            /// are written only for parts whose class is not Beam.
            /// </summary>
            public double Length, Weight, Width, Thickness;
        }

        public static List<BomInputPart> ReadBomParts(string file)
        {
            var parts = new List<BomInputPart>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                // The line is trimmed first, so an indented # line counts as a comment too.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // No quoting is handled, so every semicolon separates fields, and each field is
                // trimmed.
                string[] f = line.Split(';').Select(s => s.Trim()).ToArray();
                // More than 10 fields are accepted and the extras ignored.
                if (f.Length < 8) throw new FormatException("A part needs 8 fields: " + line);
                // For 'Beam;A1;a1;HEA200;2;S235;6000;254', num(8) and num(9) are past the end and
                // give 0. A non-numeric field throws FormatException from double.Parse, as does a
                // bad quantity from int.Parse.
                Func<int, double> num = i => i < f.Length && f[i].Length > 0 ? double.Parse(f[i], CultureInfo.InvariantCulture) : 0;
                parts.Add(new BomInputPart
                {
                    Class = f[0], MainPart = f[1], Mark = f[2], Name = f[3], Quantity = int.Parse(f[4], CultureInfo.InvariantCulture),
                    Material = f[5], Length = num(6), Weight = num(7), Width = num(8), Thickness = num(9)
                });
            }
            return parts;
        }

        /// <summary>
        /// Writes the model extract as the host does (modelExtract/header, parts/mainpart/proxy/singlepart/part)
        /// into &lt;outdir&gt;\&lt;model&gt;\Extracts, with the drawing file and the BOM folder the list generator
        /// expects, and registers it in the project database. Returns the extract's key.
        /// </summary>
        public static int WriteBomExtract(List<BomInputPart> parts, string outdir, string comment)
        {
            // Existing folders are kept, but the empty drawing file below overwrites any
            // Model.dwg, so the drawing named in the header exists.
            string model = Path.Combine(outdir, BomModelName);
            Directory.CreateDirectory(Path.Combine(model, "Extracts"));
            Directory.CreateDirectory(Path.Combine(model, "BOM"));
            File.WriteAllText(Path.Combine(outdir, BomModelName + ".dwg"), "");
            var inv = CultureInfo.InvariantCulture;
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("modelExtract");
            doc.AppendChild(root);
            XmlElement header = Add(root, "header");
            Add(header, "modelFilename", BomModelName + ".dwg");
            Add(header, "DrawingNumber", "1");
            Add(header, "updateIndex", "0");
            XmlElement project = Add(header, "project");
            Add(project, "name", comment);
            Add(project, "number", "1");
            Add(root, "tables");
            // selection/Objects gets one Object per part id, filled in the loop below.
            XmlElement selection = Add(Add(root, "selection"), "Objects");
            XmlElement xparts = Add(root, "parts");
            // One running counter serves main parts and parts alike. With two parts under main
            // part A, A gets 1001, its parts 1002 and 1003, and the next main part 1004.
            int id = 1000;
            // GroupBy keeps the order in which each main part mark first appears, and the parts'
            // file order within each group.
            foreach (var group in parts.GroupBy(p => p.MainPart))
            {
                XmlElement mp = Add(xparts, "mainpart");
                mp.SetAttribute("id", (++id).ToString(inv));
                mp.SetAttribute("num", group.Key);
                mp.SetAttribute("quantity", "1");
                XmlElement proxy = Add(mp, "proxy");
                // The proxy shares the main part's id; basepart is set once, to the group's first
                // part.
                proxy.SetAttribute("id", mp.GetAttribute("id"));
                bool first = true;
                foreach (BomInputPart p in group)
                {
                    string partId = (++id).ToString(inv);
                    if (first) proxy.SetAttribute("basepart", partId);
                    first = false;
                    Add(selection, "Object").SetAttribute("id", partId);
                    XmlElement sp = Add(proxy, "singlepart");
                    sp.SetAttribute("num", p.Mark);
                    sp.SetAttribute("quantity", p.Quantity.ToString(inv));
                    XmlElement part = Add(sp, "part");
                    part.SetAttribute("id", partId);
                    part.SetAttribute("name", p.Name);
                    part.SetAttribute("class", p.Class);
                    // Only the exact, case-sensitive class text Beam gets a section and the system
                    // and saw lengths; every other class gets thickness and width.
                    if (p.Class == "Beam")
                    {
                        XmlElement section = Add(part, "section");
                        // The section key is the name's leading letters: HEA200 gives HEA, and a
                        // name that starts with a digit gives an empty key.
                        section.SetAttribute("key", new string(p.Name.TakeWhile(char.IsLetter).ToArray()));
                        section.SetAttribute("name", p.Name);
                        Add(part, "sysLength", p.Length.ToString(inv));
                        Add(part, "sawLength", p.Length.ToString(inv));
                    }
                    else
                    {
                        Add(part, "thickness", p.Thickness.ToString(inv));
                        Add(part, "width", p.Width.ToString(inv));
                    }
                    Add(part, "length", p.Length.ToString(inv));
                    Add(part, "weight", p.Weight.ToString(inv));
                    XmlElement material = Add(part, "material");
                    // Key and name both take the material text from the file.
                    material.SetAttribute("key", p.Material);
                    material.SetAttribute("name", p.Material);
                }
            }
            var db = AstorCurrentProject.Instance;
            // The key is one more than the largest in ModelExtracts, or 1 when the table is empty.
            // It is read before the XML is saved, because it names the file and both rows.
            int key = Convert.ToInt32(db.Query("SELECT COALESCE(MAX([Key]), 0) + 1 FROM ModelExtracts").Rows[0][0]);
            string fileName = "Extract" + key.ToString(inv) + ".xml";
            // A file of the same name is overwritten.
            doc.Save(Path.Combine(model, "Extracts", fileName));
            // Local time in a fixed invariant format, used for both Created and Date.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", inv);
            // INSERT OR REPLACE replaces any rows that already hold this key. The selection row
            // shares the extract's key, and the extract's Selection column points back to it.
            db.Execute("INSERT OR REPLACE INTO ModelSelectionApplications ([Key], Comment) VALUES (?, ?)", key, comment);
            db.Execute("INSERT OR REPLACE INTO ModelExtracts ([Key], Created, Selection, Date, FileName) VALUES (?, ?, ?, ?, ?)", key, now, key, now, fileName);
            return key;
        }

        /// <summary>
        /// Returns the new child, so calls nest, as in Add(Add(root, "selection"), "Objects").
        /// </summary>
        private static XmlElement Add(XmlElement parent, string name, string text = null)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            if (text != null) e.InnerText = text;
            parent.AppendChild(e);
            return e;
        }

        /// <summary>
        /// Maps the format, case-insensitively, to the number given to the starter as
        /// CommunicationCode. VIEW selects the viewer path in RunBomStarter; any other text throws
        /// ArgumentException.
        /// </summary>
        private static int BomOperation(string format)
        {
            switch (format.ToUpperInvariant())
            {
                case "RDF": return 2;
                case "XLS": return 3;
                case "HTML": return 4;
                case "TXT": return 6;
                case "VIEW": return 1001;
                default: throw new ArgumentException("Unknown format " + format + " (RDF, XLS, HTML or TXT).");
            }
        }

        /// <summary>Runs AstBomStarter as the host does and reports what it wrote.</summary>
        public static AstBomStarter RunBomStarter(string outdir, int extractKey, int templateKey, int location, int operation)
        {
            string bom = Path.Combine(outdir, BomModelName, "BOM");
            // Files are listed before the run, so only files that are new afterwards are reported.
            // A file rewritten in place is not listed.
            var before = new HashSet<string>(Directory.GetFiles(bom));
            // For template 12, DetailFullPathName is the absolute path ...\Model\BOM\List12.rdf.
            var starter = new AstBomStarter
            {
                ModelPath = Path.GetFullPath(outdir),
                ModelName = BomModelName + ".dwg",
                ModelExtractKey = extractKey,
                TemplateKey = templateKey,
                TemplateLocation = location,
                CommunicationCode = operation,
                DetailFullPathName = Path.Combine(Path.GetFullPath(bom), "List" + templateKey.ToString(CultureInfo.InvariantCulture) + ".rdf")
            };
            // Every code other than the viewer's runs inside a driver whose log is printed after
            // Execute returns.
            if (operation == 1001)
                starter.Execute(); // the viewer: the user reads, saves or exports the list
            else
                using (var driver = new BomDialogDriver())
                {
                    // Lists written to files end with a message the host's user confirms.
                    starter.Execute();
                    foreach (string line in driver.Log) Console.WriteLine("  " + line);
                }
            // Prints the property's value as it stands after Execute.
            Console.WriteLine("CommunicationCode: " + starter.CommunicationCode);
            foreach (string f in Directory.GetFiles(bom).Where(f => !before.Contains(f)).OrderBy(f => f))
                Console.WriteLine("written: " + f + " (" + new FileInfo(f).Length + " bytes)");
            // Read after the run. Each used object prints its tokens and is marked (geometry)
            // where HasGeometryTokens is non-zero.
            UpdReqDerivedObject upd = starter.UpdDerivedObject;
            Console.WriteLine("used objects: " + upd.UsedObjects.Count + ", selection objects: " + upd.SelectionObjects.Count);
            foreach (UpdReqUsedObj o in upd.UsedObjects)
                Console.WriteLine("  " + o.ObjectId + ": " + string.Join(" ", o.Tokens) + (o.HasGeometryTokens != 0 ? " (geometry)" : ""));
            return starter;
        }

        /// <summary>
        /// The arguments are the parts file, template key, format, outdir and an optional location
        /// (default 0). The extract's comment is the parts file name without extension, and
        /// int.Parse throws on a non-numeric key or location.
        /// </summary>
        private static int Bom(string[] args)
        {
            if (args.Length < 4) return BomUsage();
            int location = args.Length > 4 ? int.Parse(args[4]) : 0;
            // The extract is written and registered first, because the starter is given its key.
            int key = WriteBomExtract(ReadBomParts(args[0]), args[3], Path.GetFileNameWithoutExtension(args[0]));
            Console.WriteLine("model extract " + key + " written");
            RunBomStarter(args[3], key, int.Parse(args[1]), location, BomOperation(args[2]));
            return 0;
        }

        /// <summary>
        /// Like Bom without the format argument: it runs code 2, the one BomOperation gives RDF.
        /// Afterwards it prints the .stv file beside the detail file, such as List12.stv, when one
        /// exists.
        /// </summary>
        private static int BomDstv(string[] args)
        {
            if (args.Length < 3) return BomUsage();
            int location = args.Length > 3 ? int.Parse(args[3]) : 0;
            int key = WriteBomExtract(ReadBomParts(args[0]), args[2], Path.GetFileNameWithoutExtension(args[0]));
            Console.WriteLine("model extract " + key + " written");
            AstBomStarter s = RunBomStarter(args[2], key, int.Parse(args[1]), location, 2);
            string dstv = Path.ChangeExtension(s.DetailFullPathName, "stv");
            if (File.Exists(dstv)) Console.Write(File.ReadAllText(dstv) + Environment.NewLine);
            return 0;
        }

        /// <summary>
        /// Opens the template designer on a template and, as its user, copies the template to the
        /// user database under a new name, exports the copy to a file and imports that file again
        /// (under a new name), then closes the designer.
        /// </summary>
        private static int BomDesigner(string[] args)
        {
            if (args.Length < 4) return BomUsage();
            string outdir = args[0];
            int templateKey = int.Parse(args[1]);
            string copyName = args[2], exportFile = Path.GetFullPath(args[3]);
            // Deleting an older export first means the existence check after the designer closes
            // reports only a file this run wrote.
            if (File.Exists(exportFile)) File.Delete(exportFile);
            Directory.CreateDirectory(outdir);
            // Only the empty drawing file is needed here; no extract is written.
            File.WriteAllText(Path.Combine(outdir, BomModelName + ".dwg"), "");
            var access = new AsAccess(false);
            int code = 0;
            using (var driver = new BomDialogDriver())
            {
                // The steps are queued before DesignBomAs opens the designer; code comes back
                // through ref.
                DesignerScript(driver, copyName, exportFile);
                access.DesignBomAs(templateKey, eReportLocation.kAdvance, -1, Path.GetFullPath(outdir), BomModelName + ".dwg", ref code);
                foreach (string line in driver.Log) Console.WriteLine("  " + line);
            }
            Console.WriteLine("designer closed, code " + code);
            Console.WriteLine("export file: " + exportFile + (File.Exists(exportFile) ? " (" + new FileInfo(exportFile).Length + " bytes)" : " (missing)"));
            // Lists, in key order, each template whose RunName ends with the copy name; a % or _
            // in the copy name acts as a LIKE wildcard.
            foreach (System.Data.DataRow row in AstorCurrentAddIn.Instance.Query("SELECT [Key], RunName FROM ReportTemplates WHERE RunName LIKE ? ORDER BY [Key]", "%" + copyName).Rows)
                Console.WriteLine("user template " + row[0] + ": " + row[1]);
            return 0;
        }

        /// <summary>The user's steps at the designer: copy, page setup, border and group order of the copy, export, import, close.</summary>
        public static void DesignerScript(BomDialogDriver driver, string copyName, string exportFile)
        {
            // The Then calls are queued in the order the forms are handled: copy, the actions
            // script, export, then import. The same file path answers both file choosers, so the
            // import reads the file just exported.
            driver
                .Then("frmDesignerForm", f => BomDialogDriver.Click(f, "copyToolStripMenuItem_Click"))
                .Then("frmCloneTemplate", f =>
                {
                    BomDialogDriver.Field<TextBox>(f, "txtValue").Text = copyName;
                    BomDialogDriver.Field<RadioButton>(f, "radioUser").Checked = true;
                    BomDialogDriver.Field<Button>(f, "btnOk").PerformClick();
                });
            DesignerActionsScript(driver);
            driver
                .Then("frmDesignerForm", f => BomDialogDriver.Click(f, "exportToolStripMenuItem_Click"))
                .Then("frmExportTemplates", f =>
                {
                    var tree = BomDialogDriver.Field<TreeView>(f, "ReportList");
                    // The tree is searched at every depth. First throws InvalidOperationException
                    // if no node's text equals the copy name exactly.
                    TreeNode node = Flatten(tree.Nodes).First(n => n.Text == copyName);
                    tree.SelectedNode = node;
                    BomDialogDriver.Field<Button>(f, "btnLeft").PerformClick();
                    BomDialogDriver.Field<Button>(f, "btnOk").PerformClick();
                })
                .Then("DialogForm", f => BomDialogDriver.ChooseFile(f, exportFile))
                .Then("frmDesignerForm", f => BomDialogDriver.Click(f, "importToolStripMenuItem_Click"))
                .Then("DialogForm", f => BomDialogDriver.ChooseFile(f, exportFile))
                .Then("frmImportTemplates", f =>
                {
                    // Every listed template is checked, index by index, and the ask-for-each box
                    // is cleared before OK.
                    var list = BomDialogDriver.Field<CheckedListBox>(f, "TemplatesList");
                    for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, true);
                    BomDialogDriver.Field<CheckBox>(f, "ckAskForEach").Checked = false;
                    BomDialogDriver.Field<RadioButton>(f, "radioCreateNew").Checked = true;
                    BomDialogDriver.Field<RadioButton>(f, "radioUser").Checked = true;
                    BomDialogDriver.Field<Button>(f, "btnOk").PerformClick();
                })
                .Then("frmDesignerForm", f => f.Close());
        }

        /// <summary>
        /// The user's steps at the designer's page setup, border and group order, then Save: A4
        /// landscape with a one-inch left margin; a border round the detail's mark; a group by material and one
        /// by name, each showing the detail's field copied into it, the group by name then moved up to come first.
        /// </summary>
        public static void DesignerActionsScript(BomDialogDriver driver)
        {
            // grid finds the form's first PropertyGrid and press its first button with the given
            // caption. Either throws when no such control exists.
            Func<Form, PropertyGrid> grid = f => BomDialogDriver.Controls(f).OfType<PropertyGrid>().First();
            Action<Form, string> press = (f, text) => BomDialogDriver.Controls(f).OfType<Button>().First(b => b.Text == text).PerformClick();
            driver
                .Then("frmDesignerForm", f => BomDialogDriver.Click(f, "SettingsMenu_Click"))
                .Then("Form", f =>
                {
                    // The grid's SelectedObject is the page settings object itself, so the
                    // assignments below change it before OK is pressed.
                    var page = (DataDynamics.ActiveReports.PageSettings)grid(f).SelectedObject;
                    page.Orientation = DataDynamics.ActiveReports.PageOrientation.Landscape;
                    // Sizes are in inches, as the one-inch margin of 1f shows. The paper keeps its
                    // portrait dimensions, with Orientation set to landscape.
                    page.PaperWidth = 8.27f;
                    page.PaperHeight = 11.69f;
                    page.Margins.Left = 1f;
                    press(f, "OK");
                })
                .Then("frmDesignerForm", f =>
                {
                    // The mark's text box is selected first, so the border dialog that opens next
                    // edits its border.
                    SelectInDesigner(f, "txtIPNum");
                    BomDialogDriver.Click(f, "FormatBorderMenu_Click");
                })
                .Then("Form", f =>
                {
                    var border = (DataDynamics.ActiveReports.Border)grid(f).SelectedObject;
                    border.Left = border.Top = border.Right = border.Bottom = true;
                    press(f, "OK");
                })
                .Then("frmDesignerForm", f =>
                {
                    // Each pass inserts a group header, copies the detail text box for the field,
                    // sets the header's DataField and pastes into it. IMaterial goes to
                    // GroupHeader1 and IName to GroupHeader2, so the code relies on headers being
                    // numbered in insertion order.
                    foreach (string field in new[] { "IMaterial", "IName" })
                    {
                        BomDialogDriver.Click(f, "InsGHFMenu_Click");
                        SelectInDesigner(f, "txt" + field);
                        BomDialogDriver.Click(f, "CopyMenu_Click");
                        var header = (DataDynamics.ActiveReports.GroupHeader)SelectInDesigner(f, field == "IName" ? "GroupHeader2" : "GroupHeader1");
                        header.DataField = field;
                        BomDialogDriver.Click(f, "PasteMenu_Click");
                    }
                    BomDialogDriver.Click(f, "GroupReOrderMenu_Click");
                })
                .Then("Form", f =>
                {
                    // Index 1 is the second group, the one by name; Up moves it above the group by
                    // material.
                    BomDialogDriver.Controls(f).OfType<ListBox>().First().SelectedIndex = 1;
                    press(f, "Up");
                    press(f, "OK");
                })
                .Then("frmDesignerForm", f => BomDialogDriver.Click(f, "saveToolStripMenuItem_Click"));
        }

        /// <summary>Selects the named section or control in the designer's tree, as a click on it does.</summary>
        private static object SelectInDesigner(Form designerForm, string name)
        {
            // The tree is found among the arDesigner control's children, not among the form's.
            var tree = BomDialogDriver.Controls(BomDialogDriver.Field<Control>(designerForm, "arDesigner")).OfType<TreeView>().First();
            // A node matches on its exact text, or on text that starts with the name and two
            // spaces. Its Tag is returned so callers can cast it, as the group step does with the
            // header.
            TreeNode node = Flatten(tree.Nodes).First(n => n.Text == name || n.Text.StartsWith(name + "  "));
            tree.SelectedNode = node;
            return node.Tag;
        }

        /// <summary>
        /// Yields depth-first, each parent before its children, lazily through nested iterators.
        /// </summary>
        private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode m in Flatten(n.Nodes)) yield return m;
            }
        }

        /// <summary>Previews a saved report in the list viewer and, as its user, exports it to PDF and closes it.</summary>
        private static int BomPreview(string[] args)
        {
            if (args.Length < 2) return BomUsage();
            string pdf = Path.GetFullPath(args[1]);
            // An older PDF is deleted, so the closing line reports only this run's output.
            if (File.Exists(pdf)) File.Delete(pdf);
            var access = new AsAccess(false);
            using (var driver = new BomDialogDriver())
            {
                // The export steps are queued before PreviewRdf opens the viewer.
                PreviewScript(driver, pdf);
                access.PreviewRdf(Path.GetFullPath(args[0]));
                foreach (string line in driver.Log) Console.WriteLine("  " + line);
            }
            Console.WriteLine("pdf: " + pdf + (File.Exists(pdf) ? " (" + new FileInfo(pdf).Length + " bytes)" : " (missing)"));
            return 0;
        }

        /// <summary>Writes a DC report through AstDcReportWriter: sections given as name=line|line.</summary>
        private static int DcReport(string[] args)
        {
            // The arguments are the output XML file, the report name, then sections. A section
            // without = gets no lines; Totals=a|b adds section Totals with lines a and b.
            if (args.Length < 2) return BomUsage();
            var writer = new AstDcReport.AstDcReportWriter();
            writer.StartReport(args[1]);
            foreach (string section in args.Skip(2))
            {
                int eq = section.IndexOf('=');
                // Splits at the first =, so a later = stays in the line text.
                writer.addSection(eq < 0 ? section : section.Substring(0, eq));
                if (eq >= 0)
                    foreach (string line in section.Substring(eq + 1).Split('|'))
                        writer.addLine(line);
            }
            // The XML is written only after every section and line has been added.
            writer.writeXml(Path.GetFullPath(args[0]));
            Console.WriteLine("written: " + Path.GetFullPath(args[0]));
            return 0;
        }

        /// <summary>The user's steps at the viewer: export as PDF to the file, close.</summary>
        public static void PreviewScript(BomDialogDriver driver, string pdf)
        {
            // The PDF format is picked by the combo item's exact text; the file chooser then gets
            // the PDF path, and the viewer is closed.
            driver
                .Then("frmViewerForm", f => BomDialogDriver.Click(f, "toolStripExport_Click"))
                .Then("frmExport", f =>
                {
                    var formats = BomDialogDriver.Field<ComboBox>(f, "cboExportFormat");
                    formats.SelectedItem = "Portable Document Format (PDF)";
                    BomDialogDriver.Field<Button>(f, "btnOK").PerformClick();
                })
                .Then("DialogForm", f => BomDialogDriver.ChooseFile(f, pdf))
                .Then("frmViewerForm", f => f.Close());
        }
    }
}
