// Stands in for the host's body contexts of a modeler.
namespace AstSTEELAUTOMATIONLib
{
    public enum eBodyContext
    {
        kClosest = 0,
        kInwardLine = 1,
        kPosSystem = 2
    }
}
