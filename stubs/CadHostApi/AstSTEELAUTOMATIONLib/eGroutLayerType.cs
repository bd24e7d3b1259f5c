// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eGroutLayerType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eGroutLayerType
    {
        Aggregate_Cem_Mortar = 0,
    }
}
