// Stand-in for the CAD host units type DSCROOTSCOMLib.UnitClass (the coclass of Unit).
namespace DSCROOTSCOMLib
{
    public class UnitClass : Unit
    {
    }
}
