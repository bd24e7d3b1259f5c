/*
 * Runs every joint module on its default joint and checks the result. The module must calculate,
 * write both its full report and its quick report, and record consistent capacity figures. Report
 * names come from GetLastReportFilename: false gives the full report and true the quick one. Both
 * files must also appear among the files the run produced. The quick report's title comes from the
 * module assembly's resources.
 */
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>Each module checks the joint the host hands it, writes its reports and its capacity figures.</summary>
    public class ModuleCheckTests
    {
        [Theory]
        [InlineData("BasePlateDesign")]
        [InlineData("BasePlateCutDesign")]
        [InlineData("TubeBasePlateDesign")]
        [InlineData("CornerBasePlateDesign")]
        [InlineData("ShearPlateDesign")]
        [InlineData("ClipAngleDesign")]
        [InlineData("ClipAngleSkewedDesign")]
        [InlineData("DoubleSideClipAngle")]
        [InlineData("SingleSideEndPlateDesign")]
        [InlineData("MomentEndPlateDesign")]
        [InlineData("FlangeHaunchDesign")]
        [InlineData("ApexSingleHaunchDesign")]
        [InlineData("SpliceJointDesign")]
        [InlineData("SingleGussetDesign")]
        [InlineData("DoubleGussetDesign")]
        [InlineData("TripleGussetDesign")]
        [InlineData("HSSBracingComplexDesign")]
        public void CheckJointCalculatesAndReports(string module)
        {
            // No arguments, so each module checks the joint the host builds for it by default.
            var run = JointRun.Check(module);

            // If the check fails, the message carries the module name and status to show which
            // module failed and how.
            Assert.True(run.Calculated, module + " status " + run.Status);
            string rtf = run.Module.GetLastReportFilename(false);
            Assert.EndsWith(".rtf", rtf);
            Assert.Contains(rtf, run.Files);
            string text = File.ReadAllText(rtf);
            // The full report must be RTF by default, so it has to start with the RTF header.
            Assert.StartsWith("{\\rtf1", text);
            Assert.DoesNotContain(" not found", text);
            string quick = run.Module.GetLastReportFilename(true);
            Assert.Contains(quick, run.Files);
            // The resource key is the module name with a trailing "Design" removed, for example
            // "BasePlateDesign" becomes "BasePlate_ReportTitle". "DoubleSideClipAngle" has no such
            // suffix and keeps its full name.
            string title = new ResourceManager("EC3JointDesign.Properties.Resources", run.Module.GetType().Assembly)
                .GetString(Regex.Replace(module, "Design$", "") + "_ReportTitle");
            Assert.Contains(title, File.ReadAllText(quick));
            // Both ratios must be recorded, and the largest cannot be below the smallest.
            Assert.True(run.Figure("ConnectionCapacityMaxRatio") >= run.Figure("ConnectionCapacityMinRatio"));
        }

        [Theory]
        [InlineData("SingleGussetDesign")]
        [InlineData("DoubleGussetDesign")]
        [InlineData("TripleGussetDesign")]
        public void GussetBoltedToTheColumnWithOneBoltGroupIsChecked(string module)
        {
            // the bolts laid from the gusset's end in group 1 alone
            var run = JointRun.Check(module, "N=50", "V=5", "param:BGConnectionType=2", "param:BoltsPositionAlong=1", "param:BoltsInGroup2Along=0");

            // Only calculation is asserted here. Verification is not required for this layout.
            Assert.True(run.Calculated);
        }
    }
}
