// Stands in for the host's unit display object (DSCROOTSCOMLib.UnitDisplay); the product only names it in an alias.
namespace DSCROOTSCOMLib
{
    public interface UnitDisplay
    {
    }
}
