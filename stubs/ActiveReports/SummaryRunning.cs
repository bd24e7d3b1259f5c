// Stand-in for DataDynamics.ActiveReports.SummaryRunning, an enumeration of the report engine.
namespace DataDynamics.ActiveReports
{
    public enum SummaryRunning { None, Group, All }
}
