/*
 * The licence wizard's welcome page fills each label from a prompt of the licence prompt class and
 * records itself in the static Instance. Five link handlers ask the parent wizard to create a page
 * by its identifier. The return, check-in and fix links all go to the licence selection page
 * through OpenSelection, which first stores the licence type that page lists.
 */
using System.Windows.Input;

namespace ControlLibrary
{
    /// <summary>
    /// The licence wizard's first page: one link per licence task, each opening the task's wizard page.
    /// </summary>
    public partial class LicencePage : WizardPage
    {
        /// <summary>
        /// Prompt ids read through Prompt; the assistance and reseller ids are the same ones
        /// NetworkBorrow uses.
        /// </summary>
        private const string licenceTitle = "IDS_LICENCE_WELCOME_TITLE";
        private const string licenceAction = "IDS_LICENCE_WELCOME_ACTION";
        private const string linkOnlineActivation = "IDS_LICENCE_LINK_ONLINE_ACTIVATION";
        private const string linkServerActivation = "IDS_LICENCE_LINK_SERVER_ACTIVATION";
        private const string linkOnlineReturn = "IDS_LICENCE_LINK_ONLINE_RETURN";
        private const string linkCheckOut = "IDS_LICENCE_LINK_CHECK_OUT";
        private const string linkCheckIn = "IDS_LICENCE_LINK_CHECK_IN";
        private const string linkFix = "IDS_LICENCE_LINK_FIX";
        private const string linkBrowse = "IDS_LICENCE_LINK_BROWSE";
        private const string linkUpgrade = "IDS_LICENCE_LINK_UPGRADE";
        private const string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        private const string licenceVendor = "IDS_LICENCE_RESELLER";

        /// <summary>
        /// Set at the end of each constructor, so it holds the page made last, with its labels
        /// filled; it stays null until a page is made.
        /// </summary>
        public static LicencePage Instance { get; private set; }

        public LicencePage(WizardControl parent)
        {
            InitializeComponent();
            // Every click handler goes through ParentControl, so it is set before the page can be
            // shown.
            ParentControl = parent;
            PageId = PageIdentifiers.LicenceWelcome;
            PageTitle = Prompt(licenceTitle);
            TextAction.Text = Prompt(licenceAction);
            TextOnlineActivation.Text = Prompt(linkOnlineActivation);
            TextServerActivation.Text = Prompt(linkServerActivation);
            TextOnlineReturn.Text = Prompt(linkOnlineReturn);
            TextLicenceCheckOut.Text = Prompt(linkCheckOut);
            TextLicenceCheckIn.Text = Prompt(linkCheckIn);
            TextLicenceFix.Text = Prompt(linkFix);
            TextLicenceBrowse.Text = Prompt(linkBrowse);
            TextUpgrade2010.Text = Prompt(linkUpgrade);
            TextHelpLost.Text = Prompt(licenceAssist);
            TextVendor.Text = Prompt(licenceVendor);
            Instance = this;
        }

        /// <summary>
        /// Every text of the page comes from the licence prompt class.
        /// </summary>
        private static string Prompt(string id)
        {
            return OleDbReader.ReadPrompt(id, OleDbReader.PromptClass.BridetraLicence);
        }

        /// <summary>
        /// The direct links each pass one page identifier to the wizard and set no other state.
        /// </summary>
        private void OnlineActivationClick(object sender, MouseButtonEventArgs e)
        {
            ParentControl.WizardCreatePage(PageIdentifiers.OnlineActivation);
        }

        private void ServerActivationClick(object sender, MouseButtonEventArgs e)
        {
            ParentControl.WizardCreatePage(PageIdentifiers.OnlineServer);
        }

        /// <summary>
        /// Returning lists licences of type LicenseOK, checking in lists LicenseBorrow and fixing
        /// lists LicenseRepair.
        /// </summary>
        private void OnlineReturnClick(object sender, MouseButtonEventArgs e)
        {
            OpenSelection(LicenceSelection.LicenseType.LicenseOK);
        }

        private void LicenceCheckOutClick(object sender, MouseButtonEventArgs e)
        {
            ParentControl.WizardCreatePage(PageIdentifiers.NetworkBorrow);
        }

        private void LicenceCheckInClick(object sender, MouseButtonEventArgs e)
        {
            OpenSelection(LicenceSelection.LicenseType.LicenseBorrow);
        }

        private void LicenceFixClick(object sender, MouseButtonEventArgs e)
        {
            OpenSelection(LicenceSelection.LicenseType.LicenseRepair);
        }

        private void LicenceBrowseClick(object sender, MouseButtonEventArgs e)
        {
            ParentControl.WizardCreatePage(PageIdentifiers.OfflineUpdateXML);
        }

        private void UpgradeClick(object sender, MouseButtonEventArgs e)
        {
            ParentControl.WizardCreatePage(PageIdentifiers.MobileUpgrade);
        }

        /// <summary>The selection page lists the licences of the type set before it is made.</summary>
        private void OpenSelection(LicenceSelection.LicenseType type)
        {
            // The type is a static field read by the selection page, so it must be set before
            // WizardCreatePage; set afterwards, the page would be built with the type of the
            // previous call.
            LicenceSelection.licenseType = type;
            ParentControl.WizardCreatePage(PageIdentifiers.LicenceSelection);
        }
    }
}
