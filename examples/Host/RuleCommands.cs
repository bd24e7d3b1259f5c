/*
 * Builds a small steel model in code, queues the user's picks for it on the UI object, and drives
 * one example rule through the calls the host makes. Rule parses the name=value arguments into
 * RuleInput. One Build method then creates the beams, names them in BeamNames and queues the picks
 * in the order that rule's Query asks for them. RunRule calls Query, CreateObjects, the property
 * pages and OutField, then InField on a fresh rule of the same kind, and compares the saved
 * properties. The four example rules derive from the library's base classes, implement ExampleRule
 * for the system type and the report lines, and share ExampleSettingsPage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using LantaVia;
using Microsoft.VisualBasic.CompilerServices;

namespace Host
{
    /// <summary>
    /// 009 (LantaVia): runs a rule joint as the host does. The command builds the beams of a small model from its
    /// input, attaches an example rule (below: one concrete rule per base class) to a joint, and calls Query,
    /// CreateObjects, GetUserPages / FreeUserPages, OutField and InField.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// The defaults listed here match the fallbacks used in the Build methods.
        /// </summary>
        private const string RuleUsage =
            "usage: host rule <base> [name=value ...]\n" +
            "  roof-anti-sag  span=6000 slope=10 purlins=3 pitch=1500 section=Z20016 [eaves=C20018] [type=ThirdSpan|MidSpan|QuarterSpan|UserDefined|Standard]\n" +
            "  apex-tie       width=5000 slope=15 [slope2=15] gap=300 section=Z20016 [type=...] [first=plate]\n" +
            "  side-anti-sag  span=6000 rails=3 pitch=1800 section=Z17016 [type=...] [offset=<rail>:<mm>]\n" +
            "  vcr            left=2 right=2 pitch=1800 span=6000 section=Z17016 [odd=<rail>:<section>]";

        private static int Rule(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine(RuleUsage);
                return 2;
            }
            // The arguments after the base name are parsed before anything is built, so a
            // malformed pair throws here and Main returns 1.
            var input = new RuleInput(args.Skip(1));
            // Each run gets a fresh joint and UI object; the Build method fills the UI's pick
            // queue before the rule is queried.
            var joint = new JointClass();
            var ui = new AstUIClass();
            ExampleRule rule;
            switch (args[0])
            {
                case "roof-anti-sag":
                    rule = BuildRoofAntiSag(input, ui);
                    break;
                case "apex-tie":
                    rule = BuildApexTie(input, ui);
                    break;
                case "side-anti-sag":
                    rule = BuildSideAntiSag(input, ui);
                    break;
                case "vcr":
                    rule = BuildVcr(input, ui);
                    break;
                default:
                    Console.Error.WriteLine(RuleUsage);
                    return 2;
            }
            // reopen makes a second, empty rule of the same kind for reading the saved data back;
            // the type is passed on only when type= was given.
            return RunRule(rule, joint, ui, input.Get("type", null), () => NewRule(args[0]));
        }

        /// <summary>
        /// Any name other than the first three gives the VCR rule; Rule calls this only after its
        /// own switch has accepted the name.
        /// </summary>
        private static ExampleRule NewRule(string baseName)
        {
            switch (baseName)
            {
                case "roof-anti-sag": return new ExampleRoofAntiSag();
                case "apex-tie": return new ExampleRoofApexTie();
                case "side-anti-sag": return new ExampleSideAntiSag();
                default: return new ExampleVcrAtColumn();
            }
        }

        /// <summary>The host's side of one rule run; the rule's own messages end the run when it refuses its input.</summary>
        private static int RunRule(ExampleRule rule, JointClass joint, AstUIClass ui, string systemType, Func<ExampleRule> reopen)
        {
            var ir = (IRule)rule;
            Console.WriteLine("rule: " + rule.GetType().Name + " (" + ((ASRuleBase)rule).ApplicationTitle + ")");
            try
            {
                // The joint has to be set before Query, which fills the joint's input objects from
                // the queued picks.
                ir.Joint = joint;
                ir.Query(ui);
                // Beams print under the names given when they were built; other objects print
                // under their type name.
                Console.WriteLine("picked: " + string.Join(", ", Items(joint.InputObjects).Select(Name)));
                // The system type is applied after Query and before CreateObjects, so the objects
                // are made with the chosen type.
                if (systemType != null)
                    rule.SetSystemType(systemType);
                ir.CreateObjects();
            }
            catch (CancelRuleException e)
            {
                // A cancel or a COM error ends the run with 1 before any roles, pages or saving.
                // The COM message's line breaks are indented so it stays under one heading.
                Console.WriteLine("rule cancelled" + (e.Message.Length > 0 ? ": " + e.Message : ""));
                return 1;
            }
            catch (COMException e)
            {
                Console.WriteLine("rule refused the input: " + e.Message.Replace("\r\n", "\n  "));
                return 1;
            }

            Console.WriteLine("roles created:");
            // Each role also reports how many of its attributes were made editable.
            foreach (RoleClass role in joint.Roles)
                Console.WriteLine("  " + role.Name + " (" + role.ClassType + ", " + role.Attributes.Count + " attributes editable)");
            Console.WriteLine("joint properties:");
            foreach (JointProperty p in ((ASRuleBase)rule).JointProperties)
                Console.WriteLine("  " + p.PropertyName + " = " + Show(p.Value) + (p.Persistent == ePersistency.kDontSave ? " (not saved)" : ""));
            Console.WriteLine("computed:");
            // Report is an iterator, so it runs only here, after CreateObjects, and can read what
            // CreateObjects filled in.
            foreach (string line in rule.Report())
                Console.WriteLine("  " + line);

            // Property pages create windows, so they are made only when DISPLAY is set.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                Console.WriteLine("property pages: skipped (no display)");
            else
            {
                var pages = new RulePageArray();
                var sheet = new PropertySheetData();
                // GetUserPages and FreeUserPages are called as a pair. In between, LastShown holds
                // what the settings page put on its label when its strings were set.
                ir.GetUserPages(pages, sheet);
                Console.WriteLine("property pages: " + pages.Count + ", sheet prompt " + sheet.SheetPrompt + ": "
                    + string.Join("; ", pages.Select(pg => "title " + pg.title + (pg.hWnd != 0 ? " (window made)" : ""))));
                foreach (string line in ExampleSettingsPage.LastShown)
                    Console.WriteLine("  " + line);
                ir.FreeUserPages();
            }

            // OutField writes the rule's state into the filer; its version and items are printed
            // as the saved form.
            var filer = new FilerClass();
            ir.OutField(filer);
            Console.WriteLine("saved: version " + filer.Version + ", " + filer.Items.Count + " items: "
                + string.Join(", ", filer.Items.Select(i => i.Key + "=" + Show(i.Value))));

            // A new rule on the same joint reads the filer back. Only properties saved with the
            // joint are compared, and by their printed form, so doubles that agree to two decimals
            // count as equal: 10.004 and 10 both print 10.
            ExampleRule reopened = reopen();
            ((IRule)reopened).Joint = joint;
            ((IRule)reopened).InField(filer);
            var differences = new List<string>();
            foreach (JointProperty p in ((ASRuleBase)rule).JointProperties)
            {
                if (p.Persistent != ePersistency.kSaveWithJoint)
                    continue;
                object back = ((ASRuleBase)reopened)[p.PropertyName].Value;
                if (Show(back) != Show(p.Value))
                    differences.Add(p.PropertyName + ": " + Show(p.Value) + " -> " + Show(back));
            }
            Console.WriteLine("read back: " + filer.ItemsRead.Count + " items into a new rule, "
                + (differences.Count == 0 ? "all saved properties equal" : "differences: " + string.Join("; ", differences)));
            return 0;
        }

        /// <summary>
        /// Doubles print with at most two decimals in the invariant culture. Everything else goes
        /// through Convert.ToString, which gives an empty string for null.
        /// </summary>
        private static string Show(object value)
        {
            if (value is double d)
                return d.ToString("0.##", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // ---- the model the host builds from the command's input ----

        /// <summary>The names the host gives the beams it makes, for printing.</summary>
        private static readonly Dictionary<object, string> BeamNames = new Dictionary<object, string>();

        /// <summary>A profile of the host's catalogue (IPE400 rafters, HEB200 columns, cold-rolled Z and C sections by name).</summary>
        private static DSCPROFILESACCESSCOMLib.ProfTypeClass Profile(string name)
        {
            return new DSCPROFILESACCESSCOMLib.ProfTypeClass(name);
        }

        /// <summary>
        /// The point object is created first and then given its coordinates with Create.
        /// </summary>
        private static Point3d P(double x, double y, double z)
        {
            var p = new Point3dClass();
            p.Create(x, y, z);
            return p;
        }

        /// <summary>A straight beam of the section from a to b, its profile turned by roll degrees about its axis.</summary>
        private static StraightBeamClass Beam(string name, Point3d a, Point3d b, string section, double roll = 0)
        {
            // Every beam is S235; the roll is converted from degrees to radians before it reaches
            // the beam.
            var beam = new StraightBeamClass(section, "S235", a, b, roll * Math.PI / 180);
            BeamNames[beam] = name;
            return beam;
        }

        /// <summary>
        /// Prints a coordinate system as its origin and its three axes, each in its own string
        /// form.
        /// </summary>
        internal static string Frame(CS3d cs)
        {
            return "O" + cs.Origin + " X" + cs.XAxis + " Y" + cs.YAxis + " Z" + cs.ZAxis;
        }

        /// <summary>
        /// Turns the COM object array into a sequence so LINQ can be used on it; items come out in
        /// the array's order.
        /// </summary>
        internal static IEnumerable<object> Items(AstObjectsArr array)
        {
            foreach (object o in array)
                yield return o;
        }

        internal static string Name(object o)
        {
            string name;
            // Objects not built through Beam, such as a plate, show their runtime type name.
            return BeamNames.TryGetValue(o, out name) ? name : o.GetType().Name;
        }

        /// <summary>
        /// Collects the objects into one array for a single queued pick, in the order given.
        /// </summary>
        private static AstObjectsArr Pick(params IAstObject[] objects)
        {
            var arr = new AstObjectsArrClass();
            foreach (IAstObject o in objects)
                arr.Add(o);
            return arr;
        }

        /// <summary>Two rafters span apart, rising at the slope; purlins on top of them at each pitch up the slope, the eaves beam at the foot.</summary>
        private static ExampleRule BuildRoofAntiSag(RuleInput input, AstUIClass ui)
        {
            double span = input.Number("span", 6000), slope = input.Number("slope", 10), pitch = input.Number("pitch", 1500);
            int purlins = (int)input.Number("purlins", 3);
            string section = input.Get("section", "Z20016"), eaves = input.Get("eaves", null);
            double a = slope * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a), rafterDepth = Profile("IPE400").getGeometricalData(eProfCommonData.kProfGeom_H);
            // The rafters reach one pitch beyond the last purlin. With the defaults, (3 + 1) ×
            // 1500 = 6000 along the slope, ending at y = 6000 cos 10° ≈ 5909 and z = 6000 sin 10°
            // ≈ 1042.
            double length = (purlins + 1) * pitch;
            var r1 = Beam("rafter R1", P(0, 0, 0), P(0, length * c, length * s), "IPE400");
            var r2 = Beam("rafter R2", P(span, 0, 0), P(span, length * c, length * s), "IPE400");
            Func<string, double, string, StraightBeamClass> onRoof = (name, d, sec) =>
            {
                // lift moves the purlin's centre line off the rafter's axis by half the rafter
                // depth plus half the purlin depth, at right angles to the slope, so the two
                // sections meet; d is the distance up the slope from the rafters' foot.
                double lift = rafterDepth / 2 + Profile(sec).getGeometricalData(eProfCommonData.kProfGeom_H) / 2;
                // At d = 1500 and 10°, y = 1500 × 0.985 − lift × 0.174 and z = 1500 × 0.174 + lift
                // × 0.985. The purlin runs along X from 0 to span and is rolled by the slope to
                // lie in the roof plane.
                double y = d * c - lift * s, z = d * s + lift * c;
                return Beam(name, P(0, y, z), P(span, y, z), sec, slope);
            };
            // Three picks are queued in the order ExampleRoofAntiSag.Query selects them: rafters,
            // eaves, purlins. Without eaves= a null fills the second place, so the purlins stay
            // third.
            ui.QueuePick(Pick(r1, r2));
            ui.QueuePick(eaves == null ? null : Pick(onRoof("eaves E1", 0, eaves)));
            var list = new List<IAstObject>();
            for (int i = 1; i <= purlins; i++)
                list.Add(onRoof("purlin P" + i, i * pitch, section));
            ui.QueuePick(Pick(list.ToArray()));
            return new ExampleRoofAntiSag();
        }

        /// <summary>Two rafters width apart on the left slope up to the apex; one purlin each side of the apex, gap down the slope.</summary>
        private static ExampleRule BuildApexTie(RuleInput input, AstUIClass ui)
        {
            // slope2 defaults to slope, giving a symmetric apex; the rafters have a fixed length
            // of 6000.
            double width = input.Number("width", 5000), slope1 = input.Number("slope", 15), slope2 = input.Number("slope2", slope1);
            double gap = input.Number("gap", 300), length = 6000;
            string section = input.Get("section", "Z20016");
            double a1 = slope1 * Math.PI / 180, a2 = slope2 * Math.PI / 180, rafterDepth = Profile("IPE400").getGeometricalData(eProfCommonData.kProfGeom_H);
            double lift = rafterDepth / 2 + Profile(section).getGeometricalData(eProfCommonData.kProfGeom_H) / 2;
            // Both rafters lie on the first slope and end at the apex, y = 0 and z = 0; the second
            // slope only places the second purlin.
            var r1 = Beam("rafter R1", P(0, -length * Math.Cos(a1), -length * Math.Sin(a1)), P(0, 0, 0), "IPE400");
            var r2 = Beam("rafter R2", P(width, -length * Math.Cos(a1), -length * Math.Sin(a1)), P(width, 0, 0), "IPE400");
            // P1 sits gap down the first slope (negative y) and P2 gap down the second (positive
            // y), each lifted at right angles to its slope by half the rafter depth plus half its
            // own depth. With the defaults, that is 300 cos 15° ≈ 290 on each side of the apex
            // before the lift.
            double y1 = -gap * Math.Cos(a1) - lift * Math.Sin(a1), z1 = -gap * Math.Sin(a1) + lift * Math.Cos(a1);
            double y2 = gap * Math.Cos(a2) + lift * Math.Sin(a2), z2 = -gap * Math.Sin(a2) + lift * Math.Cos(a2);
            var p1 = Beam("purlin P1", P(0, y1, z1), P(width, y1, z1), section, slope1);
            // P2 is rolled by −slope2 because its slope falls the other way.
            var p2 = Beam("purlin P2", P(0, y2, z2), P(width, y2, z2), section, -slope2);
            // first=plate queues a plate where the first purlin is expected, so the run shows how
            // the rule meets an input that is not a beam.
            if (input.Get("first", null) == "plate")
                ui.QueuePick(new PlateClass("Plate", "S235", new CS3dClass(), 200, 100, 10));
            else
                ui.QueuePick(p1);
            // Five single picks follow in turn: the first purlin, the second purlin, a null, then
            // the two rafters.
            ui.QueuePick(p2);
            ui.QueuePick(null);
            ui.QueuePick(r1);
            ui.QueuePick(r2);
            return new ExampleRoofApexTie();
        }

        /// <summary>Two columns span apart; rails at each pitch up, fixed to the columns' face with their depth across the wall.</summary>
        private static ExampleRule BuildSideAntiSag(RuleInput input, AstUIClass ui)
        {
            double span = input.Number("span", 6000), pitch = input.Number("pitch", 1800);
            int rails = (int)input.Number("rails", 3);
            string section = input.Get("section", "Z17016");
            int offRail = 0;
            double offBy = 0;
            string offset = input.Get("offset", null);
            // offset=<rail>:<mm> shifts one rail outward. offset=2:25 places rail S2 25 further
            // from the columns; rails are numbered from 1 upwards.
            if (offset != null)
            {
                offRail = int.Parse(offset.Split(':')[0], CultureInfo.InvariantCulture);
                offBy = double.Parse(offset.Split(':')[1], CultureInfo.InvariantCulture);
            }
            // The columns are (rails + 1) × pitch tall: 4 × 1800 = 7200 with the defaults. y sets
            // each rail's centre half the column width plus half the rail depth off the column
            // line, and each rail runs 150 past either column.
            double height = (rails + 1) * pitch, y = Profile("HEB200").getGeometricalData(eProfCommonData.BEAM_WIDTH) / 2 + Profile(section).getGeometricalData(eProfCommonData.kProfGeom_H) / 2, overhang = 150;
            var c1 = Beam("column C1", P(0, 0, 0), P(0, 0, height), "HEB200");
            var c2 = Beam("column C2", P(span, 0, 0), P(span, 0, height), "HEB200");
            var picks = new List<IAstObject> { c1, c2 };
            for (int i = 1; i <= rails; i++)
            {
                // Only rail number offRail gets the extra distance; with no offset= given, offRail
                // stays 0 and no rail matches.
                double yi = y + (i == offRail ? offBy : 0);
                // Rail i sits at height i × pitch: 1800, 3600 and 5400 with the defaults.
                picks.Add(Beam("rail S" + i, P(-overhang, yi, i * pitch), P(span + overhang, yi, i * pitch), section, 90));
            }
            // Columns and rails are queued as two picks, matching the two selections in
            // ExampleSideAntiSag.Query.
            ui.QueuePick(Pick(picks.Take(2).ToArray()));
            ui.QueuePick(Pick(picks.Skip(2).ToArray()));
            return new ExampleSideAntiSag();
        }

        /// <summary>One column; rails on its left and right at each pitch up, ending at the column's face.</summary>
        private static ExampleRule BuildVcr(RuleInput input, AstUIClass ui)
        {
            int left = (int)input.Number("left", 2), right = (int)input.Number("right", 2);
            double pitch = input.Number("pitch", 1800), span = input.Number("span", 6000);
            string section = input.Get("section", "Z17016");
            int oddRail = 0;
            string oddSection = null, odd = input.Get("odd", null);
            if (odd != null)
            {
                oddRail = int.Parse(odd.Split(':')[0], CultureInfo.InvariantCulture);
                oddSection = odd.Split(':')[1];
            }
            // The column is one pitch taller than the higher side's top rail: left=2 and right=3
            // give 4 × 1800 = 7200.
            double height = (Math.Max(left, right) + 1) * pitch;
            var column = Beam("column C1", P(0, 0, 0), P(0, 0, height), "HEB200");
            var leftRails = new List<IAstObject>();
            var rightRails = new List<IAstObject>();
            int n = 0;
            // n counts rails across both sides, left first. With left=2, odd=3:Z20016 gives right
            // rail R1 that section, and its own depth sets its offset from the column.
            for (int i = 1; i <= left + right; i++)
            {
                bool isLeft = i <= left;
                int level = isLeft ? i : i - left;
                string sec = ++n == oddRail ? oddSection : section;
                double y = Profile("HEB200").getGeometricalData(eProfCommonData.BEAM_WIDTH) / 2 + Profile(sec).getGeometricalData(eProfCommonData.kProfGeom_H) / 2;
                // Left rails run from −span to the column line at x = 0, and right rails from 0 to
                // span, each at its level × pitch.
                var rail = isLeft
                    ? Beam("left rail L" + level, P(-span, y, level * pitch), P(0, y, level * pitch), sec, 90)
                    : Beam("right rail R" + level, P(0, y, level * pitch), P(span, y, level * pitch), sec, 90);
                (isLeft ? leftRails : rightRails).Add(rail);
            }
            // The column goes alone, then the left rails and then the right rails, in the order
            // ExampleVcrAtColumn.Query selects them.
            ui.QueuePick(column);
            ui.QueuePick(Pick(leftRails.ToArray()));
            ui.QueuePick(Pick(rightRails.ToArray()));
            return new ExampleVcrAtColumn();
        }

        /// <summary>The command's name=value arguments.</summary>
        private sealed class RuleInput
        {
            private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

            public RuleInput(IEnumerable<string> args)
            {
                foreach (string a in args)
                {
                    // eq <= 0 rejects both a missing = and an empty name. A repeated name keeps
                    // its last value, and names are case-sensitive.
                    int eq = a.IndexOf('=');
                    if (eq <= 0)
                        throw new ArgumentException("expected name=value, got " + a);
                    m_Values[a.Substring(0, eq)] = a.Substring(eq + 1);
                }
            }

            public string Get(string name, string fallback)
            {
                string v;
                return m_Values.TryGetValue(name, out v) ? v : fallback;
            }

            public double Number(string name, double fallback)
            {
                string v = Get(name, null);
                // A value that is present but not a number, or empty as in span=, makes
                // double.Parse throw.
                return v == null ? fallback : double.Parse(v, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>What the host asks of each example rule besides IRule.</summary>
    public interface ExampleRule
    {
        /// <summary>
        /// Sets the rule's system type by name; RunRule calls it between Query and CreateObjects.
        /// </summary>
        void SetSystemType(string systemType);
        /// <summary>
        /// Lines describing what the rule computed; RunRule reads them after CreateObjects.
        /// </summary>
        IEnumerable<string> Report();
    }

    /// <summary>The property page every example rule shows: the setting-out of the joint, read from the rule.</summary>
    public class ExampleSettingsPage : ASPropertyPageBase
    {
        /// <summary>
        /// The list is shared by every page and cleared at each fill, so it holds what the most
        /// recently filled page showed.
        /// </summary>
        public static List<string> LastShown { get; } = new List<string>();
        private readonly System.Windows.Forms.Label m_Label = new System.Windows.Forms.Label { Dock = System.Windows.Forms.DockStyle.Fill };

        public ExampleSettingsPage()
        {
            Controls.Add(m_Label);
        }

        /// <summary>
        /// Keeps only the setting-out and system-type properties, one name: value line each, and
        /// shows them on the label.
        /// </summary>
        public override void SetControlResourceStrings()
        {
            LastShown.Clear();
            foreach (JointProperty p in CurrentRule.JointProperties)
                if (p.PropertyName.StartsWith("SettingOut") || p.PropertyName.EndsWith("SystemType"))
                    LastShown.Add(p.PropertyName + ": " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            m_Label.Text = string.Join(Environment.NewLine, LastShown);
        }
    }

    /// <summary>Example rule on RoofAntiSagBase1: picks rafters, an optional eaves beam and purlins; adds the eaves-tie type.</summary>
    public class ExampleRoofAntiSag : RoofAntiSagBase1, ExampleRule
    {
        /// <summary>
        /// CreateObjects fills this, and Report reads it, so Report must not run before
        /// CreateObjects.
        /// </summary>
        private ColdRolledStrut m_Strut;

        /// <summary>
        /// The identity fields are set before SupplyProperties, which the constructor calls itself.
        /// </summary>
        public ExampleRoofAntiSag()
        {
            Version = 7;
            DefaultsTableName = "EX_RoofAntiSag_Defaults";
            ApplicationPrompt = 90091;
            ManufacturerName = "Northrail";
            m_EavesBraceCleats = new[] { "L 80x60x6", "L 100x75x8" };
            SupplyProperties();
        }

        protected override void SupplyProperties()
        {
            base.SupplyProperties();
            // TieType, default Tie, is added after the base properties and saved with the joint;
            // CreateObjects uses its value to look up the eaves brace.
            JointProperties.Add("TieType", "Tie", ePersistency.kSaveWithJoint, 7, null, true, false);
        }

        public override void Query(AstUI pAstUI)
        {
            base.Query(pAstUI);
            AstObjectsArr rafters = null, eaves = null, purlins = null;
            eClassType beams = eClassType.kBeamClass;
            // The three selections ask for the rafters, the eaves beams (false marks this one
            // optional) and the purlins. The joint's input keeps that order, and the three counts
            // are stored for the base.
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref rafters, 83526);
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref eaves, 83035, false);
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref purlins, 83033);
            AstObjectsArr input = ThisJoint.CreateObjectsArray();
            foreach (IAstObject o in rafters) input.Add(o);
            foreach (IAstObject o in eaves) input.Add(o);
            foreach (IAstObject o in purlins) input.Add(o);
            NumberOfRafters = rafters.Count;
            NumberOfEaveBeams = eaves.Count;
            NumberOfPurlins = purlins.Count;
            ThisJoint.InputObjects = input;
        }

        public override void CreateObjects()
        {
            base.CreateObjects();
            // The strut role is always built; the eaves brace role is built only when IsEavesBeam
            // holds.
            m_StrutRole = ConstructionHelpers.ConstructRole("Strut", eClassType.kBeam, false);
            EnableBeamAttributes(ref m_StrutRole);
            m_Strut = new ColdRolledStrut();
            // The strut data is looked up by the purlin data's standard key, read after the base's
            // CreateObjects has run.
            GetStrutData(Conversions.ToString(PurlinData.StandardKEY), ref m_Strut);
            if (IsEavesBeam)
            {
                m_EavesBraceRole = ConstructionHelpers.ConstructRole("Eaves brace", eClassType.kBeam, false);
                EnableBeamAttributes(ref m_EavesBraceRole);
                GetEavesBraceData(ref m_EavesBrace, Conversions.ToString(this["TieType"].Value));
            }
        }

        public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // The settings page is added to Dialogs before the base's GetUserPages runs.
            Dialogs.Add(new ExampleSettingsPage(), 90091);
            base.GetUserPages(pagesRet, pPropSheetData);
        }

        public void SetSystemType(string systemType)
        {
            RoofSystemType = systemType;
        }

        public IEnumerable<string> Report()
        {
            yield return "system: " + Program.Frame(SystemCS);
            // The slope prints to two decimals, the span and setting-outs to one.
            yield return "roof slope " + RoofSlope.ToString("0.##", CultureInfo.InvariantCulture) + " deg, bay span " + RoofBaySpan.ToString("0.#", CultureInfo.InvariantCulture)
                + ", setting-out " + string.Join(" / ", new[] { SettingOut1, SettingOut2, SettingOut3, SettingOut4 }.Select(v => v.ToString("0.#", CultureInfo.InvariantCulture)));
            yield return "purlin data: height " + PurlinData.Height + ", thickness " + PurlinData.Thickness + ", gauge lines " + PurlinData.GaugeLines
                + " at " + PurlinData.GaugeLine1 + " / " + PurlinData.GaugeLine2 + ", key " + PurlinData.StandardKEY;
            yield return "strut: " + m_Strut.SectionName + " (" + m_Strut.ClassName + "), cleat " + m_Strut.Cleat.SectionName + " x " + m_Strut.Cleat.Lenght
                + ", end gap " + m_Strut.EndGap + ", bolts M" + m_Strut.BoltDiameter + ", ridge cleat " + m_Strut.RidgeCleatSectionName;
            if (IsEavesBeam)
                yield return "eaves brace " + m_EavesBrace.KEY + ": tie " + m_EavesBrace.TieSectionName + ", stiffener " + m_EavesBrace.StiffenerSectionName
                    + " (" + m_EavesBrace.StiffenerClassName + "), cleats " + m_EavesBrace.BottomCleatSectionName + " / " + m_EavesBrace.TopCleatSectoinName
                    + ", setting-out " + m_EavesBrace.SetoutDistance + ", eaves beam height " + m_EavesBrace.EavesBeamHeight;
        }
    }

    /// <summary>Example rule on RoofApexTieBase1 (its base picks the purlins, struts and rafters).</summary>
    public class ExampleRoofApexTie : RoofApexTieBase1, ExampleRule
    {
        /// <summary>
        /// The constructor sets version, defaults table, prompt and names, then calls
        /// SupplyProperties; the picking is left to the base's own Query.
        /// </summary>
        public ExampleRoofApexTie()
        {
            Version = 10;
            DefaultsTableName = "EX_RoofApexTie_Defaults";
            ApplicationPrompt = 90092;
            ManufacturerName = "Northrail";
            m_RestrainedNames = new[] { "CHS 60.3x3.2" };
            SupplyProperties();
        }

        public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            Dialogs.Add(new ExampleSettingsPage(), 90092);
            base.GetUserPages(pagesRet, pPropSheetData);
        }

        public void SetSystemType(string systemType)
        {
            ApexSystemType = systemType;
        }

        public IEnumerable<string> Report()
        {
            yield return "system 1: " + Program.Frame(SystemCS1);
            yield return "system 2: " + Program.Frame(SystemCS2);
            yield return "roof slopes " + RoofSlope1.ToString("0.##", CultureInfo.InvariantCulture) + " / " + RoofSlope2.ToString("0.##", CultureInfo.InvariantCulture)
                + " deg, setting-out " + string.Join(" / ", new[] { SettingOut1, SettingOut2, SettingOut3, SettingOut4 }.Select(v => v.ToString("0.#", CultureInfo.InvariantCulture)))
                + ", cladding " + CladdingType;
        }
    }

    /// <summary>Example rule on SideAntiSagBase2: picks the two columns, then the rails.</summary>
    public class ExampleSideAntiSag : SideAntiSagBase2, ExampleRule
    {
        public ExampleSideAntiSag()
        {
            Version = 2;
            DefaultsTableName = "EX_SideAntiSag_Defaults";
            ApplicationPrompt = 90093;
            ManufacturerName = "Northrail";
            SupplyProperties();
        }

        public override void Query(AstUI pAstUI)
        {
            base.Query(pAstUI);
            AstObjectsArr supports = null, rails = null;
            eClassType beams = eClassType.kBeamClass;
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref supports, 83526);
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref rails, 83033);
            AstObjectsArr input = ThisJoint.CreateObjectsArray();
            foreach (IAstObject o in supports) input.Add(o);
            foreach (IAstObject o in rails) input.Add(o);
            // The rail count goes into the base's field; supports and then rails make up the
            // joint's input, in that order.
            m_NumberOfRails = rails.Count;
            ThisJoint.InputObjects = input;
        }

        public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            Dialogs.Add(new ExampleSettingsPage(), 90093);
            base.GetUserPages(pagesRet, pPropSheetData);
        }

        public void SetSystemType(string systemType)
        {
            SideRailSystemType = systemType;
        }

        public IEnumerable<string> Report()
        {
            yield return "system: " + Program.Frame(SystemCS);
            yield return "bay span " + BaySpan.ToString("0.#", CultureInfo.InvariantCulture) + ", rails " + NumberOfRails + ", setting-out "
                + string.Join(" / ", new[] { SettingOut1, SettingOut2, SettingOut3, SettingOut4 }.Select(v => v.ToString("0.#", CultureInfo.InvariantCulture)));
            yield return "rail data: height " + RailData.Height + ", thickness " + RailData.Thickness + ", gauge lines " + RailData.GaugeLines + ", key " + RailData.StandardKEY;
            // RailSupports prints in the order the base holds it, under the names given in the
            // Build method.
            yield return "supports in order: " + string.Join(", ", Program.Items(RailSupports).Select(Program.Name));
        }
    }

    /// <summary>Example rule on VCRAtColumnBase1: picks the column, the left rails and the right rails; adds its cleat settings.</summary>
    public class ExampleVcrAtColumn : VCRAtColumnBase1, ExampleRule
    {
        /// <summary>
        /// Stays empty until CreateObjects looks up the cleat.
        /// </summary>
        private string m_CleatName = "";

        public ExampleVcrAtColumn()
        {
            Version = 1;
            DefaultsTableName = "EX_VCRAtColumn_Defaults";
            ApplicationPrompt = 90094;
            m_ManufacturerName = "Northrail";
            SupplyProperties();
        }

        protected override void SupplyProperties()
        {
            base.SupplyProperties();
            // CleatGap defaults to 5 and must not be negative, and CleatSection starts empty; both
            // are saved with the joint.
            JointProperties.Add("CleatGap", 5.0, ePersistency.kSaveWithJoint, 1, new NonNegativeValidation(), true, false);
            JointProperties.Add("CleatSection", "", ePersistency.kSaveWithJoint, 1, null, true, false);
        }

        public override void Query(AstUI pAstUI)
        {
            base.Query(pAstUI);
            IAstObject column = null;
            AstObjectsArr left = null, right = null;
            eClassType beams = eClassType.kBeamClass;
            // One column is selected, then the left rails and the right rails, and each group is
            // counted for the base.
            GeneralHelpers.SelectSingleObject(ref pAstUI, ref beams, ref column, 83526);
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref left, 83033);
            GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref beams, ref right, 83034);
            AstObjectsArr input = ThisJoint.CreateObjectsArray();
            input.Add(column);
            foreach (IAstObject o in left) input.Add(o);
            foreach (IAstObject o in right) input.Add(o);
            NumberOfLeftRails = left.Count;
            NumberOfRightRails = right.Count;
            ThisJoint.InputObjects = input;
        }

        public override void CreateObjects()
        {
            base.CreateObjects();
            // The CleatSection value is the key into the accessories sections table, and the field
            // at index 1 of that record gives the cleat name.
            var sections = new OdbcTableClass();
            sections.SetCurrent("UK_SPT_CR_Accessories_Sections");
            sections.SetCurrentKey(this["CleatSection"].Value);
            m_CleatName = Conversions.ToString(sections.GetAt(1));
            Role cleats = ConstructionHelpers.ConstructRole("Rail cleat", eClassType.kBeam, true);
        }

        public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            Dialogs.Add(new ExampleSettingsPage(), 90094);
            base.GetUserPages(pagesRet, pPropSheetData);
        }

        /// <summary>
        /// Does nothing, so type= has no effect on this rule.
        /// </summary>
        public void SetSystemType(string systemType)
        {
        }

        public IEnumerable<string> Report()
        {
            yield return "system: " + Program.Frame(m_SystemCS);
            yield return "column " + ColumnName + ", rails " + SideRailName + ": " + NumberOfLeftRails + " left, " + NumberOfRightRails + " right";
            yield return "rail data: height " + m_RailData.Height + ", thickness " + m_RailData.Thickness + ", gauge lines " + m_RailData.GaugeLines + " at "
                + m_RailData.GaugeLine1 + " / " + m_RailData.GaugeLine2 + ", key " + m_RailData.StandardKEY;
            // CleatGap is read back through the property indexer, so the printed gap is whatever
            // the joint's property holds.
            yield return "cleats " + m_CleatName + ", gap " + Conversions.ToString(this["CleatGap"].Value);
        }
    }
}
