/*
 * Hosts the licence wizard as a stack of pages shown one at a time in GridContent.
 * InitTrustedStorage puts a LicencePage at the bottom of the stack once and creates the
 * LicenceWrapper if none exists yet; pages then call WizardCreatePage to push the next page and
 * bump CurrentPage, while Previous pops the top page and Cancel pops everything above the first.
 * Continue is forwarded to the current page's PageContinue, and Update enables LicencePage links
 * from the wrapper's licence counts. The navigation row is collapsed on the first page and
 * restored when a page is pushed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Security.Cryptography;

namespace ControlLibrary
{
    public partial class WizardControl : UserControl
    {
        /// <summary>
        /// Index into Pages of the page on screen; WizardCreatePage raises it, Previous lowers it
        /// and Cancel resets it to 0.
        /// </summary>
        private int CurrentPage;
        /// <summary>
        /// Page stack; index 0 is the page added by InitTrustedStorage and the only entry Cancel
        /// keeps.
        /// </summary>
        private List<WizardPage> Pages = new List<WizardPage>();

        //////////////////////////////
        // Prompt decleration
        //////////////////////////////
        private string textPrevious = "IDS_WIZARD_PREVIOUS";
        /// <summary>
        /// Prompt keys resolved through OleDbReader; textCancel and textFinish alternate on the
        /// Cancel button through WizardSetFinish.
        /// </summary>
        private string textCancel = "IDS_WIZARD_CANCEL";
        private string textFinish = "IDS_WIZARD_FINISH";
        private string textContinue = "IDS_WIZARD_CONTINUE";
               
        //keep track of the instance. Important to determine when the wizard,
        //once created initializes the trusted storage API
        public static WizardControl InstanceThis;

        //////////////////////////////
        // class construction
        //////////////////////////////
        public WizardControl()
        {
            // Any exception from building the control is logged and swallowed; if it happens
            // before the assignment, Instance is not pointed at this object.
            try
            {
                InitializeComponent();
                InitializePrompts();

                //set the static handle to the object for the class
                InstanceThis = this;
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
            }
        }

        /// <summary>
        /// Set on the first InitTrustedStorage call so later calls do not add a second LicencePage.
        /// </summary>
        private bool IsTrustedStorageInitialized;

        /// <summary>
        /// The trusted storage is initialized with the call to license wrapper constructor
        /// </summary>
        public void InitTrustedStorage()
        {
            //only one LicencePage instance is allowed
            if (!IsTrustedStorageInitialized)
            {
                IsTrustedStorageInitialized = true;
                LicencePage newPage = new LicencePage(this);
                Pages.Add(newPage);
                GridContent.Children.Add(newPage);
                TextHeader.Text = newPage.PageTitle;
                CurrentPage = 0;
                // The first page shows without the navigation row.
                ShowNavigationButtons(Visibility.Hidden);
            }

            //instantiate the wrapper on demand or if due to trial version expired
            //items need to know that a change has been done
            if (LicenceWrapper.Instance == null)
            {
                //////////////////////////////
                // object that connects the trusted storage with the dscroots library
                //////////////////////////////
                LicenceWrapper license = new LicenceWrapper();

                // A non-empty LastError from the new wrapper disables the listed LicencePage
                // links, shows the error titled with the page title and returns without Update;
                // Update also runs only when a wrapper was just created here.
                if (!string.IsNullOrEmpty(license.LastError))
                {
                    //////////////////////////////
                    // disable all UI access
                    //////////////////////////////
                    LicencePage.Instance.TextOnlineActivation.IsEnabled = false;
                    LicencePage.Instance.TextServerActivation.IsEnabled = false;
                    LicencePage.Instance.TextOnlineReturn.IsEnabled = false;
                    LicencePage.Instance.TextLicenceCheckOut.IsEnabled = false;
                    LicencePage.Instance.TextLicenceCheckIn.IsEnabled = false;
                    LicencePage.Instance.TextLicenceFix.IsEnabled = false;
                    LicencePage.Instance.TextLicenceBrowse.IsEnabled = false;
                    LicencePage.Instance.TextUpgrade2010.IsEnabled = false;
                    LicencePage.Instance.TextHelpLost.IsEnabled = false;
                    LicencePage.Instance.TextVendor.IsEnabled = false;

                    BridetraMessageBox.Show(
                        license.LastError,
                        LicencePage.Instance.PageTitle,
                        MessageBoxImage.Error,
                        MessageBoxButton.OK);
                    return;
                }

                //only necessary if there is an update
                Update();
            }
        }

        /// <summary>
        /// Reads LicenceWrapper.Instance and LicencePage.Instance, so both must exist before this
        /// runs.
        /// </summary>
        public void Update()
        {
            // Each link is enabled only for a non-zero count; for example LicencesBorrowed 0
            // disables check-in, while 2 enables it.
            LicencePage.Instance.TextOnlineReturn.IsEnabled = (LicenceWrapper.Instance.LicencesOk == 0) ? false : true;
            LicencePage.Instance.TextLicenceCheckIn.IsEnabled = (LicenceWrapper.Instance.LicencesBorrowed == 0) ? false : true;
            LicencePage.Instance.TextLicenceFix.IsEnabled = (LicenceWrapper.Instance.LicencesRepair == 0) ? false : true;
        }
        
        /// <summary>
        /// Only Hidden collapses the row to height 0; Visible or Collapsed both restore it.
        /// </summary>
        private void ShowNavigationButtons(Visibility visibility)
        {
            if (visibility == Visibility.Hidden)
            {
                GridNavigation.Height = 0;
            }
            else
            {
                // NaN height is WPF's Auto, so the row sizes to its content again.
                GridNavigation.Height = Double.NaN;
            }
        }

        /// <summary>
        /// Appends and displays the page but leaves CurrentPage alone; WizardCreatePage advances
        /// the index itself.
        /// </summary>
        private void WizardInsertPage(WizardPage page)
        {
            Pages.Add(page);
            GridContent.Children.Clear();
            GridContent.Children.Add(page);
            TextHeader.Text = page.PageTitle;
        }

        /// <summary>
        /// This function creates the whole process of the aquiring the license
        /// </summary>
        /// <param name="page"></param>
        public void WizardCreatePage(PageIdentifiers page)
        {
            ShowNavigationButtons(Visibility.Visible);
            // The index moves before the switch, so ids that fall to default, such as OnlineReturn
            // or RepairLicence, advance it and show the navigation row without adding a page.
            CurrentPage++;
            
            switch (page)
            {
                case PageIdentifiers.OnlineActivation:
                    {
                        OnlineActivation newPage = new OnlineActivation(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.OnlineServer:
                    {
                        OnlineLicenceServer newPage = new OnlineLicenceServer(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.NetworkBorrow:
                    {
                        NetworkBorrow newPage = new NetworkBorrow(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.NetworkUnavailable:
                    {
                        NetworkUnavailable newPage = new NetworkUnavailable(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.ManualActivationPrompt:
                    {
                        ManualActivationPrompt newPage = new ManualActivationPrompt(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.ManualActivation:
                    {
                        ManualActivation newPage = new ManualActivation(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.LicenceStatus:
                    {
                        LicenceStatus newPage = new LicenceStatus(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.LicenceSelection:
                    {
                        LicenceSelection newPage = new LicenceSelection(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.OfflineUpdateXML:
                    {
                        OfflineUpdate newPage = new OfflineUpdate(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.MobileUpgrade:
                    {
                        UpgradeLicence newPage = new UpgradeLicence(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                case PageIdentifiers.MobileUpgradeComplete:
                    {
                        UpgradeComplete newPage = new UpgradeComplete(this);
                        WizardInsertPage(newPage);
                        break;
                    }
                default:
                    break;                
            }
        }

        /// <summary>
        /// true turns Cancel into Finish and disables Continue; false restores the Cancel text and
        /// enables Continue.
        /// </summary>
        public void WizardSetFinish(bool isFinished)
        {
            if (isFinished)
            {
                ButtonCancel.Content = OleDbReader.ReadPrompt(textFinish, OleDbReader.PromptClass.BridetraLicence);
            }
            else
            {
                ButtonCancel.Content = OleDbReader.ReadPrompt(textCancel, OleDbReader.PromptClass.BridetraLicence);
            }

            ButtonContinue.IsEnabled = !isFinished;
        }

        /// <summary>
        /// Returns to the first page: trims Pages down to index 0 and shows it with the navigation
        /// row hidden; Pages must hold at least that first page or the indexing below throws.
        /// </summary>
        private void WizardCancelClick(object sender, RoutedEventArgs e)
        {
            CurrentPage = 0;
            GridContent.Children.Clear();
            ShowNavigationButtons(Visibility.Hidden);
            
            while (Pages.Count > 1)
            {
                Pages.RemoveAt(Pages.Count - 1);
            }

            GridContent.Children.Add(Pages[0]);
            TextHeader.Text = Pages[CurrentPage].PageTitle;
            WizardSetFinish(false);
        }

        private void WizardPreviousClick(object sender, RoutedEventArgs e)
        {            
            // Pops the top page, relying on CurrentPage pointing at it; e.g. with three pages and
            // CurrentPage 2, index 2 is removed and page 1 is shown.
            Pages.RemoveAt(CurrentPage);
            CurrentPage--;
            GridContent.Children.Clear();
            GridContent.Children.Add(Pages[CurrentPage]);
            TextHeader.Text = Pages[CurrentPage].PageTitle;
            // Backing onto a page with the LicenceWelcome id hides the navigation row again.
            if (Pages[CurrentPage].PageId == PageIdentifiers.LicenceWelcome)
            {
                ShowNavigationButtons(Visibility.Hidden);
            }

            WizardSetFinish(false);
            // Must follow WizardSetFinish(false), which re-enables Continue; on a LicenceSelection
            // page Continue stays disabled.
            if (Pages[CurrentPage].PageId == PageIdentifiers.LicenceSelection)
            {
                ButtonContinue.IsEnabled = false;
            }
        }

        /// <summary>
        /// Each page decides what Continue does through its PageContinue override; the activation
        /// and server pages end theirs by calling WizardCreatePage.
        /// </summary>
        private void WizardContinueClick(object sender, RoutedEventArgs e)
        {
            //any page could have a different control
            //therefore a reaction is also based on any page impl
            Pages[CurrentPage].PageContinue();
        }

        /// <summary>
        /// Returns the live list, so changes by callers alter the wizard's page stack directly.
        /// </summary>
        public List<WizardPage> WizardPages
        {
            get
            {
                return Pages;
            }
        }

        /// <summary>
        /// Last WizardControl whose constructor reached the assignment; null until one does.
        /// </summary>
        public static WizardControl Instance
        {
            get
            {
                return InstanceThis;
            }
        }

        private void InitializePrompts()
        {
            this.ButtonPrevious.Content = OleDbReader.ReadPrompt(textPrevious, OleDbReader.PromptClass.BridetraLicence);
            this.ButtonCancel.Content = OleDbReader.ReadPrompt(textCancel, OleDbReader.PromptClass.BridetraLicence);
            this.ButtonContinue.Content = OleDbReader.ReadPrompt(textContinue, OleDbReader.PromptClass.BridetraLicence);
        }
    }

    /// <summary>
    /// Page ids used by WizardCreatePage to pick a page type and stored in each page's PageId; only
    /// some have a case in WizardCreatePage.
    /// </summary>
    public enum PageIdentifiers
    {
        LicenceWelcome,
        LicenceStatus,
        LicenceSelection,
        OnlineActivation,
        OnlineServer,
        OnlineReturn,
        NetworkBorrow,
        NetworkReturn,
        NetworkUnavailable,
        ManualActivationPrompt,
        ManualActivation,
        RepairLicence,
        OfflineUpdateXML,
        MobileUpgrade,
        MobileUpgradeComplete
    }
}
