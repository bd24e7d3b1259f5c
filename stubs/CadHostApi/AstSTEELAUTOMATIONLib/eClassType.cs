// Stands in for the host's object class codes.
namespace AstSTEELAUTOMATIONLib
{
    public enum eClassType
    {
        kBeam = 1,
        kBolt = 2,
        kWeld = 3,
        kWeldClass = 4,
        kStraightBeamClass = 5,
        kBeamClass = 6,
        eClass_CONTOUR_NOTCH = 20,
        eClass_BEAM_MULTI_CONTOUR_NOTCH = 21,
        eClass_PLATE_FILLET = 22,
        eClass_SID_PROFILE = 30,
        eClass_BEAM = 31,
        eClass_PLATE = 32,
        eClass_CIRCLE_PLATE = 33,
        eClass_POLYBEAM = 34
    }
}
