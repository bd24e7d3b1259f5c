/*
 * Shows a page that offers to write a licence request to an XML file and, on continue, asks the
 * user where to save it. The kind of file depends on the page three from the end of the wizard's
 * page list. An OnlineActivation page produces an activation request, and a LicenceSelection page
 * produces a return request for the selected licence. The result code sets
 * LicenceStatus.ErrorStatus before the status page is created, and the wrapper's LastError is
 * shown on that page afterwards.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class ManualActivationPrompt : WizardPage
    {
        // Prompt strings
        string networkTitle = "IDS_NETWORK_TITLE_3";
        string networkDetails = "IDS_NETWORK_MANUALLY";
        string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        string licenceVendor = "IDS_LICENCE_RESELLER";

        private void InitializePrompts()
        {
            // Back up to database to find alternative text
            PageTitle = OleDbReader.ReadPrompt(networkTitle, OleDbReader.PromptClass.BridetraLicence);
            TextDetails.Text = OleDbReader.ReadPrompt(networkDetails, OleDbReader.PromptClass.BridetraLicence);
            TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
        }

        public ManualActivationPrompt(WizardControl parent) : base()
        {
            InitializeComponent();

            InitializePrompts();

            ParentControl = parent;

            PageId = PageIdentifiers.ManualActivationPrompt;
        }


        /// <summary>
        /// When the continue button is hit, writes out a text file in xml format
        /// </summary>
        public override void PageContinue()
        {
            SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "XML files (*.xml)|*.xml";
            dlg.FileName = "LicenseRequest";
            dlg.CheckFileExists = false;
            // If the save dialog is cancelled, nothing is written and the wizard stays on this
            // page.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Check if the user is in licence selection mode or request mode
                List<WizardPage> pages = ParentControl.WizardPages;
                // When the pages end with the mode page, NetworkUnavailable and this page, Count -
                // 3 lands on the mode page; with fewer than three pages the index is out of range.
                LicenceSelection lppage = (pages[pages.Count - 3]) as LicenceSelection;
                OnlineActivation page = (pages[pages.Count - 3]) as OnlineActivation;

                // rc stays 0 when that page is neither type, which is then reported as
                // InvalidSerial.
                int rc = 0;
                if (page != null)
                {
                    rc = LicenceWrapper.Instance.GenerateActivationOfflineFile(dlg.FileName);
                }

                if (lppage != null)
                {
                    rc = LicenceWrapper.Instance.GenerateReturnOfflineFile(lppage.GetCurrentLicenseSelection(), dlg.FileName);
                }

                // A zero result from either call is shown as InvalidSerial, and any nonzero result
                // as NoError.
                LicenceStatus.ErrorStatus = rc == 0 ? LicenceStatus.ErrorType.InvalidSerial : LicenceStatus.ErrorType.NoError;
                ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
                // The error text is written through LicenceStatus.Instance only after
                // WizardCreatePage has created the status page.
                LicenceStatus.Instance.TextErrorCode.Text = LicenceWrapper.Instance.LastError;
            }
        }
    }
}
