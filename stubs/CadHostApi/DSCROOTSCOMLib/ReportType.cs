// Stands in for the host's report type record (DSCROOTSCOMLib.ReportType).
namespace DSCROOTSCOMLib
{
    public interface ReportType
    {
        int Key { get; set; }
        int Category { get; set; }
        string sRunName { get; set; }
        void SaveToAdvance(UserProjectAccess access, ref int dbOperation);
        void SaveToUser(UserProjectAccess access, ref int dbOperation);
        void Save(Project project, ref int dbOperation);
    }
}
