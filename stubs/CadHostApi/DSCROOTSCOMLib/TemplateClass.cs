// Stands in for the host's list template co-class (DSCROOTSCOMLib.TemplateClass): saved to the vendor, user or
// project database; dbOperation comes back 1 when a row was written.
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    public class TemplateClass : Template
    {
        public int Key { get; set; } = -1;
        public int Data { get; set; } = -1;
        public int Category { get; set; } = -1;
        public int PageFooter { get; set; } = -1;
        public int ReportFooter { get; set; } = -1;
        public int ReportHeader { get; set; } = -1;
        public string sRunName { get; set; } = "";
        public string Xml { get; set; } = "";
        public int AvailableInQDM { get; set; }
        public string sExamplePicture { get; set; } = "";
        public string sHelpText { get; set; } = "";

        public void SaveToAdvance(UserProjectAccess access, out int dbOperation)
        {
            dbOperation = TemplateStore.SaveTemplate(AstorProject.Instance, this);
        }

        public void SaveToUser(UserProjectAccess access, out int dbOperation)
        {
            dbOperation = TemplateStore.SaveTemplate(AstorCurrentAddIn.Instance, this);
        }

        public void Save(Project project, ref int dbOperation)
        {
            dbOperation = TemplateStore.SaveTemplate(AstorCurrentProject.Instance, this);
        }
    }
}
