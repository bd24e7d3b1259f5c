// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IEffortSet.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IEffortSet
    {
        double Fx { get; }
        double Fy { get; }
        double Fz { get; }
        double Mx { get; }
        double My { get; }
        double Mz { get; }
        string LoadingCase { get; }
    }
}
