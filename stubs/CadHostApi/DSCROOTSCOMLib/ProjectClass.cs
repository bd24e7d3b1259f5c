// Stands in for the host's project database co-class (DSCROOTSCOMLib.ProjectClass): the project of the
// registered drawing is the project database (AstorCurrentProject).
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    public class ProjectClass : Project
    {
        public void registProject(string projectPath)
        {
            AstorCurrentProject.Instance.ResetCache();
        }

        public void reopenDatabase()
        {
            AstorCurrentProject.Instance.ResetCache();
        }

        public void getTemplateByKey(int key, Template template)
        {
            TemplateStore.ReadTemplate(AstorCurrentProject.Instance, key, template);
        }

        public void getReportTypeByKey(int key, ReportType reportType)
        {
            TemplateStore.ReadReportType(AstorCurrentProject.Instance, key, reportType);
        }

        public void getReportTypeByName(string name, ReportType reportType)
        {
            TemplateStore.ReadReportType(AstorCurrentProject.Instance, name, reportType);
        }

        public void getModelExtractByKey(int key, ModelExtract extract)
        {
            TemplateStore.ReadModelExtract(AstorCurrentProject.Instance, key, extract);
        }
    }
}
