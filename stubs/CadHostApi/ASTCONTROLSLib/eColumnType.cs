// Stand-in for the CAD host API enum ASTCONTROLSLib.eColumnType (names as the plug-in code calls them).
namespace ASTCONTROLSLib
{
    public enum eColumnType
    {
        ftNumeric = 0,
    }
}
