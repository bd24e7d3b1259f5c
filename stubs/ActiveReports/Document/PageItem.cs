// Part of the report-engine stand-in: one laid-out item of a page (text, picture or band fill), in inches.
using System.Drawing;

namespace DataDynamics.ActiveReports.Document
{
    public class PageItem
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string Text { get; set; }
        public string Alignment { get; set; }
        public Image Image { get; set; }
        /// <summary>The fill colour (ARGB) of a band, or 0 for none.</summary>
        public int BackColor { get; set; }
        /// <summary>The lines round the item, those of the control it was laid out from.</summary>
        public Border Border { get; set; } = new Border();
    }
}
