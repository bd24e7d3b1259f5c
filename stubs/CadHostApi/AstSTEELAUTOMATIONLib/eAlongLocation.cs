// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eAlongLocation (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eAlongLocation
    {
        BoltsPositionAlongNormally = 0,
    }
}
