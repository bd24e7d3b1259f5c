// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointEfforts.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface JointEfforts : IJointEfforts
    {
        void Add(IJointEffort effort);
    }
}
