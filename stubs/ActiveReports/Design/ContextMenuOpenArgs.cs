// Stand-in for DataDynamics.ActiveReports.Design.ContextMenuOpenArgs, of the report designer's events.
using System;

namespace DataDynamics.ActiveReports.Design
{
    public class ContextMenuOpenArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
