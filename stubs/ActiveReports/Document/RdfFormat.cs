// Stand-in for DataDynamics.ActiveReports.Document.RdfFormat: the versions of the saved report document format.
namespace DataDynamics.ActiveReports.Document
{
    public enum RdfFormat { AR20, ARNet }
}
