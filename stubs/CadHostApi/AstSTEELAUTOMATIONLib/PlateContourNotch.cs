// Stands in for the host's plate contour notch.
namespace AstSTEELAUTOMATIONLib
{
    public interface PlateContourNotch : IAstObject
    {
    }
}
