/*
 * A modal dialog asking for a new project name. DoModal returns ID_OK only after the OK button or
 * Enter accepted the name; closing by Escape, the template close button or any other way leaves
 * ID_CANCEL. ProjectName is read after DoModal returns.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace ControlLibrary
{
    public partial class WindowNewProject : Window
    {
        private string projectNewWindow = "IDS_NEW_PROJECT";
        private string projectNewProject = "IDS_NEW_NAME";
        private string projectNewOk = "IDS_NEW_OK";

        /// <summary>
        /// Stays empty unless OK is accepted.
        /// </summary>
        private string newProjectName = string.Empty;

        public static readonly int ID_OK = 0;
        public static readonly int ID_CANCEL = -1;
        /// <summary>
        /// Starts as ID_CANCEL and only OkButtonClick changes it, so any close without OK yields
        /// -1.
        /// </summary>
        private int returnValue = -1;

        //////////////////////////////
        // class construction
        //////////////////////////////
        public WindowNewProject()
        {
            this.InitializeComponent();
            this.InitializePrompts();
            EditProject.Focus();
        }

        public int DoModal()
        {
            // ShowDialog blocks until the window closes, so returnValue is final when read.
            ShowDialog();
            return returnValue;
        }

        public string ProjectName
        {
            get
            {
                return newProjectName;
            }
        }

        //////////////////////////////
        // the event gets fired upon the OK button click
        //////////////////////////////
        void OkButtonClick(object sender, RoutedEventArgs e)
        {
            newProjectName = EditProject.Text;
            returnValue = WindowNewProject.ID_OK;
            this.Close();
        }

        private void InitializePrompts()
        {
            Title = OleDbReader.ReadPrompt(projectNewWindow, OleDbReader.PromptClass.BridetraProject);
            TxtProject.Text = OleDbReader.ReadPrompt(projectNewProject, OleDbReader.PromptClass.BridetraProject);
            BnOk.Content = OleDbReader.ReadPrompt(projectNewOk, OleDbReader.PromptClass.BridetraProject);
        }

        /// <summary>
        /// Keeps OK disabled for an empty name, which also blocks Enter from accepting, since
        /// KeyUpFired checks BnOk.IsEnabled.
        /// </summary>
        private void EditProjectChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(EditProject.Text))
            {
                BnOk.IsEnabled = false;
            }
            else
            {
                BnOk.IsEnabled = true;
            }
        }

        /// <summary>
        /// BnClose and DummyTitleBar come from the window's control template; a template without
        /// either simply leaves that handler unattached.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            Button close = this.Template.FindName("BnClose", this) as Button;
            if (close != null)
            {                
                close.Click += CloseClick;
            }

            Border titleBar = this.Template.FindName("DummyTitleBar", this) as Border;
            if (titleBar != null)
            {                
                titleBar.MouseLeftButtonDown += TitleBarDrag;
            }
        }

        /// <summary>
        /// DragMove needs the left button held, which this MouseLeftButtonDown handler provides.
        /// </summary>
        private void TitleBarDrag(object sender, MouseButtonEventArgs e) 
        { 
            DragMove(); 
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //////////////////////////////
        // event when the KeyUp is Enter
        //////////////////////////////
        private void KeyUpFired(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

            // Enter accepts only from the focused name box with a non-empty name; OkButtonClick
            // ignores its arguments, so nulls are passed.
            if (e.Key == Key.Enter && EditProject.IsFocused && BnOk.IsEnabled)
            {
                OkButtonClick(null, null);
            }

            // Every key release is marked handled, not only Escape and Enter.
            e.Handled = true;
        }
    }
}
