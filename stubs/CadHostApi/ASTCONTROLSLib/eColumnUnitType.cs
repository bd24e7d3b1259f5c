// Stand-in for the CAD host API enum ASTCONTROLSLib.eColumnUnitType (names as the plug-in code calls them).
namespace ASTCONTROLSLib
{
    public enum eColumnUnitType
    {
        utForce = 0,
        utMoment = 1,
    }
}
