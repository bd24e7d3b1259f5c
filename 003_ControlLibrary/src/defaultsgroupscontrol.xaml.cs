using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ControlLibrary.Properties;

namespace ControlLibrary
{
  public partial class DefaultsGroupsControl : UserControl
  {
		/// <summary>
		/// Public constructor
		/// </summary>
		public DefaultsGroupsControl() {
      InitializeComponent();
    }

		/// <summary>
		/// Populates the first layer of the tree view with DefaultsTreeViewItemGroup objects
		/// </summary>
		/// <param name="groupName">The string containing the group's name</param>
    public void InsertGroup(string groupName)
    {
      // The group name is both the match key used by InsertSubGroup and the header that sorting
      // uses, so the two must stay equal.
      DefaultsTreeViewItemGroup treeViewItemGroup = new DefaultsTreeViewItemGroup {PropertyGroup = groupName, Header = groupName};
      MasterTreeView.Items.Add(treeViewItemGroup);
    }

		/// <summary>
		/// Iterates over all of the children in the tree view until the one is found which has as its Header
		/// the groupName parameter, and then inserts a new subgroup as its child
		/// </summary>
		/// <param name="subGroupName">The sub-group's name</param>
		/// <param name="groupName">The group's name</param>
		/// <param name="key">The main key determining the content of the subgroup (for example SKK_KEY)</param>
		public void InsertSubGroup(string subGroupName, string groupName, string key, DefaultsWindow.DefaultDb parentTable)
    {
      // Every top-level item is cast to DefaultsTreeViewItemGroup, so only groups may be added at
      // the first level; if no group matches, the call does nothing.
      foreach (var item in MasterTreeView.Items)
      {
        var defaultsTreeViewItemGroup = item as DefaultsTreeViewItemGroup;
        if (defaultsTreeViewItemGroup.PropertyGroup == groupName)
        {
          foreach (DefaultsTreeViewItemSubGroup treeViewItemGroup in defaultsTreeViewItemGroup.Items)
          {
            if (treeViewItemGroup.PropertyName == subGroupName)
            {
              // A second key for an existing subgroup is merged into its dictionary; adding the
              // same key twice throws from Dictionary.Add.
              treeViewItemGroup.PropertyKeys.Add(key, parentTable);
              return;
            }
          }
          var dict = new Dictionary<string, DefaultsWindow.DefaultDb> {{key, parentTable}};
          var newItem = new DefaultsTreeViewItemSubGroup {PropertyKeys = dict, PropertyName = subGroupName, Header = subGroupName};

          // The handler comes from the DefaultsWindow singleton, so that window must exist before
          // any subgroup is created.
          newItem.Selected += new RoutedEventHandler(DefaultsWindow.Instance.TreeViewSubGroupSelected);
          defaultsTreeViewItemGroup.Items.Add(newItem);
          return;
        }
      }
    }

		/// <summary>
		/// Clears the items of the tree view.
		/// </summary>
    public void ResetControl()
    {
      MasterTreeView.Items.Clear();
    }

		/// <summary>
		/// Sorts the first children of the tree alphabetically.
		/// </summary>
    public void SortTreeViewAlphabetically()
    {
      // Sorting is applied through the item views, so items inserted afterwards are placed in
      // order too; a second call adds the same sort description again.
      MasterTreeView.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));
      foreach (object item in MasterTreeView.Items)
      {
        var defaultsTreeViewItemGroup = item as TreeViewItem;
        defaultsTreeViewItemGroup.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));
      }
    }
  }
}
