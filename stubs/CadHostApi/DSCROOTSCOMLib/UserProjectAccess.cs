// Stands in for the host's access to the user template database (DSCROOTSCOMLib.UserProjectAccess).
namespace DSCROOTSCOMLib
{
    public interface UserProjectAccess
    {
        void getTemplateByKey(ref int key, Template template);
        void getReportTypeByKey(ref int key, ReportType reportType);
        void getReportTypeByName(ref string name, ReportType reportType);
    }
}
