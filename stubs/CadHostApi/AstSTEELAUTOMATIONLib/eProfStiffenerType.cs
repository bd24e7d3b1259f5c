// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eProfStiffenerType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfStiffenerType
    {
        eProfTopStiff = 0,
    }
}
