// Stand-in for DataDynamics.ActiveReports.PageFooter: the PageFooter band of a report.
namespace DataDynamics.ActiveReports
{
    public class PageFooter : Section
    {
        public PageFooter() : base(SectionType.PageFooter) { }
    }
}
