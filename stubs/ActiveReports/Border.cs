// Stand-in for DataDynamics.ActiveReports.Border: the lines drawn round a report control, on the sides chosen, in one
// colour. The layout and the report document keep it as Border="LTRB" (the sides drawn) and BorderColor (ARGB).
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Border
    {
        public bool Left { get; set; }
        public bool Top { get; set; }
        public bool Right { get; set; }
        public bool Bottom { get; set; }
        public Color Color { get; set; } = Color.Black;

        private string Sides { get { return (Left ? "L" : "") + (Top ? "T" : "") + (Right ? "R" : "") + (Bottom ? "B" : ""); } }

        internal bool Any { get { return Sides.Length > 0; } }

        internal void Read(XmlElement e)
        {
            string sides = e.GetAttribute("Border");
            Left = sides.Contains("L");
            Top = sides.Contains("T");
            Right = sides.Contains("R");
            Bottom = sides.Contains("B");
            if (e.HasAttribute("BorderColor")) Color = Color.FromArgb(int.Parse(e.GetAttribute("BorderColor"), CultureInfo.InvariantCulture));
        }

        internal void Write(XmlElement e)
        {
            if (!Any) return;
            e.SetAttribute("Border", Sides);
            e.SetAttribute("BorderColor", Color.ToArgb().ToString(CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return Any ? Sides : "None";
        }
    }
}
