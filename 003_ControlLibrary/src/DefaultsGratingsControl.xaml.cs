/*
 * A breadcrumb picker for a grating, stored as a class name and a type name joined by _separator.
 * The public constructor parses the incoming string and uses the settings key to choose the
 * standard or variable master table. It then builds the class menu, listing preferred-size classes
 * directly and every class under an "All" submenu, and fills the type menu. Picking a class, a
 * type or a history entry refills the type menu and adds "class\type" to the history. It also
 * writes ClassName + _separator + Name to GratingString, which raises GratingStringChanged only
 * when the value changes.
 */
namespace ControlLibrary
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using DotNetRoots.DatabaseAccess;

  public partial class DefaultsGratingsControl : UserControl
  {
    /// <summary>
    /// Stored in each generated MenuItem's Tag and read back in MenuItem_Click to tell which menu
    /// was clicked.
    /// </summary>
    enum MenuTags { GratingsClass, GratingsType, GratingsHistory };

    ////Internal constants
    internal static readonly string _separator = "#@§@#";

    // external 
    AstorGratings _extAstorGratings = AstorGratings.Instance;
    AstorCurrentAddIn _extAstAddin = AstorCurrentAddIn.Instance;

    // data
    string _gratingString = string.Empty;
       
    /// <summary>
    /// Holds the ClassName and type parsed from the incoming string; both stay empty unless the
    /// string splits into exactly two parts.
    /// </summary>
    string _gratingClass = string.Empty;
    string _gratingType = string.Empty;
    /// <summary>
    /// Must be set before FillBreadcrumbControl, because it selects both the master table and the
    /// preferred-size type filter.
    /// </summary>
    private bool _isStandard;
    /// <summary>
    /// Master rows with ClassName, ClassRunName and TableName columns; loaded by
    /// FillBreadcrumbControl and queried by FillGratingType, so that order is required.
    /// </summary>
    DataTable _masterTable;
    
    /// <summary>
    /// Mirrors the entries of menuHistory so the same "class\type" pair is added only once.
    /// </summary>
    List<string> _historyList = new List<string>();

    #region public stuff
    public string GratingString
    {
      get { return _gratingString; }
      set
      {
        string oldStringValue = _gratingString;
        _gratingString = value;
        if (oldStringValue != value)
        {
          PropertyChangedEventArgs args = new PropertyChangedEventArgs(GratingString.ToString(), oldStringValue, value);
          OnGratingStringChanged(this, args);
        }
      }
    }

    public delegate void PropertyChangedHandler(object sender, PropertyChangedEventArgs args);

    public event PropertyChangedHandler GratingStringChanged;
    protected void OnGratingStringChanged(object sender, PropertyChangedEventArgs args)
    {
      if (GratingStringChanged != null)
      {
        GratingStringChanged(sender, args);
      }
    }    
    #endregion
        
    #region private methods
    //constructors
    private DefaultsGratingsControl()
    {
      InitializeComponent();

      // Runs with _isStandard false and no parsed class, so the variable table is used and no
      // class header is chosen.
      FillBreadcrumbControl();
    }

    public DefaultsGratingsControl(string settingsKey, string value)
    {
      InitializeComponent();

      // The field is assigned directly, so no change event fires for the incoming value.
      _gratingString = value;
      menuHistory.Items.Clear();
      ParseGratingString();
      SetStandardOrVariable(settingsKey);
      FillBreadcrumbControl();
      // Uses the class header chosen in FillBreadcrumbControl, or the existing header if no
      // ClassName matched. It runs before anyone can subscribe, so the string it normalises raises
      // no observed event.
      FillGratingType(gratingsClass.Header.ToString(), _gratingType);
    }

    //Create new MenuItem
    MenuItem GenerateNewMenuItem(string header, MenuTags type)
    {
      MenuItem item = new MenuItem() { Header = header, Style = FindResource("MenuItemBreadcrumbStyle") as Style, Tag = type};
      item.Click += new RoutedEventHandler(MenuItem_Click);
      return item;
    }

    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
      MenuItem selectedItem = sender as MenuItem;
      
      // Parent items such as "All" only open their submenu; only leaf items act.
      if (selectedItem.HasItems) return;
      
      MenuTags tag = (MenuTags)selectedItem.Tag;
      switch (tag)
      {
        default:
          return;
         
        case MenuTags.GratingsClass:        
          {
            string gratingClass = selectedItem.Header.ToString();
            gratingsClass.Header=gratingClass;
            // An empty type makes FillGratingType pick the first row of the class's type table.
            FillGratingType(gratingClass, string.Empty);
            return;
          }
        case MenuTags.GratingsType:
          {            
            string gratingType = selectedItem.Header.ToString();
            gratingsType.Header = gratingType;
            FillGratingType(gratingsClass.Header.ToString(), gratingType);
            return;
          }
        case MenuTags.GratingsHistory:                      
          FillControlFromHistory(selectedItem);
          return;
      }    
    }

    private void FillControlFromHistory(MenuItem menuItem)
    {
      string itemString = menuItem.Header.ToString();
      // History headers have the form "C\T"; a run name containing a backslash gives more than two
      // parts, and the entry is ignored.
      string[] strings = itemString.Split('\\');
      if (strings.Length != 2) return;
      string gratingClass = strings[0];
      string gratingType = strings[1];

      FillGratingType(gratingClass, gratingType);
      gratingsClass.Header = gratingClass;
    }

    private void AddCurrentToHistory()
    {
      // Uses the headers just set by FillGratingType, so the entry shows run names, not database
      // names.
      string currentItem = gratingsClass.Header.ToString() + @"\" + gratingsType.Header.ToString();
      if (!_historyList.Contains(currentItem))
      {
        menuHistory.Items.Add(GenerateNewMenuItem(currentItem, MenuTags.GratingsHistory));
        _historyList.Add(currentItem);
      }
    }

    private void ParseGratingString()
    {
      string[] newString = new string[] { _separator };
      // For example, "C#@§@#T" gives C and T. "C#@§@#" gives one part, so both fields keep their
      // earlier values.
      string[] strings = _gratingString.Split(newString, StringSplitOptions.RemoveEmptyEntries);

      if (strings.Length != 2)
        return;
      _gratingClass = strings[0];
      _gratingType = strings[1];
    }

    private void SetStandardOrVariable(string settingsKey)
    {
      // Case-insensitive substring test; once set to true it is never reset.
      if (settingsKey.ToLower().Contains("standard"))
      {
        _isStandard = true;
      }
      
    }

    private void FillBreadcrumbControl()
    {
      gratingsClass.Items.Clear();

      string tableKey = _isStandard ? "GratingStandardMaster" : "GratingVariableMaster";
      _masterTable = _extAstorGratings.getGratingsTable(tableKey);
      List<string> lst = GetGratingsPrefferedSizes();

      MenuItem allItem = null;
      if (lst.Count == 0)
      {
        // With no preferred sizes there is no "All" submenu: every class goes straight into
        // gratingsClass.
        allItem = gratingsClass;
      }
      else
      {
        //All
        allItem = GenerateNewMenuItem("All", MenuTags.GratingsClass);
      }

      foreach (DataRow row in _masterTable.Rows)
      {
        string cn = row["ClassName"].ToString();
        string crn = row["ClassRunName"].ToString();

        MenuItem newItem = GenerateNewMenuItem(crn, MenuTags.GratingsClass);

        // A preferred class needs a second, separate MenuItem for the "All" submenu, since a WPF
        // element can belong to only one items control.
        if (lst.Contains(cn))
        {
          gratingsClass.Items.Add(newItem); //becasue it is another stuct - has to be an extra entry
          newItem = GenerateNewMenuItem(crn, MenuTags.GratingsClass);
        }

        if (cn == _gratingClass)
        {
          // Matched by ClassName but displayed by ClassRunName.
          gratingsClass.Header = crn;
        }

        allItem.Items.Add(newItem);
      }

      if (lst.Count != 0)
        gratingsClass.Items.Add(allItem);
    }

    private void FillGratingType(string gratingClass, string gratingType)
    {
      // The class is matched by run name with a single-quoted filter, so a quote in the name
      // breaks the expression. Zero matches return after the message.
      DataRow[] selectedRow = _masterTable.Select("ClassRunName = '" + gratingClass + "'");
      // With several matches the message is shown but the first row is still used.
      if (selectedRow.Length != 1) MessageBox.Show("Problem?");
      if (selectedRow.Length == 0) return;
      // TableName names the table that lists this class's types.
      string tableKey = selectedRow[0]["TableName"].ToString();
      DataTable collectionTable = _extAstorGratings.getGratingsTable(tableKey);
      gratingsType.Items.Clear();

      DataRow currentRow = null;
      string name = string.Empty;
      int i;
      for (i = 0; i < collectionTable.Rows.Count; i++)
      {
        currentRow = collectionTable.Rows[i];
        string crnn = currentRow["Name"].ToString();
        string crrn = currentRow["RunName"].ToString();
        gratingsType.Items.Add(GenerateNewMenuItem(crrn, MenuTags.GratingsType));
        // && binds tighter than ||: a row matches by Name or RunName, or is the first row when the
        // type is empty. A later match overwrites an earlier one. If nothing matches, the header
        // keeps its old value and name stays empty.
        if (crnn == gratingType || crrn == gratingType || gratingType == string.Empty && i == 0)
        {
          gratingsType.Header = crrn;
          name = crnn;
        }
        
      }

      AddCurrentToHistory();
      string cn = selectedRow[0]["ClassName"].ToString();
      if (name != string.Empty)
      {
        // Database names, not run names, are stored, matching what ParseGratingString reads back.
        string newStr = cn + _separator + name;
        GratingString = newStr; // raise event
      }      
    }

    /// <summary>
    /// Returns the KeyValue of preferred-size items, which FillBreadcrumbControl compares with
    /// ClassName. Selected profile IDs 3 and 7 build "ProfileID = 3 OR ProfileID = 7"; items are
    /// then filtered by TypeID 17 when standard, otherwise 18.
    /// </summary>
    private List<string> GetGratingsPrefferedSizes()
    {
      List<string> supList = new List<string>();
      string standardType = "17";
      string variableType = "18";

      DataTable profiles = _extAstAddin.ReadTable("PreferredSizesProfiles", "SELECT ID FROM PreferredSizesProfiles WHERE Selected = TRUE");

      string whereClause = string.Empty;
      foreach (DataRow profileRow in profiles.Rows)
      {
        if (whereClause != string.Empty) whereClause += " OR ";
        string profileId = profileRow["ID"].ToString();
        whereClause += "ProfileID = " + profileId;
      }

      // With no selected profile no items are queried and the list is empty.
      if (whereClause != string.Empty)
      {
        string strQuery = "SELECT * FROM PreferredSizesItems WHERE " + whereClause;
        DataTable preferredSizesItems = _extAstAddin.ReadTable("PreferredSizesItems", strQuery);

        DataRow[] rows = preferredSizesItems.Select("TypeID = " + (_isStandard ? standardType : variableType));
        foreach (DataRow row in rows)
        {
          supList.Add(row["KeyValue"].ToString());
        }
      }

      return supList;
    }    
    #endregion
  }
}
