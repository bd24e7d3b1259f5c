/*
 * Fills a help panel with localized labels and three external links, works out the paths of three
 * PDF guides from two registry values, and opens the matching guide when one of its buttons is
 * clicked. The constructor runs InitializeComponent first so the named text elements exist, then
 * loads the prompts, then builds the guide paths. The click handlers only read the three paths
 * built there and the error text loaded earlier.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
namespace ControlLibrary
{
    public partial class HelpPage : UserControl
    {
        #region Unwrapped members

        /// <summary>
        /// Each of these fields starts as a prompt key passed to OleDbReader.ReadPrompt. Only the
        /// PDF error field is overwritten with the returned text; the others keep their keys.
        /// </summary>
        private string _helpConcrete = "IDS_HELP_CONCRETE";
        private string _helpDesign = "IDS_HELP_DESIGN";
        private string _helpSteel = "IDS_HELP_STEEL";
        private string _helpHome = "IDS_HELP_HOME";
        private string _helpAdvantages = "IDS_HELP_ADVANTAGES";
        private string _helpContact = "IDS_HELP_CONTACT";
        private string _helpReference = "IDS_HELP_REFERENCE";
        private string _urlAdvantages = "IDS_HELP_ADV_LINK";
        private string _urlHome = "IDS_HELP_HOME_LINK";
        private string _urlContact = "IDS_HELP_CONTACT_LINK";
        private string _helpPdfError = "IDS_HELP_PDF_ERR";
        #endregion

        #region  Private Members

        /// <summary>
        /// These stay empty until InitializeHelpFiles succeeds. An empty path fails File.Exists, so
        /// the matching button then does nothing.
        /// </summary>
        private string guideConcrete = string.Empty;
        private string guideSteel = string.Empty;
        private string guideDesign = string.Empty;

        #endregion  Private Members

        /// <summary>
        /// constructor
        /// </summary>
        public HelpPage()
        {
            InitializeComponent();

            InitializePrompts();

            InitializeHelpFiles();
        }

        void InitializePrompts()
        {
            // A SystemException anywhere here is logged and ends the method. One example is a
            // UriFormatException from a link target that is not an absolute URI. The links and
            // error text after the failing step are then not set, and the PDF error field keeps
            // its key.
            try
            {
                TXT_REFERENCE.Text = OleDbReader.ReadPrompt(_helpReference, OleDbReader.PromptClass.BridetraControl);
                HELP_CONCRETE.Text = OleDbReader.ReadPrompt(_helpConcrete, OleDbReader.PromptClass.BridetraControl);
                HELP_DESIGN.Text = OleDbReader.ReadPrompt(_helpDesign, OleDbReader.PromptClass.BridetraControl);
                HELP_STEEL.Text = OleDbReader.ReadPrompt(_helpSteel, OleDbReader.PromptClass.BridetraControl);

                // Each link is built the same way: a run holding the label prompt goes inside a
                // hyperlink whose target comes from a second prompt, and the hyperlink is appended
                // to an existing text block.
                ExternalHyperlink hyperlink1 = new ExternalHyperlink();
                Run run1 = new Run(OleDbReader.ReadPrompt(_helpHome, OleDbReader.PromptClass.BridetraControl));
                hyperlink1.Inlines.Add(run1);
                hyperlink1.NavigateUri = new Uri(OleDbReader.ReadPrompt(_urlHome, OleDbReader.PromptClass.BridetraControl));

                TXT_TALLAVAN_HOME.Inlines.Add(hyperlink1);

                ExternalHyperlink hyperlink2 = new ExternalHyperlink();
                Run run2 = new Run(OleDbReader.ReadPrompt(_helpAdvantages, OleDbReader.PromptClass.BridetraControl));
                hyperlink2.Inlines.Add(run2);
                hyperlink2.NavigateUri = new Uri(OleDbReader.ReadPrompt(_urlAdvantages, OleDbReader.PromptClass.BridetraControl));
                
                TXT_TALLAVAN_ADVANTAGES.Inlines.Add(hyperlink2);

                ExternalHyperlink hyperlink3 = new ExternalHyperlink();
                Run run3 = new Run(OleDbReader.ReadPrompt(_helpContact, OleDbReader.PromptClass.BridetraControl));
                hyperlink3.Inlines.Add(run3);
                hyperlink3.NavigateUri = new Uri(OleDbReader.ReadPrompt(_urlContact, OleDbReader.PromptClass.BridetraControl));

                TXT_TALLAVAN_CONTACT.Inlines.Add(hyperlink3);

                // Replaces the key with its text in place. The click handlers show whatever this
                // field holds when opening a guide fails.
                _helpPdfError = OleDbReader.ReadPrompt(_helpPdfError, OleDbReader.PromptClass.BridetraControl);
            }
            catch (System.SystemException e)
            {
                Utilities.LogException(e);
            }
        }

        void InitializeHelpFiles()
        {
            // Reads the data folder from the registry. Without it the method returns early and all
            // three guide paths stay empty.
            string hKey = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKLM_Key, 
                                                            Properties.Settings.Default._Reg_Bridetra_HKLM_DataPath) as string;
            if (string.IsNullOrEmpty(hKey))
            {
                return;
            }
            // Ensures exactly one trailing separator so the appended folder name joins correctly.
            if (!hKey.EndsWith("\\"))
            {
                hKey += "\\";
            }
            hKey += "Guides\\";
            string language = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKLM_Key,
                                                                Properties.Settings.Default._Reg_Bridetra_HKLM_Language) as string;
            if (string.IsNullOrEmpty(language))
            {
                return;
            }

            // The language value is a file-name prefix, followed by one letter per guide. With
            // data path C:\Data and language en, the concrete guide becomes
            // C:\Data\Guides\enc.pdf.
            guideConcrete = hKey + language + "c.pdf";
            guideSteel =  hKey + language + "s.pdf";
            guideDesign =  hKey + language + "d.pdf";
        }

        /// <summary>
        /// Opens the concrete guide only when the file exists, so a missing file does nothing. An
        /// exception from starting the process shows the error prompt under the main window's
        /// title.
        /// </summary>
        void HelpConcreteClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (System.IO.File.Exists(guideConcrete))
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo(guideConcrete));
                }
            }
            catch (Exception)
            {
                BridetraMessageBox.Show(_helpPdfError, Application.Current.MainWindow.Title,
                                            MessageBoxImage.Exclamation, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Same pattern as HelpConcreteClick, applied to the design guide path.
        /// </summary>
        void HelpDesignClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (System.IO.File.Exists(guideDesign))
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo(guideDesign));
                }
            }
            catch (Exception)
            {

                BridetraMessageBox.Show(_helpPdfError, Application.Current.MainWindow.Title,
                                            MessageBoxImage.Exclamation, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Same pattern as HelpConcreteClick, applied to the steel guide path.
        /// </summary>
        void HelpSteelClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (System.IO.File.Exists(guideSteel))
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo(guideSteel));
                }
            }
            catch (Exception)
            {
                BridetraMessageBox.Show(_helpPdfError, Application.Current.MainWindow.Title,
                                            MessageBoxImage.Exclamation, MessageBoxButton.OK);
            }
        }
    }
}
