using System.Windows.Controls;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// The text box that takes a tree item's place while the item is renamed in place.
    /// </summary>
    public class WPFTextBox : TextBox
    {
    }
}
