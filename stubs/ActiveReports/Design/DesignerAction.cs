// Stand-in for DataDynamics.ActiveReports.Design.DesignerAction, an enumeration of the report designer.
namespace DataDynamics.ActiveReports.Design
{
    public enum DesignerAction
    {
        InsertReportHeaderFooter, InsertPageHeaderFooter, InsertGroupHeaderFooter, GroupReOrder,
        BringToFront, SendToBack, FormatBorder, Copy, Paste, Cut, Delete, PageSetup
    }
}
