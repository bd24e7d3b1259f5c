/*
 * Tests the rule base through IRule, using TestPlainRule built with a version number and an
 * optional defaults table. Query and CreateObjects take defaults from the table row once a joint
 * is set. OutField writes the properties into a FilerClass and InField reads them into a fresh
 * rule, so each save test writes first and loads second. The page test hands pages to the host and
 * frees them, and the message box test drives a real modal form with a timer.
 */
using System;
using System.Globalization;
using System.Threading;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using Xunit;

namespace LantaVia.Tests
{
    /// <summary>The base's paths the rules rest on: defaults from the table, saving and loading, property pages.</summary>
    public class RuleBaseTests
    {
        [Fact]
        public void QueryTakesEveryDefaultFromTheTableRow()
        {
            // The number is the rule's version; the save tests treat 2 as current, 1 as older and
            // 3 as newer.
            var rule = new TestPlainRule(2);
            ((IRule)rule).Joint = new JointClass();

            ((IRule)rule).Query(null);

            // A fresh rule's Query is its first run, and that is when every default is read from
            // the table row.
            Assert.True(rule.Status.IsFirstRun);
            // These are the table row's values; the constructor's own default, "Standard", only
            // shows when there is no table.
            Assert.Equal("ThirdSpan", rule["SideRailSystemType"].Value);
            Assert.Equal(1500.0, rule["SettingOut1"].Value);
            Assert.Equal(1200.0, rule["SettingOut2"].Value);
        }

        [Fact]
        public void CreateObjectsRefreshesOnlyTheUnsavedDefaults()
        {
            var rule = new TestPlainRule(2);
            ((IRule)rule).Joint = new JointClass();
            rule["SideRailSystemType"].Value = "QuarterSpan";
            rule["SettingOut1"].Value = 750.0;

            ((IRule)rule).CreateObjects();

            // SideRailSystemType is written by OutField, so the user's value stays; SettingOut1 is
            // never saved and goes back to the table's 1500.
            Assert.Equal("QuarterSpan", rule["SideRailSystemType"].Value);
            Assert.Equal(1500.0, rule["SettingOut1"].Value);
        }

        [Fact]
        public void DefaultsAreLeftAloneWithoutADefaultsTable()
        {
            // With an empty table name no row is looked up, so Query keeps the constructor
            // defaults.
            var rule = new TestPlainRule(2, defaultsTable: "");
            ((IRule)rule).Joint = new JointClass();

            ((IRule)rule).Query(null);

            Assert.Equal("Standard", rule["SideRailSystemType"].Value);
        }

        [Fact]
        public void SavedPropertiesReadBackIntoANewRule()
        {
            var saved = new TestPlainRule(2);
            saved["SideRailSystemType"].Value = "MidSpan";
            saved["SettingOut2"].Value = 444.0;
            saved["Mirrored"].Value = true;
            ((Point3d)saved["Anchor"].Value).Add(RuleTests.Vec(0, 0, 50));
            var filer = new FilerClass();

            ((IRule)saved).OutField(filer);
            var loaded = new TestPlainRule(2);
            ((IRule)loaded).InField(filer);

            Assert.Equal(2, filer.Version);
            // SettingOut1 is not saved with the joint, so OutField writes no item for it.
            Assert.DoesNotContain(filer.Items, i => i.Key == "SettingOut1");
            // A true bool is stored as -1, the VARIANT_BOOL form of true, and reads back as true.
            Assert.Equal(-1, filer.Items.Find(i => i.Key == "Mirrored").Value);
            Assert.Equal("MidSpan", loaded["SideRailSystemType"].Value);
            Assert.Equal(444.0, loaded["SettingOut2"].Value);
            Assert.Equal(true, loaded["Mirrored"].Value);
            Assert.Equal("(100, 200, 350)", loaded["Anchor"].Value.ToString());
            // The saved form is bare comma-separated coordinates, unlike the bracketed ToString
            // form.
            Assert.Equal("100,200,350", filer.Items.Find(i => i.Key == "Anchor").Value);
        }

        [Fact]
        public void APointSavedUnderACommaDecimalCultureReadsBack()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German formatting uses ',' as the decimal sign, which would clash with the ','
            // between coordinates if the point were written with the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var saved = new TestPlainRule(2);
                ((Point3d)saved["Anchor"].Value).Add(RuleTests.Vec(0.5, 0, 0));
                var filer = new FilerClass();

                ((IRule)saved).OutField(filer);
                var loaded = new TestPlainRule(2);
                ((IRule)loaded).InField(filer);

                // The saved text keeps '.' as the decimal point, so the point is written and
                // parsed the same under any culture.
                Assert.Equal("100.5,200,300", filer.Items.Find(i => i.Key == "Anchor").Value);
                Assert.Equal(100.5, ((Point3d)loaded["Anchor"].Value).x);
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave later tests under
                // German formatting.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AnOlderSaveGetsDefaultsForThePropertiesItLacks()
        {
            var old = new TestPlainRule(1);
            old["SideRailSystemType"].Value = "MidSpan";
            old["SettingOut2"].Value = 444.0;
            var filer = new FilerClass();
            ((IRule)old).OutField(filer);

            var loaded = new TestPlainRule(2);
            ((IRule)loaded).InField(filer);

            Assert.Equal("MidSpan", loaded["SideRailSystemType"].Value);
            // The version-2 loader does not even try to read SettingOut2 from a version-1 save, so
            // the rule keeps its default of 1200 rather than the 444 set on the older rule.
            Assert.Equal(1200.0, loaded["SettingOut2"].Value);
            Assert.DoesNotContain("SettingOut2", filer.ItemsRead);
        }

        [Fact]
        public void ANewerSaveIsRefused()
        {
            var filer = new FilerClass();
            ((IRule)new TestPlainRule(3)).OutField(filer);

            // Loading a version-3 save into a version-2 rule throws a plain Exception instead of
            // reading unknown data.
            var e = Assert.Throws<Exception>(() => ((IRule)new TestPlainRule(2)).InField(filer));

            Assert.Equal("Saved Joint is newer than the current Rule", e.Message);
        }

        [Fact]
        public void PropertyPagesAreHandedToTheHostAndFreed()
        {
            var rule = new TestPageRule();
            ((IRule)rule).Joint = new JointClass();
            var pages = new RulePageArray();
            var sheet = new PropertySheetData();

            ((IRule)rule).GetUserPages(pages, sheet);
            // Taken before FreeUserPages so the page can still be inspected after it is freed.
            var page = rule.Page;
            ((IRule)rule).FreeUserPages();

            Assert.Single(pages);
            // The title is the number that TestPageRule passed to Dialogs.Add, and a non-zero hWnd
            // shows the window was created for the host.
            Assert.Equal(77, pages[0].title);
            Assert.NotEqual(0, pages[0].hWnd);
            // Freeing detaches the page from its rule and disposes it.
            Assert.Null(page.CurrentRule);
            Assert.True(page.IsDisposed);
        }

        [Fact]
        public void AMessageBoxClosedFromItsTitleBarReturnsNoButton()
        {
            // ASMessageBox.Show blocks on its modal loop, so a WinForms timer on the same thread
            // acts on the first open form after 50 ms.
            Func<Action<System.Windows.Forms.Form>, ASMessageBoxResults> show = act =>
            {
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    // Stopping first keeps the tick from firing again while act runs.
                    timer.Tick += (s, e) => { timer.Stop(); act(System.Windows.Forms.Application.OpenForms[0]); };
                    timer.Start();
                    return ASMessageBox.Show("Go on?", "Rule", System.Windows.Forms.MessageBoxIcon.Question, "Yes", "No");
                }
            };

            // The box's first control is taken to be the first button, "Yes", so clicking it
            // returns Button1.
            Assert.Equal(ASMessageBoxResults.Button1, show(form => ((System.Windows.Forms.Button)form.Controls[0]).PerformClick()));
            // Closing from the title bar picks no button, so Show returns the enum's default
            // value.
            Assert.Equal(default(ASMessageBoxResults), show(form => form.Close()));
        }

        private class TestPageRule : TestPlainRule
        {
            public TestPageRule() : base(1)
            {
            }

            public ASPropertyPageBase Page { get; private set; }

            public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
            {
                Page = new ASPropertyPageBase();
                // Registers the page under title 77 before the base hands the registered pages to
                // the host.
                Dialogs.Add(Page, 77);
                base.GetUserPages(pagesRet, pPropSheetData);
            }
        }
    }
}
