/*
 * Wizard page that takes a company, name and product and passes them to
 * LicenceWrapper.Instance.KillOldLicence when the user continues. Its labels are filled at
 * construction from prompt keys read through OleDbReader. The static killCode is shared by every
 * instance. Each new page clears it, the kill call fills it by reference, and later code reads it
 * through KillCode.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for UpgradeLicence.xaml
    /// </summary>
    public partial class UpgradeLicence : WizardPage
    {
        /// <summary>
        /// Prompt keys, not display text; InitializePrompts resolves each one to the label text
        /// shown.
        /// </summary>
        String upgradeTitle = "IDS_UPGRADE_TITLE";
        String upgradeWarning = "IDS_UPGRADE_WARNING";
        String upgradeContact = "IDS_UPGRADE_CONTACT";
        String upgradeCompany = "IDS_UPGRADE_COMPANY";
        String upgradeName = "IDS_UPGRADE_NAME";
        String upgradeProduct = "IDS_UPGRADE_PRODUCT";
        String upgradeWarning2 = "IDS_UPGRADE_WARNING_2";
        /// <summary>
        /// Static, so the value outlives this page and a later page can read it; constructing
        /// another UpgradeLicence resets it.
        /// </summary>
        private static string killCode;

	public UpgradeLicence(WizardControl parent)
	{
            InitializeComponent();
            // Must follow InitializeComponent, which creates the named controls the prompts are
            // written into.
            InitializePrompts();

            ParentControl = parent;
            PageId = PageIdentifiers.MobileUpgrade;

            killCode = string.Empty;
        }

        public override void PageContinue()
        {
            // Wait cursor covers the synchronous kill call, then the arrow is put back.
            Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            // The product goes over as both its text and its selected index; killCode is updated
            // in place.
            int returnValue = LicenceWrapper.Instance.KillOldLicence(EditCompany.Text, EditName.Text, CbbProduct.Text, CbbProduct.SelectedIndex, ref killCode);
            Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            // A return of 0 counts as failure: the status page is shown with InvalidServer and the
            // wrapper's LastError text.
            if (returnValue == 0)
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidServer;
                ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
                LicenceStatus.Instance.TextErrorCode.Text =  LicenceWrapper.Instance.LastError;
                return;
            }
            // Any nonzero result moves to the completion page and enables finishing the wizard.
            ParentControl.WizardCreatePage(PageIdentifiers.MobileUpgradeComplete);
            ParentControl.WizardSetFinish(true);
        }

        /// <summary>
        /// Kill code returned when the old licence was killed, so the user can kill the licence on the server manually if required.
        /// </summary>
        public static string KillCode
        {
            get { return killCode; }
        }

        /// <summary>
        /// Each label's text is looked up by its prompt key in the BridetraLicence prompt class.
        /// </summary>
        private void InitializePrompts()
        {
            PageTitle = OleDbReader.ReadPrompt(upgradeTitle, OleDbReader.PromptClass.BridetraLicence);
            TextWarning.Text = OleDbReader.ReadPrompt(upgradeWarning, OleDbReader.PromptClass.BridetraLicence);
            TextContact.Header = OleDbReader.ReadPrompt(upgradeContact, OleDbReader.PromptClass.BridetraLicence);
            TextCompany.Text = OleDbReader.ReadPrompt(upgradeCompany, OleDbReader.PromptClass.BridetraLicence);
            TextName.Text = OleDbReader.ReadPrompt(upgradeName, OleDbReader.PromptClass.BridetraLicence);
            TextProduct.Text = OleDbReader.ReadPrompt(upgradeProduct, OleDbReader.PromptClass.BridetraLicence);
            TextWarning2.Text = OleDbReader.ReadPrompt(upgradeWarning2, OleDbReader.PromptClass.BridetraLicence);
        }
    }
}
