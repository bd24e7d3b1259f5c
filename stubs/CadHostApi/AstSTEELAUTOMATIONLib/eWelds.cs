// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWelds (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWelds
    {
        kDiagGusset = 0,
        kDiagMouthColumnFlange = 1,
        kDiagMouthEndplate = 2,
        kEPlateColumnFlangeW = 3,
    }
}
