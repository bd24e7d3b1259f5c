/*
 * Checks that the property pages a module hands the host edit its joint directly. Bind builds a
 * joint and a module and attaches the joint to the module without running a check. The pages are
 * then fetched from the module, turned into WinForms controls through their window handles, and
 * searched for named controls. Changing a control is expected to update the joint at once, with no
 * separate apply step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>The pages a module gives the host open on its joint and write what is edited back to it.</summary>
    public class PagesTests
    {
        /// <summary>
        /// The joint writes its output into a fresh folder, so report file names from different
        /// tests don't collide.
        /// </summary>
        private static JointRun Bind(string module)
        {
            var run = new JointRun
            {
                Joint = Host.Program.BuildJoint(module, new System.Collections.Generic.Dictionary<string, string> { { "out", Program.Tests.TestEnvironment.NewFolder() } }),
                Module = Host.Program.CreateModule(module),
            };
            // The joint must be attached before any page is requested, because the pages read from
            // and write to this joint.
            run.Module.Joint = run.Joint;
            return run;
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            // The search goes through nested controls. Single throws unless exactly one control
            // has the name, and the cast throws if it is of another type.
            return (T)page.Controls.Find(name, true).Single();
        }

        [Fact]
        public void SettingsPageWritesTheChoicesBack()
        {
            var run = Bind("MomentEndPlateDesign");
            var pages = new RulePageArray();
            run.Module.GetUserSettingsPages(pages, new PropertySheetData());
            // Single also asserts that the module gives exactly one settings page.
            Control page = Control.FromHandle(new IntPtr(pages.Single().hWnd));

            Assert.Equal(0, run.Joint.ModuleData["ReportFormat"]);
            Find<ComboBox>(page, "cbReportFormat").SelectedIndex = 1;
            Find<ComboBox>(page, "cbBoltsOption").SelectedIndex = 1;

            // Setting the combo's index alone has already updated the module data.
            Assert.Equal(1, run.Joint.ModuleData["ReportFormat"]);
            Assert.Equal(1, run.Joint.ModuleData["BoltsOption"]);
            // Report format 1 changes the full report's extension to .html.
            Assert.EndsWith(".html", run.Module.GetLastReportFilename(false));
        }

        [Fact]
        public void SimpleTorsorsPageWritesTheEditedLoadCase()
        {
            var run = Bind("MomentEndPlateDesign");
            var rulePage = new RulePage();
            run.Module.GetUserTorsorsPage(rulePage);
            Control page = Control.FromHandle(new IntPtr(rulePage.hWnd));

            // Only the first effort is edited. The second effort keeps its value of 20, which
            // shows that the other cells stay as they were.
            Find<AxASTCONTROLSLib.AxAstOCXGrid>(page, "axSimpleTorsors").EditCell(1, 0, "75");

            // The loading cases are reached by index. First throws if no case is named
            // SimpleMaxTorsor.
            var simple = Enumerable.Range(0, run.Joint.LoadingCases.Count).Select(i => run.Joint.LoadingCases[i]).First(c => c.Name == "SimpleMaxTorsor");
            Assert.Equal(75.0, simple.JointEfforts[0].value);
            Assert.Equal(20.0, simple.JointEfforts[1].value);
        }

        [Fact]
        public void TorsorsPageSwitchesToTheDetailedEfforts()
        {
            var run = Bind("DoubleSideClipAngle");
            var pages = new RulePageArray();
            run.Module.GetUserPages(pages, new PropertySheetData());

            // For this module the user pages are the torsors page plus one more, and the torsors
            // page comes first.
            Assert.Equal(2, pages.Count);
            Control page = Control.FromHandle(new IntPtr(pages[0].hWnd));
            Assert.False(run.Joint.UseDetailedTorsors);
            Find<CheckBox>(page, "UseDetailedTorsors").Checked = true;
            Assert.True(run.Joint.UseDetailedTorsors);
            // The pages are freed once the test has its result.
            run.Module.FreeUserPages();
        }
    }
}
