// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.Point3dArray.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface Point3dArray : IPoint3dArray
    {
    }
}
