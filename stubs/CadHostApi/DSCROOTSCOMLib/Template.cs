// Stands in for the host's list template record (DSCROOTSCOMLib.Template).
namespace DSCROOTSCOMLib
{
    public interface Template
    {
        int Key { get; set; }
        int Data { get; set; }
        /// <summary>The key of the template's report type.</summary>
        int Category { get; set; }
        int PageFooter { get; set; }
        int ReportFooter { get; set; }
        int ReportHeader { get; set; }
        string sRunName { get; set; }
        string Xml { get; set; }
        int AvailableInQDM { get; set; }
        string sExamplePicture { get; set; }
        string sHelpText { get; set; }
        void SaveToAdvance(UserProjectAccess access, out int dbOperation);
        void SaveToUser(UserProjectAccess access, out int dbOperation);
        void Save(Project project, ref int dbOperation);
    }
}
