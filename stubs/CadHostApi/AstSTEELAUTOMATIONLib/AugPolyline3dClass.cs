// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.AugPolyline3dClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class AugPolyline3dClass : IAugPolyline3d
    {
        internal readonly List<Point3dClass> Points = new List<Point3dClass>();
        internal readonly List<IVertexInfo> Infos = new List<IVertexInfo>();

        public void AppendVertex(IPoint3d point) { AppendNewVertex(point, null, false); }

        public void AppendNewVertex(IPoint3d point, IVertexInfo info, bool last)
        {
            Points.Add(new Point3dClass(point.x, point.y, point.z));
            Infos.Add(info);
        }

        public AugPolygon3dClass CreatePolygon()
        {
            var p = new AugPolygon3dClass();
            for (int i = 0; i < Points.Count; i++) p.AppendNewVertex(Points[i], Infos[i], false);
            return p;
        }

        public void Clear() { Points.Clear(); Infos.Clear(); }
    }
}
