// Stands in for the host's base interface of model objects.
namespace AstSTEELAUTOMATIONLib
{
    public interface IAstObject
    {
        eClassType Type { get; }
        bool IsKindOf(eClassType ClassType);
    }
}
