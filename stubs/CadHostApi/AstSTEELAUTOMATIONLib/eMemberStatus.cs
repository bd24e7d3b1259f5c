// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eMemberStatus (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eMemberStatus
    {
        ACCEPTABLE = 0,
    }
}
