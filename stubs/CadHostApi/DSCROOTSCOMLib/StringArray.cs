// Stands in for the host's list of strings (DSCROOTSCOMLib.StringArray).
namespace DSCROOTSCOMLib
{
    public interface StringArray
    {
        void setLength(int length);
        void sAppend(ref string value);
    }
}
