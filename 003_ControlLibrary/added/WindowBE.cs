using System.Windows.Controls;

namespace ControlLibrary
{
    public class WindowBE : UserControl
    {
    }
}
