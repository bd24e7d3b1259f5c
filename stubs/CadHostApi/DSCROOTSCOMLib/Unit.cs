// Stands in for the host's unit of a quantity and its display format (DSCROOTSCOMLib.Unit).
namespace DSCROOTSCOMLib
{
    public interface Unit
    {
        int UseRegionalSettings { get; set; }
        void setKeys(int type, int representation, int precision);
        void getKeys(out int type, out int representation, out int precision);
        string getDisplayString(double value, int suppressLastZeros);
        void setUseCosmeticDefaults(int use);
    }
}
