// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.Line3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface Line3d : ILine3d
    {
    }
}
