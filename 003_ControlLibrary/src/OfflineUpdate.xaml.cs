/*
 * Lets the user pick an XML licence file and apply it offline. Continue is disabled in the
 * constructor and enabled only after the browse dialog returns a file, whose path goes into
 * EditFile. On continue, the path is passed to LicenceWrapper.ActivateOfflineFile. A zero result
 * is reported as InvalidXml and anything else as NoError, and the status page then shows the
 * wrapper's last error text.
 */
using System.Windows;
using System.Windows.Input;

namespace ControlLibrary
{
    public partial class OfflineUpdate : WizardPage
    {
        // Prompt strings
        string offlineTitle = "IDS_OFFLINE_TITLE";
        string offlineAction = "IDS_OFFLINE_ACTION";
        string offlineBrowse = "IDS_OFFLINE_BROWSE";
        string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        string licenceVendor = "IDS_LICENCE_RESELLER";


        private void InitializePrompts()
        {
            // Back up to database to find alternative text
            PageTitle = OleDbReader.ReadPrompt(offlineTitle, OleDbReader.PromptClass.BridetraLicence);
            TextAction.Text = OleDbReader.ReadPrompt(offlineAction, OleDbReader.PromptClass.BridetraLicence);
            BnBrowse.Content = OleDbReader.ReadPrompt(offlineBrowse, OleDbReader.PromptClass.BridetraLicence);
            TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
        }


        public OfflineUpdate(WizardControl parent) : base()
        {
            InitializeComponent();

            InitializePrompts();

            ParentControl = parent;

            PageId = PageIdentifiers.OfflineUpdateXML;

            // Disabling Continue relies on ParentControl being set just above; BrowseClick enables
            // it again.
            ParentControl.ButtonContinue.IsEnabled = false;
        }


        private void BrowseClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "XML files (*.xml)|*.xml";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling the dialog keeps any earlier path and leaves Continue as it was.
                EditFile.Text = dlg.FileName;
                ParentControl.ButtonContinue.IsEnabled = true;
            }
        }


        public override void PageContinue()
        {
            // Set the cursor to busy
            Application.Current.MainWindow.Cursor = Cursors.Wait;

            if (LicenceWrapper.Instance.ActivateOfflineFile(EditFile.Text) == 0)
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidXml;
            }
            else
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.NoError;
            }
            // ErrorStatus is set before WizardCreatePage, and the error text is written through
            // LicenceStatus.Instance after the page exists.
            ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
            LicenceStatus.Instance.TextErrorCode.Text = LicenceWrapper.Instance.LastError;

            // Licence info and the wizard are refreshed after the status page is created, and the
            // cursor returns to the arrow last.
            LicenceWrapper.Instance.UpdateInfo();
            ParentControl.Update();

            Application.Current.MainWindow.Cursor = Cursors.Arrow;
        }
    }
}
