// Stands in for the host's bolt type.
namespace AstSTEELAUTOMATIONLib
{
    public interface Bolt : IBolt
    {
    }
}
