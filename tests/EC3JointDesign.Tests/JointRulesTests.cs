/*
 * Checks how each joint module behaves as a whole, judged by the status, files and capacity
 * figures a JointRun records. Status 1 marks a verified joint and 3 an overloaded one. Status 0,
 * with no files, marks a joint that was not calculated. Overload is produced by adding a single
 * large component to an otherwise light load.
 */
using System.Linq;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>The rules the checks rest on: the work ratio follows the load, a failed check makes the joint not
    /// verified, and a joint of the wrong make-up is not calculated.</summary>
    public class JointRulesTests
    {
        /// <summary>
        /// Each module is paired with the load component that governs it, so raising that component
        /// alone is enough to fail a check.
        /// </summary>
        [Theory]
        [InlineData("DoubleGussetDesign", "N")]
        [InlineData("SingleSideEndPlateDesign", "V")]
        [InlineData("MomentEndPlateDesign", "M")]
        [InlineData("BasePlateDesign", "M")]
        [InlineData("TubeBasePlateDesign", "M")]
        [InlineData("ShearPlateDesign", "V")]
        [InlineData("ClipAngleSkewedDesign", "V")]
        [InlineData("DoubleSideClipAngle", "V")]
        [InlineData("SpliceJointDesign", "M")]
        [InlineData("SingleGussetDesign", "N")]
        [InlineData("HSSBracingComplexDesign", "N")]
        [InlineData("CornerBasePlateDesign", "N")]
        [InlineData("FlangeHaunchDesign", "M")]
        [InlineData("TripleGussetDesign", "N")]
        public void LightLoadIsVerifiedAndOverloadIsNot(string module, string load)
        {
            var light = JointRun.Check(module, "M=0", "N=1", "V=1");
            // The same light arguments are passed with the governing component set to 3000, so the
            // only change from the light run is that one large value.
            var over = JointRun.Check(module, "M=0", "N=1", "V=1", load + "=3000");

            Assert.Equal(1, light.Status);
            // A verified joint records zero capacity errors. The figure is read as a double.
            Assert.Equal(0.0, light.Figure("ConnectionCapacityErrorsNumber"));
            // An overloaded joint is still calculated. It is reported as not verified, which is
            // different from being refused.
            Assert.True(over.Calculated);
            Assert.True(over.NotVerified);
            Assert.True(over.Figure("ConnectionCapacityErrorsNumber") > 0);
            // The ratio is a percentage, so any failing check pushes it above 100.
            Assert.True(over.Figure("ConnectionCapacityMaxRatio") > 100);
        }

        [Theory]
        [InlineData("L100x100x10", 55.0)]
        [InlineData("CHS114.3x5", 57.15)]
        public void TripleGussetBracesTakeTheirBoltsEdgeDistanceFromTheirGaugeLines(string brace, double edge)
        {
            // Only the brace section changes between the two cases. The edge distance is then read
            // back from the joint's parameters.
            var run = JointRun.Check("TripleGussetDesign", "brace=" + brace);

            Assert.True(run.Calculated);
            // The parameter is stored as an object and cast to double, then compared to six
            // decimal places.
            Assert.Equal(edge, (double)run.Joint.Parameters["EdgeDist1"], 6);
        }

        [Theory]
        [InlineData("BasePlateDesign", "2")]
        [InlineData("MomentEndPlateDesign", "1")]
        [InlineData("DoubleSideClipAngle", "2")]
        [InlineData("SpliceJointDesign", "3")]
        [InlineData("DoubleGussetDesign", "2")]
        [InlineData("TripleGussetDesign", "3")]
        public void WrongNumberOfBeamsGivesNoCalculation(string module, string beams)
        {
            // Each beam count here differs from what the module expects, so the module refuses the
            // joint.
            var run = JointRun.Check(module, "beams=" + beams);

            Assert.Equal(0, run.Status);
            Assert.Empty(run.Files);
            // A refused joint never writes its capacity figures into the module data.
            Assert.False(run.Joint.ModuleData.ContainsKey("ConnectionCapacityErrorsNumber"));
        }

        [Fact]
        public void ApexJointPassingEveryCheckIsVerified()
        {
            var light = JointRun.Check("ApexSingleHaunchDesign", "M=0", "N=1", "V=1");
            var over = JointRun.Check("ApexSingleHaunchDesign", "M=0", "N=1", "V=1", "M=3000");

            Assert.Equal(1, light.Status);
            // For the apex joint, overload gives status 3 rather than a bare not-verified flag.
            Assert.Equal(3, over.Status);
        }

        [Fact]
        public void BoltsOfAnEndPlateTakeTheShearOfTheBeam()
        {
            var run = JointRun.Check("MomentEndPlateDesign", "M=10", "N=5", "V=200");
            string text = System.IO.File.ReadAllText(run.Module.GetLastReportFilename(true));

            // The whole 200 kN beam shear appears in the report's bolt formula, divided among the
            // bolts the formula lists.
            Assert.Contains("F_v,Ed = 200kN / (1 · 4)", text);
        }

        [Fact]
        public void ReportDescribesTheJointParametersWithTheirArithmetic()
        {
            var run = JointRun.Check("BasePlateDesign", "param:ColumnNumber=3");
            string text = System.IO.File.ReadAllText(run.Module.GetLastReportFilename(true));

            Assert.Contains("Base plate thickness: 25mm", text);
            Assert.Contains("Number of anchors: 6", text);
            // A run with no extra arguments uses the module's default joint.
            string endPlate = System.IO.File.ReadAllText(JointRun.Check("MomentEndPlateDesign").Module.GetLastReportFilename(true));
            Assert.Contains("Bolt diameter: 20mm", endPlate);
        }

        [Fact]
        public void ReportPrintsValuesOfAThousandAndMoreWhole()
        {
            // the flange haunch's Σ h_r² of 421,520.04 mm², once printed with its group separator as a point
            var run = JointRun.Check("FlangeHaunchDesign", "main=HEA300", "sec=IPE270", "mat=S235", "M=5", "N=5", "V=10");
            string text = System.IO.File.ReadAllText(run.Module.GetLastReportFilename(true));

            // The value is printed with no group separator, so 421,520.04 appears as 421520.04.
            Assert.Contains("489.9mm / (2 · 421520.04)", text);
        }

        [Theory]
        [InlineData("MomentEndPlateDesign")]
        [InlineData("FlangeHaunchDesign")]
        public void MomentJointsDrawTheirDiagrams(string module)
        {
            var run = JointRun.Check(module);
            // Both diagram names derive from the module's output base path: one adds ".jpg" and
            // the other adds "Stiffness.jpg".
            string basePath = run.Joint.GetModuleOutputFileName(run.Module);

            foreach (string diagram in new[] { basePath + ".jpg", basePath + "Stiffness.jpg" })
            {
                Assert.Contains(diagram, run.Files);
                // Only the first two bytes are read. They must be the start marker every JPEG file
                // begins with.
                byte[] head = System.IO.File.ReadAllBytes(diagram).Take(2).ToArray();
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, head);
            }
        }
    }
}
