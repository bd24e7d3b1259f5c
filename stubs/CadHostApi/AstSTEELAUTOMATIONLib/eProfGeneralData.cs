// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eProfGeneralData (names as the plug-in code calls them); the
// plug-in casts it to eProfCommonData, so each name has that enum's value: 0 height, 1 width, 2 web, 3 flange thickness.
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfGeneralData
    {
        kProfH = 0,
        kProfW = 1,
        kProfTw = 2,
        kProfTf = 3,
    }
}
