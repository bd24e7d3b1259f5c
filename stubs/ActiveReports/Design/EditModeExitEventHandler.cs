// Stand-in for DataDynamics.ActiveReports.Design.EditModeExitEventHandler, of the report designer's events.
namespace DataDynamics.ActiveReports.Design
{
    public delegate void EditModeExitEventHandler(object sender, EditModeExitEventArgs e);
}
