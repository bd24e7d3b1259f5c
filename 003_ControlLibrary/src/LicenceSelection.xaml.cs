/*
 * Wizard page that lists the licences of the current licence type in a grid. On Continue it passes
 * the chosen entry to the licence wrapper's return call and moves the wizard to a status or
 * network page. The static licenseType picks which list LicenceWrapper.Instance.Licenses returns,
 * and both RefreshLicenses and PageContinue read it, so grid row indexes map onto that list in the
 * same order. Continue stays disabled until a row is selected, and each refresh disables it again.
 * PageContinue sets LicenceStatus.ErrorStatus before the status page is created, because that page
 * reads it while being constructed.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace ControlLibrary
{
    public partial class LicenceSelection : WizardPage
    {
        #region Constants
        /// <summary>
        /// Chooses which licence list the page shows, through the static field below.
        /// </summary>
        public enum LicenseType
        {
            LicenseOK,
            LicenseBorrow,
            LicenseRepair
        }
        #endregion Constants

        #region Private Members
        /// <summary>
        /// Always refers to this page; it is set in the constructor and exposed by Instance.
        /// </summary>
        private LicenceSelection InstanceThis;
        #endregion Private Members

        #region Public Members
        /// <summary>
        /// Being static, it is shared by every instance. It must be set before the page is
        /// constructed, because the constructor's RefreshLicenses already reads it.
        /// </summary>
        public static LicenseType licenseType;
        #endregion Public Members



        #region Unwrapped members
        private string textProduct = "IDS_LICENCE_PRODUCT";
        private string textVersion = "IDS_LICENCE_VERSION";
        private string textExpiry = "IDS_LICENCE_EXPIRY";
        private string textCount = "IDS_LICENCE_COUNT";
        private string textSerial = "IDS_LICENCE_SERIAL";
        private string textActivate = "IDS_LICENCE_ACTIVATE";
        private string textAction = "IDS_LICENSE_SELECTION";
        private string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        private string licenceVendor = "IDS_LICENCE_RESELLER";
        private string licenceSelection = "IDS_LICENCE_SELECTION_TITLE";
        #endregion

        #region Accessors
        public LicenceSelection Instance { get { return InstanceThis; } }
        #endregion Accessors

        #region Constructor
        /// <summary>
        /// InitializeComponent must run before InitializePrompts so the named text blocks exist.
        /// The columns bind by property name, so each path must match a property of the items
        /// RefreshLicenses puts into the grid.
        /// </summary>
        public LicenceSelection(WizardControl parent)
        {
            InitializeComponent();

            InitializePrompts();

            InstanceThis = this;
            ParentControl = parent;
            PageId = PageIdentifiers.LicenceSelection;

            // until the user selects a row it is disabled
            parent.ButtonContinue.IsEnabled = false;



            LicenseDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = OleDbReader.ReadPrompt(textProduct, OleDbReader.PromptClass.BridetraLicence),
                Binding = new Binding("Product")
            });
            LicenseDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = OleDbReader.ReadPrompt(textVersion, OleDbReader.PromptClass.BridetraLicence),
                Binding = new Binding("Version")
            });
            LicenseDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = OleDbReader.ReadPrompt(textExpiry, OleDbReader.PromptClass.BridetraLicence),
                Binding = new Binding("ExpiryDate")
            });
            LicenseDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = OleDbReader.ReadPrompt(textCount, OleDbReader.PromptClass.BridetraLicence),
                Binding = new Binding("LicencesNumber")
            });
            LicenseDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = OleDbReader.ReadPrompt(textSerial, OleDbReader.PromptClass.BridetraLicence),
                Binding = new Binding("SerialNumber")
            });
            LicenseDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = OleDbReader.ReadPrompt(textActivate, OleDbReader.PromptClass.BridetraLicence),
                Binding = new Binding("ActivationCode")
            });

            // Fills the grid last, after ParentControl is assigned, because RefreshLicenses
            // disables the parent's Continue button.
            RefreshLicenses();
        }

        void InitializePrompts()
        {
            TextHelpLost.Text = OleDbReader.ReadPrompt(licenceAssist, OleDbReader.PromptClass.BridetraLicence);
            TextVendor.Text = OleDbReader.ReadPrompt(licenceVendor, OleDbReader.PromptClass.BridetraLicence);

            PageTitle = OleDbReader.ReadPrompt(licenceSelection, OleDbReader.PromptClass.BridetraLicence);
            TextAction.Text = OleDbReader.ReadPrompt(textAction, OleDbReader.PromptClass.BridetraLicence);
        }
        #endregion Constructor

        #region Public Operations
        override public void PageContinue()
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;

            // Continue is only enabled after a row is selected, so this index is expected to be at
            // least 0. It indexes the same list the grid rows were built from.
            int selection = LicenseDataGrid.SelectedIndex;

            // 0 means no network
            int result = LicenceWrapper.Instance.ReturnApplicationLicence(LicenceWrapper.Instance.Licenses(licenseType)[selection]);

            // A 0 result sends the wizard to the network-unavailable page only for LicenseOK. For
            // the other types, 0 is reported as InvalidServer on the status page.
            if (result == 0 && licenseType == LicenseType.LicenseOK)
            {
                ParentControl.WizardCreatePage(PageIdentifiers.NetworkUnavailable);
                Application.Current.MainWindow.Cursor = Cursors.Arrow;
                return;
            }

            LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.NoError;                  

            // Must be set before WizardCreatePage, because the LicenceStatus constructor reads
            // ErrorStatus to pick its messages and buttons.
            if (result == 0)
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidServer;
            }
            else
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.NoError;
            }

            ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);

            // Each LicenceStatus constructor sets LicenceStatus.Instance to itself, so this writes
            // into the status page created just above.
            LicenceStatus.Instance.TextErrorCode.Text = LicenceWrapper.Instance.LastError;
            LicenceWrapper.Instance.UpdateInfo();
            ParentControl.Update();
            // Rebuilds the grid after the wrapper data is updated. This also replaces the rows, so
            // no row remains selected, and disables Continue.
            RefreshLicenses();

            Application.Current.MainWindow.Cursor = Cursors.Arrow;
        }
        #endregion Public Operations

        #region Private Operations
        private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selection = LicenseDataGrid.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected. Deselecting leaves the button as it
            // was.
            if (selection != -1)
            {
                ParentControl.ButtonContinue.IsEnabled = true;
            }
        }
        #endregion Private Operations

        /// <summary>
        /// Returns -1 when no row is selected.
        /// </summary>
        public int GetCurrentLicenseSelection()
        {
            return LicenseDataGrid.SelectedIndex;
        }



        #region Datagrid Operations
        private void RefreshLicenses()
        {
            // A new collection is built on each call and assigned as ItemsSource, replacing the
            // previous rows rather than changing them.
            ObservableCollection<ILicenseInfoStructure> licenceData = new ObservableCollection<ILicenseInfoStructure>();

            ArrayList licenses = LicenceWrapper.Instance.Licenses(licenseType);
            for (int i = 0; i < licenses.Count; i++)
            {
                string product = string.Empty;
                string productVersion = string.Empty;
                string productSerial = string.Empty;
                string productActivationCode = string.Empty;
                string productExpiryDate = string.Empty;
                string productLicensesNumber = string.Empty;

                // The wrapper fills the six strings through ref parameters, and any it leaves
                // untouched stay empty in the row. Expiry and count are passed before serial, the
                // same order as in the constructor call below.
                LicenceWrapper.Instance.GetApplicationLicenceInfo(licenses[i],
                                        ref product,
                                        ref productVersion,
                                        ref productExpiryDate,
                                        ref productLicensesNumber,
                                        ref productSerial,
                                        ref productActivationCode);
                licenceData.Add(new LicenseInfoStructure( product, productVersion, productExpiryDate, productLicensesNumber,
                                                            productSerial, productActivationCode));
            }
            LicenseDataGrid.ItemsSource = licenceData;
            // Disabled because the new item source leaves no row selected, so Continue waits for a
            // fresh selection.
            ParentControl.ButtonContinue.IsEnabled = false;
        }

        #endregion
    }
}
