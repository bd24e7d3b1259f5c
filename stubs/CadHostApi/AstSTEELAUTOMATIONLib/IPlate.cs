// Stands in for the host's plate interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IPlate : IAstObject
    {
        IAstObject addFillet(double Radius, eFilletTypes FilletType, int Corner);
        PlateContourNotch addPlateCircularContourNotch(Role NotchRole, int Side, IVector3d Normal, IPoint3d Centre, double Radius);
    }
}
