// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eClassType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eClassType
    {
        BENT_BEAM = 0,
        CLASS_TYPE_SYM_BEAM_WO_HAUNCH = 1,
        eBentBeamType = 2,
        eClassBeam = 3,
        eKBentBeam = 4,
        kIStraightBeamObject = 5,
        kPlate = 6,
        kPlateObject = 7,
        kStraightBeam = 8,
    }
}
