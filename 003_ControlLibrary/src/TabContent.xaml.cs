/*
 * A tab header that shows text and an icon, with a second hover icon that replaces it while the
 * tab is active. Three dependency properties hold the text, the normal icon and the hover icon, so
 * markup can bind them. IsActive swaps which icon is visible and switches the text brush between
 * two resources looked up by key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary
{
    public partial class TabContent : UserControl
    {
        public static readonly DependencyProperty TabItemTextProperty =
          DependencyProperty.Register("TabItemText",
            typeof(string), typeof(TabContent));

        public string TabItemText
        {
            get { return (string)GetValue(TabItemTextProperty); }
            set { SetValue(TabItemTextProperty, value); }
        }

        public static readonly DependencyProperty TabItemIconProperty =
  DependencyProperty.Register("TabItemIcon",
    typeof(ImageSource), typeof(TabContent));

        public ImageSource TabItemIcon
        {
            get { return (ImageSource)GetValue(TabItemIconProperty); }
            set { SetValue(TabItemIconProperty, value); }
        }

        public static readonly DependencyProperty TabItemIconHoverProperty =
DependencyProperty.Register("TabItemIconHover",
typeof(ImageSource), typeof(TabContent));

        public ImageSource TabItemIconHover
        {
            get { return (ImageSource)GetValue(TabItemIconHoverProperty); }
            set { SetValue(TabItemIconHoverProperty, value); }
        }

        public TabContent()
        {
            this.InitializeComponent();
            // The hover icon starts hidden to match the inactive state, so only the normal icon
            // shows until IsActive(true) is called.
            this.TAB_ICON_HOVER.Visibility = System.Windows.Visibility.Hidden;
        }

        public void IsActive(bool activated)
        {
            // Hidden keeps each icon's layout space, unlike Collapsed, so swapping icons does not
            // resize the header.
            if (activated)
            {
                this.TAB_ICON_HOVER.Visibility = System.Windows.Visibility.Visible;
                this.TAB_ICON.Visibility = System.Windows.Visibility.Hidden;
                // FindResource searches up the element and application resources and throws if the
                // key is not found.
                this.TAB_TEXT.Foreground = FindResource("BrushHover") as Brush;

            }
            else
            {
                this.TAB_ICON_HOVER.Visibility = System.Windows.Visibility.Hidden;
                this.TAB_ICON.Visibility = System.Windows.Visibility.Visible;
                this.TAB_TEXT.Foreground = FindResource("DarkBrush") as Brush;

            }
        }
    }
}
