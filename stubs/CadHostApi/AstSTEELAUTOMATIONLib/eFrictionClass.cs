// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eFrictionClass (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eFrictionClass
    {
        FC_0_5 = 0,
    }
}
