// Stand-in for the host's unit co-class (DSCROOTSCOMLib.UnitClass): a unit's keys (type, representation,
// precision; the precision key's last digit is the number of decimals) and, as the units manager fills it, its
// symbol and its factor from the model's values. Values are shown multiplied by the factor; a non-zero
// suppressLastZeros drops trailing zeros (and a trailing decimal separator).
using System.Globalization;

namespace DSCROOTSCOMLib
{
    public class UnitClass : Unit
    {
        private int m_type = 3, m_representation = 3, m_precision = 3;

        public int UseRegionalSettings { get; set; }
        public int UseCosmeticDefaults { get; private set; }
        public string Symbol { get; set; } = "";
        public double Factor { get; set; } = 1;

        public void setKeys(int type, int representation, int precision)
        {
            m_type = type;
            m_representation = representation;
            m_precision = precision;
        }

        public void getKeys(out int type, out int representation, out int precision)
        {
            type = m_type;
            representation = m_representation;
            precision = m_precision;
        }

        public int Decimals { get { return System.Math.Abs(m_precision) % 10; } }

        public string getDisplayString(double value, int suppressLastZeros)
        {
            NumberFormatInfo format = UseRegionalSettings != 0 ? NumberFormatInfo.CurrentInfo : NumberFormatInfo.InvariantInfo;
            string s = (value * Factor).ToString("F" + Decimals, format);
            if (suppressLastZeros != 0 && s.Contains(format.NumberDecimalSeparator))
                s = s.TrimEnd('0').TrimEnd(format.NumberDecimalSeparator.ToCharArray());
            return s;
        }

        public void setUseCosmeticDefaults(int use)
        {
            UseCosmeticDefaults = use;
        }

        public string getSymbol() { return Symbol; }
        public double getFactor() { return Factor; }

        /// <summary>The precision as a power of ten (100 for two decimals).</summary>
        public int getPrecision() { return (int)System.Math.Pow(10, Decimals); }
    }
}
