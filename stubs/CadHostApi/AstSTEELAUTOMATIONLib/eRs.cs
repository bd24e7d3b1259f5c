// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eRs (names as the plug-in code calls them): prompt ids of page titles and element names.
namespace AstSTEELAUTOMATIONLib
{
    public enum eRs
    {
        kuColumnBeam = 40102,
        kuGussetPlatePageTitle = 96848,
        kuSecondContactedObjWithBraceBeam = 81385,
        kuSettingsPageCaption = 88140,
        kuTheDiagonalBeam = 87279,
        kuTorsorsPageCaption = 88136,
    }
}
