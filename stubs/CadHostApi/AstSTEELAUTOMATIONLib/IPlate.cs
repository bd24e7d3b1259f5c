// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IPlate.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IPlate : IAstObject
    {
        double Length { get; }
        double Width { get; }
        string Material { get; }
        void getUpperAndLowerPlane(out IPlane upper, out IPlane lower);
        CS3dClass getDefinitionPlaneCS();
        IAstObject addFillet(double radius, eFilletTypes filletType, int corner);
        PlateContourNotch addPlateCircularContourNotch(Role notchRole, int side, IVector3d normal, IPoint3d centre, double radius);
    }
}
