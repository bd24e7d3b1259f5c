/*
 * Runs each rule base through the host's order of calls on small steel models built by Model, then
 * checks the values the rule derived, the roles it added to the joint, or the COMException it
 * threw. Run sets Joint before Query and calls CreateObjects last. The roof anti-sag rule gets its
 * members from TestRoofAntiSag. The side anti-sag and VCR rules read them from the joint's input
 * objects. The apex tie rule takes them from picks that QueueApex lines up on an AstUIClass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using Xunit;

namespace LantaVia.Tests
{
    /// <summary>Each rule base run as the host runs it: Joint, Query, CreateObjects.</summary>
    public class RuleTests
    {
        /// <summary>
        /// The order matters: Query and CreateObjects work on the joint that is set first, and ui
        /// stays null for rules whose members come from the joint or the rule itself.
        /// </summary>
        private static void Run(IRule rule, JointClass joint, AstUI ui = null)
        {
            rule.Joint = joint;
            rule.Query(ui);
            rule.CreateObjects();
        }

        [Fact]
        public void RoofAntiSagFindsSlopeSpanAndSettingOutFromTheRafters()
        {
            AstObjectsArr rafters;
            // Two rafters 6000 apart at a 10° slope carry three Z20016 purlins every 1500 up the
            // slope, so each rafter is (3 + 1) × 1500 = 6000 long.
            var purlins = Model.Roof(6000, 10, 3, 1500, "Z20016", out rafters);
            var rule = new TestRoofAntiSag(rafters, purlins);
            var joint = new JointClass();

            Run(rule, joint);

            Assert.Equal(10, rule.RoofSlope, 6);
            Assert.Equal(6000, rule.RoofBaySpan, 6);
            Assert.Equal("ThirdSpan", rule.RoofSystemType);
            // ThirdSpan splits the 6000 bay into three setting-outs of 2000 and leaves the fourth
            // at 0; rounding to six places drops floating-point noise.
            Assert.Equal(new[] { 2000.0, 2000, 2000, 0 }, new[] { rule.SettingOut1, rule.SettingOut2, rule.SettingOut3, rule.SettingOut4 }.Select(v => Math.Round(v, 6)));
            Assert.Equal(new DSCPROFILESACCESSCOMLib.ProfTypeClass("Z20016").getKey(), rule.PurlinName);
            // The rule frame starts at the first rafter's x = 0 and its X axis runs along global
            // X, the direction the purlins run from x = 0 to the span.
            Assert.Equal(0, (double)rule.Frame.Origin.x, 6);
            Assert.True((bool)rule.Frame.XAxis.IsCodirectionalWith(Vec(1, 0, 0)));
            // CreateObjects is checked only through the joint's roles, which must include a bolt
            // role named "Purlin bolt#11".
            Assert.Contains(joint.Roles, r => r.Name == "Purlin bolt#11" && r.ClassType == eClassType.kBolt);
        }

        [Fact]
        public void RoofAntiSagRefusesAPurlinMissingFromTheAccessoriesTable()
        {
            AstObjectsArr rafters;
            // Z99999 is a section the accessories table does not list, so the run must stop with a
            // COMException carrying this message.
            var purlins = Model.Roof(6000, 10, 2, 1500, "Z99999", out rafters);

            var e = Assert.Throws<COMException>(() => Run(new TestRoofAntiSag(rafters, purlins), new JointClass()));

            Assert.Equal("Section Z99999 is not listed in the cold-rolled accessories table for this manufacturer.", e.Message);
        }

        [Fact]
        public void RoofAntiSagTakesAHotRolledEavesBeamWhereTheRuleAllowsIt()
        {
            AstObjectsArr rafters;
            var purlins = Model.Roof(6000, 10, 3, 1500, "Z20016", out rafters);
            // An IPE200 runs along the eaves at z = 300 between the rafters; because it is given,
            // the constructor sets LowerHotRolledEavesIsValid, and the span must still come out at
            // 6000.
            var rule = new TestRoofAntiSag(rafters, purlins, Model.Beam("IPE200", Model.P(0, 0, 300), Model.P(6000, 0, 300)));

            Run(rule, new JointClass());

            Assert.True(rule.IsBottomEavesHotRolled);
            Assert.Equal(6000, rule.RoofBaySpan, 6);
        }

        [Fact]
        public void ApexTieMeasuresBothSlopesAndSplitsTheRoofWidth()
        {
            var joint = new JointClass();
            var ui = new AstUIClass();
            // Slopes of 10 and 20 degrees lie on either side of the apex over a 4000 roof width,
            // with no struts picked.
            QueueApex(ui, width: 4000, slope1: 10, slope2: 20);
            var rule = new TestApexTie();

            Run(rule, joint, ui);

            Assert.Equal(10, rule.RoofSlope1);
            Assert.Equal(20, rule.RoofSlope2);
            Assert.Equal("MidSpan", rule.ApexSystemType);
            // MidSpan halves the 4000 width, giving 2000.
            Assert.Equal(2000, rule.SettingOut1, 6);
            // Of the five queued picks, the null one in the strut position adds nothing, so the
            // two purlins and two rafters make four input objects.
            Assert.Equal(4, joint.InputObjects.Count);
            // The rule must prompt exactly five times, with these message numbers in this order.
            Assert.Equal(new[] { 83033, 83034, 83035, 83526, 83527 }, ui.Prompts);
        }

        [Fact]
        public void ApexTieSetsOutThePickedStrutsAlongThePurlin()
        {
            var ui = new AstUIClass();
            // Struts are picked at x = 2600, 800 and 1800, while the purlins start at x = -500.
            QueueApex(ui, width: 4000, slope1: 10, slope2: 10, struts: new[] { 2600.0, 800, 1800 });
            var rule = new TestApexTie();

            Run(rule, new JointClass(), ui);

            Assert.Equal("UserDefined", rule.ApexSystemType);
            // The setting-outs follow the struts in order along the purlin: 800 lies 1300 past the
            // start at -500, 1800 lies 1000 further on, and 2600 another 800.
            Assert.Equal(new[] { 1300.0, 1000, 800 }, new[] { rule.SettingOut1, rule.SettingOut2, rule.SettingOut3 }.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void ApexTieStopsOnAPickOfTheWrongKind()
        {
            var ui = new AstUIClass();
            // A plate is picked where a purlin is expected; Query is called on its own, so the
            // exception can only come from the pick check.
            ui.QueuePick(new PlateClass("Plate", "S235", new CS3dClass(), 200, 100, 10));
            var rule = new TestApexTie();
            ((IRule)rule).Joint = new JointClass();

            var e = Assert.Throws<COMException>(() => ((IRule)rule).Query(ui));

            Assert.Equal(909994, e.ErrorCode);
            Assert.Equal("The selected object is not of the required kind.", e.Message);
        }

        [Fact]
        public void SideAntiSagTakesTheBaySpanBetweenTheColumns()
        {
            AstObjectsArr columns;
            // Four Z23218 rails sit every 1500 up two columns 4500 apart, and offRail 0 matches no
            // rail, so none stands off the face.
            var rails = Model.Wall(4500, 4, 1500, "Z23218", 0, 0, out columns);
            // The columns come first in the input objects and the rails follow; RailSupports[0]
            // being the same object as columns[0] shows that the first input becomes the first
            // support.
            var joint = new JointClass { InputObjects = Model.Arr(new[] { (IAstObject)columns[0], (IAstObject)columns[1] }.Concat(rails)) };
            var rule = new TestSideAntiSag(4);

            Run(rule, joint);

            Assert.Equal(4500, rule.BaySpan, 6);
            Assert.Equal("ThirdSpan", rule.SideRailSystemType);
            // ThirdSpan divides the 4500 bay into thirds of 1500.
            Assert.Equal(1500, rule.SettingOut1, 6);
            Assert.Equal(232, rule.RailData.Height);
            Assert.Same(columns[0], rule.RailSupports[0]);
        }

        [Fact]
        public void SideAntiSagReportsARailOffTheWallPlane()
        {
            AstObjectsArr columns;
            // The third of three Z17016 rails stands 25 off the column face, so the rule rejects
            // it as out of plane with the first rail.
            var rails = Model.Wall(6000, 3, 1800, "Z17016", 3, 25, out columns);
            var joint = new JointClass { InputObjects = Model.Arr(new[] { (IAstObject)columns[0], (IAstObject)columns[1] }.Concat(rails)) };

            var e = Assert.Throws<COMException>(() => Run(new TestSideAntiSag(3), joint));

            Assert.Equal("These members do not match the first one: \r\nThe members do not lie in one plane.", e.Message);
        }

        [Fact]
        public void VcrSetsOutFromTheColumnsFootOnTheRailFace()
        {
            // A 5400 high column has two Z17016 rails on each side, at z = 1800 and 3600.
            var joint = new JointClass { InputObjects = Model.Arr(ColumnWithRails("Z17016", 0)) };
            var rule = new TestVcr(2, 2);

            Run(rule, joint);

            // The origin lies on the rail face at y = 100 + 85 = 185, at the column's foot z = 0,
            // and the frame's Y axis runs up the column.
            Assert.Equal(Model.ColumnWidth / 2 + 85, (double)rule.Frame.Origin.y, 6);
            Assert.Equal(0, (double)rule.Frame.Origin.z, 6);
            Assert.True((bool)rule.Frame.YAxis.IsCodirectionalWith(Vec(0, 0, 1)));
            Assert.Equal("NR_Z170", rule.Rail.StandardKEY);
            Assert.Equal(new DSCPROFILESACCESSCOMLib.ProfTypeClass("HEB200").getKey(), rule.JointProperties["SuppotingColumn"].Value);
        }

        /// <summary>
        /// There are two refusals: one rail of Z20016 among Z17016 rails, whose heights differ, and
        /// a section the accessories table lacks; StartsWith lets the message continue after the
        /// expected text.
        /// </summary>
        [Theory]
        [InlineData("Z17016", 3, "These members do not match the first one: 3,3\r\nThe members do not all have the same height.")]
        [InlineData("Z99999", 0, "Section Z99999 is not listed in the cold-rolled accessories table for this manufacturer.")]
        public void VcrRefusesRailsItCannotUse(string section, int odd, string message)
        {
            var joint = new JointClass { InputObjects = Model.Arr(ColumnWithRails(section, odd)) };

            var e = Assert.Throws<COMException>(() => Run(new TestVcr(2, 2), joint));

            Assert.StartsWith(message, e.Message);
        }

        /// <summary>
        /// Builds a COM vector the same way Model.P builds a point, for the axis direction checks.
        /// </summary>
        internal static Vector3d Vec(double x, double y, double z)
        {
            var v = new Vector3dClass();
            v.Create(x, y, z);
            return v;
        }

        /// <summary>A column, two rails on its left and two on its right; rail number odd (1-based) is a Z20016.</summary>
        private static IEnumerable<IAstObject> ColumnWithRails(string section, int odd)
        {
            // The column stands at x = 0 and is 5400 high; rails 1 and 2 span x = -6000 to 0 and
            // rails 3 and 4 span 0 to 6000.
            yield return Model.Column(0, 5400);
            for (int i = 1; i <= 4; i++)
            {
                // When odd is 0 no rail matches, so all four rails take the given section.
                string profile = i == odd ? "Z20016" : section;
                // Each rail's centre sits half its own depth off the column face, so a deeper odd
                // rail still touches the face; rails 3 and 4 map back to z = 1800 and 3600.
                double y = Model.ColumnWidth / 2 + Model.Depth(profile) / 2, z = (i <= 2 ? i : i - 2) * 1800;
                yield return i <= 2
                    ? Model.Beam(profile, Model.P(-6000, y, z), Model.P(0, y, z), 90)
                    : Model.Beam(profile, Model.P(0, y, z), Model.P(6000, y, z), 90);
            }
        }

        /// <summary>Purlins either side of the apex, then the rafters; or, with struts (x positions), purlins from x = -500 and the struts between them.</summary>
        private static void QueueApex(AstUIClass ui, double width, double slope1, double slope2, double[] struts = null)
        {
            // lift puts a purlin centre half the rafter depth plus 100 off the rafter axis, and
            // gap places it 300 from the apex along the slope.
            double a1 = slope1 * Math.PI / 180, a2 = slope2 * Math.PI / 180, lift = Model.RafterDepth / 2 + 100, gap = 300;
            var zed = "Z20016";
            // Each purlin is placed by turning (gap, lift) into its slope: the first lies down
            // slope 1 on the -y side, the second down slope 2 on the +y side.
            double y1 = -gap * Math.Cos(a1) - lift * Math.Sin(a1), z1 = -gap * Math.Sin(a1) + lift * Math.Cos(a1);
            double y2 = gap * Math.Cos(a2) + lift * Math.Sin(a2), z2 = -gap * Math.Sin(a2) + lift * Math.Cos(a2);
            double x0 = struts == null ? 0 : -500;
            ui.QueuePick(Model.Beam("Z20016", Model.P(x0, y1, z1), Model.P(width, y1, z1), slope1));
            // The second purlin rolls by -slope2 because its side of the roof falls the other way.
            ui.QueuePick(Model.Beam("Z20016", Model.P(x0, y2, z2), Model.P(width, y2, z2), -slope2));
            if (struts != null)
            {
                // With struts, one pick returns them all as an array, each running from the first
                // purlin to the second at its x, and no rafters are queued.
                ui.QueuePick(Model.Arr(struts.Select(x => (IAstObject)Model.Beam("CHS 60.3x3.2", Model.P(x, y1, z1), Model.P(x, y2, z2)))));
                return;
            }
            // Without struts, the strut pick is null and is followed by two rafters at x = 0 and x
            // = width, both rising along slope 1 to the apex line at y = 0, z = 0.
            ui.QueuePick(null);
            ui.QueuePick(Model.Rafter(Model.P(0, -6000 * Math.Cos(a1), -6000 * Math.Sin(a1)), Model.P(0, 0, 0)));
            ui.QueuePick(Model.Rafter(Model.P(width, -6000 * Math.Cos(a1), -6000 * Math.Sin(a1)), Model.P(width, 0, 0)));
        }
    }
}
