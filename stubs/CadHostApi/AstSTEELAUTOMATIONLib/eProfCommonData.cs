// Stands in for the host's profile dimension codes.
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfCommonData
    {
        kProfGeom_H = 0,
        kProfGeom_W = 1,
        kProfCommonBTF = 2
    }
}
