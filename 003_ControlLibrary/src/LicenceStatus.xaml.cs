/*
 * Wizard page that shows the result of a licence operation, picking its status and error messages
 * from the static ErrorStatus. On success it enables finishing the wizard; on error it disables
 * Continue. Callers set ErrorStatus before creating the page, because the constructor reads it
 * once. The constructor also stores the page in the static Instance so a caller can fill
 * TextErrorCode afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary
{
    public partial class LicenceStatus : WizardPage
    {
        /// <summary>
        /// Holds the most recently constructed page; each new instance replaces it.
        /// </summary>
        private static LicenceStatus InstanceThis;
        public static LicenceStatus Instance { get { return InstanceThis; } }
        /// <summary>
        /// Static, and read only in the constructor, so changing it after a page is built does not
        /// update that page.
        /// </summary>
        public static ErrorType ErrorStatus = ErrorType.NoError;
        public enum ErrorType { NoError, InvalidSerial, InvalidServer, InvalidXml, InvalidActivation };

        private string licenceTitle = "IDS_LICENCE_TITLE";
        private string licenceStatusOk = "IDS_LICENCE_STATUS_OK";
        private string licenceStatusErr = "IDS_LICENCE_STATUS_ERR";
        private string licenceErrorCode = "IDS_LICENCE_ERROR_CODE";
        private string licenceErrorServer = "IDS_LICENCE_ERROR_SERVER";
        private string licenceErrorXml = "IDS_LICENCE_ERROR_XML";
        private string licenceErrorActivation = "IDS_LICENCE_ERROR_ACTIVATION";
        private string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        private string licenceVendor = "IDS_LICENCE_RESELLER";

        /// <summary>
        /// InstanceThis and ParentControl are assigned before the button logic below, which depends
        /// on ParentControl.
        /// </summary>
        public LicenceStatus(WizardControl parent)
        {
            InitializeComponent();

            InstanceThis = this;
            ParentControl = parent;
            PageId = PageIdentifiers.LicenceStatus;


            InitializePrompts();

            if (ErrorStatus == ErrorType.NoError)
            {
                ParentControl.WizardSetFinish(true);
            }
            else
            {
                ParentControl.ButtonContinue.IsEnabled = false;
            }
        }

        void InitializePrompts()
        {
            // InvalidSerial shows the error-code prompt. A value that matches no case leaves both
            // texts as InitializeComponent set them.
            switch (ErrorStatus)
            {
                case ErrorType.NoError:
                    TextStatus.Text = OleDbReader.ReadPrompt(licenceStatusOk, OleDbReader.PromptClass.BridetraLicence);
                    TextError.Text = string.Empty;
                    break;

                case ErrorType.InvalidSerial:
                    TextStatus.Text = OleDbReader.ReadPrompt(licenceStatusErr, OleDbReader.PromptClass.BridetraLicence);
                    TextError.Text = OleDbReader.ReadPrompt(licenceErrorCode, OleDbReader.PromptClass.BridetraLicence);
                    break;

                case ErrorType.InvalidServer:
                    TextStatus.Text = OleDbReader.ReadPrompt(licenceStatusErr, OleDbReader.PromptClass.BridetraLicence);
                    TextError.Text = OleDbReader.ReadPrompt(licenceErrorServer, OleDbReader.PromptClass.BridetraLicence);
                    break;

                case ErrorType.InvalidXml:
                    TextStatus.Text = OleDbReader.ReadPrompt(licenceStatusErr, OleDbReader.PromptClass.BridetraLicence);
                    TextError.Text = OleDbReader.ReadPrompt(licenceErrorXml, OleDbReader.PromptClass.BridetraLicence);
                    break;

                case ErrorType.InvalidActivation:
                    TextStatus.Text = OleDbReader.ReadPrompt(licenceStatusErr, OleDbReader.PromptClass.BridetraLicence);
                    TextError.Text = OleDbReader.ReadPrompt(licenceErrorActivation, OleDbReader.PromptClass.BridetraLicence);
                    break;
            }

            // The title and both assistance texts are set whatever the status is.
            PageTitle = OleDbReader.ReadPrompt(licenceTitle, OleDbReader.PromptClass.BridetraLicence);
            TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
        }
  
    }
}
