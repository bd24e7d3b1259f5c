using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>The figures follow the joint: the concrete under a base plate, a tube's wall, the column's flange.</summary>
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
    }
}
