// Stand-in for DataDynamics.ActiveReports.Design.ContextMenuOpenEventHandler, of the report designer's events.
namespace DataDynamics.ActiveReports.Design
{
    public delegate void ContextMenuOpenEventHandler(object sender, ContextMenuOpenArgs e);
}
