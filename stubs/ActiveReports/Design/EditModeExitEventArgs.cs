// Stand-in for DataDynamics.ActiveReports.Design.EditModeExitEventArgs, of the report designer's events.
using System;

namespace DataDynamics.ActiveReports.Design
{
    public class EditModeExitEventArgs : EventArgs { }
}
