/*
 * Lets the user pick a profile section through three cascading menus (group, class, section) plus
 * a history menu of earlier picks. Construction caches group names and preferred groups and
 * classes from the database, fills the group menu, then splits the current section string into its
 * three names to fill the class and section menus. Every menu item routes clicks to one handler,
 * which rebuilds the menus below the clicked level, derives the new section string and records
 * history. Setting SectionString refreshes the edit box and raises SectionStringChanged only when
 * the value differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DotNetRoots.DatabaseAccess;
using ControlLibrary.Properties;

namespace ControlLibrary
{
	/// <summary>
	/// Interaction logic for DefaultsSectionControl.xaml
	/// </summary>
	public partial class DefaultsSectionControl : UserControl
	{
		private struct TableNames
		{
			public static readonly string PrefSizeProfiles = "PreferredSizesProfiles";
			public static readonly string PrefSizeItems = "PreferredSizesItems";
			public static readonly string SectionGroup = "ProfileSubtypes";
			public static readonly string SectionClass = "ProfileMasterTable";
		}

		private struct ColumnNames
		{
			public static readonly string PSProf_Selected = "Selected";
			public static readonly string PSProf_ID = "ID";

			public static readonly string PSItems_ProfileID = "ProfileID";
			public static readonly string PSItems_TableID = "TableID";
			public static readonly string PSItems_TypeID = "TypeID";
			public static readonly string PSItems_KeyValue = "KeyValue";

			public static readonly string SecGrp_SubtypeName = "SubtypeName";
			public static readonly string SecGrp_Description = "Description";

			public static readonly string MSecTbl_SubTypeName = "SubTypeName";
			public static readonly string MSecTbl_TypeName = "TypeName";
			public static readonly string MSecTbl_RunName = "RunName";
			public static readonly string MSecTbl_TableName = "TableName";

			public static readonly string SecTbl_SectionName = "SectionName"; // Steel_Database
			public static readonly string SecTbl_StandardName = "StandardName"; // GB_UB
		}

		/// <summary>
		/// Stored in each menu item's Tag so the shared click handler knows which level was
		/// clicked.
		/// </summary>
		private enum MenuTag { Group, Class, Section, History }
		/// <summary>
		/// Class rows, filtered by subtype to build the class menu and by run name to find a
		/// class's section table.
		/// </summary>
		private DataTable _masterSectionTable;

		private string _sectionString = string.Empty;
		public string SectionString
		{
			get { return _sectionString; }
			set 
			{
				// The edit box is refreshed on every assignment, but listeners hear only of real
				// changes; the event data is built from the old and new strings.
				string oldValue = _sectionString;
				_sectionString = value;
				editSection.Text = _sectionString;
				if (oldValue != value)
				{
					PropertyChangedEventArgs data = new PropertyChangedEventArgs(SectionString.ToString(), oldValue, value);
					OnSectionStringChanged(this, data);
				}
			}
		}

		/// <summary>
		/// Entries are class\section strings; the list keeps the history menu free of duplicates.
		/// </summary>
		List<string> _listHistory = new List<string>();
		AstorProfiles _extAstProfiles = AstorProfiles.Instance;
		AstorCurrentAddIn _extAstAddin = AstorCurrentAddIn.Instance;

		/// <summary>
		/// Maps group subtype keys to display descriptions; GetGroupKeyFromRunName searches it in
		/// reverse.
		/// </summary>
		Dictionary<string, string> _mapSectionGroup = new Dictionary<string, string>();
		/// <summary>
		/// Group and class keys from the selected preferred-size profiles, kept unique and sorted.
		/// </summary>
		List<string> _listPreffGroups = new List<string>();
		List<string> _listPreffClass = new List<string>();

		public delegate void PropertyChangedHandler(object sender, PropertyChangedEventArgs data);
		public event  PropertyChangedHandler SectionStringChanged;

		protected void OnSectionStringChanged(object sender, PropertyChangedEventArgs data) 
		{
			if (SectionStringChanged != null)
				SectionStringChanged(sender, data);
		}

		#region Languages

		// Languages
		private string IDS_ALL = "IDS_ALL";
		private string IDS_DBERROR = "IDS_DBERROR";

		/// <summary>
		/// The parameterless constructor skips this, leaving the key names as the displayed text.
		/// </summary>
		private void InitializePrompts()
		{
			// Languages
			IDS_ALL = "All";
			IDS_DBERROR = "A database inconsistency has been encountered. Please restart Defaults Editor; if problem persists, please restart Welvidex Advance Manager";
		}
		#endregion

		//hide empty constructor
		private DefaultsSectionControl()
		{
			// Sets no prompts and fills no group menu, and builds the other menus from the empty
			// default section string.
			InitializeComponent();
			InitializeSectionCache();
			InitializeSectionEditor();
			UpdateHistory();
		}	
		
		/// <summary>
		/// Public constructor
		/// </summary>
		public DefaultsSectionControl(string sectionString)
		{
			InitializeComponent();
			// Assigned to the field, not the property, so construction raises no change event. The
			// order below matters: the cache must exist before menus are filled, and UpdateHistory
			// reads the headers the editor sets.
			_sectionString = sectionString;
			InitializePrompts();
			InitializeSectionCache();
			FillGroupSection();
			InitializeSectionEditor();
			UpdateHistory();
		}

		private void InitializeSectionCache()
		{
			// Runs only while the group map is empty, so a second call reuses the cached lists.
			if (_mapSectionGroup.Count == 0)
			{
				// read group
				DataTable tableGrp = _extAstProfiles.getSectionsTable(TableNames.SectionGroup);
				_masterSectionTable = _extAstProfiles.getSectionsTable(TableNames.SectionClass);

				DataRow rowGrp = null;
				DataRowCollection rowsGrp = tableGrp.Rows;

				for (int i = 0, indGrp = rowsGrp.Count; i < indGrp; i++)
				{
					rowGrp = rowsGrp[i];
					string keyGrp = rowGrp[ColumnNames.SecGrp_SubtypeName] as string;
					string nameGrp = rowGrp[ColumnNames.SecGrp_Description] as string;
					// Dictionary.Add throws if two rows share a subtype key.
					_mapSectionGroup.Add(keyGrp, nameGrp);
				}

				// read prefs (1 profile only)
				string CondPerf = string.Format(Settings.Default._SQL_Clause_NmEq, ColumnNames.PSProf_Selected, true.ToString());
				// Selects profiles whose Selected column is true, then joins one ProfileID
				// condition per profile with OR to read all their items.
				string Sqlout = string.Format(Settings.Default._SQL_Select_Clause,TableNames.PrefSizeProfiles, CondPerf);
				DataTable tablePref = ((DatabaseAccessBasis)_extAstAddin).ReadTable(TableNames.PrefSizeProfiles, Sqlout);

				string strCondID = string.Empty;
				foreach (DataRow rowPref in tablePref.Rows)
				{
					if (strCondID != string.Empty)
						strCondID += " OR ";

					string prefID = rowPref[ColumnNames.PSProf_ID].ToString();
					strCondID += string.Format(Settings.Default._SQL_Clause_NmEq, ColumnNames.PSItems_ProfileID, prefID);
				}

				string Sql = string.Format(Settings.Default._SQL_Select_Clause, TableNames.PrefSizeItems, strCondID);
				DataTable tableItemsPref = ((DatabaseAccessBasis)_extAstAddin).ReadTable(TableNames.PrefSizeItems, Sql);

				// Items with these table and type ids give class keys; those picked in the next
				// loop give group keys.
				DataRow[] rowsWithSections = tableItemsPref.Select(ColumnNames.PSItems_TableID + " = 1 AND " + ColumnNames.PSItems_TypeID + " = 1");
				foreach (DataRow rowItemsPref in tableItemsPref.Select(ColumnNames.PSItems_TableID + " = 22 AND " + ColumnNames.PSItems_TypeID + " = 21"))
				{
					string keyGrp = rowItemsPref[ColumnNames.PSItems_KeyValue].ToString();
					if (!_listPreffGroups.Contains(keyGrp))
						_listPreffGroups.Add(keyGrp);
				}
				
				for (int i = 0; i < rowsWithSections.Length; i++)
				{
					string keyClass = rowsWithSections[i][ColumnNames.PSItems_KeyValue].ToString();
					if (!_listPreffClass.Contains(keyClass))
						_listPreffClass.Add(keyClass);
				}

				_listPreffGroups.Sort();
				_listPreffClass.Sort();
			}
		}

		private void InitializeSectionEditor()
		{
			// Only the class and section menus are rebuilt; the group menu stays as
			// FillGroupSection left it.
			menuSectionClass.Items.Clear();
			menuSection.Items.Clear();

			string sectionGroup;
			string sectionClass;
			string section;
			_extAstProfiles.getSectionName(_sectionString, out sectionGroup, out sectionClass, out section);

			string sectionSubTypeKey = string.Empty;

			// If any name is empty or the group is unknown, the method returns with the class and
			// section menus empty.
			if (sectionGroup != string.Empty && sectionClass != string.Empty && section != string.Empty)
			{
				if (!GetGroupKeyFromRunName(sectionGroup, ref sectionSubTypeKey))
					return;
				menuSectionGroup.Header = sectionGroup;
			}
			else
				return;
			string sectionTableClass = FillClassSection(sectionSubTypeKey, sectionClass);
			FillSection(sectionTableClass, section);
		}

		/// <summary>
		/// Read preferred section prefs
		/// </summary>
		/// <returns></returns>
		private void FillGroupSection()
		{
			menuSectionGroup.Items.Clear();
			MenuItem menuGroupAll = null;

			// With no preferred groups every group goes straight under the group menu; otherwise
			// preferred groups come first and an All submenu holds the full sorted list.
			if (_listPreffGroups.Count == 0)
			{
				menuGroupAll = menuSectionGroup;
			}
			else
			{
				for (int ind = 0; ind < _listPreffGroups.Count; ind++)
				{
					string key = _listPreffGroups[ind];
					string name = _mapSectionGroup[key];
					
					menuSectionGroup.Items.Add(NewMenuItem(name, MenuTag.Group));
				}
				menuSectionGroup.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));

				menuGroupAll = NewMenuItem(IDS_ALL, MenuTag.Group);
				menuSectionGroup.Items.Add(menuGroupAll);
			}

			List<string> listAll = _mapSectionGroup.Values.ToList<string>();
			listAll.Sort();
			for (int ind = 0; ind < listAll.Count; ind++)
			{
				menuGroupAll.Items.Add(NewMenuItem(listAll[ind], MenuTag.Group));
			}
		}

		private string FillClassSection(string keyGroup, string sectionClassName)
		{
			MenuItem menuClassAll = null;

			// Same layout as groups, limited to the given group's classes; if none of them is
			// preferred, the full list goes directly into the menu. Items are only added here, so
			// callers clear the menu first.
			if (_listPreffClass.Count == 0)
			{
				menuClassAll = menuSectionClass;
			}
			else
			{
				DataRow row = null;
				DataRow[] rows = _masterSectionTable.Select(string.Format(Settings.Default._SQL_Clause_StrEq, ColumnNames.MSecTbl_SubTypeName, keyGroup));
				for (int ind = 0, ind2 = rows.Length; ind < ind2; ind++)
				{
					row = rows[ind];
					string key = row[ColumnNames.MSecTbl_TypeName].ToString();
					if (_listPreffClass.Contains(key))
					{
						string name = row[ColumnNames.MSecTbl_RunName].ToString();
						menuSectionClass.Items.Add(NewMenuItem(name, MenuTag.Class));
					}
				}
				
				if(menuSectionClass.Items.IsEmpty)
					menuClassAll = menuSectionClass;
				else
				{
					menuClassAll = NewMenuItem(IDS_ALL, MenuTag.Class);
					menuSectionClass.Items.Add(menuClassAll);
				}
			}
						
			string sectionTableClass = string.Empty;
			DataRow[] rowsClass = _masterSectionTable.Select(string.Format(Settings.Default._SQL_Clause_StrEq, ColumnNames.MSecTbl_SubTypeName, keyGroup), ColumnNames.MSecTbl_RunName + " ASC");
			for (int ind = 0; ind < rowsClass.Length; ind++)
			{
				DataRow row = rowsClass[ind];
				string name = row[ColumnNames.MSecTbl_RunName] as string;
				menuClassAll.Items.Add(NewMenuItem(name, MenuTag.Class));

				// An empty class name selects the first class in run-name order: with classes A
				// and B and no name, the header becomes A and A's table name is returned. With no
				// match the result is empty and the header keeps its old text.
				if (name == sectionClassName || (sectionClassName == string.Empty && ind == 0))
				{
					menuSectionClass.Header = name;
					sectionTableClass = row[ColumnNames.MSecTbl_TableName] as string;
				}
			}
			return sectionTableClass;
		}

		private void FillSection(string tableName, string sectionName)
		{
			System.Data.DataTable profileSectionTable = _extAstProfiles.getSectionsTable(tableName);
			System.Data.DataRow[] rowsSec = profileSectionTable.Select(string.Empty, ColumnNames.SecTbl_StandardName + " ASC");

			for (int ind = 0; ind < rowsSec.Length; ind++)
			{
				DataRow row = rowsSec[ind];
				string name = row[ColumnNames.SecTbl_StandardName] as string;
				menuSection.Items.Add(NewMenuItem(name, MenuTag.Section));
				// Same selection rule as for classes, applied to standard names.
				if (name == sectionName ||(sectionName == string.Empty && ind == 0))
					menuSection.Header = name;
			}
		}


		private bool GetGroupKeyFromRunName(string sectionSubTypeName, ref string sectionSubTypeKey)
		{
			// Reverse lookup from description to key; if several keys share a description, the
			// first enumerated wins. An unknown name shows the database error and returns false.
			if (_mapSectionGroup.ContainsValue(sectionSubTypeName))
			{
				foreach (KeyValuePair<string, string> keyValue in _mapSectionGroup)
				{
					if (keyValue.Value == sectionSubTypeName)
					{
						sectionSubTypeKey = keyValue.Key;
						return true;
					}
				}
			}

			BridetraMessageBox.Show(IDS_DBERROR, "", MessageBoxImage.Information);
			return false;
		}
		
		private MenuItem NewMenuItem(string header, MenuTag tag)
		{
			MenuItem menuGroup = new MenuItem();
			menuGroup.Header = header;
			// FindResource throws if the style is missing.
			menuGroup.Style = FindResource("MenuItemBreadcrumbStyle") as Style;
			menuGroup.Tag = tag;
			menuGroup.Click += new RoutedEventHandler(menuItem_Click);
			return menuGroup;
		}

		private void UpdateHistory() 
		{
			// Joins class and section headers with a backslash; a history click splits the entry
			// and ignores it unless exactly two parts result, so names containing a backslash
			// cannot be restored.
			string sectionFullName = menuSectionClass.Header.ToString() + "\\" + menuSection.Header.ToString();
			if (!_listHistory.Contains(sectionFullName)) 
			{
				_listHistory.Add(sectionFullName);
				menuHistory.Items.Add(NewMenuItem(sectionFullName, MenuTag.History));
			}
		}

		private string GetSectionFromStandard(string standardName, string tableName)
		{
			DataTable sectionTable = _extAstProfiles.getSectionsTable(tableName);
			// Single quotes are doubled for the DataTable.Select expression, so A'B is matched as
			// 'A''B'; null is treated as empty.
			string strRow = ColumnNames.SecTbl_StandardName + " = '" + (standardName ?? string.Empty).Replace("'", "''") + "'";
			DataRow[] rows = sectionTable.Select(strRow);
			// Only the first matching row is used; no match yields an empty string.
			if (rows.Length != 0)
				return rows[0][ColumnNames.SecTbl_SectionName] as string;

			return string.Empty;
		}

		private void menuItem_Click(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			// Items with children, such as an All submenu, only open their submenu and are not
			// selections.
			if (menuItem == null || menuItem.Items.Count != 0)
				return;

			MenuTag tag = (MenuTag)menuItem.Tag;

			switch (tag)
			{
				case MenuTag.Group:
					{
						string groupHeader = menuItem.Header as string;
						menuSectionGroup.Header = groupHeader;

						string sectionSubTypeKey = string.Empty;
						// A group change rebuilds both lower menus and falls back to the group's
						// first class and first section.
						if (!GetGroupKeyFromRunName(groupHeader, ref sectionSubTypeKey))
							return;

						menuSectionClass.Items.Clear();
						menuSection.Items.Clear();

						string tableClass = FillClassSection(sectionSubTypeKey, string.Empty);
						FillSection(tableClass, string.Empty);

						string section = GetSectionFromStandard(menuSection.Header.ToString(), tableClass);
						SectionString = _extAstProfiles.getSectionInternalName(menuSectionClass.Header.ToString(),
																		section);
					}
					break;
				case MenuTag.Class:
					{
						string classHeader = menuItem.Header as string;
						menuSectionClass.Header = classHeader;

						menuSection.Items.Clear();
						DataRow[] rows = _masterSectionTable.Select(string.Format(Settings.Default._SQL_Clause_StrEq, ColumnNames.MSecTbl_RunName, classHeader));
						// The class name must match exactly one row; otherwise the error is shown
						// and the method returns before SectionString and history change.
						if (rows.Length != 1)
						{
							BridetraMessageBox.Show(IDS_DBERROR, "", MessageBoxImage.Information);
							return;
						}

						DataRow row = rows[0];
						string tableClass = row[ColumnNames.MSecTbl_TableName] as string;

						FillSection(tableClass, string.Empty);

						string section = GetSectionFromStandard(menuSection.Header.ToString(), tableClass);
						SectionString = _extAstProfiles.getSectionInternalName(menuSectionClass.Header.ToString(),
																		section);
					}
					break;
				case MenuTag.Section:
					{
						menuSection.Header = menuItem.Header;
						string sectionStandard = menuItem.Header.ToString();

						// The current class header locates the section table so the clicked
						// standard name can be mapped to its section name.
						DataRow[] rows = _masterSectionTable.Select(string.Format(Settings.Default._SQL_Clause_StrEq, ColumnNames.MSecTbl_RunName, menuSectionClass.Header));
						if (rows.Length != 1)
						{
							BridetraMessageBox.Show(IDS_DBERROR, "", MessageBoxImage.Information);
							return;
						}

						DataRow row = rows[0];
						string tableClass = row[ColumnNames.MSecTbl_TableName] as string;

						sectionStandard = GetSectionFromStandard(sectionStandard, tableClass);
						SectionString = _extAstProfiles.getSectionInternalName(menuSectionClass.Header.ToString(),
																		sectionStandard);
					}
					break;
				case MenuTag.History:
					{
						// read group and class
						string groupClassStrings = menuItem.Header.ToString();
						string[] groupClassStringsArray = groupClassStrings.Split('\\');
						if (groupClassStringsArray.Length != 2)
							return;

						// read group section
						DataRow[] rows = _masterSectionTable.Select(string.Format(Settings.Default._SQL_Clause_StrEq, ColumnNames.MSecTbl_RunName, groupClassStringsArray[0]));
						// The first part of the history entry is a class run name and must match
						// exactly one class row.
						if (rows.Length != 1)
						{
							BridetraMessageBox.Show(IDS_DBERROR, "", MessageBoxImage.Information);
							return;
						}

						DataRow row = rows[0];
						string tableClass = row[ColumnNames.MSecTbl_TableName] as string;

						// update
						string standardName = GetSectionFromStandard(groupClassStringsArray[1], tableClass);
						SectionString = _extAstProfiles.getSectionInternalName(groupClassStringsArray[0],
																		standardName);
						// Must follow the assignment, since it parses the new section string to
						// rebuild the class and section menus.
						InitializeSectionEditor();
					}
					break;
			}

			// Reached only when a branch completes; early returns leave history unchanged.
			UpdateHistory();
		}

		/// <summary>
		/// Double-clicks on the section menu have no effect.
		/// </summary>
		private void menuSection_DoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		private void editSection_KeyUp(object sender, KeyEventArgs e)
		{
			
		}
	}
}
