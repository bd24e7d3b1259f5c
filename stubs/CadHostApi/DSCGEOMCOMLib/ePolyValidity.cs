// Stand-in for the CAD host API enum DSCGEOMCOMLib.ePolyValidity (names as the plug-in code calls them).
namespace DSCGEOMCOMLib
{
    public enum ePolyValidity
    {
        eOk = 0,
        kVPVertexAbove = 1,
    }
}
