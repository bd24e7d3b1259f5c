/*
 * A welcome page whose five management buttons get their title and main text from prompts at
 * construction. Each click selects a sibling tab in the hosting TabControl. The tab chosen is the
 * WelcomeButtons value used as an index, so the tab order must match the enum order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for WelcomePage.xaml
    /// </summary>
    public partial class AstWelcomePage : UserControl
    {
        /// <summary>
        /// The numeric values are the tab indices: Welcome 0, Settings 1, Applications 2, Projects
        /// 3, Help 4, Licence 5.
        /// </summary>
        enum WelcomeButtons { Welcome, Settings, Applications, Projects, Help, Licence };

        public AstWelcomePage()
        {
            // A failure while loading the layout or reading a prompt is logged, and the page is
            // left partly initialised.
            try
            {
                InitializeComponent();
                InitializePrompts();
            }
            catch (Exception exKey)
            {
                Utilities.LogException(exKey);
            }
        }

        /// <summary>
        /// Prompt keys, paired as title and main text for each button.
        /// </summary>
        string settingsTitle = "IDS_SETTINGS_TITLE";
        string settingsMain = "IDS_SETTINGS_MAIN";
        string applicationsTitle = "IDS_APPLICATIONS_TITLE";
        string applicationsMain = "IDS_APPLICATIONS_MAIN";
        string projectsTitle = "IDS_PROJECTS_TITLE";
        string projectsMain = "IDS_PROJECTS_MAIN";
        string helpTitle = "IDS_HELP_TITLE";
        string helpMain = "IDS_HELP_MAIN";
        string licenceTitle = "IDS_LICENSE_TITLE";
        string licenceMain = "IDS_LICENSE_MAIN";

        /// <summary>
        /// Each button needs two lookups, and all of them come from the same prompt class.
        /// </summary>
        private void InitializePrompts()
        {
            BN_SETTINGS.ButtonTextTitle = OleDbReader.ReadPrompt(settingsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_SETTINGS.ButtonTextMain = OleDbReader.ReadPrompt(settingsMain, OleDbReader.PromptClass.BridetraControl);
            BN_APPLICATIONS.ButtonTextTitle = OleDbReader.ReadPrompt(applicationsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_APPLICATIONS.ButtonTextMain = OleDbReader.ReadPrompt(applicationsMain, OleDbReader.PromptClass.BridetraControl);
            BN_PROJECTS.ButtonTextTitle = OleDbReader.ReadPrompt(projectsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_PROJECTS.ButtonTextMain = OleDbReader.ReadPrompt(projectsMain, OleDbReader.PromptClass.BridetraControl);
            BN_HELP.ButtonTextTitle = OleDbReader.ReadPrompt(helpTitle, OleDbReader.PromptClass.BridetraControl);
            BN_HELP.ButtonTextMain = OleDbReader.ReadPrompt(helpMain, OleDbReader.PromptClass.BridetraControl);
            BN_LICENSE.ButtonTextTitle = OleDbReader.ReadPrompt(licenceTitle, OleDbReader.PromptClass.BridetraControl);
            BN_LICENSE.ButtonTextMain = OleDbReader.ReadPrompt(licenceMain, OleDbReader.PromptClass.BridetraControl);
        }

        private void OnSettingsClick(object sender, MouseButtonEventArgs e)
        {
            SelectTabItem(WelcomeButtons.Settings);
        }

        private void OnApplicationsClick(object sender, MouseButtonEventArgs e)
        {
            SelectTabItem(WelcomeButtons.Applications);
        }

        private void OnProjectsClick(object sender, MouseButtonEventArgs e)
        {
            SelectTabItem(WelcomeButtons.Projects);
        }

        private void OnHelpClick(object sender, MouseButtonEventArgs e)
        {
            SelectTabItem(WelcomeButtons.Help);
        }

        private void OnLicenceClick(object sender, MouseButtonEventArgs e)
        {
            SelectTabItem(WelcomeButtons.Licence);
        }

        /// <summary>
        /// Works only when this page is the direct content of a TabItem that sits inside a
        /// TabControl. In any other setting the click does nothing.
        /// </summary>
        private void SelectTabItem(WelcomeButtons eTab) 
        {
            TabItem tiFather = this.Parent as TabItem;
            if (tiFather != null)
            {
                TabControl tcFather = tiFather.Parent as TabControl;
                if (tcFather != null)
                {
                    // Example: clicking Help sets SelectedIndex to 4.
                    tcFather.SelectedIndex = (int)eTab;					
                }
            }
        }
    }
}
