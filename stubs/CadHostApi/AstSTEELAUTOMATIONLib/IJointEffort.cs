// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IJointEffort.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IJointEffort
    {
        double value { get; set; }
    }
}
