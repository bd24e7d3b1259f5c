// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAstModeler.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAstModeler
    {
        Point3dArrayClass intersectWithLine(ILine3d line);
    }
}
