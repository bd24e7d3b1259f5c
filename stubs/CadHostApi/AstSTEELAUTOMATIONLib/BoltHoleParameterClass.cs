// Stands in for the host's bolt-hole definition, in memory.
namespace AstSTEELAUTOMATIONLib
{
    public class BoltHoleParameterClass : BoltHoleParameter
    {
        public eHoleType HoleType { get; set; }
        public double HoleAlpha_e { get; set; }
        public double HoleHeadDiameter { get; set; }
        public double HoleSunkDepth { get; set; }
    }
}
