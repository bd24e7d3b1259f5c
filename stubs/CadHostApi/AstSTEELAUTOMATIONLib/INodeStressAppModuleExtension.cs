// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface INodeStressAppModuleExtension
    {
        void GetUsedParameters(ref Array parameters);
    }
}
