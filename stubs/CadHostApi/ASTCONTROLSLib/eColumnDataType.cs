// Stand-in for the CAD host API enum ASTCONTROLSLib.eColumnDataType (names as the plug-in code calls them).
namespace ASTCONTROLSLib
{
    public enum eColumnDataType
    {
        tDoubleNumber = 0,
    }
}
