// Stands in for the host's kind of a token entry in a generic string (DSCROOTSCOMLib.eEntry).
namespace DSCROOTSCOMLib
{
    public enum eEntry
    {
        EQUAL = 0,
        LESS,
        GREATER
    }
}
