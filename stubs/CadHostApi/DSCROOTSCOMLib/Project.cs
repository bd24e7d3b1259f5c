// Stands in for the host's project database object (DSCROOTSCOMLib.Project).
namespace DSCROOTSCOMLib
{
    public interface Project
    {
        void registProject(string projectPath);
        void reopenDatabase();
        void getTemplateByKey(int key, Template template);
        void getReportTypeByKey(int key, ReportType reportType);
        void getReportTypeByName(string name, ReportType reportType);
        void getModelExtractByKey(int key, ModelExtract extract);
    }
}
