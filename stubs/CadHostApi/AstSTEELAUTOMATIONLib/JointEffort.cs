// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointEffort.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface JointEffort : IJointEffort
    {
    }
}
