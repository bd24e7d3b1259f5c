// Stands in for the host's array-of-objects type.
namespace AstSTEELAUTOMATIONLib
{
    public interface AstObjectsArr : IAstObjectsArr
    {
    }
}
