// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IWeld.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IWeld : IAstObject
    {
        int IsCombiWelding();
        eWeldType GetWeldType(eWeldSeam seam);
    }
}
