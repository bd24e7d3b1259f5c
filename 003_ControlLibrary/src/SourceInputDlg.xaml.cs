/*
 * A modal WPF dialog whose code-behind handles only window chrome and the result code. At load it
 * wires the templated close button and drag border if the template defines them. DoModal presets
 * IDCANCEL and blocks in ShowDialog. Only buttonOK_Click changes the result to IDOK before
 * closing, so Cancel and the template close button both return IDCANCEL.
 */
namespace ControlLibrary
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DotNetRoots.DatabaseAccess;
    using DotNetRoots.Read3Dfrom2D;
    using DotNetRoots.Units;
    using DotNetRoots;

    /// <summary>
    /// Interaction logic for SourceInputDlg.xaml
    /// </summary>
    public partial class SourceInputDlg : Window
    {
        #region Public fields
        public static int IDOK = 1;
        public static int IDCANCEL = -1;
        #endregion

        #region Private fileds
        private int returnValue;        
        #endregion
       
        #region WPF Form constructor, destructor, and load
        public SourceInputDlg()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The named elements exist only in the window template, so this lookup happens after
            // load.
            Button closeButton = this.Template.FindName("BnClose", this) as Button;

            if (closeButton != null)
            {
                closeButton.Click += new RoutedEventHandler(CloseClick);
            }

            Border titleBar = this.Template.FindName("DummyTitleBar", this) as Border;

            if (titleBar != null)
            {
                titleBar.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
            }
        }

        private void TitleBarDrag(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region public methods
        public int DoModal()
        {
            // The preset value is what DoModal returns when no button handler changes it.
            this.returnValue = IDCANCEL;
            this.ShowDialog();
            return this.returnValue;
        } 
        #endregion        

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.returnValue = IDOK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.returnValue = IDCANCEL;
            this.Close();
        }
    }
}
