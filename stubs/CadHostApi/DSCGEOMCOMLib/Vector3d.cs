// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Vector3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public interface Vector3d : IVector3d
    {
    }
}
