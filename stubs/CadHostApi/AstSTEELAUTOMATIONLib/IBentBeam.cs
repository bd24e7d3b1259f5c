// Stands in for the host's curved-beam interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IBentBeam : IBeam
    {
    }
}
