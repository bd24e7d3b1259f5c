// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAstObjectsArr.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAstObjectsArr
    {
        int Count { get; }
        dynamic this[object index] { get; }
    }
}
