// Stand-in for the enumerations of the report engine DataDynamics.ActiveReports (v6) that the product uses.
namespace DataDynamics.ActiveReports
{
    public enum SectionType { ReportHeader, PageHeader, GroupHeader, Detail, GroupFooter, PageFooter, ReportFooter }

    public enum SummaryType { None, GrandTotal, PageTotal, SubTotal, PageCount }

    public enum SummaryRunning { None, Group, All }

    public enum PictureAlignment { TopLeft, TopRight, Center, BottomLeft, BottomRight }

    public enum SizeModes { Clip, Stretch, Zoom }

    public enum PageOrientation { Default, Portrait, Landscape }
}
