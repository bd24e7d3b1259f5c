// Stands in for the host's plate corner fillet feature.
namespace AstSTEELAUTOMATIONLib
{
    public class PlateFilletClass : IAstObject
    {
        public PlateFilletClass(double Radius, int Corner)
        {
            this.Radius = Radius;
            this.Corner = Corner;
        }

        public double Radius { get; }
        public int Corner { get; }

        public eClassType Type
        {
            get { return eClassType.eClass_PLATE_FILLET; }
        }

        public bool IsKindOf(eClassType ClassType)
        {
            return ClassType == eClassType.eClass_PLATE_FILLET;
        }
    }
}
