// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eCreateBoltsInside (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eCreateBoltsInside
    {
        CreateBoltsInside = 0,
    }
}
