// Stand-in for DataDynamics.ActiveReports.Picture: an image of a report section, fixed or bound to a field.
using System.Drawing;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public class Picture : ARControl
    {
        public Image Image { get; set; }

        internal override string LayoutType { get { return "AR.Image"; } }
    }
}
