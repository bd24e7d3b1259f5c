// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointLoadingCases.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface JointLoadingCases : IJointLoadingCases
    {
        void Add(IJointLoadingCase loadingCase);
    }
}
