using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// WPF Tree View Item class.
    /// </summary>
    public partial class WPFTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// The default constructor is required by XAML; the constructor that takes a name, a tree
        /// and a type is defined in another part of this class.
        /// </summary>
        public WPFTreeViewItem()
        {
        }
    }
}
