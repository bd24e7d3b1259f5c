// Stand-in for the event arguments and delegates of DataDynamics.ActiveReports.Design.Designer.
using System;

namespace DataDynamics.ActiveReports.Design
{
    public delegate void SelectionChangedEventHandler();

    public class LayoutChangedArgs : EventArgs { }

    public delegate void LayoutChangedEventHandler(object sender, LayoutChangedArgs e);

    public class EditModeExitEventArgs : EventArgs { }

    public delegate void EditModeExitEventHandler(object sender, EditModeExitEventArgs e);

    public class ContextMenuOpenArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void ContextMenuOpenEventHandler(object sender, ContextMenuOpenArgs e);
}
