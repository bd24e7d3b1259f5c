// Stand-in for DataDynamics.ActiveReports.PageHeader: the PageHeader band of a report.
namespace DataDynamics.ActiveReports
{
    public class PageHeader : Section
    {
        public PageHeader() : base(SectionType.PageHeader) { }
    }
}
