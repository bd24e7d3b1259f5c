using System.Windows.Controls;

namespace ControlLibrary
{
    public class TableEditor : UserControl
    {
    }
}
