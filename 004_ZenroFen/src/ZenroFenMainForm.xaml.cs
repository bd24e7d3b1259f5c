using System;
using System.IO;
using System.IO.Packaging;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ControlLibrary;
using Controls = System.Windows.Controls;
using Microsoft.Win32;

namespace ZenroFen
{
    /// <summary>
    /// Serves as the top level form control for the ZENROFEN Prototype.  This form is responsible for setting up all application message pumps, translators etc,
    /// and responding to changes in application state.
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// These indexes must match the order of the TabItems in NAVIGATOR_CTRL in the XAML.
        /// Reordering the tabs without renumbering these sends keys and tab activation to the wrong
        /// page.
        /// </summary>
        private const int tab_home = 0;
        private const int tab_settings = 1;
        private const int tab_applications = 2;
        private const int tab_projects = 3;
        private const int tab_help = 4;
        private const int tab_licence = 5;

        string tabHome = "IDS_TAB_HOME";
        string tabSettings = "IDS_TAB_SETTINGS";
        string tabApplications = "IDS_TAB_APPLICATIONS";
        string tabProjects = "IDS_TAB_PROJECTS";
        string tabHelp = "IDS_TAB_HELP";
        string tabLicence = "IDS_TAB_LICENCE";
        string title = "IDS_MAIN_TITLE";
        string version = "IDS_VERSION";

        /// <summary>
        /// This is a string concatenation of all keys pressed in the current session.
        /// Clicking a numpad-key creates the string NUMPADx, for example NUMPAD2. Pressing UP then DOWN will concatenate the current string with "UPDOWN".
        /// This is later compared against the secret Key Sequence to set the Predefined Features on/off.
        /// </summary>
        string _secretCommand = string.Empty;

        /// <summary>
        /// Constructor for the main window.  The main window will setup the tab control as required along with
        /// wiring up any message pumps
        /// </summary>
        public MainWindow()
        {
            try
            {
                InitializeComponent();

                // This will restore the position and size stored in the registry.
                InitializePositionAndSize();

                // Initialisation of prompts
                InitializePrompts();

                // This will enforce a default project path if one doesn't exist.
                // Likewise, it will enforce that no 'Last Used Project` is set if the path doesn't actually exist.
                // It will also deduce whether the 'Last Used File' exists, and if not, will clear it out.
                InitializeProjectFolders();

                // This will write the default LiveUpdate settings if the registry entries don't exist.
                InitializeLiveUpdate();

                // This will setup the one instance of the Rss that is contained in the AboutPage tab of the NavigationControl
                AstRssFeedControl.InstancedRssControl = RSS_CONTROL;
            }
            catch (Exception exception)
            {
                Utilities.LogException(exception);
            }
        }

        /// <summary>
        /// Local method to initialise the prompts shown on the tabs, the window title and the version information.
        /// </summary>
        private void InitializePrompts()
        {
            TXT_NAV_WELCOME.TabItemText = OleDbReader.ReadPrompt(tabHome, OleDbReader.PromptClass.Tab);
            // The home taskbar button reuses the already-read home tab text as both its label and
            // its tooltip, so this must follow the line above.
            TXT_BAR_WELCOME.ButtonTextMain = TXT_BAR_WELCOME.ButtonTextTooltip = TXT_NAV_WELCOME.TabItemText;
            TXT_NAV_SETTINGS.TabItemText = OleDbReader.ReadPrompt(tabSettings, OleDbReader.PromptClass.Tab);
            TXT_NAV_APPLICATIONS.TabItemText = OleDbReader.ReadPrompt(tabApplications, OleDbReader.PromptClass.Tab);
            TXT_NAV_PROJECTS.TabItemText = OleDbReader.ReadPrompt(tabProjects, OleDbReader.PromptClass.Tab);
            TXT_NAV_HELP.TabItemText = OleDbReader.ReadPrompt(tabHelp, OleDbReader.PromptClass.Tab);
            TXT_NAV_LICENCE.TabItemText = OleDbReader.ReadPrompt(tabLicence, OleDbReader.PromptClass.Tab);
            Title = OleDbReader.ReadPrompt(title, OleDbReader.PromptClass.General);
            // The version prompt replaces its own key here, so afterwards this field holds a
            // format string that InitializeVersion fills with placeholders 0 to 3.
            version = OleDbReader.ReadPrompt(version, OleDbReader.PromptClass.General);
        }

        /// <summary>
        /// Local method to initialise the Position of the application on screen.
        /// </summary>
        private void InitializePositionAndSize()
        {
            // The position is restored before layout is shown, so that it overrides the
            // CenterScreen startup location.
            double x = Convert.ToDouble(Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraXPosition));
            double y = Convert.ToDouble(Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraYPosition));
           
            // if nothing is stored in the registry, assume this is the user's first time and return.
            // This will also cause the window to pop up on the main monitor in the centre.
            if (x == 0 && y == 0)
            {
                return;
            }

            // Could potentially be too small if we encounter a low DPI setting now that is different to what we used to run the programs last time it saved it's size.
            if (SystemParameters.VirtualScreenHeight.CompareTo(y) < 0 || SystemParameters.VirtualScreenWidth.CompareTo(x) < 0)
            {
                return;
            }
       
            Left = x;
            Top = y;

            // Size is read only after the position has been accepted. A zero in either dimension
            // keeps the XAML size of 1024 by 770 but keeps the restored position.
            double sizeX = Convert.ToDouble(Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraSizeX));
            double sizeY = Convert.ToDouble(Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraSizeY));

            if (sizeX == 0 || sizeY == 0)
            {
                return;
            }

            Width = sizeX;
            Height = sizeY;
        }

        /// <summary>
        /// Local method to initialise the Projects Folder and LastOpenedProject / LastOpenedFile.
        /// </summary>
        private void InitializeProjectFolders()
        {
            string projectFolder = Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraProjectsPath) as string;
            string lastProject = Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastProject) as string;
            string lastFile = Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastFile) as string;

            // A missing or unreadable path is replaced by a Welvidex folder under the user's
            // Documents. Only the registry value is written here; the folder itself is not
            // created.
            if (!Directory.Exists(projectFolder))
            {
                string newPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                newPath += @"\Welvidex";
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraProjectsPath, newPath);
            }

            if (!Directory.Exists(lastProject))
            {
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastProject, string.Empty);
            }

            if (!File.Exists(lastFile))
            {
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastFile, string.Empty);
            }
        }

        /// <summary>
        /// Local method to initialise the LiveUpdate entries in the Registry.
        /// </summary>
        private void InitializeLiveUpdate()
        {
            object value1 = Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraUpdateDialog);
            object value2 = Utilities.ReadRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraUpdateEngine);

            // Reset to defaults if no previous install exists.
            if (value1 == null || value2 == null)
            {
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraUpdateDialog, true, RegistryValueKind.DWord);
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraUpdateEngine, false, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Revision Information Baloon prompt.
        /// Hovering over the (i) button shows Version, Build Date and CopyRight.
        /// </summary>
        BridetraInfoBaloon versionBaloon;
        private void InitializeVersion()
        {
            string platform = "2012";
            string assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string mfcRevision = "0";

            versionBaloon.SetInformation(String.Format(version, platform, mfcRevision, assemblyVersion, platform));

            // This anchors the balloon near the version button. The button's right margin of 66 is
            // measured from the window's right edge, so the X offset is the window width minus 66.
            double offsetX = Width - BN_VERSION.Margin.Right;
            double offsetY = BN_VERSION.Margin.Top;

            versionBaloon.SetMasterOffset(offsetX, offsetY);
        }

        #region Application window Buttons
        /// <summary>
        /// This handler handles events issued when the user clicks the 'Close' button located at the top right of the BRIDETRA_PROTOTYPE
        /// form.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void OnApplicationClose(object sender, RoutedEventArgs e)
        {
            // save current application size
            Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraXPosition, this.Left, RegistryValueKind.DWord);
			// Position and size are stored as DWord, so the doubles end up as whole numbers. That
			// value kind also cannot hold negative coordinates, such as a window on a monitor left
			// of the primary one.
			Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraYPosition, this.Top, RegistryValueKind.DWord);
            Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraSizeX, this.Width, RegistryValueKind.DWord);
			Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraSizeY, this.Height, RegistryValueKind.DWord);

            // The values are saved only by this button. Any other way of closing the window does
            // not write them.
            Application.Current.Shutdown(0);
        }

        /// <summary>
        /// This handler handles events issued when the user clicks the 'Minimize' button located at the top right of the BRIDETRA_PROTOTYPE
        /// form.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void OnApplicationMinimize(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }
        #endregion

        /// <summary>
        /// This handler handles events issued when the user clicks and holds the mouse down on the Banner at the
        /// top of the BRIDETRA_PROTOTYPE main form.  If this click also contains a drag event then the window will
        /// be dragged around the screen.  This works as the Banner forms part of a WPF Grid control therefore
        /// trapping and handling input events and redirecting them to the window manager
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void OnBannerClick(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be pressed, so other buttons are filtered out
            // here.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
         
        /// <summary>
        /// A mechanism to intercept any change to the tab selection.  As we now have the new WPF based controls
        /// we can no longer handle tab switching by responding to maximise/minimize window messages.  This event
        /// simply intercepts a switch between tabs and lets controls know they are now active or have been
        /// deactivated
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Deactivation is handled before activation so that only the newly selected tab
                // header is shown as active. Only the first removed item and the first added item
                // are considered.
                if (e.RemovedItems.Count != 0)
                {
                    TabItem item = e.RemovedItems[0] as TabItem;

                    if (item != null)
                    {
                        TabContent content = item.Header as TabContent;

                        if (content != null)
                        {
                            content.IsActive(false);
                        }
                    }
                }

                if (e.AddedItems.Count != 0)
                {
                    TabItem item = e.AddedItems[0] as TabItem;

                    if (item != null)
                    {
                        TabContent content = item.Header as TabContent;

                        if (content != null)
                        {
                            content.IsActive(true);
                        }
                    }
                }


                int e_tabIndex = NAVIGATOR_CTRL.SelectedIndex;

                // The wait cursor covers the work done for the Projects and Licence tabs. If that
                // work throws, the catch below logs the error but the cursor stays on Wait.
                Application.Current.MainWindow.Cursor = Cursors.Wait;

                switch (e_tabIndex)
                {
                    case tab_home:
                        break;
                    case tab_settings:
                        break;
                    case tab_applications:
                        break;
                    case tab_projects:
                        ProjectsPage.Instance.InitProjectBrowser();
                        break;
                    case tab_help:
                        break;
                    case tab_licence:

                        // The licence dependency is loaded before the wizard is used, and this
                        // happens each time the Licence tab is selected.
                        DependencyResolver.LoadLicenceDependency();
                        WizardControl.InstanceThis.InitTrustedStorage();

                        break;
                }

                Application.Current.MainWindow.Cursor = Cursors.Arrow;
            }
            catch (System.Exception exception)
            {
                Utilities.LogException(exception);
            }
        }

        /// <summary>
        /// This handler handles all keyboard key up events for the main window 
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void WindowKeyUp(object sender, KeyEventArgs e)
        {
            int tabContext = NAVIGATOR_CTRL.SelectedIndex;
            // The cast assumes a tab is always selected. If SelectedItem is null, this line throws
            // before any key is handled.
            object context = ((TabItem)NAVIGATOR_CTRL.SelectedItem).Content;

            switch (tabContext)
            {
                case tab_applications:
                    {
                        // This cast requires that the Applications tab's Content is the
                        // ApplicationsPage itself. The Projects tab wraps its pages in a Grid, so
                        // that tab uses the static Instance properties instead.
                        ApplicationsPage app = (ApplicationsPage)context;

                        if (e.Key == Key.Return)
                        {
                            app.StartApplication();
                        }
                    };
                    break;
                case tab_projects:
                    {
                        ProjectsPage prj = ProjectsPage.Instance;
                        ProjectPageFiles file = ProjectPageFiles.Instance;

                        // The project browser and the file list share one Grid cell. Whichever is
                        // visible decides whether the arrow keys move between projects or between
                        // files.
                        if(prj.IsVisible)
                        {
                            if (e.Key == Key.Right)
                            {
                                prj.MoveNext();
                            }
                            else if (e.Key == Key.Left)
                            {
                                prj.MovePrev();
                            }
                            else if (e.Key == Key.Return)
                            {
                                prj.OpenProject();
                            }
                        }
                        else
                        {
                            if (e.Key == Key.Back)
                            {
                                file.ReturnToProjectBrowser();
                            }
                            else if (e.Key == Key.Right)
                            {
                                file.MoveNext(true);
                            }
                            else if (e.Key == Key.Left)
                            {
                                file.MoveNext(false);
                            }
                            else if (e.Key == Key.Return)
                            {
                                file.OpenFile();
                            }
                        }
                    };
                    break;
            }

            // Looking for a key match to the secret key sequence, which shows the pre-defined features
            // currently implemented in Registry Entries.
            _secretCommand += e.Key.ToString();
            // Key names are concatenated with no separator, so letter keys spell the sequence
            // directly; the window is 12 characters, the length of "GRTCDEFAULTS". Because only
            // the tail is kept, a match can complete across any earlier keystrokes, and the buffer
            // is not cleared after a match.
            if (_secretCommand.EndsWith("GRTCDEFAULTS", StringComparison.Ordinal))
            {
                AstSettingsPage.Instance.ShowDefaults();
                return;
            }
            else
            {
                // Trimming only when there is no match keeps the buffer bounded at 12 characters.
                // A single key name longer than one letter, such as "Return", takes up several of
                // those characters.
                if (_secretCommand.Length > 12)
                {
                    _secretCommand = _secretCommand.Substring(_secretCommand.Length - 12);
                }
            }
        }

        #region Application resizing
        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the south east corner of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragSECorner(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newHeight = this.Height + e.VerticalChange;

            // Drags that would go below the minimum are ignored entirely rather than clamped. This
            // means a fast drag can stop short of the minimum size.
            if (newHeight < this.MinHeight)
            {
                return;
            }

            if (newHeight >= 0.0)
            {
                this.Height = newHeight;
                // Width is kept at 1.33 times the height. For example, a height of 600 gives a
                // width of 798, which is slightly below MinWidth 800, and WPF then enforces the
                // 800.
                this.Width = this.Height * 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the south west corner of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragSWCorner(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newHeight = this.Height + e.VerticalChange;

            if (newHeight < this.MinHeight)
            {
                return;
            }

            if (newHeight >= 0.0)
            {
                this.Height = newHeight;
                // The west edge must stay anchored to the right. Left moves by the width lost or
                // gained, so the right edge stays put; for example, shrinking the width from 1024
                // to 1000 moves Left by 24.
                double deltaOffset = this.Width - (this.Height * 1.33);
                Left = Left + deltaOffset;
                this.Width = this.Height * 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the north west corner of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragNWCorner(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newHeight = this.Height - e.VerticalChange;

            if (newHeight < this.MinHeight)
            {
                return;
            }

            if (newHeight >= 0.0)
            {
                // Dragging the top edge moves Top by the same amount the height shrinks, which
                // keeps the bottom edge fixed.
                Top = Top + e.VerticalChange;
                this.Height = newHeight;
                // The offset is computed from the old Width before Width is reassigned. Swapping
                // these two lines would make the offset 0.
                double deltaOffset = this.Width - (this.Height * 1.33);
                Left = Left + deltaOffset;
                this.Width = this.Height * 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the northe east corner of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragNECorner(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newHeight = this.Height - e.VerticalChange;

            if (newHeight < this.MinHeight)
            {
                return;
            }

            if (newHeight >= 0.0)
            {
                Top = Top + e.VerticalChange;
                this.Height = newHeight;
                this.Width = this.Height * 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the right side of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragRight(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newWidth = this.Width + e.HorizontalChange;

            if (newWidth < this.MinWidth)
            {
                return;
            }

            if (newWidth >= 0.0)
            {
                this.Width = newWidth;
                // Dividing by the same 1.33 ratio the vertical handlers multiply by keeps both
                // directions consistent. For example, a width of 1064 gives a height of 800.
                this.Height = this.Width / 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the bottom of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragBottom(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newHeight = this.Height + e.VerticalChange;

            if (newHeight < this.MinHeight)
            {
                return;
            }

            if (newHeight >= 0.0)
            {
                this.Height = newHeight;
                this.Width = this.Height * 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the left side of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragLeft(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newWidth = this.Width - e.HorizontalChange;

            if (newWidth < this.MinWidth)
            {
                return;
            }

            if (newWidth >= 0.0)
            {
                // The right edge stays fixed: a negative HorizontalChange moves Left left and
                // grows Width by the same amount.
                Left = Left + e.HorizontalChange;
                this.Width = newWidth;
                this.Height = this.Width / 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on the top of the main form.  This will resize the
        /// the mainform, keeping the aspect ratio.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragTop(object sender, Controls.Primitives.DragDeltaEventArgs e)
        {
            double newHeight = this.Height - e.VerticalChange;

            if (newHeight < this.MinHeight)
            {
                return;
            }

            if (newHeight >= 0.0)
            {
                Top = Top + e.VerticalChange;
                this.Height = newHeight;
                this.Width = this.Height * 1.33;
            }
        }

        /// <summary>
        /// This handler handles events raised when the user clicks and drags on any corner or side of the main form.  This
        /// handler will initiate global mouse capturing for the window.  The result of this will be the click and drag events 
        /// will be triggered regardless of whether the cursor is positioned over the main form or not.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void DragStart(object sender, DragEventArgs e)
        {
            // Capturing the mouse on the window keeps drag events arriving when the cursor leaves
            // the thin 4-pixel or 8-pixel grips.
            this.CaptureMouse();
        }
        #endregion

        /// <summary>
        /// Functionality that displays the BridetraInfoBaloon control, providing Version and Copyright Information.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void VersionClick(object sender, RoutedEventArgs e)
        {
            // The balloon is created and filled in on the first click only. Later clicks reuse it
            // and just reposition it, so the version text is computed once per session.
            if (versionBaloon == null)
            {
                versionBaloon = new BridetraInfoBaloon(MessageBoxImage.Information);
                InitializeVersion();
            }

            versionBaloon.RefreshPosition();
            versionBaloon.Show();
        }

        /// <summary>
        /// Functionality that is enacted when the user takes their mouse off the 'BN_VERSION' button.
        /// This controls the visibility state of the 'BridetraInfoBaloon' instance.
        /// </summary>
        /// <param name="sender">Referenced in the calling method</param>
        /// <param name="e">Referenced in the calling method</param>
        private void VersionDeselected(object sender, MouseEventArgs e)
        {
            // The mouse can leave the button before it is ever clicked, when no balloon exists
            // yet.
            if (versionBaloon == null)
                return;

            if (versionBaloon.IsVisible)
            {
                versionBaloon.Hide();
            }
        }
    }
}
