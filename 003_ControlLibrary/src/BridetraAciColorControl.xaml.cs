using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Drawing;

namespace ControlLibrary
{
    /// <summary>
    /// This Class is used to represent a control like AutoCAD's Aci Color control
    /// </summary>
    public partial class BridetraAciColorControl : UserControl
    {
        #region Prompts

        //IDS_YELLOW
        //IDS_CYAN
        //IDS_MAGENTA
        //IDS_WHITE
        //IDS_BYBLOCK
        //IDS_BYLAYER
        //IDS_RED
        //IDS_GREEN
        //IDS_BLUE

        #endregion

        /// <summary>
        /// This function is used to initialize all the prompts in this control
        /// </summary>
        private void InitializePrompts()
        {
            // Each field starts as its own prompt key and is overwritten with the localized text
            // read for that key.
            IDS_RED = OleDbReader.ReadPrompt(IDS_RED, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_GREEN = OleDbReader.ReadPrompt(IDS_GREEN, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_BLUE = OleDbReader.ReadPrompt(IDS_BLUE, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_YELLOW = OleDbReader.ReadPrompt(IDS_YELLOW, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_CYAN = OleDbReader.ReadPrompt(IDS_CYAN, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_MAGENTA = OleDbReader.ReadPrompt(IDS_MAGENTA, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_WHITE = OleDbReader.ReadPrompt(IDS_WHITE, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_BYBLOCK = OleDbReader.ReadPrompt(IDS_BYBLOCK, OleDbReader.PromptClass.BridetraAcadControls);
            IDS_BYLAYER = OleDbReader.ReadPrompt(IDS_BYLAYER, OleDbReader.PromptClass.BridetraAcadControls);


        }

        //Used to signify when the Color has been changed
        public event System.EventHandler AciValueChanged;
        private string IDS_YELLOW = "IDS_YELLOW";
        private string IDS_CYAN = "IDS_CYAN";
        private string IDS_MAGENTA = "IDS_MAGENTA";
        private string IDS_WHITE = "IDS_WHITE";
        private string IDS_BYBLOCK = "IDS_BYBLOCK";
        private string IDS_BYLAYER = "IDS_BYLAYER";
        private string IDS_RED = "IDS_RED";
        private string IDS_GREEN = "IDS_GREEN";
        private string IDS_BLUE = "IDS_BLUE";
        int aciColor;
       
        /// <summary>
        /// This is the constructor
        /// </summary>
        public BridetraAciColorControl()
        {
            this.InitializeComponent();
            // This must run after the fields hold their keys and before any AciColor assignment,
            // or the button would show raw keys instead of localized names.
            InitializePrompts();
        }
        /// <summary>
        /// This function is used to initialize the buttons background color
        /// </summary>
        /// <param name="aci">The Aci to set the color to</param>
        private void SetButtonColor(int aci)
        {
            // Values 0 and 256 get no RGB conversion and are shown on a white background.
            if (aci == 0 || aci == 256)
                AciColorButton.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            else
            {
                BridetraColorWindow.RgbData rgb = BridetraColorWindow.ConvertAciToRGB(aci);
                AciColorButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)rgb.red, (byte)rgb.green, (byte)rgb.blue));
            }

            AciColorButton.Content = GetColorNameFromAci(aci);

            // The field is stored before the event is raised, so handlers that read AciColor see
            // the new value.
            aciColor = aci;
            // The event is raised on every assignment, even when the value is unchanged, including
            // assignments made through the AciColor setter.
            if (AciValueChanged != null)
                AciValueChanged.Invoke(this, new System.EventArgs());

            // The cast always holds because both branches above assign a SolidColorBrush. This
            // keeps the pop-up's colour in step with the button.
            popupColorWindow.Color = ((SolidColorBrush)AciColorButton.Background).Color;
        }
        /// <summary>
        /// Gets the name of an Aci color
        /// </summary>
        /// <param name="aci">The aci to get the name for</param>
        /// <returns>The name of an aci for example 1 is Red</returns>
        private string GetColorNameFromAci(int aci)
        {
            switch (aci)
            {
                case AcColor.acByBlock:
                    return IDS_BYBLOCK;
                case AcColor.acByLayer:
                    return IDS_BYLAYER;
                case AcColor.acRed:
                    return IDS_RED;
                case AcColor.acYellow:
                    return IDS_YELLOW;
                case AcColor.acGreen:
                    return IDS_GREEN;
                case AcColor.acCyan:
                    return IDS_CYAN;
                case AcColor.acBlue:
                    return IDS_BLUE;
                case AcColor.acMagenta:
                    return IDS_MAGENTA;
                case AcColor.acWhite:
                    return IDS_WHITE;
                default:
                    // Colours without a name are shown by their number, for example 42 shows "42".
                    return aci.ToString();
            }
        }
        /// <summary>
        /// This property is used to get and set the value of the Aci Color control
        /// </summary>
        public int AciColor { 
            get { return aciColor; } 
            // Setting the value redraws the button, updates the pop-up and raises AciValueChanged.
            set { SetButtonColor(value); }
        }

        /// <summary>
        /// This event is triggered when the Color button on the Control is Left Unchecked 
        /// </summary>
        /// <param name="sender">The Object that sent the event</param>
        /// <param name="e">The Event Arguments</param>
        private void AciColorButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the button is how the pop-up's choice is committed. Because the pop-up's
            // IsOpen is bound two-way to IsChecked, any close, including Escape, lands here and
            // applies AciChosen.
            SetButtonColor(popupColorWindow.AciChosen);
        }
        /// <summary>
        /// This function is used to Escape the popupColorWindow
        /// </summary>
        /// <param name="sender">The object what sent the event</param>
        /// <param name="e">The event args</param>
        private void popupColorWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Closing the pop-up flows through the two-way binding and unchecks the button, which
            // raises Unchecked and applies the chosen colour.
            if (popup.IsOpen && e.Key == Key.Escape)
                popup.IsOpen = false;
        }
    }
}
