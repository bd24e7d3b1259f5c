// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IEqualPartObject.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IEqualPartObject
    {
        string Material { get; }
    }
}
