// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eSlotDirection (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eSlotDirection
    {
        Horizontal = 0,
        SLOT_HORIZONTAL = 0,
    }
}
