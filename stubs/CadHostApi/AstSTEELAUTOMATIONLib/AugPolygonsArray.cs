// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.AugPolygonsArray.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface AugPolygonsArray : IAugPolygonsArray
    {
    }
}
