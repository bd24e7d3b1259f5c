// Stand-in for DataDynamics.ActiveReports.Margins: page margins in inches.
using System.ComponentModel;

namespace DataDynamics.ActiveReports
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Margins
    {
        public float Left { get; set; } = 0.5f;
        public float Right { get; set; } = 0.5f;
        public float Top { get; set; } = 0.5f;
        public float Bottom { get; set; } = 0.5f;
    }
}
