// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eAllDefaultSection: the default settings sections (bolts 401, plates 300, welds 800, general 0).
namespace AstSTEELAUTOMATIONLib
{
    public enum eAllDefaultSection
    {
        kSE_BOLT = 401,
        kSE_CORRECTION = 0,
        kSE_PLATE = 300,
        kSE_WELD = 800,
    }
}
