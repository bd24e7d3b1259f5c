// Stands in for the host's bolt-hole definition.
namespace AstSTEELAUTOMATIONLib
{
    public interface BoltHoleParameter
    {
        eHoleType HoleType { get; set; }
        double HoleAlpha_e { get; set; }
        double HoleHeadDiameter { get; set; }
        double HoleSunkDepth { get; set; }
    }
}
