/*
 * A WPF user control, placed directly inside a TabItem, that shows an icon, a main text, a tooltip
 * text and an optional close button. Static flags shared by every instance record which tool pages
 * are open, and this control only ever clears them. Closing, by button click or by a call to
 * CloseActiveTab, removes the hosting TabItem from its TabControl and clears the matching flag,
 * chosen either from Identifier or from the tab's content type.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for TaskbarControls.xaml
    /// </summary>
    public partial class AstTaskbarControls : UserControl
    {
        /// <summary>
        /// Each value except Welcome maps to one static flag in OnCloseClick, so closing a tab
        /// whose Identifier is Welcome clears no flag.
        /// </summary>
        public enum ControlId
        {
            Welcome,
            Anchors,
            Openings,
            PrefferedSizes,
            UnitSelector,
            Defaults,
            Bolts,
            Studs,
            TableEditor,
            ObjPropEditor,
            ConvertDatabases,
            Options
        };

        /// <summary>
        /// Plain field, not a dependency property; it defaults to Welcome (value 0) unless the
        /// creator sets it before the close button is clicked.
        /// </summary>
        public ControlId Identifier;

        // active control static flags =========================
        public static bool IsPrefferedSizesActive = false;
        /// <summary>
        /// Static, so one set of flags is shared by all instances; code here only resets them to
        /// false on close.
        /// </summary>
        public static bool IsAnchorsActive = false;
        public static bool IsDoorsWindowsActive = false;
        public static bool IsOptionsActive = false;
        public static bool IsDefaultsActive = false;
        public static bool IsBoltsActive = false;
        public static bool IsUnitSelectorActive = false;
        public static bool IsStudsActive = false;
        public static bool IsTableEditorActive = false;
        public static bool IsObjPropEditorActive = false;
        public static bool IsConvertDbActive = false;

        /// <summary>
        /// No default metadata is given, so the icon is null until one is assigned.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "AstTaskbarCtrlIconSource", typeof(ImageSource), typeof(AstTaskbarControls));

        public ImageSource ButtonIconSource
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Defaults to "Main Text" until a value is assigned.
        /// </summary>
        public static readonly DependencyProperty MainTextProperty = DependencyProperty.Register(
            "AstTaskbarCtrlTextMain", typeof(string), typeof(AstTaskbarControls), new PropertyMetadata("Main Text"));

        public string ButtonTextMain
        {
            get
            {
                return (string)GetValue(MainTextProperty);
            }
            set
            {
                SetValue(MainTextProperty, value);
            }
        }

        public static readonly DependencyProperty TooltipTextProperty = DependencyProperty.Register(
            "AstTaskbarCtrlTextTooltip", typeof(string), typeof(AstTaskbarControls), new PropertyMetadata("Tooltip Text"));
        
        public string ButtonTextTooltip
        {
            get
            {
                return (string)GetValue(TooltipTextProperty);
            }
            set
            {
                SetValue(TooltipTextProperty, value);
            }
        }

        /// <summary>
        /// Registered under a different name than the wrapper below; the default false leaves the
        /// close button visible.
        /// </summary>
        public static readonly DependencyProperty ButtonCloseIsHidden = DependencyProperty.Register(
            "ButtonCloseHidden", typeof(bool), typeof(AstTaskbarControls), new PropertyMetadata(false));

        /// <summary>
        /// The visibility update runs only when the value is assigned through this wrapper;
        /// bindings, styles and direct SetValue calls change the property without touching
        /// GRID_BUTTON.
        /// </summary>
        public bool IsButtonCloseHidden
        {
            get
            {
                return (bool)GetValue(ButtonCloseIsHidden);
            }
            set
            {
                SetValue(ButtonCloseIsHidden, value);

                // Hidden rather than Collapsed keeps the button's layout space, so the rest of the
                // control does not shift.
                if (IsButtonCloseHidden)
                {
                    // hide the internal button
                    GRID_BUTTON.Visibility = Visibility.Hidden;
                }
                else
                {
                    // show the internal button
                    GRID_BUTTON.Visibility = Visibility.Visible;
                }
            }
        }

        public AstTaskbarControls()
        {
            InitializeComponent();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // Assumes this control's parent is a TabItem whose parent is a TabControl; otherwise
            // tabItem or tabControl is null and a NullReferenceException follows.
            var tabItem = (Parent as TabItem);
            var tabControl = tabItem.Parent as TabControl;

            tabControl.Items.Remove(tabItem);

            // set active control static flags =========================
            switch (Identifier)
            {
                case ControlId.Anchors:
                    IsAnchorsActive = false;
                    break;
                case ControlId.Openings:
                    IsDoorsWindowsActive = false;
                    break;
                case ControlId.Options:
                    IsOptionsActive = false;
                    break;
                case ControlId.PrefferedSizes:
                    IsPrefferedSizesActive = false;
                    break;
                case ControlId.Defaults:
                    IsDefaultsActive = false;
                    break;
                case ControlId.UnitSelector:
                    IsUnitSelectorActive = false;
                    break;
                case ControlId.Bolts:
                    IsBoltsActive = false;
                    break;
                case ControlId.Studs:
                    IsStudsActive = false;
                    break;
                case ControlId.TableEditor:
                    IsTableEditorActive = false;
                    break;
                case ControlId.ObjPropEditor:
                    IsObjPropEditorActive = false;
                    break;
                case ControlId.ConvertDatabases:
                    IsConvertDbActive = false;
                    break;
            }
        }

        // This will close the active tab that is in use
        public void CloseActiveTab()
        {
            // Unlike OnCloseClick, the flag is chosen by the runtime type of the tab's content,
            // and only OptionsPage, WindowPS and UnitSelectionWindow clear a flag; any other
            // content is removed with all flags left unchanged. Same TabItem and TabControl parent
            // requirement as OnCloseClick.
            var tabItem = (Parent as TabItem);
            var tabControl = tabItem.Parent as TabControl;

            // get reference to the control that the tab item is holding
            object currentControl = tabItem.Content;

            var optiPage = currentControl as OptionsPage;
            if (optiPage != null)
            {
                // the control is not currently in use
                IsOptionsActive = false;
            }

            var winPSCtrl = currentControl as WindowPS;
            if (winPSCtrl != null)
            {
                // the control is not currently in use
                IsPrefferedSizesActive = false;
            }

            var unitsWindow = currentControl as UnitSelectionWindow;
            if (unitsWindow != null)
            {
                // the control is not currently in use
                IsUnitSelectorActive = false;
            }

            // The content is read and flags are cleared before the tab is removed from its
            // TabControl.
            tabControl.Items.Remove(tabItem);
        }
    }
}
