// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Point3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public interface Point3d : IPoint3d
    {
    }
}
