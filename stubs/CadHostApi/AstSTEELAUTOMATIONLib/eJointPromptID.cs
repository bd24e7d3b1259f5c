// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eJointPromptID (names as the plug-in code calls them): the prompt ids of the pages' titles.
namespace AstSTEELAUTOMATIONLib
{
    public enum eJointPromptID
    {
        JP_88140 = 88140,
        JP_88160 = 88160,
        JP_88161 = 88161,
        JP_88162 = 88162,
    }
}
