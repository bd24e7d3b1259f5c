// Part of the report-engine stand-in (DataDynamics.ActiveReports): reads and writes the RPX layout XML
// (ActiveReportsLayout / PageSettings / Sections / Section / Control, lengths in twips).
using System;
using System.Globalization;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    internal static class Layout
    {
        internal const float TwipsPerInch = 1440f;

        internal static float Twips(XmlElement e, string name, float fallbackTwips)
        {
            string s = e.GetAttribute(name);
            float v;
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                v = fallbackTwips;
            return v / TwipsPerInch;
        }

        internal static void SetTwips(XmlElement e, string name, float inches)
        {
            e.SetAttribute(name, Math.Round(inches * TwipsPerInch).ToString(CultureInfo.InvariantCulture));
        }

        internal static ARControl NewControl(XmlElement e)
        {
            ARControl c;
            switch (e.GetAttribute("Type"))
            {
                case "AR.Label": c = new Label(); break;
                case "AR.Image": case "AR.Picture": c = new Picture(); break;
                // Any other Type, such as a line or a shape, becomes a TextBox here, whereas
                // ActiveReports builds the matching control.
                default: c = new TextBox(); break;
            }
            c.ReadLayout(e);
            return c;
        }

        internal static void Read(ActiveReport report, XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            report.Sections.Clear();
            // A document of another kind holds no layout: the report stays empty.
            if (root == null || root.Name != "ActiveReportsLayout")
                return;
            report.PrintWidth = Twips(root, "PrintWidth", 7.5f * TwipsPerInch);
            report.Document.Name = root.HasAttribute("DocumentName") ? root.GetAttribute("DocumentName") : "ARNet Document";
            var ps = root.SelectSingleNode("PageSettings") as XmlElement;
            if (ps != null)
            {
                report.PageSettings.Margins.Left = Twips(ps, "LeftMargin", 720);
                report.PageSettings.Margins.Right = Twips(ps, "RightMargin", 720);
                report.PageSettings.Margins.Top = Twips(ps, "TopMargin", 720);
                report.PageSettings.Margins.Bottom = Twips(ps, "BottomMargin", 720);
                report.PageSettings.PaperWidth = Twips(ps, "PaperWidth", 12240);
                report.PageSettings.PaperHeight = Twips(ps, "PaperHeight", 15840);
                bool landscape = ps.GetAttribute("Orientation") == "2" || ps.GetAttribute("Orientation") == "Landscape";
                report.PageSettings.Orientation = landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
            }
            // Only PageSettings and the sections are read. Other children of the root, such as a
            // Script element, are skipped here, while ActiveReports runs the report's script.
            foreach (XmlElement s in root.SelectNodes("Sections/Section"))
            {
                SectionType type;
                if (!Enum.TryParse(s.GetAttribute("Type"), out type))
                    throw new ReportException("Unknown section type " + s.GetAttribute("Type") + ".");
                Section section = Section.Create(type);
                if (s.HasAttribute("Name")) section.Name = s.GetAttribute("Name");
                section.Height = Twips(s, "Height", 360);
                if (s.HasAttribute("BackColor"))
                    section.BackColor = System.Drawing.Color.FromArgb(int.Parse(s.GetAttribute("BackColor")));
                var gh = section as GroupHeader;
                if (gh != null && s.HasAttribute("DataField")) gh.DataField = s.GetAttribute("DataField");
                foreach (XmlElement c in s.SelectNodes("Control"))
                    section.Controls.Add(NewControl(c));
                report.Sections.Add(section);
            }
        }

        internal static XmlDocument Write(ActiveReport report)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ActiveReportsLayout");
            doc.AppendChild(root);
            root.SetAttribute("Version", "3.1");
            SetTwips(root, "PrintWidth", report.PrintWidth);
            root.SetAttribute("DocumentName", report.Document.Name ?? "ARNet Document");
            XmlElement ps = doc.CreateElement("PageSettings");
            root.AppendChild(ps);
            SetTwips(ps, "LeftMargin", report.PageSettings.Margins.Left);
            SetTwips(ps, "RightMargin", report.PageSettings.Margins.Right);
            SetTwips(ps, "TopMargin", report.PageSettings.Margins.Top);
            SetTwips(ps, "BottomMargin", report.PageSettings.Margins.Bottom);
            SetTwips(ps, "PaperWidth", report.PageSettings.PaperWidth);
            SetTwips(ps, "PaperHeight", report.PageSettings.PaperHeight);
            ps.SetAttribute("Orientation", report.PageSettings.Orientation == PageOrientation.Landscape ? "2" : "1");
            XmlElement sections = doc.CreateElement("Sections");
            root.AppendChild(sections);
            foreach (Section section in report.Sections)
            {
                XmlElement s = doc.CreateElement("Section");
                sections.AppendChild(s);
                s.SetAttribute("Type", section.Type.ToString());
                s.SetAttribute("Name", section.Name);
                SetTwips(s, "Height", section.Height);
                if (section.BackColor != System.Drawing.Color.Transparent)
                    s.SetAttribute("BackColor", section.BackColor.ToArgb().ToString());
                var gh = section as GroupHeader;
                if (gh != null && gh.DataField != null) s.SetAttribute("DataField", gh.DataField);
                foreach (ARControl control in section.Controls)
                {
                    XmlElement c = doc.CreateElement("Control");
                    control.WriteLayout(c);
                    s.AppendChild(c);
                }
            }
            return doc;
        }
    }
}
