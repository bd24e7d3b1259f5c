// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.Constants.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public static class Constants
    {
        public const double HALF_PI = Math.PI / 2;
        public const double RADIAN = 180.0 / Math.PI;
    }
}
