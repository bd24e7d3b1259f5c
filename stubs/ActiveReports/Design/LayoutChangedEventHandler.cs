// Stand-in for DataDynamics.ActiveReports.Design.LayoutChangedEventHandler, of the report designer's events.
namespace DataDynamics.ActiveReports.Design
{
    public delegate void LayoutChangedEventHandler(object sender, LayoutChangedArgs e);
}
