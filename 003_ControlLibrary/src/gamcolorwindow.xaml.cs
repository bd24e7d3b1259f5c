/*
 * A WPF colour picker that lets the user choose a palette index (ACI number) by clicking a swatch
 * button, or by sampling a pixel from an image and adjusting a brightness slider. The constructor
 * builds an RGB table for indices 0–255 with ConvertAciToRGB and paints every swatch from it.
 * ConvertRGBToAci maps any colour back to the nearest index. Sampled or assigned colours go into
 * currentColor and then through UpdateColor and UpdateAci, which refresh the displays and store
 * the index in AciValueChosen, read through AciChosen. Swatch, ByBlock and ByLayer clicks store an
 * index directly and close the hosting Popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging; 

namespace ControlLibrary
{
    public partial class BridetraColorWindow : UserControl
    {
        /// <summary>
        /// Plain 8-bit RGB triple. The table and both conversion methods pass colours in this form
        /// rather than as WPF Color.
        /// </summary>
        public struct RgbData
        {
            public byte red;
            public byte green;
            public byte blue;
        } 

        /// <summary>
        /// Resource keys passed to OleDbReader.ReadPrompt to fetch label text from the
        /// BridetraAcadControls prompt class. Each key selects one label's text.
        /// </summary>
        private string IDS_ACI = "IDS_ACI";
        private string IDS_ACI_VAL = "IDS_ACI_VAL";
        private string IDS_BLUE = "IDS_BLUE_VALUE";
        private string IDS_BYBLOCK = "IDS_BYBLOCK";
        private string IDS_BYLAYER = "IDS_BYLAYER";
        private string IDS_C_ACI = "IDS_C_ACI";
        private string IDS_C_COLOR = "IDS_C_COLOR";
        private string IDS_COLOR = "IDS_COLOR";
        private string IDS_GREEN = "IDS_GREEN_VALUE";
        private string IDS_INDEX = "IDS_INDEX";
        private string IDS_LUMINANCE = "IDS_LUMINANCE";
        private string IDS_RED = "IDS_RED_VALUE";
        private string IDS_RGB = "IDS_RGB";
        private string IDS_TAB_INDEX = "IDS_TAB_INDEX";
        private string IDS_TAB_TRUE = "IDS_TAB_TRUE"; 
        private string IDS_ACCEPT = "IDS_ACCEPT";

        /// <summary>
        /// Fills the tab headers, labels and ByBlock/ByLayer button captions from the prompt store.
        /// It must run after InitializeComponent so that the named elements exist.
        /// </summary>
        private void InitializePrompts()
        {
            TabIndex.Header = OleDbReader.ReadPrompt(IDS_TAB_INDEX, OleDbReader.PromptClass.BridetraAcadControls);
            TabTrue.Header = OleDbReader.ReadPrompt(IDS_TAB_TRUE, OleDbReader.PromptClass.BridetraAcadControls);
            TextAci.Text = OleDbReader.ReadPrompt(IDS_ACI, OleDbReader.PromptClass.BridetraAcadControls);
            TextIndex.Text = OleDbReader.ReadPrompt(IDS_INDEX, OleDbReader.PromptClass.BridetraAcadControls);
            TextRGB.Text = OleDbReader.ReadPrompt(IDS_RGB, OleDbReader.PromptClass.BridetraAcadControls);
            TextSelectedColor.Text = OleDbReader.ReadPrompt(IDS_COLOR, OleDbReader.PromptClass.BridetraAcadControls);
            TextBlock.Content = OleDbReader.ReadPrompt(IDS_BYBLOCK, OleDbReader.PromptClass.BridetraAcadControls);
            TextLayer.Content = OleDbReader.ReadPrompt(IDS_BYLAYER, OleDbReader.PromptClass.BridetraAcadControls);
            TextCurrentColor.Text = OleDbReader.ReadPrompt(IDS_C_COLOR, OleDbReader.PromptClass.BridetraAcadControls);
            TextCurrentAci.Text = OleDbReader.ReadPrompt(IDS_C_ACI, OleDbReader.PromptClass.BridetraAcadControls);
            TextRed.Text = OleDbReader.ReadPrompt(IDS_RED, OleDbReader.PromptClass.BridetraAcadControls);
            TextGreen.Text = OleDbReader.ReadPrompt(IDS_GREEN, OleDbReader.PromptClass.BridetraAcadControls);
            TextBlue.Text = OleDbReader.ReadPrompt(IDS_BLUE, OleDbReader.PromptClass.BridetraAcadControls);
            TextLuminance.Text = OleDbReader.ReadPrompt(IDS_LUMINANCE, OleDbReader.PromptClass.BridetraAcadControls);
            TextAciTrue.Text = OleDbReader.ReadPrompt(IDS_ACI_VAL, OleDbReader.PromptClass.BridetraAcadControls);
        } 

        /// <summary>
        /// Holds 1–255 for a palette colour, 0 after ByBlock and 256 after ByLayer.
        /// </summary>
        public int AciChosen
        {
            get
            {
                return AciValueChosen;
            }
        }

        /// <summary>
        /// Write-only entry point for the starting colour. Storing it and calling UpdateColor
        /// resets the slider and recomputes the nearest index.
        /// </summary>
        public Color Color
        {
            set
            {
                currentColor = value;
                UpdateColor();
            }
        }

        /// <summary>
        /// The constructor's UpdateColor call already fills this with a computed nearest index, so
        /// it holds a value before the user picks anything.
        /// </summary>
        private int AciValueChosen;
        private Color currentColor = new Color();
        /// <summary>
        /// Seeded with black at index 0 and filled by the constructor with ACI 1–255, so a list
        /// position equals its ACI number.
        /// </summary>
        private List<RgbData> AciRgbValues = new List<RgbData>(256) { new RgbData() {red = 0, green = 0, blue = 0} };

        public BridetraColorWindow()
        {
            InitializeComponent();
            InitializePrompts();

            // Starts the slider at its midpoint, where BrightnessSliderValueChanged leaves the
            // colour unchanged.
            BrightnessSlider.Value = 0.5;

            for (int i = 1; i < 256; i++)
            {               
                AciRgbValues.Add(ConvertAciToRGB(i));
            }

            // Each child of RowPanelCapsule is treated as a StackPanel, and each of its children
            // as a Button whose Content is its ACI number. Any other child type, non-numeric
            // content or a number above 255 makes this loop throw.
            foreach (object child in RowPanelCapsule.Children) 
            {
                StackPanel row = child as StackPanel;
                foreach (Button button in row.Children)
                {
                    RgbData rgb = AciRgbValues[Convert.ToInt16(button.Content)];
                    button.Background = new SolidColorBrush(Color.FromRgb(rgb.red, rgb.green, rgb.blue));
                }
            }

            UpdateColor();
        }

        /// <summary>
        /// Indices 1–9 and 250–255 come from fixed entries. Every other index is generated: the
        /// tens part sets the hue, and the units digit sets lightness and a darkening factor.
        /// </summary>
        public static RgbData ConvertAciToRGB(int aci)
        {
            float saturation = 0f;
            float lightness = 1f;

            float red = saturation;
            float green = saturation;
            float blue = saturation;
            float hue = saturation; 

            switch (aci)
            {
                case 1:
                    Color c1 = Colors.Red;
                    return new RgbData() { red = c1.R, green = c1.G, blue = c1.B };
                case 2:
                    Color c2 = Colors.Yellow;
                    return new RgbData() { red = c2.R, green = c2.G, blue = c2.B };
                case 3:
                    Color c3 = Colors.Lime;
                    return new RgbData() { red = c3.R, green = c3.G, blue = c3.B };
                case 4:
                    Color c4 = Colors.Cyan;
                    return new RgbData() { red = c4.R, green = c4.G, blue = c4.B };
                case 5:
                    Color c5 = Colors.Blue;
                    return new RgbData() { red = c5.R, green = c5.G, blue = c5.B };
                case 6:
                    Color c6 = Colors.Magenta;
                    return new RgbData() { red = c6.R, green = c6.G, blue = c6.B };
                case 7:
                    Color c7 = Colors.White;
                    return new RgbData() { red = c7.R, green = c7.G, blue = c7.B };
                case 8:
                    return new RgbData() { red = 65, green = 65, blue = 65 };
                case 9:
                    return new RgbData() { red = 128, green = 128, blue = 128 };
                case 250:
                    return new RgbData() { red = 51, green = 51, blue = 51 };
                case 251:
                    return new RgbData() { red = 80, green = 80, blue = 80 };
                case 252:
                    return new RgbData() { red = 105, green = 105, blue = 105 };
                case 253:
                    return new RgbData() { red = 130, green = 130, blue = 130 };
                case 254:
                    return new RgbData() { red = 190, green = 190, blue = 190 };
                case 255:
                    Color c255 = Colors.White;
                    return new RgbData() { red = c255.R, green = c255.G, blue = c255.B };
            }

            // Odd units digits use lightness 0.5, a paler mix toward the strongest channel; even
            // ones use 1. Digit pairs 0/1, 2/3, 4/5, 6/7 and 8/9 scale the result by 1, 0.8, 0.6,
            // 0.5 and 0.3. The hue moves 15 degrees per ten indices, from 0 for 10–19 up to 345
            // for 240–249.
            int i = aci % 10;
            hue = (1.5f * (aci - i - 10));
            if (aci % 2 != 0)
            {
                lightness = 0.5f;
            }
            else
            {
                lightness = 1f;
            }
            if (i == 0 || i == 1)
            {
                saturation = 1f;
            }
            if (i == 2 || i == 3)
            {
                saturation = 0.8f;
            }
            if (i == 4 || i == 5)
            {
                saturation = 0.6f;
            }
            if (i == 6 || i == 7)
            {
                saturation = 0.5f;
            }
            if (i == 8 || i == 9)
            {
                saturation = 0.3f;
            }

            // Three 60-degree linear ramps form the hue wheel. A ramp can reach 2 before the clamp
            // below. For example, hue 0 gives red 2 and green 0, clamped to 1 and 0, while hue 60
            // gives red 1 and green 1, which is yellow.
            if (hue <= 120)
            {
                red = (120 - hue) / 60;
                green = hue / 60;
                blue = 0;
            }

            if (hue > 120 && hue <= 240)
            {
                red = 0;
                green = (240 - hue) / 60;
                blue = (hue - 120) / 60;
            }

            if (hue > 240 && hue <= 360)
            {
                red = (hue - 240) / 60;
                green = 0;
                blue = (360 - hue) / 60;
            }

            red = Math.Min(red, 1);
            green = Math.Min(green, 1);
            blue = Math.Min(blue, 1);

            float max = Math.Max(red, Math.Max(green, blue));

            // Blends each channel toward the maximum by (1 − lightness), then scales it by
            // saturation. Example: ACI 11 has hue 0, lightness 0.5 and saturation 1, so red is 255
            // and green is (1 − 0.5·1)·255 = 127.5, with blue the same.
            red = (max - lightness * (max - red)) * saturation * 255;
            green = (max - lightness * (max - green)) * saturation * 255;
            blue = (max - lightness * (max - blue)) * saturation * 255;

            // The byte casts truncate, so ACI 11 becomes (255, 127, 127). Results stay within
            // 0–255 because every factor lies between 0 and 1.
            return new RgbData() {red = (byte)red, green = (byte)green, blue = (byte)blue};         

        }

        /// <summary>
        /// Scans all 255 indices, recomputing each palette colour. Each candidate is scored by the
        /// sum of its absolute channel differences, each scaled to 0–1, so scores range from 0 to
        /// 3.
        /// </summary>
        public static int ConvertRGBToAci(byte red, byte green, byte blue)
        {
            float error;
            float minError = 3f;
            int aciMin = 0;

            for (int aci = 1; aci < 256; aci++)
            {                
                RgbData testcolor = ConvertAciToRGB(aci);
                error = Math.Abs(testcolor.red - red)/255f + Math.Abs(testcolor.green - green)/255f + Math.Abs(testcolor.blue - blue)/255f;
                // Strict less-than keeps the lowest index on ties, so pure white returns 7 rather
                // than 255. The result stays 0 only if no candidate scores below 3.
                if (error < minError)
                {
                    minError = error;
                    aciMin = aci;
                }
            }
            return aciMin; 
        }

        /// <summary>
        /// Shows the given colour, its nearest ACI number and that index's palette colour side by
        /// side, then records the index as the current choice. Both UpdateColor and the slider
        /// handler call it.
        /// </summary>
        private void UpdateAci(Color foundColor)
        {
            CurrentColor.Background = new SolidColorBrush(foundColor);
            int aciCurrent = ConvertRGBToAci(foundColor.R, foundColor.G, foundColor.B);
            TextAciValue.Text = aciCurrent.ToString();

            RgbData rgb = ConvertAciToRGB(aciCurrent);
            AciColor.Background = new SolidColorBrush(Color.FromRgb(rgb.red, rgb.green, rgb.blue));

            AciValueChosen = aciCurrent;
        }

        private void UpdateColor()
        {            
            try
            {
                // Moving the slider back to 0.5 raises its ValueChanged event instead of calling
                // UpdateAci here. When the slider is already at 0.5 no event would follow, so
                // UpdateAci is called directly.
                if (BrightnessSlider.Value != 0.5)
                {
                    BrightnessSlider.Value = 0.5;
                }
                else
                {
                    UpdateAci(currentColor);
                }

                // A vertical gradient runs from black at the bottom, through the current colour in
                // the middle, to white at the top. It matches the darkening and lightening that
                // BrightnessSliderValueChanged applies below and above 0.5.
                BrightnessSlider.Background = new LinearGradientBrush()
                {
                    StartPoint = new Point(1, 1),
                    EndPoint = new Point(1, 0),
                    GradientStops = new GradientStopCollection()
                    {
                        new GradientStop() { Color = Colors.Black, Offset = 0.0 },
                        new GradientStop() { Color = currentColor, Offset = 0.5 },
                        new GradientStop() { Color = Colors.White, Offset = 1.0 }
                    },
                };

                CurrentColor.Background = new SolidColorBrush(currentColor);
                TextRedValue.Text = currentColor.R.ToString();
                TextGreenValue.Text = currentColor.G.ToString();
                TextBlueValue.Text = currentColor.B.ToString();
                // The slider is 0.5 here in both branches, so this shows 50.
                TextLuminanceValue.Text = (BrightnessSlider.Value * 100).ToString();
            }
            catch (Exception ex)
            {
                // Any exception during the refresh is logged and swallowed, which can leave the
                // displays partly updated.
                Utilities.LogException(ex);
            }
        }

        /// <summary>
        /// Expects this control to be the direct child of a Popup. Closing that popup is how each
        /// click-driven choice ends.
        /// </summary>
        private void Close()
        {
            Popup parent = this.Parent as Popup;           
            parent.IsOpen = false;
        }

        /// <summary>
        /// Stores the clicked swatch's ACI number, parsed from the button text, and closes the
        /// popup.
        /// </summary>
        private void ColorButtonClick(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            EditSelectedColor.Text = btn.Content as string;
            AciValueChosen = Convert.ToInt32(btn.Content);
            Close();
        }

        /// <summary>
        /// Previews the hovered swatch's index and its RGB triple from the precomputed table, for
        /// example "255, 127, 127" for 11.
        /// </summary>
        private void ColorButtonMouseOver(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            RgbData rgb = AciRgbValues[Convert.ToInt16(btn.Content)];
            string s = rgb.red.ToString() + ", " + rgb.green.ToString() + ", " + rgb.blue.ToString();
            TextIndexValue.Text = btn.Content as string;
            TextRGBValue.Text = s;
        }

        /// <summary>
        /// Blanks the hover preview when the pointer leaves a swatch.
        /// </summary>
        private void ColorButtonMouseLeave(object sender, MouseEventArgs e)
        {
            TextIndexValue.Text = string.Empty;
            TextRGBValue.Text = string.Empty;
        }

        /// <summary>
        /// Reads the single pixel under the pointer from the image's bitmap. The pointer position
        /// is used directly as a pixel coordinate, which presumes the image is shown at its pixel
        /// size. The 4-byte buffer with stride 4 holds exactly one 32-bit pixel.
        /// </summary>
        private void ColorPickerMouseDown(object sender, MouseButtonEventArgs e)
        {
            CroppedBitmap cb = new CroppedBitmap((BitmapSource)((Image)e.Source).Source, new Int32Rect((int)Mouse.GetPosition(e.Source as Image).X, (int)Mouse.GetPosition(e.Source as Image).Y, 1, 1));

            byte[] pixels = new byte[4];
            cb.CopyPixels(pixels, 4, 0);
            // Byte arrays are in the order B, G, R, A [0,1,2,3]
            currentColor = Color.FromRgb(pixels[2], pixels[1], pixels[0]);
            UpdateColor();
            // Marking the event handled stops it routing further up the element tree.
            e.Handled = true;
        }

        /// <summary>
        /// Dragging with any mouse button held keeps sampling pixels, just as a click does.
        /// </summary>
        private void ColorPickerMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
            {
                Image image = e.Source as Image;
                int x = (int)Mouse.GetPosition(e.Source as Image).X;
                int y = (int)Mouse.GetPosition(e.Source as Image).Y;
                // Positions beyond x 174 are dropped without sampling. Because this returns early,
                // the event is left unhandled.
                if (x > 174)
                {
                    return;
                }
                CroppedBitmap cb = new CroppedBitmap((BitmapSource)image.Source, new Int32Rect((int)Mouse.GetPosition(e.Source as Image).X, (int)Mouse.GetPosition(e.Source as Image).Y, 1, 1));

                byte[] pixels = new byte[4];
                cb.CopyPixels(pixels, 4, 0);
                // Byte arrays are in the order B, G, R, A [0,1,2,3]
                currentColor = Color.FromRgb(pixels[2], pixels[1], pixels[0]);
                UpdateColor();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Previews a brighter or darker version of currentColor without changing it. Above 0.5
        /// each linear (scRGB) channel moves toward 1; below 0.5 it moves toward 0. Example: for
        /// ScR 0.2, a value of 0.75 gives 0.2 + 0.8·0.25·2 = 0.6, and 0.25 gives 0.2·0.25·2 = 0.1.
        /// </summary>
        private void BrightnessSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Color barColor = Color.FromRgb(currentColor.R, currentColor.G, currentColor.B);
            TextLuminanceValue.Text = ((int)(e.NewValue * 100)).ToString();

            float value = (float)e.NewValue;

            float red;
            float green;
            float blue;

            if (value >= 0.5)
            {
                red = barColor.ScR + (1 - barColor.ScR) * ((float)value - 0.5f) * 2;
                green = barColor.ScG + (1 - barColor.ScG) * ((float)value - 0.5f) * 2;
                blue = barColor.ScB + (1 - barColor.ScB) * ((float)value - 0.5f) * 2;
            }
            else
            {
                red = barColor.ScR * value * 2;
                green = barColor.ScG * value * 2;
                blue = barColor.ScB * value * 2;
            }

            if (e.NewValue == 1d)
            {
                barColor = Colors.White;
            }
            if (e.NewValue == 0d)
            {
                barColor = Colors.Black;
            }

            // The adjusted colour only goes to UpdateAci. The chosen index therefore follows the
            // slider, while currentColor and the RGB text fields keep the unadjusted values.
            barColor = Color.FromScRgb(1, red, green, blue);
            UpdateAci(barColor);
        }

        private void ByBlockClick(object sender, RoutedEventArgs e)
        {
            // 0 marks ByBlock. It lies outside the 1–255 palette range, so readers of AciChosen
            // can tell it from a real colour.
            AciValueChosen = 0;
            Close();
        }

        private void ByLayerClick(object sender, RoutedEventArgs e)
        {
            // 256 marks ByLayer, also outside the palette range.
            AciValueChosen = 256;
            Close();
        }
    }
}
