// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IVertexInfo.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IVertexInfo
    {
        eVertexInfoType Type { get; }
        Point3dClass Center { get; }
        Vector3dClass Normal { get; }
        double Radius { get; }
        void setFrom(IVertexInfo other);
        void CreateFromCenterAndNormal(double radius, IPoint3d center, IVector3d normal);
    }
}
