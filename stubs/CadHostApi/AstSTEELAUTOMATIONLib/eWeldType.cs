// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWeldType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldType
    {
        CFW_WELDTYPE_BUTT = 0,
        CFW_WELDTYPE_METHOD_BY_AREAS = 1,
        CFW_WELDTYPE_METHOD_BY_TWSTESS = 2,
        Fillet = 3,
        eWeldNone = 4,
        eWeldSurroundsOnePlate = 5,
        eWeldSurroundsTwoAsymetricalPlate = 6,
        eWeldType_eBevel = 7,
    }
}
