// Stands in for the host's plate contour notch, in memory.
namespace AstSTEELAUTOMATIONLib
{
    public class PlateContourNotchClass : PlateContourNotch
    {
        public eClassType Type
        {
            get { return eClassType.eClass_CONTOUR_NOTCH; }
        }

        public bool IsKindOf(eClassType ClassType)
        {
            return ClassType == eClassType.eClass_CONTOUR_NOTCH;
        }
    }
}
