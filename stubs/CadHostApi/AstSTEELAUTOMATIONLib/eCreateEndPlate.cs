// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eCreateEndPlate (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eCreateEndPlate
    {
        NoEndPlate = 0,
    }
}
