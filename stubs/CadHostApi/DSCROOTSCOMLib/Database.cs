// Stands in for the host's database object (DSCROOTSCOMLib.Database); the product only names it in an alias.
namespace DSCROOTSCOMLib
{
    public interface Database
    {
    }
}
