using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ControlLibrary
{
    /// <summary>
    /// Input Dialog
    /// </summary>
    public partial class InputDialog : Window
    {
        public static int IDOK = 1;
        public static int IDCANCEL = -1;
        private int returnValue;

        /// <summary>
        /// Default Ctor.
        /// </summary>
        public InputDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Window Loaded Event handler - Locates and attaches Caption bar mouse down event handler
        /// for moving the dialog box around in the client area
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // We need to locate CloseBox and Caption Bar controls in the Template as defined in XAML
            Button xb = Template.FindName("BnClose", this) as Button;
            if (xb != null)
                xb.Click += new RoutedEventHandler(CloseClick);
            Border bd = Template.FindName("DummyTitleBar", this) as Border;
            if (bd != null)
                bd.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
        }

        /// <summary>
        /// MouseDow event handler for Movable Caption Bar
        /// </summary>
        private void TitleBarDrag(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the window be moved from a custom title bar; it needs the left mouse
            // button down, which this event guarantees.
            DragMove();
        }

        /// <summary>
        /// Close event handler for Close button
        /// </summary>
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DoModal - Executes Input Dialog as Modal Dialog
        /// </summary>
        public int DoModal()
        {
            // Preset to cancel so closing by the close box or system menu also reports IDCANCEL.
            returnValue = IDCANCEL;
            ShowDialog();
            return returnValue;
        }

        /// <summary>
        /// OK button Click Event handler. On Click event closes Window and sets Dialog rerurn
        /// value to IDOK
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so DoModal, resuming after ShowDialog returns, reports OK.
            returnValue = IDOK;
            Close();
        }

        /// <summary>
        /// Cancel button Click ewvent handler. On Click event closes window and sets dialog return
        /// value to IDCANCEL
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            returnValue = IDCANCEL;
            Close();
        }
    }
}
