// Stand-in for the CAD host profiles type DSCPROFILESACCESSCOMLib.ProfType: a section with its real dimensions.
using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace DSCPROFILESACCESSCOMLib
{
    public class ProfType : IProfType
    {
        private string m_class = "", m_section = "";
        private ProfileCatalog.Dimensions m_dim;

        public ProfType() { }
        public ProfType(string section) { createProfType(null, section); }

        public void createProfType(string sectionClass, string sectionName)
        {
            m_section = sectionName ?? "";
            m_dim = ProfileCatalog.Find(m_section);
            m_class = sectionClass ?? (m_dim != null ? m_dim.ClassName : "");
        }

        public int existsInDatabase() { return m_dim != null ? 1 : 0; }

        private double Dim(int what)
        {
            if (m_dim == null) return 0;
            switch (what)
            {
                case 0: return m_dim.H;
                case 1: return m_dim.B;
                case 2: return m_dim.Tw;
                case 3: return m_dim.Tf;
                case 4: return m_dim.R;
                case 10:
                case 11: return m_dim.H; // the depth the rule joints set members out by, along the member's Z
                case 6: return m_dim.B / 2;
                default: return 0;
            }
        }

        public double getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData what) { return Dim((int)what); }
        public double getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData what) { return Dim((int)what); }

        public double getGeometricalData(eProfGeneralData what) { return Dim((int)what); }

        /// <summary>The box of the section, in section coordinates (x across the width, y along the height), centred.</summary>
        public ExtentsClass getGeomExtents()
        {
            var corners = new Point3dArrayClass();
            double w = Dim(1) / 2, h = Dim(0) / 2;
            corners.Add(new Point3dClass(-w, -h, 0));
            corners.Add(new Point3dClass(w, h, 0));
            var e = new ExtentsClass();
            e.ExtendByPoints(corners);
            return e;
        }

        public string getRunname() { return m_section; }
        public string getSectionName() { return m_section; }
        public string getKey() { return m_class + "#@§@#" + m_section; }

        /// <summary>The section's type letter as the host's profile tables give it (I rolled I and H sections, H
        /// rectangular and Q square hollow, O circular hollow, W angle, F flat), and its class name.</summary>
        public void getSectionClass(out string classUser, out string classEnglish, out string classInternal)
        {
            string kind = m_dim == null ? "" : m_dim.Kind;
            classUser = kind == "I" ? "I" : kind == "RHS" ? (m_dim.H == m_dim.B ? "Q" : "H") : kind == "CHS" ? "O" : kind == "L" ? "W" : kind == "FL" ? "F" : "";
            classEnglish = classInternal = m_class;
        }

        /// <summary>The outline in the XY plane (x across the width, y along the height), centred on the origin; a tube's
        /// holds its bore.</summary>
        public AugPolygon3dClass getOuterAugPolygon(bool withRadii, double tolerance, bool a, bool b)
        {
            var p = new AugPolygon3dClass();
            if (m_dim == null) return p;
            double h = m_dim.H / 2, w = m_dim.B / 2, tw = m_dim.Tw / 2, tf = m_dim.Tf;
            Action<double, double> add = (x, y) => p.AppendVertex(new Point3dClass(x, y, 0));
            switch (m_dim.Kind)
            {
                case "I":
                    add(-w, -h); add(w, -h); add(w, -h + tf); add(tw, -h + tf); add(tw, h - tf); add(w, h - tf);
                    add(w, h); add(-w, h); add(-w, h - tf); add(-tw, h - tf); add(-tw, -h + tf); add(-w, -h + tf);
                    break;
                case "CHS":
                    // the wall: the outer circle, then the bore the other way round, joined by a cut of no width at 0°
                    for (int i = 0; i <= 32; i++) add(w * Math.Cos(i * Math.PI / 16), w * Math.Sin(i * Math.PI / 16));
                    for (int i = 32; i >= 0; i--) add((w - m_dim.Tw) * Math.Cos(i * Math.PI / 16), (w - m_dim.Tw) * Math.Sin(i * Math.PI / 16));
                    break;
                case "L":
                    // heel at the lower left corner of the bounding box, which is centred like the other sections
                    add(-w, -h); add(w, -h); add(w, -h + tf); add(-w + m_dim.Tw, -h + tf); add(-w + m_dim.Tw, h); add(-w, h);
                    break;
                default:
                    add(-w, -h); add(w, -h); add(w, h); add(-w, h);
                    break;
            }
            return p;
        }

        /// <summary>The gauge lines: on each flange at the distance w1 between them; on each leg of an angle.</summary>
        public Point3dArrayClass getDraftLines()
        {
            var r = new Point3dArrayClass();
            if (m_dim == null || m_dim.Kind == "CHS" || m_dim.Kind == "FL") return r;
            double h = m_dim.H / 2, w = m_dim.B / 2;
            if (m_dim.Kind == "L")
            {
                // one gauge line on each leg, measured from the heel
                r.Add(new Point3dClass(-w + Math.Round(m_dim.B * 0.55 / 5) * 5, -h, 0));
                r.Add(new Point3dClass(-w, -h + Math.Round(m_dim.H * 0.55 / 5) * 5, 0));
                return r;
            }
            double w1 = getDSTVValues().W1 / 2;
            r.Add(new Point3dClass(-w1, h, 0)); r.Add(new Point3dClass(w1, h, 0));
            r.Add(new Point3dClass(-w1, -h, 0)); r.Add(new Point3dClass(w1, -h, 0));
            return r;
        }

        /// <summary>Gauge distance w1 between the bolt lines of a flange: about 55% of the width, in steps of 5 mm.</summary>
        public ProfTypeDSTVValues getDSTVValues()
        {
            double b = m_dim == null ? 0 : m_dim.B;
            return new ProfTypeDSTVValues { W1 = Math.Round(b * 0.55 / 5) * 5, W2 = 0, W3 = 0 };
        }

        public int getNumberOfStiffeners(eProfStiffenerType type) { return 0; }
    }
}
