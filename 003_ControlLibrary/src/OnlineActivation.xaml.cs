/*
 * A wizard page for online activation with a serial number and an activation code, both prefilled
 * from the last pair LicenceWrapper holds. On Continue it sends the pair to LicenceWrapper, maps
 * the returned status onto LicenceStatus.ErrorStatus and has the parent WizardControl push the
 * next page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shell;

namespace ControlLibrary
{
    public partial class OnlineActivation : WizardPage
    {
        /// <summary>
        /// Prompt keys, not display text; InitializePrompts resolves each through OleDbReader in
        /// the BridetraLicence prompt class.
        /// </summary>
        private string onlineTitle2 = "IDS_ONLINE_TITLE_2";
        private string onlineAction = "IDS_ONLINE_ACTION_2";
        private string onlineSerial = "IDS_ONLINE_SERIAL";
        private string onlineCode = "IDS_ONLINE_CODE";
        private string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        private string licenceVendor = "IDS_LICENCE_RESELLER";

        //////////////////////////////
        // class construction
        //////////////////////////////
        public OnlineActivation(WizardControl parent)
        {
            this.InitializeComponent();
            this.InitializePrompts();
            ParentControl = parent;
            this.PageId = PageIdentifiers.OnlineActivation;

            string sn = string.Empty;
            string ac = string.Empty;

            // Both values start empty and are filled through ref; the serial goes to EditSerial
            // and the activation code to EditCode.
            LicenceWrapper.Instance.GetLastSNAndAC(ref sn, ref ac);
            this.EditCode.Text = ac;
            this.EditSerial.Text = sn;
        }

        /// <summary>
        /// This method will react on Continue'ing to the next page
        /// </summary>
        public override void PageContinue()
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;

            // This preset only survives when the returned status matches none of the switch cases;
            // the wrapper is still called with an empty field.
            if (string.IsNullOrEmpty(EditCode.Text) ||
                string.IsNullOrEmpty(EditSerial.Text))
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidSerial;
            }

            // Passes the code box text first and the serial box text second.
            LicenceWrapper.LicStatus status = LicenceWrapper.Instance.UpdateWithSerialAndSN(this.EditCode.Text, this.EditSerial.Text);
            switch (status)
            {
                case LicenceWrapper.LicStatus.LIC_ERR_NO_ERROR:
                    LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.NoError;
                    break;
                case LicenceWrapper.LicStatus.LIC_ERR_WRONGSERIAL:
                    LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidSerial;
                    break;
                case LicenceWrapper.LicStatus.LIC_ERR_GENERAL:
                    LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidActivation;
                    break;
                // A connection failure shows the NetworkUnavailable page instead of the status
                // page, refreshes licence info and link states, and returns early, so the cursor
                // is reset here.
                case LicenceWrapper.LicStatus.LIC_ERR_CONNECTION_FAIL:
                    ParentControl.WizardCreatePage(PageIdentifiers.NetworkUnavailable);
                    LicenceWrapper.Instance.UpdateInfo();
                    ParentControl.Update();
                    Application.Current.MainWindow.Cursor = Cursors.Arrow;
                    return;
            }

            // The status page is pushed on top of this page, so the wizard's Previous button comes
            // back here; its error text is written only after WizardCreatePage has built it.
            ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
            LicenceStatus.Instance.TextErrorCode.Text = LicenceWrapper.Instance.LastError;
            LicenceWrapper.Instance.UpdateInfo();
            ParentControl.Update();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
        }

        private void InitializePrompts()
        {
            PageTitle = OleDbReader.ReadPrompt(onlineTitle2, OleDbReader.PromptClass.BridetraLicence);
            this.TextAction.Text = OleDbReader.ReadPrompt(onlineAction, OleDbReader.PromptClass.BridetraLicence);
            this.TextSerial.Text = OleDbReader.ReadPrompt(onlineSerial, OleDbReader.PromptClass.BridetraLicence);
            this.TextCode.Text = OleDbReader.ReadPrompt(onlineCode, OleDbReader.PromptClass.BridetraLicence);
            this.TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            this.TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
        }
    }
}
