// Stand-in for DataDynamics.ActiveReports.Label: a fixed caption of a report section.
using System.Xml;

namespace DataDynamics.ActiveReports
{
    internal class Label : ARControl
    {
        public string Text { get; set; }

        internal override string LayoutType { get { return "AR.Label"; } }

        internal override void ReadLayout(XmlElement e)
        {
            base.ReadLayout(e);
            Text = e.HasAttribute("Caption") ? e.GetAttribute("Caption") : e.GetAttribute("Text");
        }

        internal override void WriteLayout(XmlElement e)
        {
            base.WriteLayout(e);
            e.SetAttribute("Caption", Text ?? "");
        }
    }
}
