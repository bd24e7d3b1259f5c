/*
 * A tree view item that holds a property group name and, once loaded, takes the
 * DefaultsMasterGroupTreeStyle resource as its style.
 */
namespace ControlLibrary
{
  using System.Windows;
  using System.Windows.Controls;
  using DotNetRoots.DatabaseAccess;

  public class DefaultsTreeViewItemGroup : TreeViewItem
  {
    string propertyGroup = string.Empty;
    public string PropertyGroup
    {
      get { return propertyGroup; }
      set { propertyGroup = value; }
    }

    public DefaultsTreeViewItemGroup()
    {
      this.Loaded += new RoutedEventHandler(DefaultsTreeViewItemGroup_Loaded);
    }

    private void DefaultsTreeViewItemGroup_Loaded(object sender, RoutedEventArgs e)
    {
      // FindResource throws if the key cannot be found, and the as cast gives null if the resource
      // is not a Style.
      Style = FindResource("DefaultsMasterGroupTreeStyle") as Style;
      e.Handled = true;
    }
  }
}
