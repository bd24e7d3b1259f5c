// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.ICurve3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface ICurve3d
    {
    }
}
