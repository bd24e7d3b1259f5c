/*
 * Provides an options panel for choosing the current author and the CAD platform. It also hosts
 * the content panel of an OptionsPage inside its own layout. Authors come from the database
 * authors table: column 1 is the display text shown in the combo, and column 0 is the key, found
 * by scanning the table. The chosen author is saved to the settings values ODBC_OwnerKey and
 * ODBC_OwnerText. It is also mirrored in static fields that are shared by every instance and read
 * through OwnerKey and OwnerText. The platform check boxes write 0 or 1 to the CADPlatform
 * registry value, and the constructor reads it back.
 */
using System.Data;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DotNetRoots.DStvGlobalLibrary;

namespace ControlLibrary
{
	/// <summary>
	/// Interaction logic for OptionsPageExtended.xaml
	/// </summary>
	public partial class OptionsPageExtended : UserControl
	{
        /// <summary>
        /// These are resource keys for ReadPrompt. The two confirmation texts are read from the
        /// BridetraApplications class, the rest from BridetraOptions.
        /// </summary>
        private string IDS_NEW_AUTHOR_TOOLTIP = "IDS_NEW_AUTHOR_TOOLTIP";
        private string IDS_DELETE_AUTHOR_TOOLTIP = "IDS_DELETE_AUTHOR_TOOLTIP";
        private string IDS_AUTHOR = "IDS_AUTHOR";
        private string IDS_WND_CONFIRM_TITLE = "IDS_WND_CONFIRM_TITLE"; 
        private string IDS_WND_CONFIRM_LABEL = "IDS_WND_CONFIRM_LABEL";
        private string IDS_STANDALONE = "IDS_STANDALONE";
        private string IDS_ACAD = "IDS_ACAD";
        private DataTable authorsTable;

        private string textConfirmTitle = string.Empty;
        private string textConfirmLabel = string.Empty;

        private void InitializePrompts()
		{
            BnAddAuthor.ToolTip = OleDbReader.ReadPrompt(IDS_NEW_AUTHOR_TOOLTIP, OleDbReader.PromptClass.BridetraOptions);
            BnDelAuthor.ToolTip = OleDbReader.ReadPrompt(IDS_DELETE_AUTHOR_TOOLTIP, OleDbReader.PromptClass.BridetraOptions);
            
            ck_StandAlone.Content = OleDbReader.ReadPrompt(IDS_STANDALONE, OleDbReader.PromptClass.BridetraOptions);
            ck_Acad.Content = OleDbReader.ReadPrompt(IDS_ACAD, OleDbReader.PromptClass.BridetraOptions);
            

            LblAuthor.Text = OleDbReader.ReadPrompt(IDS_AUTHOR, OleDbReader.PromptClass.BridetraOptions);

            textConfirmTitle = OleDbReader.ReadPrompt(IDS_WND_CONFIRM_TITLE, OleDbReader.PromptClass.BridetraApplications);
            textConfirmLabel = OleDbReader.ReadPrompt(IDS_WND_CONFIRM_LABEL, OleDbReader.PromptClass.BridetraApplications);
		}


        /// <summary>
        /// Static, so all instances share one value. It changes only when SetDefaultAuthorInCombo
        /// finds the stored author or when AuthorChanged saves a new choice.
        /// </summary>
        private static string ownerKey = string.Empty;
        public static string OwnerKey
        {
            get { return ownerKey; }
        }

        private static string ownerText = string.Empty;
        public static string OwnerText
        {
            get { return ownerText; }
        }


        //============================================================================
        public OptionsPageExtended()
        {

            InitializeComponent();
            InitializePrompts();

            // A whole OptionsPage is built just to borrow its content panel. That panel must be
            // detached from its parent Border first, because a WPF element can have only one
            // logical parent.
            OptionsPage _optionsPage = new OptionsPage();

            Border border = _optionsPage.OptionsPageContent.Parent as Border;
            border.Child = null;

            StackPanel stackPanel = _optionsPage.OptionsPageContent;
            OptionsPageCapsule.Children.Add(stackPanel);

            // The combo must be filled before SetDefaultAuthorInCombo searches it for the stored
            // author text.
            UpdateAuthorsCombo();

            SetDefaultAuthorInCombo();

            InitStartupCad();
        }

        void InitStartupCad()
        {
            object o=Utilities. ReadRegistryEntry (ControlLibrary.Properties.Settings.Default._Reg_Steel_HKCU_Key_CadPlatform, "CADPlatform");
            // If there is no registry value, both boxes stay unchecked. The cast below expects the
            // stored value to be a boxed int.
            if (o == null) return;

            int i=(int)o;
            // Any value other than 0 or 1 leaves both boxes unchecked.
            switch (i)
            {
                case 0:  // STANDALONE
                    ck_StandAlone.IsChecked = true;
                    break;

                case 1:  // AutoCAD
                    ck_Acad.IsChecked = true;
                    break;

            }
        }

        //============================================================================
        private void UpdateAuthorsCombo()
        {
            // Clearing first lets add and delete call this again without duplicating entries.
            CbbAuthors.Items.Clear();

            authorsTable = DotNetRoots.DatabaseAccess.AstorBase.Instance.getAuthorsTable();

            string text;
            foreach (DataRow dr in authorsTable.Rows)
            {

               // Rows whose text is null, not a string or empty are left out, so this page can
               // never select or delete them.
               text = dr.ItemArray[1] as string;
                if (!string.IsNullOrEmpty(text))
                    CbbAuthors.Items.Add(text);
            }
            // An empty property name sorts the strings themselves in ascending order. Indexes
            // taken from Items therefore follow the sorted order, not the table's row order.
            System.ComponentModel.SortDescription sortDescription = new System.ComponentModel.SortDescription("", System.ComponentModel.ListSortDirection.Ascending);
            CbbAuthors.Items.SortDescriptions.Add(sortDescription);
        }

        //============================================================================
        private void SetDefaultAuthorInCombo()
        {
            // With no authors in the combo, nothing is selected and the static owner fields keep
            // their previous values.
            if (CbbAuthors.Items.Count == 0) return;

            string _OwnerKey = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString("ODBC_OwnerKey");
            string _OwnerText = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString("ODBC_OwnerText");

            // The match is made on display text only. If the stored text is not in the list,
            // nothing is selected and the owner fields stay as they were.
            int idx = CbbAuthors.Items.IndexOf(_OwnerText);
            if (idx != -1)
            {
                // The owner fields are set before SelectedIndex, so the equality check in
                // AuthorChanged already sees the new owner.
                ownerKey = _OwnerKey;
                ownerText = _OwnerText;
                CbbAuthors.SelectedIndex = idx;
            }
        }

        //============================================================================
        private void AddAuthorClick(object sender, RoutedEventArgs e)
        {
            OptionsAuthors wintabs = new OptionsAuthors();

            wintabs.Owner = Application.Current.MainWindow;
            wintabs.ShowDialog();

            if (wintabs.Status) // OK
            {
                if (!CbbAuthors.Items.Contains(wintabs.EditKey.Text))
                {
                    // write into DB
                    string authorKey = wintabs.EditKey.Text;
                    string authorText = wintabs.EditText.Text;

                    // The cache reset comes before UpdateAuthorsCombo reads the authors table
                    // again.
                    DotNetRoots.DatabaseAccess.AstorBase.Instance.writeToAuthorsTable(authorKey, authorText);
                    ((DotNetRoots.DatabaseAccess.DatabaseAccessBasis)DotNetRoots.DatabaseAccess.AstorBase.Instance).ResetCache();

                    UpdateAuthorsCombo();
                    // IndexOf returns -1 when the new text is empty or missing from the list,
                    // which leaves no item selected.
                    CbbAuthors.SelectedIndex = CbbAuthors.Items.IndexOf(authorText);
                }
            }
        }

        //============================================================================
        private void DelAuthorClick(object sender, RoutedEventArgs e)
        {
            // Returns early when the combo shows no text, before asking for confirmation.
            if (string.IsNullOrEmpty(CbbAuthors.Text))
                return;

        
            if (BridetraMessageBox.Show(textConfirmLabel, textConfirmTitle, MessageBoxImage.Warning, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The items are plain strings, so SelectedValue is the display text of the chosen
                // author.
                string selectedRowValue = CbbAuthors.SelectedValue as string;
                if (string.IsNullOrEmpty(selectedRowValue))
                    return;

                // из таблицы получим ключ строки с этим именем
                string authorKey = string.Empty;
                // The first row with matching text supplies the key, so duplicate texts resolve to
                // the earliest row. If no row matches, an empty key is passed to
                // deleteFromAuthorsTable.
                foreach (DataRow dr in authorsTable.Rows)
                {
                    if ((dr.ItemArray[1] as string) == selectedRowValue)
                    {
                        authorKey = dr.ItemArray[0] as string;
                        break;
                    }
                }

                DotNetRoots.DatabaseAccess.AstorBase.Instance.deleteFromAuthorsTable(authorKey);
                ((DotNetRoots.DatabaseAccess.DatabaseAccessBasis)DotNetRoots.DatabaseAccess.AstorBase.Instance).ResetCache();

                // The old position is kept so a nearby entry is selected after the refill. For
                // example, with three authors: deleting index 1 selects the entry that followed
                // it, while deleting index 2 leaves two items, and 2 >= 2 falls back to 0.
                int idx = CbbAuthors.SelectedIndex;
                UpdateAuthorsCombo();
                CbbAuthors.SelectedIndex = (idx >= CbbAuthors.Items.Count ) ? 0 : idx;
            }
        }

        //============================================================================
        private void AuthorChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same text-to-key lookup as in DelAuthorClick, followed by saving the result.
            string selectedRowValue = CbbAuthors.SelectedValue as string;

            // Skips the write when the selection equals the current owner, including the
            // selection made by SetDefaultAuthorInCombo.
            if (selectedRowValue == ownerText) return;
            if (string.IsNullOrEmpty(selectedRowValue))
                return;


            // из таблицы получим ключ строки с этим именем
            string authorKey = string.Empty;
            foreach (DataRow dr in authorsTable.Rows)
            {
                if ((dr.ItemArray[1] as string) == selectedRowValue)
                {
                    authorKey = dr.ItemArray[0] as string;
                    break;
                }
            }

            // Both values go to the "Default_STR" settings table, the same entries
            // SetDefaultAuthorInCombo reads. The cache is then reset and the static fields updated
            // to match.
            DotNetRoots.DatabaseAccess.AstorSettings.Instance.SetStringValueInTable("ODBC_OwnerKey", authorKey, "Default_STR");
            DotNetRoots.DatabaseAccess.AstorSettings.Instance.SetStringValueInTable("ODBC_OwnerText", selectedRowValue, "Default_STR");
            ((DotNetRoots.DatabaseAccess.DatabaseAccessBasis)DotNetRoots.DatabaseAccess.AstorSettings.Instance).ResetCache();
            ownerKey = authorKey;
            ownerText = selectedRowValue;
        }


        /// <summary>
        /// These are the registry codes for CADPlatform and match the cases in InitStartupCad.
        /// </summary>
        private const int ST_STANDALONE = 0;
        private const int ST_ACAD = 1;

        /// <summary>
        /// A value is written only when a box is checked, never when one is unchecked. The registry
        /// therefore holds the value of whichever box was checked last.
        /// </summary>
        private void ck_StandAlone_Checked(object sender, RoutedEventArgs e)
        {
                Utilities.WriteRegistryEntry(ControlLibrary.Properties.Settings.Default._Reg_Steel_HKCU_Key_CadPlatform, "CADPlatform", ST_STANDALONE);

        }


        private void ck_Acad_Checked(object sender, RoutedEventArgs e)
        {
            Utilities.WriteRegistryEntry(ControlLibrary.Properties.Settings.Default._Reg_Steel_HKCU_Key_CadPlatform, "CADPlatform", ST_ACAD);

        }
	}
}
