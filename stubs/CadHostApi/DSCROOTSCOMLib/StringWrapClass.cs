// Stands in for the host's string holder co-class (DSCROOTSCOMLib.StringWrapClass).
namespace DSCROOTSCOMLib
{
    public class StringWrapClass : StringWrap
    {
    }
}
