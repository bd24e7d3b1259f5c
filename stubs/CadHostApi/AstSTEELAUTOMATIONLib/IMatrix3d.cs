// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IMatrix3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IMatrix3d
    {
    }
}
