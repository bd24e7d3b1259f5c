// Stand-in for the CAD host units type DSCROOTSCOMLib.Unit: a display unit filled in by the units manager.
using System;
using System.Globalization;
using AstSTEELAUTOMATIONLib;

namespace DSCROOTSCOMLib
{
    public class Unit : IUnit
    {
        public string Symbol { get; set; } = "";
        public double Factor { get; set; } = 1;
        public int Precision { get; set; } = 2;
        /// <summary>The unit's key in the host's unit table.</summary>
        public int Key { get; set; }

        public string getSymbol() { return Symbol; }
        public double getFactor() { return Factor; }
        public int getPrecision() { return Precision; }

        /// <summary>The internal value in this unit, rounded to the unit's precision.</summary>
        public string getDisplayString(double value, int flags)
        {
            return (value * Factor).ToString("F" + Precision, CultureInfo.InvariantCulture);
        }

        public void getKeys(out int lengthDim, out int massDim, out int timeDim)
        {
            lengthDim = Key; massDim = 0; timeDim = 0;
        }
    }
}
