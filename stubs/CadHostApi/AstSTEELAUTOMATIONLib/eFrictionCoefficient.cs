// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eFrictionCoefficient (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eFrictionCoefficient
    {
        FC_A_ShotBlast = 0,
    }
}
