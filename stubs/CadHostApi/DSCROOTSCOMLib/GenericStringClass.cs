// Stands in for the host's token table co-class (DSCROOTSCOMLib.GenericStringClass).
namespace DSCROOTSCOMLib
{
    public class GenericStringClass : GenericString
    {
    }
}
