// Stand-in for DataDynamics.ActiveReports.ReportHeader: the ReportHeader band of a report.
namespace DataDynamics.ActiveReports
{
    public class ReportHeader : Section
    {
        public ReportHeader() : base(SectionType.ReportHeader) { }
    }
}
