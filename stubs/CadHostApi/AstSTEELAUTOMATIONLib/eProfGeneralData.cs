// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eProfGeneralData (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfGeneralData
    {
        kProfH = 0,
        kProfTf = 1,
        kProfTw = 2,
        kProfW = 3,
    }
}
