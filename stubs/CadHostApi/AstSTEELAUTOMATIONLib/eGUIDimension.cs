// Stands in for the host's property-sheet resize options.
namespace AstSTEELAUTOMATIONLib
{
    public enum eGUIDimension
    {
        kFixedSize = 0,
        kResizable = 1
    }
}
