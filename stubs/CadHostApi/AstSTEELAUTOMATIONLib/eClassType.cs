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
        kBeam = 3,
        kBeamClass = 3,
        eClass_BEAM = 3,
        kStraightBeamClass = 8,
        eClass_PLATE = 6,
        kBolt = 20,
        kWeld = 21,
        kWeldClass = 22,
        eClass_CONTOUR_NOTCH = 23,
        eClass_BEAM_MULTI_CONTOUR_NOTCH = 24,
        eClass_PLATE_FILLET = 25,
        eClass_SID_PROFILE = 26,
        eClass_CIRCLE_PLATE = 27,
        eClass_POLYBEAM = 28,
    }
}
