/*
 * Fills the list with ByLayer, ByBlock and Default, then one millimetre entry per value of
 * s_hundredths, and selects ByLayer.
 */
using System.Globalization;
using System.Windows.Controls;

namespace ControlLibrary
{
    /// <summary>A choice of the standard CAD lineweights, in millimetres.</summary>
    public class BridetraLineweightControl : ComboBox
    {
        /// <summary>
        /// Hundredths of a millimetre: 25 shows as "0.25 mm" and 211 as "2.11 mm"; the invariant
        /// culture keeps the decimal point.
        /// </summary>
        private static readonly int[] s_hundredths = { 0, 5, 9, 13, 15, 18, 20, 25, 30, 35, 40, 50, 53, 60, 70, 80, 90, 100, 106, 120, 140, 158, 200, 211 };

        public BridetraLineweightControl()
        {
            Items.Add("ByLayer");
            Items.Add("ByBlock");
            Items.Add("Default");
            foreach (int value in s_hundredths)
                Items.Add((value / 100.0).ToString("0.00", CultureInfo.InvariantCulture) + " mm");
            SelectedIndex = 0;
        }
    }
}
