// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IPoint3dArray.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IPoint3dArray
    {
        int Count { get; }
        Point3dClass this[int index] { get; }
        void Add(IPoint3d point);
        void Clear();
        void setFrom(IPoint3dArray other);
    }
}
