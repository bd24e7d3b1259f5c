// Stand-in for DataDynamics.ActiveReports.GroupFooter: the GroupFooter band of a report.
namespace DataDynamics.ActiveReports
{
    public class GroupFooter : Section
    {
        public GroupFooter() : base(SectionType.GroupFooter) { }
    }
}
