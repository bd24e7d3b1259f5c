/*
 * A modal WPF dialog for choosing a washer/nut set through cascading combo boxes: set type, then
 * washer or nut type, then grade, then diameter. Each list is filled from a table returned by the
 * AstorBase singleton. Each selection handler reloads the next list from the current selections.
 * Diameter tables get an extra string column holding each value formatted through the DIMENSION
 * unit of unitSet. DoModal blocks until the window closes and returns IDOK only when the OK button
 * closed it.
 */
namespace ControlLibrary
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DotNetRoots.DatabaseAccess;
    using DotNetRoots.Read3Dfrom2D;
    using System.Data;
    using DotNetRoots.Units;
    using DotNetRoots;

    /// <summary>
    /// Interaction logic for SetParameters.xaml
    /// </summary>
    public partial class SetParameters : Window
    {
        #region Public fields
        /// <summary>
        /// Result codes returned by DoModal: IDOK when the OK button closes the window, IDCANCEL on
        /// every other close path.
        /// </summary>
        public static int IDOK = 1;
        public static int IDCANCEL = -1;
        #endregion

        #region Private fileds
        private AstorBase astBase;
        private int returnValue;
        private DataTable WashersNutsTable;
        #endregion

        /// <summary>
        /// Formats diameter values for display; it must be assigned before a grade is selected,
        /// because cboWNGrade_SelectionChanged calls GetUnit on it for every diameter row.
        /// </summary>
        public UnitsSet unitSet;

        #region WPF Form constructor, destructor, and load
        public SetParameters()
        {
            InitializeComponent();
            // The same AstorBase instance serves every list query in this dialog.
            astBase = AstorBase.Instance;
            LoadSetType();
            WashersNutsTable = astBase.GetSetNutsBoltsTable();
            // Preloads the type list for set value 1, so cboWNTypes has items before the user
            // picks a set.
            LoadNutsWashersType(1);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The close button and drag border come from the custom window template, so they can
            // only be found by name once the window has loaded, and each is wired only if the
            // template defines it.
            Button closeButton = this.Template.FindName("BnClose", this) as Button;

            if (closeButton != null)
            {
                closeButton.Click += new RoutedEventHandler(CloseClick);
            }

            Border titleBar = this.Template.FindName("DummyTitleBar", this) as Border;

            if (titleBar != null)
            {
                titleBar.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
            }
        }

        private void TitleBarDrag(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region public methods
        public int DoModal()
        {
            // Presets IDCANCEL so that closing through the template close button reports a cancel;
            // ShowDialog blocks until Close is called, and the handler that closed the window
            // decides the returned value.
            this.returnValue = IDCANCEL;
            this.ShowDialog();
            return this.returnValue;
        } 
        #endregion

        #region Private Methods
        private void LoadSetType()
        {
            string valueColumnName;
            string displayColumnName;
            DataTable dt = astBase.getWashersNutTypeTable(out valueColumnName, out displayColumnName);

            if (dt != null)
            {
                // The combo shows the display column while SelectedValue returns the value column,
                // which the other handlers convert to an int set key.
                cboSet.ItemsSource = dt.DefaultView;
                cboSet.DisplayMemberPath = displayColumnName;
                cboSet.SelectedValuePath = valueColumnName;
            }
        }

        public void LoadNutsWashersType(int type)
        {
            string valueColumnName;
            string displayColumnName;
            DataTable dt = astBase.getWashersOrNutTable(type, out displayColumnName, out valueColumnName);

            if (dt != null)
            {
                cboWNTypes.ItemsSource = dt.DefaultView;
                cboWNTypes.DisplayMemberPath = displayColumnName;
                cboWNTypes.SelectedValuePath = valueColumnName;
            }
        }

        private void LoadDiameters()
        {
            string valueColumnName;
            string displayColumnName;
            DataTable dt = astBase.getDiameters(out valueColumnName, out displayColumnName);

            if (dt != null)
            {
                // Adds a string column named Display and fills it, row by row, with each raw value
                // formatted by the DIMENSION unit; the combo shows the formatted text while
                // SelectedValue keeps the raw number.
                DataColumn dataColumn = new DataColumn();

                dataColumn.DataType = System.Type.GetType("System.String");

                displayColumnName = "Display";

                dataColumn.ColumnName = displayColumnName;
                dt.Columns.Add(dataColumn);

                double val;
                string display;

                foreach (DataRow dr in dt.Rows)
                {
                    val = Convert.ToDouble(dr[valueColumnName]);

                    display = unitSet.GetUnit(Unit.eUnitType.DIMENSION).GetDisplayString(val, false, false, false, false, ' ');
                    dr[displayColumnName] = display;
                }

                cboWNDiameter.ItemsSource = dt.DefaultView;
                cboWNDiameter.DisplayMemberPath = displayColumnName;
                cboWNDiameter.SelectedValuePath = valueColumnName;
            }
        }
        #endregion

        private void cboSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboSet.SelectedIndex != -1)
            {
                // The selected set value serves twice: here as the type argument for the type
                // list, and later as the set key in the grade and diameter queries.
                int ind = Convert.ToInt32(cboSet.SelectedValue);
                LoadNutsWashersType(ind);
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Sets IDOK before closing, so that DoModal, resuming after ShowDialog, returns it.
            this.returnValue = IDOK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.returnValue = IDCANCEL;
            this.Close();
        }

        private void cboWNTypes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboWNTypes.SelectedIndex != -1)
            {
                // Reads the selected row's value column directly. That value is the type name,
                // which is passed with the current set value to fetch the grades.
                DataRowView drv = cboWNTypes.Items[cboWNTypes.SelectedIndex] as DataRowView;
                string name = drv[cboWNTypes.SelectedValuePath].ToString();

                string columnGrade;
                DataTable grade = astBase.GetSetNutsBoltsGradeCol(name,Convert.ToInt32(cboSet.SelectedValue), out columnGrade);
                cboWNGrade.ItemsSource = grade.DefaultView;
                cboWNGrade.DisplayMemberPath = columnGrade;
                // The grade column serves as both display and value, so the selected grade is the
                // shown text.
                cboWNGrade.SelectedValuePath = columnGrade;
            }
        }

        private void cboWNGrade_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboWNGrade.SelectedIndex != -1 && cboWNTypes.SelectedIndex != -1)
            {              
                // Runs only while a type is still selected; a grade selection with no type selected
                // is ignored.
                DataRowView drv = cboWNTypes.Items[cboWNTypes.SelectedIndex] as DataRowView;
                string wnType = drv[cboWNTypes.SelectedValuePath].ToString();

                DataRowView drv1 = cboWNGrade.Items[cboWNGrade.SelectedIndex] as DataRowView;
                string grade = drv1[cboWNGrade.SelectedValuePath].ToString();                

                string columnDiam;
                // Diameters depend on type name, set value and grade together. The returned table
                // gets a Display column formatted the same way as in LoadDiameters, and its raw
                // column stays the selected value.
                DataTable diam = astBase.GetSetNutsBoltsDiamCol(wnType, Convert.ToInt32(cboSet.SelectedValue),grade, out columnDiam);

                if (diam != null)
                {
                    DataColumn dataColumn = new DataColumn();

                    dataColumn.DataType = System.Type.GetType("System.String");

                    string displayColumnName = "Display";

                    dataColumn.ColumnName = displayColumnName;
                    diam.Columns.Add(dataColumn);

                    double val;
                    string display;

                    foreach (DataRow dr in diam.Rows)
                    {
                        val = Convert.ToDouble(dr[columnDiam]);

                        display = unitSet.GetUnit(Unit.eUnitType.DIMENSION).GetDisplayString(val, false, false, false, false, ' ');
                        dr[displayColumnName] = display;
                    }

                    cboWNDiameter.ItemsSource = diam.DefaultView;
                    cboWNDiameter.DisplayMemberPath = displayColumnName;
                    cboWNDiameter.SelectedValuePath = columnDiam;
                }
            }
        }
    }
}
