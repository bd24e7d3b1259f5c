// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAstObject.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAstObject
    {
        bool IsKindOf(eClassType type);
        eClassType Type { get; }
    }
}
