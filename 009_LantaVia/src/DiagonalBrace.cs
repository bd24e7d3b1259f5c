/*
 * Plain field container for a diagonal brace specification, with its own cleat object created
 * along with the brace and names for an optional double section.
 */
namespace LantaVia
{
    public class DiagonalBrace
    {
        public string SectionName;
        public string ClassName;
        public ColdRolledCleat Cleat = new ColdRolledCleat();
        public double OffsetZ;
        public double ShortenAtStart;
        public double ShortenAtEnd;
        public double HolesPitchX;
        public double HolesPitchY;
        public double SupportOffsetX;
        public double SupportOffsetY;
        public string DoubleSectionName;
        public string DoubleClassName;
        public double BoltsDiameter;
    }
}
