// Stand-in for DataDynamics.ActiveReports.ReportFooter: the ReportFooter band of a report.
namespace DataDynamics.ActiveReports
{
    public class ReportFooter : Section
    {
        public ReportFooter() : base(SectionType.ReportFooter) { }
    }
}
