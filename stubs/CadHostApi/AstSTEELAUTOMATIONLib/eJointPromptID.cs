// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eJointPromptID (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eJointPromptID
    {
        JP_88140 = 0,
        JP_88160 = 1,
        JP_88161 = 2,
        JP_88162 = 3,
    }
}
