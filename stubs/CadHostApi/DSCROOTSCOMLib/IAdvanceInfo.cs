// Stands in for the host's installation information interface (DSCROOTSCOMLib.IAdvanceInfo).
namespace DSCROOTSCOMLib
{
    public interface IAdvanceInfo
    {
        int InstallationLangId { get; }
    }
}
