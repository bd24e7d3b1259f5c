// Stands in for the host's straight-beam type.
namespace AstSTEELAUTOMATIONLib
{
    public interface StraightBeam : IStraightBeam
    {
    }
}
