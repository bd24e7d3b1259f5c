// Stand-in for the enumerations of DataDynamics.ActiveReports.Design: designer actions, tool strips and units.
namespace DataDynamics.ActiveReports.Design
{
    public enum DesignerAction
    {
        InsertReportHeaderFooter, InsertPageHeaderFooter, InsertGroupHeaderFooter, GroupReOrder,
        BringToFront, SendToBack, FormatBorder, Copy, Paste, Cut, Delete, PageSetup
    }

    public enum DesignerToolStrips { Menu, Standard, Formatting, Control, Alignment, Format }

    public enum MeasurementUnits { Inch, Centimeter }
}
