// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IExtents.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IExtents
    {
        Point3dClass MinPoint { get; }
        Point3dClass MaxPoint { get; }
        void ExtendByPoints(IPoint3dArray points);
    }
}
