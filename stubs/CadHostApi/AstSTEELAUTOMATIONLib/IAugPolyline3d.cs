// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAugPolyline3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAugPolyline3d
    {
        void AppendVertex(IPoint3d point);
        void AppendNewVertex(IPoint3d point, IVertexInfo info, bool last);
        AugPolygon3dClass CreatePolygon();
        void Clear();
    }
}
