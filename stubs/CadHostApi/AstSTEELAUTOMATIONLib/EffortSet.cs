// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.EffortSet.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface EffortSet : IEffortSet
    {
    }
}
