// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAugPolygonsArray.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAugPolygonsArray
    {
        int Count { get; }
        AugPolygon3dClass this[int index] { get; }
        void Add(IAugPolygon3d polygon);
    }
}
