/*
 * A WPF user control that stores two images (normal and hover) and three strings (title, main text
 * and tooltip) as dependency properties, each read and written through a plain property wrapper.
 * The only logic is an enabled-state handler that dims the control when it is disabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for ManagementButton.xaml
    /// </summary>
    public partial class AstManagementButton : UserControl
    {

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("AstMngBnIconSource", typeof(ImageSource), typeof(AstManagementButton));
        public static readonly DependencyProperty IconHoverProperty = DependencyProperty.Register("AstMngBnHoverIconSource", typeof(ImageSource), typeof(AstManagementButton));
        /// <summary>
        /// The three text properties start with placeholder strings such as "Title Text" until a
        /// caller assigns them; the two image properties have no default value.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register("AstMngBnTextTitle", typeof(string), typeof(AstManagementButton), new PropertyMetadata("Title Text"));
        public static readonly DependencyProperty MainTextProperty = DependencyProperty.Register("AstMngBnTextMain", typeof(string), typeof(AstManagementButton), new PropertyMetadata("Main Text"));
        public static readonly DependencyProperty TooltipTextProperty = DependencyProperty.Register("AstMngBnTextTooltip", typeof(string), typeof(AstManagementButton), new PropertyMetadata("Tooltip Text"));

        /// <summary>
        /// Each wrapper reads and writes through GetValue and SetValue on its registered property,
        /// so bindings, styles and direct assignment share one stored value.
        /// </summary>
        public ImageSource ButtonIconSource
        {
            get { return (ImageSource)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }

        public ImageSource ButtonHoverIconSource
        {
            get { return (ImageSource)this.GetValue(IconHoverProperty); }
            set { this.SetValue(IconHoverProperty, value); }
        }

        public string ButtonTextTitle
        {
            get { return (string)this.GetValue(TitleTextProperty); }
            set { this.SetValue(TitleTextProperty, value); }
        }

        public string ButtonTextMain
        {
            get { return (string)this.GetValue(MainTextProperty); }
            set { this.SetValue(MainTextProperty, value); }
        }

        public string ButtonTextTooltip
        {
            get { return (string)this.GetValue(TooltipTextProperty); }
            set { this.SetValue(TooltipTextProperty, value); }
        }

        public AstManagementButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the disabled case is handled: opacity drops to 0.3. This handler does not change
        /// opacity when the control becomes enabled again.
        /// </summary>
        private void EnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsEnabled)
            {
                this.Opacity = 0.3;
            }
        }
    }
}
