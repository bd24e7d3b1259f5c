// Stand-in for DataDynamics.ActiveReports.Parameter: a report parameter, known by its key.
namespace DataDynamics.ActiveReports
{
    public class Parameter
    {
        public string Key { get; set; }
    }
}
