// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IUnit.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IUnit
    {
        string getSymbol();
        double getFactor();
        int getPrecision();
        string getDisplayString(double value, int flags);
        void getKeys(out int lengthDim, out int massDim, out int timeDim);
    }
}
