// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.EqualPartObject.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface EqualPartObject : IEqualPartObject
    {
    }
}
