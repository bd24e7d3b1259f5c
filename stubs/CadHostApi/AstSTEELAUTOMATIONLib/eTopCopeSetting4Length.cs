// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eTopCopeSetting4Length (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eTopCopeSetting4Length
    {
        EndLine = 0,
        FilletRoot = 1,
    }
}
