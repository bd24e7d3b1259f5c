// Stand-in for DataDynamics.ActiveReports.TextBox: a bound text field with its summary settings.
using System;
using System.Drawing;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public class TextBox : ARControl
    {
        public string Text { get; set; }
        public SummaryType SummaryType { get; set; }
        public SummaryRunning SummaryRunning { get; set; }
        public Color BackColor { get; set; } = Color.Transparent;
        public string Alignment { get; set; }

        internal override string LayoutType { get { return "AR.Field"; } }

        /// <summary>
        /// Attributes such as OutputFormat, CanGrow or Style are not read, so values are never
        /// formatted or grown as ActiveReports would do from the layout.
        /// </summary>
        internal override void ReadLayout(XmlElement e)
        {
            base.ReadLayout(e);
            Text = e.GetAttribute("Text");
            Alignment = e.HasAttribute("Alignment") ? e.GetAttribute("Alignment") : null;
            if (e.HasAttribute("SummaryType")) SummaryType = (SummaryType)Enum.Parse(typeof(SummaryType), e.GetAttribute("SummaryType"));
            if (e.HasAttribute("SummaryRunning")) SummaryRunning = (SummaryRunning)Enum.Parse(typeof(SummaryRunning), e.GetAttribute("SummaryRunning"));
            if (e.HasAttribute("BackColor")) BackColor = Color.FromArgb(int.Parse(e.GetAttribute("BackColor")));
        }

        internal override void WriteLayout(XmlElement e)
        {
            base.WriteLayout(e);
            e.SetAttribute("Text", Text ?? "");
            if (Alignment != null) e.SetAttribute("Alignment", Alignment);
            if (SummaryType != SummaryType.None) e.SetAttribute("SummaryType", SummaryType.ToString());
            if (SummaryRunning != SummaryRunning.None) e.SetAttribute("SummaryRunning", SummaryRunning.ToString());
            if (BackColor != Color.Transparent) e.SetAttribute("BackColor", BackColor.ToArgb().ToString());
        }
    }
}
