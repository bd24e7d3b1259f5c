// Stands in for the host's record of a report made in a project (DSCROOTSCOMLib.Report).
using System;

namespace DSCROOTSCOMLib
{
    public interface Report
    {
        int Key { get; set; }
        int ModelExtract { get; set; }
        int Template { get; set; }
        string sFilenameOrURL { get; set; }
        string sRunName { get; set; }
        int Status { get; set; }
        DateTime Date { get; set; }
        void Save(Project project, ref int dbOperation);
    }
}
