// Stand-in for DataDynamics.ActiveReports.Field: a calculated field of a report, filled while the report runs.
namespace DataDynamics.ActiveReports
{
    public class Field
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
