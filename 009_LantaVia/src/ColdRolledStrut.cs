/*
 * Plain data holder for a cold rolled strut specification: section and class names, rotations,
 * offsets, hole and bolt layout, and the names of the ridge and dropped cleat sections.
 */
namespace LantaVia
{
    /////////class for cold rolled strut design specification
    public class ColdRolledStrut
    {
        /// <summary>
        /// Created along with the strut, so Cleat's fields can be set straight away.
        /// </summary>
        public ColdRolledCleat Cleat = new ColdRolledCleat();
        public string SectionName;
        public string ClassName;
        public double CSRotation;
        public double EndGap;
        public double Offset;
        public string HoleType;
        public int HolesIn_X;
        public int HolesIn_Y;
        public double HolesPitch_X;
        public double PointRefFactor;
        public double BoltDiameter;
        public double BoltCSRotation;
        public double NumberOfBolts_X;
        public double NumberOfBolts_Y;
        public double SagBarPositionFac;
        public string RidgeCleatSectionName;
        public string RidgeCleatClassName;
        public string DroppedCleatSectionName;
        public string DroppedCleatClassName;
    }
}
