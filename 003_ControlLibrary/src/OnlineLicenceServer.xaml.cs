/*
 * A wizard page that activates through a licence server given a server name and port, prefilled
 * with the last pair LicenceWrapper recorded. On Continue it sets LicenceStatus.ErrorStatus from
 * the server call and always moves the parent wizard to the status page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ControlLibrary
{
    public partial class OnlineLicenceServer : WizardPage
    {
        /// <summary>
        /// Prompt keys resolved through OleDbReader in the BridetraLicence prompt class.
        /// </summary>
        private string onlineTitle = "IDS_ONLINE_TITLE_3";
        private string onlineAction = "IDS_ONLINE_ACTION_3";
        private string onlineServerName = "IDS_ONLINE_SERVER_NAME";
        private string onlineServerPort = "IDS_ONLINE_SERVER_PORT";        
        private string onlineOverride = "IDS_ONLINE_OVERRIDE";
        private string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        private string licenceVendor = "IDS_LICENCE_RESELLER";

        //////////////////////////////
        // class construction
        //////////////////////////////
        public OnlineLicenceServer(WizardControl parent)
        {
            this.InitializeComponent();
            this.InitializePrompts();
            ParentControl = parent;
            PageId = PageIdentifiers.OnlineServer;
        }

        public override void PageContinue()
        {
            // An empty server or port reports InvalidServer without calling the server; otherwise
            // the override box's nullable IsChecked is cast to bool, which needs it to hold a
            // value.
            if (String.IsNullOrEmpty(EditPort.Text) || String.IsNullOrEmpty(EditServer.Text))
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidServer;
            }
            else
            {
                //////////////////////////////
                // server activation
                //////////////////////////////
                int result = LicenceWrapper.Instance.NetworkServerLicence(EditServer.Text, EditPort.Text, (bool)CheckOverride.IsChecked);
                // Only 0 and -1 count as failure; any other return, such as 1 or -2, is reported
                // as NoError.
                if (result == 0 || result == -1)
                {
                    LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidServer;
                }
                else
                {
                    LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.NoError;
                }
            }

            // Unlike the online activation page, this path sets no wait cursor and does not
            // refresh licence info before showing the status page.
            ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
        }

        private void InitializePrompts()
        {
            PageTitle = OleDbReader.ReadPrompt(onlineTitle, OleDbReader.PromptClass.BridetraLicence);
            this.TextAction.Text = OleDbReader.ReadPrompt(onlineAction, OleDbReader.PromptClass.BridetraLicence);
            this.TextServerName.Text = OleDbReader.ReadPrompt(onlineServerName, OleDbReader.PromptClass.BridetraLicence);
            this.TextServerPort.Text = OleDbReader.ReadPrompt(onlineServerPort, OleDbReader.PromptClass.BridetraLicence);
            this.CheckOverride.Content = OleDbReader.ReadPrompt(onlineOverride, OleDbReader.PromptClass.BridetraLicence);
            this.TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            this.TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
            
            // The last server activation is read here, after the labels, into empty strings passed
            // by ref; sn receives the server name shown in EditServer.
            string sn = string.Empty;
            string port = string.Empty;

            LicenceWrapper.Instance.GetLastServerActivation(ref sn, ref port);
            this.EditServer.Text = sn;
            this.EditPort.Text = port;
        }
    }
}
