// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eMessages (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eMessages
    {
        JCheckWeld_Conditions = 0,
        JCheck_WeldVer = 1,
    }
}
