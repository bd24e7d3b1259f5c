using System;
using System.Globalization;

namespace DotNetRoots.Units
{
    /// <summary>
    /// One unit of display: a value kept in the product's base unit is shown multiplied by Factor, with Precision
    /// decimals; text typed by the user is read back and divided by Factor.
    /// </summary>
    public class Unit
    {
        /// <summary>The kinds of quantities. The callers name some kinds in more than one way; those names share a value.</summary>
        public enum eUnitType
        {
            eLength = 0,
            eAngle = 1,
            eArea = 2,
            eWeight = 3,
            eForce = 4,
            eDensity = 5,
            eVolume = 6,
            ePureFraction = 7,
            LENGTH = eLength,
            kLength = eLength,
            Distance = eLength,
            DIMENSION = eLength,
            Weight = eWeight,
            FORCE = eForce,
            Force = eForce,
            Density = eDensity
        }

        /// <summary>The basis unit, by the number that the units settings store (the codes are the product's).</summary>
        public enum eSystemUnits
        {
            eUndefined = 0
        }

        /// <summary>The display format, by the number that the units settings store.</summary>
        public enum eSystemRepresentation
        {
            eUndefined = 0
        }

        public Unit(eUnitType type, eSystemUnits basisUnit, long precision, eSystemRepresentation representation, double factor)
        {
            Precision = precision;
            Factor = factor == 0 ? 1.0 : factor;
        }

        public long Precision { get; }
        public double Factor { get; }

        /// <summary>The unit's symbol, written after values ("mm"); empty where none is known.</summary>
        public string Symbol { get; set; } = "";

        /// <summary>
        /// The number of decimals: the precision itself where it is 0 to 15; the settings' larger precision codes
        /// give theirs in the last digit.
        /// </summary>
        public int Decimals
        {
            get { return (int)(Precision >= 0 && Precision <= 15 ? Precision : Math.Abs(Precision) % 10); }
        }

        public string GetDisplayString(double value)
        {
            return GetDisplayString(value, false, false, false, false, ' ');
        }

        /// <summary>
        /// The value in this unit as text: trimZeros drops the trailing zeros of the decimals, forceSign writes a
        /// "+" before positive values, groupDigits separates the thousands with the given separator, and
        /// withFactorNote appends the factor ("x 1000") where it is not 1.
        /// </summary>
        public string GetDisplayString(double value, bool trimZeros, bool forceSign, bool groupDigits, bool withFactorNote, char separator)
        {
            double shown = value * Factor;
            var format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            format.NumberGroupSeparator = separator.ToString();
            string text = shown.ToString((groupDigits ? "N" : "F") + Decimals, format);
            if (trimZeros && text.Contains("."))
                text = text.TrimEnd('0').TrimEnd('.');
            if (forceSign && shown > 0)
                text = "+" + text;
            if (withFactorNote && Factor != 1.0)
                text += " x " + Factor.ToString(CultureInfo.InvariantCulture);
            return text;
        }

        /// <summary>The value that the text shows, in the base unit. Text that is no number throws FormatException.</summary>
        public double GetDoubleValue(string text)
        {
            double shown;
            if (!TryParse(text, out shown))
                throw new FormatException("\"" + text + "\" is not a number.");
            return shown / Factor;
        }

        public bool IsValid(string text)
        {
            double shown;
            return TryParse(text, out shown);
        }

        private static bool TryParse(string text, out double value)
        {
            value = 0;
            if (text == null)
                return false;
            string trimmed = text.Trim().Replace(" ", "");
            return double.TryParse(trimmed, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value)
                && !double.IsNaN(value) && !double.IsInfinity(value);
        }
    }
}
