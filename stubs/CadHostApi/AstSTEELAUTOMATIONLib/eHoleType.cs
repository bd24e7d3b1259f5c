// Stands in for the host's bolt-hole types.
namespace AstSTEELAUTOMATIONLib
{
    public enum eHoleType
    {
        eHoleType_NORMAL = 0,
        eHoleType_CSK = 1
    }
}
