// Stand-in for DataDynamics.ActiveReports.Detail: the Detail band of a report.
namespace DataDynamics.ActiveReports
{
    public class Detail : Section
    {
        public Detail() : base(SectionType.Detail) { }
    }
}
