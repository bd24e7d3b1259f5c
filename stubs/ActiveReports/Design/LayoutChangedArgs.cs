// Stand-in for DataDynamics.ActiveReports.Design.LayoutChangedArgs, of the report designer's events.
using System;

namespace DataDynamics.ActiveReports.Design
{
    public class LayoutChangedArgs : EventArgs { }
}
