using System.Windows.Controls;

namespace ControlLibrary
{
    public class WindowAE : UserControl
    {
    }
}
