// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eBottomCopeSetting4Length (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBottomCopeSetting4Length
    {
        EndLine = 0,
        FilletRoot = 1,
    }
}
