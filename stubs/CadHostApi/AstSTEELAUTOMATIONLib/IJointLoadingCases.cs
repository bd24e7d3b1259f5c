// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IJointLoadingCases.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IJointLoadingCases
    {
        int Count { get; }
        JointLoadingCase this[int index] { get; }
    }
}
