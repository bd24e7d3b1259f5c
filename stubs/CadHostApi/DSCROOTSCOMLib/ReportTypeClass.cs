// Stands in for the host's report type co-class (DSCROOTSCOMLib.ReportTypeClass), saved to one of the three databases.
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    public class ReportTypeClass : ReportType
    {
        public int Key { get; set; } = -1;
        public int Category { get; set; } = -1;
        public string sRunName { get; set; } = "";

        public void SaveToAdvance(UserProjectAccess access, ref int dbOperation)
        {
            dbOperation = TemplateStore.SaveReportType(AstorProject.Instance, this);
        }

        public void SaveToUser(UserProjectAccess access, ref int dbOperation)
        {
            dbOperation = TemplateStore.SaveReportType(AstorCurrentAddIn.Instance, this);
        }

        public void Save(Project project, ref int dbOperation)
        {
            dbOperation = TemplateStore.SaveReportType(AstorCurrentProject.Instance, this);
        }
    }
}
