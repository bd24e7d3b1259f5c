/*
 * Offers a choice between retrying the network operation and activating manually after the network
 * could not be reached. Continue stays disabled until a radio button raises RadioChecked. On
 * continue, Manual creates the manual activation prompt page. Retry looks at the page two from the
 * end of the wizard's list to choose between retrying the serial activation and returning the
 * selected licence, and it creates the status page only when that call returns nonzero. Both paths
 * end by refreshing the licence info and the wizard.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace ControlLibrary
{
    public partial class NetworkUnavailable : WizardPage
    {
        // Prompt strings
        string networkTitle2 = "IDS_NETWORK_TITLE_2";
        string networkDetails = "IDS_NETWORK_DETAILS";
        string networkRetry = "IDS_NETWORK_RETRY";
        string networkManual = "IDS_NETWORK_MANUAL";
        string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        string licenceVendor = "IDS_LICENCE_RESELLER";

        private void InitializePrompts()
        {
            // Back up to database to find alternative text
            PageTitle = OleDbReader.ReadPrompt(networkTitle2, OleDbReader.PromptClass.BridetraLicence);
            TextDetails.Text = OleDbReader.ReadPrompt(networkDetails, OleDbReader.PromptClass.BridetraLicence);
            TextRetry.Text = OleDbReader.ReadPrompt(networkRetry, OleDbReader.PromptClass.BridetraLicence);
            TextManual.Text = OleDbReader.ReadPrompt(networkManual, OleDbReader.PromptClass.BridetraLicence);
            TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
        }

        public NetworkUnavailable(WizardControl parent) : base()
        {
            InitializeComponent();

            InitializePrompts();

            ParentControl = parent;

            PageId = PageIdentifiers.NetworkUnavailable;

            // Continue is disabled through the parent, so ParentControl must already be set;
            // RadioChecked turns it back on.
            ParentControl.ButtonContinue.IsEnabled = false;
        }


        public override void PageContinue()
        {
            // If neither radio button is checked, only the refresh at the end of this method runs.
            if (RadioManual.IsChecked == true)
            {
                // Create a manual prompt control
                ParentControl.WizardCreatePage(PageIdentifiers.ManualActivationPrompt);
            }

            if (RadioRetry.IsChecked == true)
            {
                // Set the cursor to busy
                Application.Current.MainWindow.Cursor = Cursors.Wait;

                int rc = 0 ;
                // Check if the user is in licence selection mode or request mode
                List<WizardPage> pages = ParentControl.WizardPages;
                // Count - 2 skips this page, which is last, and reaches the page that led here; if
                // that page is neither type, rc stays 0 and no status page appears.
                LicenceSelection lppage = (pages[pages.Count - 2]) as LicenceSelection;
                OnlineActivation page = (pages[pages.Count - 2]) as OnlineActivation;
                if (page != null)
                {
                    // Retry the update with the serial
                    rc = LicenceWrapper.Instance.RetryUpdateWithSerial();
                }

                if (lppage != null)
                {
                    int selection = lppage.GetCurrentLicenseSelection();
                    // The selection index picks a licence from the list for
                    // LicenceSelection.licenseType, so the index must fall inside that list.
                    rc = LicenceWrapper.Instance.ReturnApplicationLicence(LicenceWrapper.Instance.Licenses(LicenceSelection.licenseType)[selection]);
                }

                // Only a nonzero result creates the status page, and that page is marked NoError;
                // a zero result leaves the user on this page.
                if (rc != 0)
                {
                    LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.NoError;
                    ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
                    LicenceStatus.Instance.TextErrorCode.Text = LicenceWrapper.Instance.LastError;
                }
                // The cursor goes back to the arrow only inside the Retry branch, after any status
                // page has been created.
                Application.Current.MainWindow.Cursor = Cursors.Arrow;
            }

            // UpdateInfo runs before ParentControl.Update, so the wizard refreshes with the newly
            // read licence data.
            LicenceWrapper.Instance.UpdateInfo();
            ParentControl.Update();
        }


        private void RadioChecked(object sender, RoutedEventArgs e)
        {
            ParentControl.ButtonContinue.IsEnabled = true;
        }

    }

}
