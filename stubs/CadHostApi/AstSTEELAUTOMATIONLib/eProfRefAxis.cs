// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eProfRefAxis (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfRefAxis
    {
        ProfRefAxis_Coord1 = 0,
        ProfRefAxis_Coord3 = 2,
        ProfRefAxis_Coord5 = 22,
        ProfRefAxis_Coord7 = 20,
        eProfRefAxisFlangeBottomRight = 22,
        eProfRefAxisFlangeTopLeft = 0,
        eProfRefAxisWebBottomLeft = 20,
        eProfRefAxisWebTopLeft = 0,
        exYRefAxisNeg = 10,
        exYRefAxisPos = 12,
        exZRefAxisNeg = 21,
        exZRefAxisPos = 1,
        kBOTTOM_LEFT = 20,
        kBOTTOM_MID = 21,
        kBOTTOM_RIGHT = 22,
        kMID_LEFT = 10,
        kMID_MID = 11,
        kMID_RIGHT = 12,
        kProfCenter = 11,
        kProfRefAxisLeftBottomFlange = 20,
        kProfRefAxisLeftBottomWeb = 20,
        kProfRefAxisLeftTopFlange = 100,
        kProfRefAxisRightBottomFlange = 22,
        kProfXMinus = 10,
        kProfXMinusYMinus = 20,
        kProfXMinusYPlus = 0,
        kProfXPlus = 12,
        kProfXPlusYPlus = 2,
        kProfYMinus = 21,
        kProfYPlus = 1,
        kTOP_LEFT = 0,
        kTOP_MID = 1,
    }
}
