// Stand-in for DataDynamics.ActiveReports.Design.SelectionChangedEventHandler, of the report designer's events.
namespace DataDynamics.ActiveReports.Design
{
    public delegate void SelectionChangedEventHandler();
}
