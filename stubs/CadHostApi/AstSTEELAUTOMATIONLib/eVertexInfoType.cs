// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eVertexInfoType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eVertexInfoType
    {
        eVirtArc = 1,
        eVirtNone = 0,
    }
}
