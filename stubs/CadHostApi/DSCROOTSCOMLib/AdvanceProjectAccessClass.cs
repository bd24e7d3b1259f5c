// Stands in for the host's vendor template database access co-class (DSCROOTSCOMLib.AdvanceProjectAccessClass): reads AstorProject.
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    public class AdvanceProjectAccessClass : AdvanceProjectAccess
    {
        public void getTemplateByKey(ref int key, Template template)
        {
            TemplateStore.ReadTemplate(AstorProject.Instance, key, template);
        }

        public void getReportTypeByKey(ref int key, ReportType reportType)
        {
            TemplateStore.ReadReportType(AstorProject.Instance, key, reportType);
        }

        public void getReportTypeByName(ref string name, ReportType reportType)
        {
            TemplateStore.ReadReportType(AstorProject.Instance, name, reportType);
        }
    }
}
