// Stands in for the host's straight-beam interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IStraightBeam : IBeam
    {
    }
}
