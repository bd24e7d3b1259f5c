/*
 * Builds the manual activation page, whose labels for country, contact, company, address, city,
 * region, postal code, mail, phone, fax, vendor, activity and licence details all come from the
 * BridetraLicence prompt class. Each string field holds only a prompt key. InitializePrompts
 * passes each key to OleDbReader.ReadPrompt and puts the returned text on one label or on
 * PageTitle. The constructor loads the XAML components first, then the prompts, then records the
 * owning wizard and the page identifier.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary
{
    public partial class ManualActivation : WizardPage
    {
        // Prompt strings
        string networkTitle4 = "IDS_NETWORK_TITLE_4";
        /// <summary>
        /// Like the field above, each of these is a lookup key, not display text; the label shows
        /// whatever ReadPrompt returns for it.
        /// </summary>
        string networkCountry = "IDS_NETWORK_COUNTRY";
        string networkWho = "IDS_NETWORK_WHO";
        string networkCompany = "IDS_NETWORK_COMPANY";
        string networkName = "IDS_NETWORK_NAME";
        string networkAdress = "IDS_NETWORK_ADRESS";
        string networkCity = "IDS_NETWORK_CITY";
        string networkRegion = "IDS_NETWORK_REGION";
        string networkPostal = "IDS_NETWORK_POSTAL";
        string networkMail = "IDS_NETWORK_MAIL";
        string networkPhone = "IDS_NETWORK_PHONE";
        string networkFax = "IDS_NETWORK_FAX";
        string networkVendor = "IDS_NETWORK_VENDOR";
        string networkActivity = "IDS_NETWORK_ACTIVITY";
        string networkLicence = "IDS_NETWORK_LICENCE";
        string networkDetails = "IDS_NETWORK_DETAIL";
        string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        string licenceVendor = "IDS_LICENCE_RESELLER";

        /// <summary>
        /// Fills every label from the BridetraLicence prompt table, so the label text lives in the
        /// database and is keyed by these IDS_ strings.
        /// </summary>
        private void InitializePrompts()
        {
            // Back up to database to find alternative text
            PageTitle = OleDbReader.ReadPrompt(networkTitle4, OleDbReader.PromptClass.BridetraLicence);
            // Every label written here is created by InitializeComponent, so this method only
            // works after the XAML has been loaded.
            TextCountry.Text = OleDbReader.ReadPrompt(networkCountry, OleDbReader.PromptClass.BridetraLicence);
            TextWho.Text = OleDbReader.ReadPrompt(networkWho, OleDbReader.PromptClass.BridetraLicence);
            TextCompany.Text = OleDbReader.ReadPrompt(networkCompany, OleDbReader.PromptClass.BridetraLicence);
            TextName.Text = OleDbReader.ReadPrompt(networkName, OleDbReader.PromptClass.BridetraLicence);
            TextAdress.Text = OleDbReader.ReadPrompt(networkAdress, OleDbReader.PromptClass.BridetraLicence);
            TextCity.Text = OleDbReader.ReadPrompt(networkCity, OleDbReader.PromptClass.BridetraLicence);
            TextRegion.Text = OleDbReader.ReadPrompt(networkRegion, OleDbReader.PromptClass.BridetraLicence);
            TextPostal.Text = OleDbReader.ReadPrompt(networkPostal, OleDbReader.PromptClass.BridetraLicence);
            TextMail.Text = OleDbReader.ReadPrompt(networkMail, OleDbReader.PromptClass.BridetraLicence);
            TextPhone.Text = OleDbReader.ReadPrompt(networkPhone, OleDbReader.PromptClass.BridetraLicence);
            TextFax.Text = OleDbReader.ReadPrompt(networkFax, OleDbReader.PromptClass.BridetraLicence);
            TextYourVendor.Text = OleDbReader.ReadPrompt(networkVendor, OleDbReader.PromptClass.BridetraLicence);
            TextActivity.Text = OleDbReader.ReadPrompt(networkActivity, OleDbReader.PromptClass.BridetraLicence);
            TextLicence.Text = OleDbReader.ReadPrompt(networkLicence, OleDbReader.PromptClass.BridetraLicence);
            TextDetails.Text = OleDbReader.ReadPrompt(networkDetails, OleDbReader.PromptClass.BridetraLicence);
            TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);
        }


        /// <summary>
        /// Runs the base WizardPage constructor, then sets up this page for the wizard passed in.
        /// </summary>
        public ManualActivation(WizardControl parent) : base()
        {
            InitializeComponent();

            // The prompts are read after InitializeComponent because the named text controls are
            // not available before it.
            InitializePrompts();

            // ParentControl is assigned only after the prompts are read, so InitializePrompts
            // cannot use the parent wizard.
            ParentControl = parent;

            // PageId marks this instance with PageIdentifiers.ManualActivation, in the same place
            // where the other pages in this library set their own identifier.
            PageId = PageIdentifiers.ManualActivation;
        }
    }
}
