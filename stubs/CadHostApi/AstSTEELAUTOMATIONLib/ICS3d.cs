// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.ICS3d.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface ICS3d
    {
        dynamic Origin { get; set; }
        dynamic XAxis { get; set; }
        dynamic YAxis { get; set; }
        dynamic ZAxis { get; set; }
        Matrix3dClass Matrix3d { get; }
        CS3dClass setFrom(ICS3d other);
        void RotateCSAroundX(double angle);
        void RotateCSAroundZ(double angle);
        void TransformBy(IMatrix3d matrix);
        Matrix3dClass SetToAlignCS(ICS3d other);
    }
}
