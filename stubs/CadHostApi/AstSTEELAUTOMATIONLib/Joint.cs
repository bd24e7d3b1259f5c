// Stands in for the host's joint type.
namespace AstSTEELAUTOMATIONLib
{
    public interface Joint : IJoint
    {
    }
}
