// Stand-in for the CAD host's unit of a quantity and its display format (DSCROOTSCOMLib.Unit); as in the host's
// type library, `new Unit()` makes a UnitClass.
using System.Runtime.InteropServices;

namespace DSCROOTSCOMLib
{
    [ComImport, Guid("6C3C1D2A-3E55-4B8F-9D7E-0A5B1C2D3E4F"), CoClass(typeof(UnitClass))]
    public interface Unit : AstSTEELAUTOMATIONLib.IUnit
    {
        int UseRegionalSettings { get; set; }
        void setKeys(int type, int representation, int precision);
        new void getKeys(out int type, out int representation, out int precision);
        new string getDisplayString(double value, int suppressLastZeros);
        void setUseCosmeticDefaults(int use);
    }
}
