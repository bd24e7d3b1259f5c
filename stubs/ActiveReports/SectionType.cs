// Stand-in for DataDynamics.ActiveReports.SectionType, an enumeration of the report engine.
namespace DataDynamics.ActiveReports
{
    public enum SectionType { ReportHeader, PageHeader, GroupHeader, Detail, GroupFooter, PageFooter, ReportFooter }
}
