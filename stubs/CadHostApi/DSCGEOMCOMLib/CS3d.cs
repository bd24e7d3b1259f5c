// Stand-in for the CAD host geometry type DSCGEOMCOMLib.CS3d.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public interface CS3d : ICS3d
    {
    }
}
