// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IJointLoadingCase.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IJointLoadingCase
    {
        string Name { get; set; }
        JointEfforts JointEfforts { get; set; }
    }
}
