// Stand-in for DataDynamics.ActiveReports.Design.DesignerToolStrips, an enumeration of the report designer.
namespace DataDynamics.ActiveReports.Design
{
    public enum DesignerToolStrips { Menu, Standard, Formatting, Control, Alignment, Format }
}
