// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eSlottedParts (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eSlottedParts
    {
        Beam = 1,
        Both = 3,
        Bottom = 2,
        Cleat1 = 2,
        None = 0,
        SLOTTED_PARTS_NONE = 0,
        Top = 1,
    }
}
