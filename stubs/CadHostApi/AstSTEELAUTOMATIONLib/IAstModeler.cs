// Stands in for the host's body modeler of an object (intersections with its solid).
namespace AstSTEELAUTOMATIONLib
{
    public interface IAstModeler
    {
        object intersectWithLine(ILine3d Line);
    }
}
