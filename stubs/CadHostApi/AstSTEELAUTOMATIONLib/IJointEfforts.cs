// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IJointEfforts.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IJointEfforts
    {
        int Count { get; }
        JointEffort this[int index] { get; }
    }
}
