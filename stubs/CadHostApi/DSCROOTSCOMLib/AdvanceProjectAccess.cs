// Stands in for the host's access to the vendor template database (DSCROOTSCOMLib.AdvanceProjectAccess).
namespace DSCROOTSCOMLib
{
    public interface AdvanceProjectAccess
    {
        void getTemplateByKey(ref int key, Template template);
        void getReportTypeByKey(ref int key, ReportType reportType);
        void getReportTypeByName(ref string name, ReportType reportType);
    }
}
