// Stands in for the host's report record co-class (DSCROOTSCOMLib.ReportClass), saved to the project database.
using System;
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    public class ReportClass : Report
    {
        public int Key { get; set; } = -1;
        public int ModelExtract { get; set; } = -1;
        public int Template { get; set; } = -1;
        public string sFilenameOrURL { get; set; } = "";
        public string sRunName { get; set; } = "";
        public int Status { get; set; }
        public DateTime Date { get; set; }

        public void Save(Project project, ref int dbOperation)
        {
            dbOperation = TemplateStore.SaveReport(AstorCurrentProject.Instance, this);
        }
    }
}
