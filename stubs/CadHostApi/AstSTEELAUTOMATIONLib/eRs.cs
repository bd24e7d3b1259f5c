// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eRs (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eRs
    {
        kuColumnBeam = 0,
        kuGussetPlatePageTitle = 1,
        kuSecondContactedObjWithBraceBeam = 2,
        kuSettingsPageCaption = 3,
        kuTheDiagonalBeam = 4,
        kuTorsorsPageCaption = 5,
    }
}
