// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointLoadingCase.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface JointLoadingCase : IJointLoadingCase
    {
    }
}
