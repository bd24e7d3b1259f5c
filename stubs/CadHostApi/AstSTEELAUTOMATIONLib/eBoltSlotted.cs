// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eBoltSlotted (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBoltSlotted
    {
        OnOuterPart = 0,
    }
}
