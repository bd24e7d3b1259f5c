/*
 * A tree view item that holds a property name and a map from string keys to
 * DefaultsWindow.DefaultDb entries, and styles itself with DefaultsSubGroupTreeStyle once loaded.
 */
namespace ControlLibrary
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using DotNetRoots.DatabaseAccess;

  public class DefaultsTreeViewItemSubGroup : TreeViewItem
  {
    /// <summary>
    /// Null until a caller assigns it.
    /// </summary>
    private Dictionary<string, DefaultsWindow.DefaultDb> propertyKeys;
    public Dictionary<string, DefaultsWindow.DefaultDb> PropertyKeys
    {
      get { return propertyKeys; }
      set { propertyKeys = value; }
    }

    string propertyName = string.Empty;
    public string PropertyName
    {
      get { return propertyName; }
      set { propertyName = value; }
    }

    public DefaultsTreeViewItemSubGroup()
    {
      this.Loaded += new RoutedEventHandler(DefaultsTreeViewItemSubGroup_Loaded);
    }

    private void DefaultsTreeViewItemSubGroup_Loaded(object sender, RoutedEventArgs e)
    {
      // FindResource throws if the key is missing.
      Style = FindResource("DefaultsSubGroupTreeStyle") as Style;
      e.Handled = true;
    }
  }
}
