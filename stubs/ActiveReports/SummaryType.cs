// Stand-in for DataDynamics.ActiveReports.SummaryType, an enumeration of the report engine.
namespace DataDynamics.ActiveReports
{
    public enum SummaryType { None, GrandTotal, PageTotal, SubTotal, PageCount }
}
