using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace Host
{
    /// <summary>
    /// The host's part for the joint-design modules (008): builds a joint of straight beams, hands it to a module,
    /// asks it to check the joint, and shows what came back; or shows one of the modules' pages in a form.
    /// </summary>
    public static partial class Program
    {
        private static readonly string[] s_jointModules =
        {
            "BasePlateDesign", "BasePlateCutDesign", "TubeBasePlateDesign", "CornerBasePlateDesign", "ShearPlateDesign",
            "ClipAngleDesign", "ClipAngleSkewedDesign", "DoubleSideClipAngle", "SingleSideEndPlateDesign", "MomentEndPlateDesign",
            "FlangeHaunchDesign", "ApexSingleHaunchDesign", "SpliceJointDesign", "SingleGussetDesign", "DoubleGussetDesign",
            "TripleGussetDesign", "HSSBracingComplexDesign",
        };

        private static int JointUsage()
        {
            Console.Error.WriteLine("usage: joint <module> [main=<section>] [sec=<section>] [brace=<section>] [mat=<steel>] [M=<kNm>] [N=<kN>] [V=<kN>]");
            Console.Error.WriteLine("             [efforts=<case>:<M>:<N>:<V>,...] [beams=<count>] [out=<folder>] [param:<Name>=<value>] [setting:<Name>=<value>]");
            Console.Error.WriteLine("       joint-page <settings|simpletorsors|torsors> [<module>] [set:<control>=<value> ...]");
            Console.Error.WriteLine("modules: " + string.Join(", ", s_jointModules));
            return 2;
        }

        /// <summary>The joint of the arguments: the module's layout of beams, with sections, steel and loads as given.</summary>
        public static StressModuleJointClass BuildJoint(string module, Dictionary<string, string> a)
        {
            string mat = Arg(a, "mat", "S355");
            var joint = new StressModuleJointClass { JointName = module.Replace("Design", "") };
            joint.OutputFolder = Arg(a, "out", Path.Combine(Path.GetTempPath(), "joint-" + module));
            Directory.CreateDirectory(joint.OutputFolder);
            var arr = (AstObjectsArrClass)joint.InputObjects;
            Func<double, double, double, Point3dClass> P = (x, y, z) => new Point3dClass(x, y, z);
            Action<string, Point3dClass, Point3dClass, string> beam = (section, s, e, role) => arr.Add(new StraightBeamClass(section, mat, s, e, 0, role));
            string column = Arg(a, "main", "HEB300"), sec = Arg(a, "sec", "IPE300");
            double half = new DSCPROFILESACCESSCOMLib.ProfTypeClass(column).getGeometricalData((eProfCommonData)0) / 2;
            switch (module)
            {
                case "BasePlateDesign":
                case "BasePlateCutDesign":
                case "CornerBasePlateDesign":
                    beam(Arg(a, "main", "HEB200"), P(0, 0, 0), P(0, 0, 3000), "Column");
                    break;
                case "TubeBasePlateDesign":
                    beam(Arg(a, "main", "CHS219.1x8"), P(0, 0, 0), P(0, 0, 3000), "Column");
                    break;
                case "DoubleSideClipAngle":
                    beam(column, P(0, 0, -2000), P(0, 0, 2000), "Column");
                    beam(sec, P(half, 0, 0), P(half + 5000, 0, 0), "Beam");
                    beam(sec, P(-half, 0, 0), P(-half - 5000, 0, 0), "Beam");
                    break;
                case "ApexSingleHaunchDesign":
                    // a low-pitch apex (1 %): the module measures the rafters' side offset through their mid-points, so a steeper
                    // pitch reads as a side offset (the end plate's m comes out negative above about 1.1 %)
                    beam(sec, P(0, 0, 0), P(-6000, 0, -60), "Rafter");
                    beam(sec, P(0, 0, 0), P(6000, 0, -60), "Rafter");
                    break;
                case "ClipAngleSkewedDesign":
                {
                    // a main beam along Y, and the secondary beam meeting its web at a skew (degrees in plan from square)
                    double skew = Num(Arg(a, "skew", "30")) * Math.PI / 180;
                    string main = Arg(a, "main", "IPE400");
                    double web = new DSCPROFILESACCESSCOMLib.ProfTypeClass(main).getGeometricalData((eProfCommonData)2) / 2;
                    beam(main, P(0, -3000, 0), P(0, 3000, 0), "Beam");
                    beam(sec, P(web + 10, 0, 0), P(web + 10 + 5000 * Math.Cos(skew), 5000 * Math.Sin(skew), 0), "Beam");
                    break;
                }
                case "SpliceJointDesign":
                    beam(sec, P(-5000, 0, 0), P(0, 0, 0), "Beam");
                    beam(sec, P(0, 0, 0), P(5000, 0, 0), "Beam");
                    break;
                case "SingleGussetDesign":
                case "DoubleGussetDesign":
                case "TripleGussetDesign":
                case "HSSBracingComplexDesign":
                {
                    bool hss = module.StartsWith("HSS");
                    string brace = Arg(a, "brace", hss || module.StartsWith("Triple") ? "CHS114.3x5" : "L100x100x10");
                    int braces = module.StartsWith("Single") ? 1 : module.StartsWith("Double") ? 2 : module.StartsWith("Triple") ? 3 : 2;
                    beam(column, P(0, 0, -3000), P(0, 0, 3000), "Column");
                    // the three braces of a triple gusset in order round the gusset: the middle one is the second; they
                    // run from the column's face, as the module measures the gusset from their uncut bodies there
                    double[] angles = braces == 3 ? new double[] { 45, 0, -45 } : new double[] { 45, -45 };
                    for (int i = 0; i < braces; i++)
                    {
                        double r = angles[i] * Math.PI / 180, d0 = braces == 3 ? half / Math.Cos(r) : half + 300;
                        beam(brace, P(d0 * Math.Cos(r), 0, d0 * Math.Sin(r)), P((d0 + 4000) * Math.Cos(r), 0, (d0 + 4000) * Math.Sin(r)), "Bracing");
                    }
                    break;
                }
                default:
                    beam(column, P(0, 0, -2000), P(0, 0, 2000), "Column");
                    beam(sec, P(half, 0, 0), P(half + 5000, 0, 0), "Beam");
                    break;
            }
            // The objects the joint made: its plates, named by role as the modules look them up.
            var created = (AstObjectsArrClass)joint.CreatedObjects;
            string plateMat = Arg(a, "platemat", mat);
            Action<string, double, double, double> plate = (role, l, w, t) =>
                created.Add(new PlateClass(role, plateMat, new CS3dClass(), l, w, t));
            foreach (string role in CreatedRoles(module))
                plate(role, 400, 300, Num(Arg(a, "plate", "20")));

            int count;
            if (a.ContainsKey("beams") && int.TryParse(a["beams"], out count))
            {
                while (arr.Count > count)
                    arr.RemoveAt(arr.Count - 1);
                for (int i = arr.Count; i < count; i++)
                    beam(sec, P(0, 1000 * i, 0), P(5000, 1000 * i, 0), "Beam");
            }

            // The simple maximum torsors: M (kNm), N and V (kN) as the host holds them (kN m, kN).
            var cases = new JointLoadingCasesClass();
            string[] suffix = { "", "2", "3" };
            for (int b = 0; b < 3; b++)
            {
                var c = new JointLoadingCaseClass { Name = "SimpleMaxTorsor" + suffix[b] };
                string s = b == 0 ? "" : (b + 1).ToString(CultureInfo.InvariantCulture);
                foreach (var (key, factor, dflt) in new[] { ("M", 1.0, 50.0), ("N", 1.0, 20.0), ("V", 1.0, 100.0) })
                    c.JointEfforts.Add(new JointEffortClass { value = factor * Num(Arg(a, key + s, Arg(a, key, dflt.ToString(CultureInfo.InvariantCulture)))) });
                cases.Add(c);
            }
            joint.LoadingCases = cases;

            // The efforts of the analysis at the joint's node, for each beam (by its index among the input objects):
            // one set of the command's loads (the second and third beams M2.. and M3..), or the sets given as
            // efforts=<case>:<M>:<N>:<V>,... (efforts2=, efforts3= for those beams), which the joint then uses in place of
            // its simple maximum torsors, as the torsors page's check box sets it
            for (int i = 0; i < arr.Count; i++)
            {
                string s = i < 2 ? "" : i.ToString(CultureInfo.InvariantCulture);
                Func<string, string, string> load = (key, dflt) => Arg(a, key + s, Arg(a, key, dflt));
                string given = Arg(a, "efforts" + s, Arg(a, "efforts", "Loads" + s + ":" + load("M", "50") + ":" + load("N", "20") + ":" + load("V", "100")));
                joint.NodeEfforts[i.ToString(CultureInfo.InvariantCulture)] = given.Split(',').Select(e => e.Split(':')).Select(f =>
                    new EffortSetClass { LoadingCase = f[0], My = Num(f[1]), Fx = Num(f[2]), Fz = Num(f[3]) }).ToList();
            }
            joint.UseDetailedTorsors = a.Keys.Any(k => k.StartsWith("efforts"));

            // the joint's own parameters where its layout needs other than the modules' defaults
            foreach (var p in LayoutParameters(module))
                joint.Parameters[p.Item1] = p.Item2;

            foreach (var kv in a)
            {
                if (kv.Key.StartsWith("param:")) joint.Parameters[kv.Key.Substring(6)] = Value(kv.Value);
                if (kv.Key.StartsWith("setting:")) joint.ModuleData[kv.Key.Substring(8)] = Value(kv.Value);
            }
            return joint;
        }

        /// <summary>The parameters a joint of the module holds for the host's layout (sections as BuildJoint's
        /// defaults), where the modules' own defaults (zero plate sizes, thin plates, ...) make no joint.</summary>
        private static (string, object)[] LayoutParameters(string module)
        {
            switch (module)
            {
                case "BasePlateDesign": // a 400 mm square plate, 100 mm round the HEB200, anchors 200 mm apart
                    return new[] { ("BaseThickness", (object)25.0), ("BaseLength", 400.0), ("BaseWidth", 400.0), ("ColumnNumber", 2), ("RowNumber", 2), ("AnchorDiameter", 24.0),
                        ("BaseProj1", 100.0), ("BaseProj2", 100.0), ("BaseProj3", 100.0), ("BaseProj4", 100.0), ("ColumnInterDist", 200.0), ("RowInterDist", 200.0) };
                case "TubeBasePlateDesign": // a round plate 80 mm beyond the tube, eight anchors on a ring 40 mm outside it
                    return new[] { ("PlateShape", (object)1), ("PlateLayout", 0), ("Projection1", 80.0), ("BoltLayoutVert", 1), ("VerticalDistance", 40.0), ("BoltsHoriz", 8), ("PlateThick1", 25.0) };
                case "MomentEndPlateDesign":
                    return new[] { ("PlateHeight", (object)400.0), ("Width", 180.0), ("PlateThickness", 20.0), ("BoltDiameter", 20.0) };
                case "ShearPlateDesign": // a 180 x 180 plate, 2 x 2 bolts 80 mm apart
                    return new[] { ("PlateLength", (object)180.0), ("PlateHeight", 180.0), ("Gr1VertIntermedDist", 80.0), ("HorizIntermedDist", 80.0) };
                case "SingleSideEndPlateDesign": // a 10 mm end plate
                    return new[] { ("PlateThickness", (object)10.0) };
                case "ClipAngleSkewedDesign": // 100 mm legs on the secondary beam, so that the bolts keep their edge distance at the skew
                    return new[] { ("SecLegLength", (object)100.0) };
                case "DoubleSideClipAngle": // the main leg's bolts 60 mm off the web's centre, three bolts 90 mm apart
                    return new[] { ("MainHorizBackMark", (object)60.0), ("SpacingGroup1", 90.0) };
                case "SingleGussetDesign": // the angle's bolts on its 55 mm gauge line, 45 mm from the edge of its 100 mm leg; a 10 mm gusset
                    return new[] { ("EdgeDist", (object)45.0), ("PlateThickness", 10.0) };
                case "SpliceJointDesign": // IPE300: 10 mm web plates 200 mm high, 130 mm onto each beam; 12 mm flange plates as wide as the flanges, their bolts 80 mm apart across
                    return new[] { ("WidthWebPlate", (object)200.0), ("LengthWebPlate1stBeam", 130.0), ("LengthWebPlate2ndBeam", 130.0), ("ThicknessWebPlate", 10.0),
                        ("FlangePlateThicknessTop", 12.0), ("FlangePlateThicknessBottom", 12.0), ("FlangePlateWidthTop", 150.0), ("FlangePlateWidthBottom", 150.0),
                        ("FlangeBoltsGaugeDistTop", 80.0), ("FlangeBoltsGaugeDistBottom", 80.0) };
                case "HSSBracingComplexDesign": // a 3 mm butt weld on the 5 mm tube wall (at most 0.7 t)
                    return new[] { ("WeldButDiag", (object)3.0) };
                case "FlangeHaunchDesign": // a haunch cut from the rafter's IPE300, as deep as the rafter and 900 mm long
                    return new[] { ("HaunchClass", (object)"IPE"), ("HaunchSection", "IPE300"), ("CalculatedHaunchHeight", 300.0), ("CalculatedHaunchLength", 900.0) };
                case "ApexSingleHaunchDesign": // the second group of bolt rows between the first group's: rows 50 mm apart
                    return new[] { ("StartDistance2", (object)100.0) };
                case "CornerBasePlateDesign": // legs 310 mm long and 160 mm wide round the column's corner, two anchors 80 mm apart across each
                    return new[] { ("LegLength1", (object)310.0), ("LegLength2", 310.0), ("LegWidth1", 160.0), ("LegWidth2", 160.0), ("Leg1DistRows", 80.0), ("Leg2DistRows", 80.0) };
                default: return new (string, object)[0];
            }
        }

        /// <summary>The roles of the plates a joint of the module holds.</summary>
        private static string[] CreatedRoles(string module)
        {
            switch (module)
            {
                case "BasePlateDesign":
                case "BasePlateCutDesign":
                case "TubeBasePlateDesign":
                case "CornerBasePlateDesign": return new[] { "Baseplate" };
                case "SingleGussetDesign":
                case "DoubleGussetDesign":
                case "TripleGussetDesign": return new[] { "Gusset", "EndPlate" };
                case "HSSBracingComplexDesign": return new[] { "Gusset", "EndPlate", "SandwichPlate", "Cover1" };
                case "ApexSingleHaunchDesign": return new[] { "EndPlate" };
                case "MomentEndPlateDesign":
                case "SingleSideEndPlateDesign":
                case "FlangeHaunchDesign": return new[] { "Endplate" };
                default: return new string[0];
            }
        }

        private static string Arg(Dictionary<string, string> a, string key, string dflt)
        {
            string v;
            return a.TryGetValue(key, out v) ? v : dflt;
        }

        private static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        private static object Value(string s)
        {
            int i; double d;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return s;
        }

        private static Dictionary<string, string> KeyValues(IEnumerable<string> args)
        {
            var a = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (string s in args)
            {
                int eq = s.IndexOf('=');
                if (eq > 0) a[s.Substring(0, eq)] = s.Substring(eq + 1);
            }
            return a;
        }

        public static INodeStressAppModule CreateModule(string name)
        {
            Type t = typeof(EC3JointDesign.BasePlateDesign).Assembly.GetType("EC3JointDesign." + name, false);
            if (t == null || !typeof(INodeStressAppModule).IsAssignableFrom(t))
                throw new ArgumentException("no joint-design module " + name);
            return (INodeStressAppModule)Activator.CreateInstance(t);
        }

        /// <summary>joint module [key=value ...]: checks the joint and prints the status, the figures and the reports.</summary>
        private static int Joint(string[] args)
        {
            if (args.Length == 0 || !s_jointModules.Contains(args[0]))
                return JointUsage();
            var joint = BuildJoint(args[0], KeyValues(args.Skip(1)));
            var module = CreateModule(args[0]);
            module.Joint = joint;
            DateTime start = DateTime.Now.AddSeconds(-1);
            eJointStatus status = module.CheckJoint();
            int s = (int)status;
            Console.WriteLine("status: {0} ({1})", s, s == 0 ? "no calculation" : (s & 2) != 0 ? "calculated, not verified" : "calculated, verified");
            foreach (string key in new[] { "ConnectionCapacityErrorsNumber", "ConnectionCapacityMaxRatio", "ConnectionCapacityMinRatio" })
            {
                object v;
                if (joint.ModuleData.TryGetValue(key, out v)) Console.WriteLine("{0}: {1}", key, Convert.ToString(v, CultureInfo.InvariantCulture));
            }
            foreach (string file in Directory.GetFiles(joint.OutputFolder).Where(f => File.GetLastWriteTime(f) >= start).OrderBy(f => f))
                Console.WriteLine("report: {0} ({1} bytes)", file, new FileInfo(file).Length);
            return 0;
        }

        /// <summary>joint-page page [module] [set:control=value ...]: shows the page in a form, applies the edits, and
        /// prints what the page wrote back to the joint.</summary>
        private static int JointPage(string[] args)
        {
            if (args.Length == 0)
                return JointUsage();
            string moduleName = args.Length > 1 && !args[1].Contains("=") ? args[1] : "MomentEndPlateDesign";
            var a = KeyValues(args.Skip(1));
            var joint = BuildJoint(moduleName, a);
            var module = CreateModule(moduleName);
            module.Joint = joint;
            var before = new Dictionary<string, object>(joint.ModuleData);
            bool detailedBefore = joint.UseDetailedTorsors;
            var pages = new RulePageArray();
            var sheet = new PropertySheetData();
            switch (args[0])
            {
                case "settings": module.GetUserSettingsPages(pages, sheet); break;
                case "torsors": module.GetUserPages(pages, sheet); break;
                case "simpletorsors": { var p = new RulePage(); module.GetUserTorsorsPage(p); pages.Add(p); break; }
                default: return JointUsage();
            }
            using (var form = new Form { Width = 640, Height = 480 })
            {
                foreach (RulePage page in pages)
                {
                    var control = Control.FromHandle(new IntPtr(page.hWnd));
                    Console.WriteLine("page: {0} ({1}), title {2}", control.GetType().Name, control.Controls.Count + " controls", page.title);
                    control.Dock = DockStyle.Fill;
                    control.Visible = true;
                    form.Controls.Add(control);
                    foreach (var kv in a.Where(k => k.Key.StartsWith("set:")))
                        Edit(control, kv.Key.Substring(4), kv.Value);
                    PrintGrids(control);
                }
                form.Show();
                Application.DoEvents();
                form.Close();
            }
            if (args[0] == "torsors") module.FreeUserPages();
            if (args[0] == "simpletorsors") module.FreeUserTorsorsPage();
            foreach (var kv in joint.ModuleData.OrderBy(k => k.Key))
            {
                object old;
                bool changed = !before.TryGetValue(kv.Key, out old) || !Equals(old, kv.Value);
                Console.WriteLine("{0} {1} = {2}", changed ? "written:" : "kept:   ", kv.Key, FormatValue(kv.Value));
            }
            if (joint.UseDetailedTorsors != detailedBefore) Console.WriteLine("written: UseDetailedTorsors = {0}", joint.UseDetailedTorsors);
            var cases = joint.GetJointNSAModuleLoadingCases(module);
            for (int i = 0; i < cases.Count; i++)
            {
                var c = cases[i];
                var values = new List<string>();
                for (int j = 0; j < c.JointEfforts.Count; j++) values.Add(c.JointEfforts[j].value.ToString("0.###", CultureInfo.InvariantCulture));
                Console.WriteLine("load case {0}: {1}", c.Name, string.Join(" ", values));
            }
            return 0;
        }

        /// <summary>The rows each grid of the page shows.</summary>
        private static void PrintGrids(Control root)
        {
            foreach (Control c in root.Controls)
            {
                var grid = c as DataGridView;
                if (grid != null)
                    foreach (DataGridViewRow row in grid.Rows)
                        Console.WriteLine("grid {0}: {1}", grid.Name != "" ? grid.Name : root.Name != "" ? root.Name : root.GetType().Name,
                            string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Where(x => x.Visible).Select(x => FormatValue(x.FormattedValue))));
                PrintGrids(c);
            }
        }

        private static string FormatValue(object v)
        {
            return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>Edits a control of the page as a user would: a combo's selected index, a check box, a grid cell (row,col).</summary>
        private static void Edit(Control root, string name, string value)
        {
            Control c = root.Controls.Find(name.Split('[')[0], true).FirstOrDefault();
            if (c == null) { Console.WriteLine("no control " + name); return; }
            if (c is ComboBox) ((ComboBox)c).SelectedIndex = int.Parse(value, CultureInfo.InvariantCulture);
            else if (c is CheckBox) ((CheckBox)c).Checked = value == "1" || value == "true";
            else if (c is AxASTCONTROLSLib.AxAstCheckBoxControl) ((AxASTCONTROLSLib.AxAstCheckBoxControl)c).Value = value == "1" || value == "true";
            else if (c is AxASTCONTROLSLib.AxAstOCXGrid)
            {
                // name[row,col]
                var rc = name.Substring(name.IndexOf('[') + 1).TrimEnd(']').Split(',');
                ((AxASTCONTROLSLib.AxAstOCXGrid)c).EditCell(int.Parse(rc[0], CultureInfo.InvariantCulture), int.Parse(rc[1], CultureInfo.InvariantCulture), value);
            }
            else c.Text = value;
        }
    }
}
