using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>The figures follow the joint: the concrete under a base plate, a tube's wall, the column's flange, a bolt's bearing, a splice's lever arm.</summary>
    public class JointFiguresTests
    {
        [Fact]
        public void BasePlateOnConcreteIsClassedByTheConcretesStiffness()
        {
            // a light HEA100 column on C25/30: the concrete's spring k13 keeps the base's stiffness above 30 E I_c / L_c
            var run = JointRun.Check("BasePlateDesign", "main=HEA100", "M=5", "N=5", "V=20", "setting:ConcreteClass=3");

            Assert.Contains("The column base is rigid", File.ReadAllText(run.Module.GetLastReportFilename(true)));
        }

        [Fact]
        public void TubeBasePlatesMomentResistanceFollowsTheTubesWall()
        {
            Assert.True(MomentResistanceRatio("CHS219.1x8") < MomentResistanceRatio("CHS219.1x6.3"));
        }

        private static double MomentResistanceRatio(string tube)
        {
            var run = JointRun.Check("TubeBasePlateDesign", "main=" + tube, "M=80", "N=5", "V=20");
            string line = File.ReadAllLines(run.Module.GetLastReportFilename(true)).First(l => l.Contains("M_j,Rd"));
            return double.Parse(Regex.Match(line, @"([0-9.]+) %").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void MomentEndPlateUnderALightMomentIsVerified()
        {
            // the column-side T-stub of an IPE330 on an HEB240 takes its edge distance e across the column's flange
            var run = JointRun.Check("MomentEndPlateDesign", "main=HEB240", "sec=IPE330", "mat=S275", "M=20", "N=5", "V=20");

            Assert.Equal(1, run.Status);
        }

        [Fact]
        public void BoltBearingIsCappedByAlphaB()
        {
            // on the HEA300's 14 mm flange the bolts' alpha_d is 2.25: alpha_b = min(alpha_d, f_ub / f_u, 1) = 1
            var run = JointRun.Check("FlangeHaunchDesign", "main=HEA300", "sec=IPE270", "mat=S235", "M=5", "N=5", "V=10");
            string text = File.ReadAllText(run.Module.GetLastReportFilename(true));

            Assert.Contains("F_b,Rd = 2.5 · 1 · 360N/mm2 · 16mm · 14mm / (1 · 1.25)", text);
            Assert.Contains("≤ 161.28kN", text);
        }

        [Theory]
        // two bolts a side, 50 mm apart, about the HEB300's 165 mm gauge on a 300 mm wide plate: (300 - 165 - 2 · 50) / 2 off each edge
        [InlineData("MomentEndPlateDesign", "26.4mm ≤ 17.5mm", "param:PlateWidthLayout=0", "param:NumberOfBoltsPerSide=2", "param:IntermediateDistance=50", "param:Width=300")]
        // two rows 75 mm apart centred on the IPE300: the top one 289.3 / 2 + 75 / 2 above the compression flange
        [InlineData("MomentEndPlateDesign", "20kNm · 182.15mm", "param:PlateHeightLayout=0", "param:TotalStartDistance=1", "param:MainBoltLayout=1")]
        // one anchor a side centred on the SHS200 of a plate 100 mm beyond it each way: 100 + 200 / 2 from the plate's end
        [InlineData("TubeBasePlateDesign", "31.2mm ≤ 200mm", "main=SHS200x10", "param:PlateShape=0", "param:PlateLayout=0", "param:Projection1=100", "param:Projection2=100",
            "param:Projection3=60", "param:Projection4=60", "param:BoltsHoriz=1", "param:HorizLayout=0", "param:BoltNoAlongS1=0")]
        public void PlatesPlaceTheirBoltsByTheirLayout(string module, string expected, params string[] layout)
        {
            var run = JointRun.Check(module, layout.Concat(new[] { "M=20", "N=50", "V=10" }).ToArray());

            Assert.Contains(expected, File.ReadAllText(run.Files.Single(f => f.EndsWith(".xml"))));
        }

        [Fact]
        public void ColumnWebBucklesOnCurveC()
        {
            // the HEB300's web as a strut 0.75 · 208 mm long, i = 11 / √12 mm: λ = 0.643, Φ = 0.815, χ = 0.76 (EN 1993-1-1, 6.3.1.2)
            var run = JointRun.Check("MomentEndPlateDesign", "M=50", "N=5", "V=20");

            Assert.Contains("≤ 0.76 · 2999.7mm2", File.ReadAllText(run.Module.GetLastReportFilename(true)));
        }

        [Theory]
        [InlineData("BasePlateCutDesign", "M=30 param:Offset2=30", "M=-30 param:Offset2=-30")]
        [InlineData("BasePlateDesign", "M=20 param:BaseProj1=150 param:BaseProj2=50", "M=-20 param:BaseProj1=50 param:BaseProj2=150")]
        public void MirroredBasePlateGivesTheSameWorkRatios(string module, string joint, string mirror)
        {
            // anchors or plate off centre under M, and the mirror image of that joint under -M
            Assert.Equal(WorkRatios(module, joint), WorkRatios(module, mirror));
        }

        [Fact]
        public void BasePlateCutChecksEachLoadCaseAsItsOwnJoint()
        {
            // anchors 30 mm off centre: the case under +M after one under -M is checked on the same layout
            var alone = WorkRatios("BasePlateCutDesign", "M=-30 param:Offset2=30").Concat(WorkRatios("BasePlateCutDesign", "M=30 param:Offset2=30"));

            Assert.Equal(alone.OrderBy(v => v), WorkRatios("BasePlateCutDesign", "efforts=U1:-30:5:20,U2:30:5:20 param:Offset2=30"));
        }

        private static string[] WorkRatios(string module, string args)
        {
            var run = JointRun.Check(module, ("N=5 V=20 " + args).Split(' '));
            return Regex.Matches(File.ReadAllText(run.Module.GetLastReportFilename(true)), @"Work ratio: [0-9.]+ %").Cast<Match>().Select(m => m.Value).OrderBy(v => v).ToArray();
        }

        [Theory]
        [InlineData("CornerBasePlateDesign", "param:Leg2NoRows=1", 1)] // one anchor row on a leg: its edge distances run to the plate's outline
        [InlineData("ClipAngleSkewedDesign", "skew=5", 1)] // the secondary's web faces meet the main beam tw/2 · tan 5° off its axis
        [InlineData("ClipAngleSkewedDesign", "param:WeldedAt=3 param:VertSetOut=1", 1)] // welded to both beams
        [InlineData("ClipAngleDesign", "param:WeldedAt=2 param:WeldSizeSec=20", 3)] // a 20 mm throat is more than 0.7 t of the angle
        public void LightLoadIsCheckedOnTheJointsLayout(string module, string layout, int status)
        {
            Assert.Equal(status, JointRun.Check(module, ("M=0 N=1 V=1 " + layout).Split(' ')).Status);
        }

        [Fact]
        public void DoubleClipAnglesCountTheMainBeamsBoltsOfBothSides()
        {
            // a back stagger drops one of the left angle's three bolts: 2 + 3 on the main beam, seen from either side
            var run = JointRun.Check("DoubleSideClipAngle", "V=100", "param:StaggerAngle=5");

            Assert.Equal(2, Regex.Matches(File.ReadAllText(run.Module.GetLastReportFilename(true)), @"100kN / \(1 · 5\)").Count);
        }

        [Fact]
        public void TopHaunchsFlangeTakesTheRafterWebsForce()
        {
            // a column drawn downwards puts the haunch above the rafter: under +M its flange, as the rafter's web, is in tension
            var run = JointRun.Check("FlangeHaunchDesign", joint =>
            {
                var beams = (AstSTEELAUTOMATIONLib.AstObjectsArrClass)joint.InputObjects;
                object rafter = beams[1];
                beams.RemoveAt(1);
                beams.RemoveAt(0);
                beams.Add(new AstSTEELAUTOMATIONLib.StraightBeamClass("HEB300", "S355", new DSCGEOMCOMLib.Point3dClass(0, 0, 2000), new DSCGEOMCOMLib.Point3dClass(0, 0, -2000), 0, "Column"));
                beams.Add(rafter);
            });
            string text = File.ReadAllText(run.Module.GetLastReportFilename(true));

            Assert.Contains("Haunch flange in tension", text);
            Assert.Contains("Rafter web in tension", text);
        }

        [Fact]
        public void ApexHaunchCutFromASectionTakesItsFlangeThickness()
        {
            // the same haunch cut from an HEA300 (t_f 14 mm) and from an IPE300 (t_f 10.7 mm), both at the haunch's slope to the plate
            Assert.Equal(14 / 10.7, HaunchFlange("HEA", "HEA300") / HaunchFlange("IPE", "IPE300"), 3);
        }

        private static double HaunchFlange(string sectionClass, string section)
        {
            var run = JointRun.Check("ApexSingleHaunchDesign", "param:Side2=1", "param:SameAsRafter1=0", "param:HaunchClass1=" + sectionClass, "param:HaunchSection1=" + section);
            string[] lines = File.ReadAllLines(run.Module.GetLastReportFilename(true));
            string line = lines[System.Array.FindIndex(lines, l => l.Contains("Haunch geometry: flange")) + 2];
            return double.Parse(Regex.Match(line, @"≤ ([0-9.]+)mm").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void BraceNetSectionLosesTheSlotsOfBothSandwichPlates()
        {
            // bolts on the sandwich: the CHS114.3x5's two walls slotted for two 12 mm sandwich plates and the 10 mm butt strap, 1716.9 - 2 · (2 · 12 + 10) · 5
            var run = JointRun.Check("HSSBracingComplexDesign", "N=100", "param:NoBoltsOnSandwichPl=1", "param:Sw1NoPlates=2", "param:Sw1Thick=12", "param:Bs1Thick=10");

            Assert.Contains("0.9 · 1376.9mm2", File.ReadAllText(run.Module.GetLastReportFilename(true)));
        }

        [Theory]
        [InlineData("0")]
        [InlineData("3")] // the top cover plates welded to both beams
        public void SpliceFlangeForceFollowsMOverH(string topConnection)
        {
            // flange plates on an IPE270: M_Ed / h = 1000 · 20 kN·m / (270 - 10.2) mm
            var run = JointRun.Check("SpliceJointDesign", "main=HEA300", "sec=IPE270", "mat=S235", "M=20", "N=5", "V=20", "param:TypeOfSplice=1",
                "param:FlangePlateConnectionTypeTop=" + topConnection);
            var terms = Regex.Matches(File.ReadAllText(run.Module.GetLastReportFilename(false)), @"5kN / 2 [-+] ([0-9.]+) ").Cast<Match>().ToList();

            Assert.NotEmpty(terms);
            Assert.All(terms, m => Assert.Equal(20000 / 259.8, double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), 2));
        }

        [Theory]
        // the upper flanges' bolts: (50 kN / 2 + 12.44 kN) / 4 bolts, N_Ed over the flange's net section
        [InlineData("9.36kN / 2 ≤ 1177mm2")]
        // the web's net section: (289.3 mm lever arm - 2 rows · 20 mm bolts) · the IPE300's 7.1 mm web
        [InlineData("≤ 1770.03mm2 · 355N/mm2")]
        public void SpliceCategoryCNetSectionTakesEachBoltsShare(string expected)
        {
            var run = JointRun.Check("SpliceJointDesign", "M=5", "N=50", "V=20", "param:TypeOfSplice=1", "setting:BoltsOption=1");

            Assert.Contains(expected, File.ReadAllText(run.Files.Single(f => f.EndsWith(".xml"))));
        }

        [Fact]
        public void SpliceFlangeBoltsAreCheckedInTheirOwnGrade()
        {
            // 10.9 bolts on the top flange plates, the default 8.8 on the bottom ones and the web
            var run = JointRun.Check("SpliceJointDesign", joint => joint.Parameters["FlangeBoltsMaterialTop"] = "10.9",
                "M=5", "N=50", "V=20", "param:TypeOfSplice=1", "setting:BoltsOption=1");
            string text = File.ReadAllText(run.Files.Single(f => f.EndsWith(".xml")));

            Assert.Equal(2, Regex.Matches(text, @"0\.7 · 1000N/mm2").Count);
            Assert.Equal(4, Regex.Matches(text, @"0\.7 · 800N/mm2").Count);
        }

        [Fact]
        public void SkewedClipAnglesCopeClearsTheMainBeamsFlange()
        {
            // the IPE300 secondary coped to the IPE300 main beam's flange tip: 5 + (150 - 7.1) / 2 - 10 cut-back, its end 10 mm further
            var run = JointRun.Check("ClipAngleSkewedDesign", "main=IPE300", "sec=IPE300", "M=0", "N=1", "V=20", "param:TopCope=1");

            Assert.Contains("e = 76.45mm", File.ReadAllText(run.Files.Single(f => f.EndsWith(".xml"))));
        }

        [Theory]
        [InlineData("0", "20kN ≤ 409.92kN")] // the 200 x 10 mm web plate of S355: 2000 mm² · 355 N/mm² / (√3 · 1)
        [InlineData("0", "20kN ≤ 291.04kN")] // the IPE300's 7.1 mm web along the bolted plate's 200 mm: 1420 mm² · 355 N/mm² / √3
        [InlineData("3", "20kN ≤ 291.04kN")] // the same web, the plates welded
        public void SpliceWebShearYieldIsDividedByRoot3(string webConnection, string expected)
        {
            var run = JointRun.Check("SpliceJointDesign", "M=5", "N=5", "V=20", "param:WebPlateConnectionType=" + webConnection);

            Assert.Contains(expected, File.ReadAllText(run.Files.Single(f => f.EndsWith(".xml"))));
        }
    }
}
