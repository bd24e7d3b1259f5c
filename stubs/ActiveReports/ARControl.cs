// Stand-in for DataDynamics.ActiveReports.ARControl: a control of a report section, placed in inches.
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public abstract class ARControl
    {
        public string Name { get; set; }
        public string DataField { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; } = 1f;
        public float Height { get; set; } = 0.2f;
        public Border Border { get; } = new Border();

        /// <summary>The RPX control type name this control is stored under.</summary>
        internal abstract string LayoutType { get; }

        internal virtual void ReadLayout(XmlElement e)
        {
            Name = e.GetAttribute("Name");
            DataField = e.HasAttribute("DataField") ? e.GetAttribute("DataField") : null;
            Left = Layout.Twips(e, "Left", 0);
            Top = Layout.Twips(e, "Top", 0);
            Width = Layout.Twips(e, "Width", 1440);
            Height = Layout.Twips(e, "Height", 288);
            Border.Read(e);
        }

        internal virtual void WriteLayout(XmlElement e)
        {
            e.SetAttribute("Type", LayoutType);
            e.SetAttribute("Name", Name ?? "");
            if (DataField != null) e.SetAttribute("DataField", DataField);
            Layout.SetTwips(e, "Left", Left);
            Layout.SetTwips(e, "Top", Top);
            Layout.SetTwips(e, "Width", Width);
            Layout.SetTwips(e, "Height", Height);
            Border.Write(e);
        }

        internal ARControl Clone()
        {
            var doc = new XmlDocument();
            var e = doc.CreateElement("Control");
            WriteLayout(e);
            return Layout.NewControl(e);
        }

        public override string ToString()
        {
            return GetType().FullName;
        }
    }
}
