// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eSlottedParts (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eSlottedParts
    {
        Beam = 0,
        Both = 1,
        Bottom = 2,
        Cleat1 = 3,
        None = 4,
        SLOTTED_PARTS_NONE = 5,
        Top = 6,
    }
}
