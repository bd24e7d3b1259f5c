// Stands in for the host's user template database access co-class (DSCROOTSCOMLib.UserProjectAccessClass): reads AstorCurrentAddIn.
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    public class UserProjectAccessClass : UserProjectAccess
    {
        public void getTemplateByKey(ref int key, Template template)
        {
            TemplateStore.ReadTemplate(AstorCurrentAddIn.Instance, key, template);
        }

        public void getReportTypeByKey(ref int key, ReportType reportType)
        {
            TemplateStore.ReadReportType(AstorCurrentAddIn.Instance, key, reportType);
        }

        public void getReportTypeByName(ref string name, ReportType reportType)
        {
            TemplateStore.ReadReportType(AstorCurrentAddIn.Instance, name, reportType);
        }
    }
}
