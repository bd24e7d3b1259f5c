/*
 * Shows the final page of an upgrade, with a title, a status, a code, three reading notes and a
 * warning taken from the BridetraLicence prompt class. The constructor loads the components and
 * the prompts, then links the page to the wizard under MobileUpgradeComplete and copies
 * UpgradeLicence.KillCode into EditKillCode.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary
{
    public partial class UpgradeComplete : WizardPage
    {
        // Prompt strings
        string upgradeTitle2 = "IDS_UPGRADE_TITLE_1";
        string upgradeStatus = "IDS_UPGRADE_STATUS";
        string upgradeCode = "IDS_UPGRADE_CODE";
        string upgradeRead1 = "IDS_UPGRADE_READ_1";
        string upgradeRead2 = "IDS_UPGRADE_READ_2";
        string upgradeRead3 = "IDS_UPGRADE_READ_3";
        string upgradeWarning1 = "IDS_UPGRADE_WARNING_1";


        private void InitializePrompts()
        {
            // Back up to database to find alternative text
            PageTitle = OleDbReader.ReadPrompt(upgradeTitle2, OleDbReader.PromptClass.BridetraLicence);
            TextStatus.Text = OleDbReader.ReadPrompt(upgradeStatus, OleDbReader.PromptClass.BridetraLicence);
            TextCode.Text = OleDbReader.ReadPrompt(upgradeCode, OleDbReader.PromptClass.BridetraLicence);
            TextRead1.Text = OleDbReader.ReadPrompt(upgradeRead1, OleDbReader.PromptClass.BridetraLicence);
            TextRead2.Text = OleDbReader.ReadPrompt(upgradeRead2, OleDbReader.PromptClass.BridetraLicence);
            TextRead3.Text = OleDbReader.ReadPrompt(upgradeRead3, OleDbReader.PromptClass.BridetraLicence);
            TextWarning.Text = OleDbReader.ReadPrompt(upgradeWarning1, OleDbReader.PromptClass.BridetraLicence);
        }


        public UpgradeComplete(WizardControl parent) : base()
        {
            InitializeComponent();

            InitializePrompts();

            ParentControl = parent;

            PageId = PageIdentifiers.MobileUpgradeComplete;

            // KillCode is read once, when this page is built, so a value set after construction
            // does not reach the box.
            EditKillCode.Text = UpgradeLicence.KillCode;
        }

    }
}
