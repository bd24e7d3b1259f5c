// Stands in for the host's plate type.
namespace AstSTEELAUTOMATIONLib
{
    public interface Plate : IPlate
    {
    }
}
