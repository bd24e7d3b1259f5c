/*
 * A modal dialog that lists tbOptions in a grid with a read-only CompanyName column and a Show
 * checkbox column. The caller sets tbOptions, then calls DoModal, which builds the columns, binds
 * the table, shows the dialog and returns returnValue. On load, named template parts supply the
 * close button and a draggable title area.
 */
namespace ControlLibrary
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Ink;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Animation;
  using DotNetRoots.DatabaseAccess;
  using System.Data;
  using System.Windows.Controls;

  public partial class Options : Window
  {
    public static int IDOK = 1, IDCANCEL = -1;

    public DataTable tbOptions;
    
    int returnValue;    

    public Options()
    {
      InitializeComponent();
    }

    private void InitTable()
    {
      string strCompanyName = "IDS_CONVERTDB_AUTHORS";
      string strCompanyShow = "IDS_CONVERTDB_SHOW";

      grdTable.AutoGenerateColumns = false;

      // Column headers come from prompt strings read by key.
      string sHeader = OleDbReader.ReadPrompt(strCompanyName,OleDbReader.PromptClass.BridetraControl);
      grdTable.Columns.Add(new DataGridTextColumn() 
      { Header = sHeader, Binding = new Binding("CompanyName") });

      // Index 0 is the CompanyName column just added.
      grdTable.Columns[0].IsReadOnly = true;

      string sHeaderShow = OleDbReader.ReadPrompt(strCompanyShow, OleDbReader.PromptClass.BridetraControl);
      grdTable.Columns.Add(new DataGridCheckBoxColumn()
      { Header = sHeaderShow, Binding = new Binding("Show") });

      grdTable.Columns[1].CellStyle = grdTable.FindResource("SingleClickEditing") as Style;

      grdTable.CanUserAddRows = false;
      grdTable.CanUserDeleteRows = false;
      // A DataTable's IListSource list is its default DataView, so checkbox edits write back into
      // tbOptions rows.
      grdTable.ItemsSource = ((System.ComponentModel.IListSource)tbOptions).GetList();    
    }

    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
      // Template parts are looked up by name; a missing part is skipped.
      Button bnClose = this.Template.FindName("BnClose", this) as Button;
      if (bnClose != null) bnClose.Click += new RoutedEventHandler(CloseClick);

      Border dummyTitleBar = this.Template.FindName("DummyTitleBar", this) as Border;
      if (dummyTitleBar != null) dummyTitleBar.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
    }

    private void CloseClick(object sender, RoutedEventArgs e)
    {
      Close();
    }  
    
    private void TitleBarDrag(object sender, MouseButtonEventArgs e)
    {
      // DragMove needs the left button held, which holds inside this MouseLeftButtonDown handler.
      DragMove();
    }

    public int DoModal()
    {
      // Reset before showing, so a cancelled or closed dialog reports IDCANCEL.
      returnValue = IDCANCEL;

      InitTable();

      ShowDialog();

      return returnValue;
    }   

    /// <summary>
    /// Gives an editable cell focus and selection on the first press, before the click is
    /// processed; read-only or editing cells are left alone.
    /// </summary>
    private void DataGridCell_PreviewMouseLeftButtonDown(
    object sender,
    MouseButtonEventArgs e)
    {
      DataGridCell cell = sender as DataGridCell;
      if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
      {
        if (!cell.IsFocused)
        {
          cell.Focus();
        }

        DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
        if (dataGrid != null)
        {
          // In cell selection modes the cell is selected; in full-row mode its row is.
          if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
          {
            if (!cell.IsSelected)
              cell.IsSelected = true;
          }
          else
          {
            DataGridRow row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
            {
              row.IsSelected = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Checks the element itself first, then walks up the visual tree; returns null at the root or
    /// at a parent that is not a UIElement.
    /// </summary>
    static T FindVisualParent<T>(UIElement element) where T : UIElement
    {
      UIElement parent = element;
      while (parent != null)
      {
        T correctlyTyped = parent as T;
        if (correctlyTyped != null)
        {
          return correctlyTyped;
        }

        parent = VisualTreeHelper.GetParent(parent) as UIElement;
      }
      return null;
    }
  }
}
