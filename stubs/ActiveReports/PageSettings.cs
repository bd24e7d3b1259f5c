// Stand-in for DataDynamics.ActiveReports.PageSettings: paper size (inches), orientation and margins of a report.
using System.Drawing.Printing;

namespace DataDynamics.ActiveReports
{
    public class PageSettings
    {
        public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;
        public float PaperWidth { get; set; } = 8.5f;
        public float PaperHeight { get; set; } = 11f;
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public Margins Margins { get; } = new Margins();
    }
}
