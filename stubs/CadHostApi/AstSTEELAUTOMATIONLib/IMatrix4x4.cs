// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IMatrix4x4.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IMatrix4x4 : IMatrix3d
    {
    }
}
