// Stand-in for the CAD host geometry type DSCGEOMCOMLib.vertexInfoClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>What lies between a polygon vertex and the next one: nothing (a straight edge) or an arc.</summary>
    public class vertexInfoClass : vertexInfo
    {
        public eVertexInfoType Type { get; private set; } = eVertexInfoType.eVirtNone;
        public Point3dClass Center { get; private set; } = new Point3dClass();
        public Vector3dClass Normal { get; private set; } = new Vector3dClass(0, 0, 1);
        public double Radius { get; private set; }

        public void setFrom(IVertexInfo o)
        {
            Type = o.Type; Center = o.Center; Normal = o.Normal; Radius = o.Radius;
        }

        public void CreateFromCenterAndNormal(double radius, IPoint3d center, IVector3d normal)
        {
            Type = eVertexInfoType.eVirtArc;
            Radius = radius;
            Center = new Point3dClass(center.x, center.y, center.z);
            Normal = new Vector3dClass(normal.x, normal.y, normal.z);
        }
    }
}
