// Stands in for the host's plate: a polygon with a thickness, and its fillets and notches.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class PlateClass : Plate
    {
        public PlateClass(Role PlateRole, DSCGEOMCOMLib.AugPolygon3d Contour, double Thickness)
        {
            this.Role = PlateRole;
            this.Contour = Contour;
            this.Thickness = Thickness;
        }

        public Role Role { get; }
        public DSCGEOMCOMLib.AugPolygon3d Contour { get; }
        public double Thickness { get; }
        public List<string> Features { get; } = new List<string>();

        public eClassType Type
        {
            get { return eClassType.eClass_PLATE; }
        }

        public bool IsKindOf(eClassType ClassType)
        {
            return ClassType == eClassType.eClass_PLATE;
        }

        public IAstObject addFillet(double Radius, eFilletTypes FilletType, int Corner)
        {
            Features.Add("fillet " + Radius + " at corner " + Corner);
            return new PlateFilletClass(Radius, Corner);
        }

        public PlateContourNotch addPlateCircularContourNotch(Role NotchRole, int Side, IVector3d Normal, IPoint3d Centre, double Radius)
        {
            Features.Add("circular notch " + Radius);
            return new PlateContourNotchClass();
        }
    }
}
