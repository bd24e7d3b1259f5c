using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace LantaVia.Tests
{
    /// <summary>The small models the rules run on: rafters with purlins, an apex, columns with rails.</summary>
    internal static class Model
    {
        public const double RafterDepth = 400, ColumnWidth = 200;

        public static Point3d P(double x, double y, double z)
        {
            var p = new Point3dClass();
            p.Create(x, y, z);
            return p;
        }

        /// <summary>A beam of the catalogue section, its profile turned by roll degrees about its axis.</summary>
        public static StraightBeamClass Beam(string section, Point3d a, Point3d b, double roll = 0)
        {
            return new StraightBeamClass(section, "S235", a, b, roll * Math.PI / 180);
        }

        public static double Depth(string section)
        {
            return new DSCPROFILESACCESSCOMLib.ProfTypeClass(section).getGeometricalData(eProfCommonData.kProfGeom_H);
        }

        public static StraightBeamClass Rafter(Point3d a, Point3d b)
        {
            return Beam("IPE400", a, b);
        }

        public static StraightBeamClass Column(double x, double height)
        {
            return Beam("HEB200", P(x, 0, 0), P(x, 0, height));
        }

        public static AstObjectsArr Arr(IEnumerable<IAstObject> objects)
        {
            var arr = new AstObjectsArrClass();
            foreach (IAstObject o in objects)
                arr.Add(o);
            return arr;
        }

        /// <summary>Rafters at x = 0 and span rising at the slope; purlins sitting on them every pitch up the slope.</summary>
        public static List<IAstObject> Roof(double span, double slopeDegrees, int purlins, double pitch, string purlin, out AstObjectsArr rafters)
        {
            double a = slopeDegrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a), length = (purlins + 1) * pitch;
            rafters = Arr(new IAstObject[] { Rafter(P(0, 0, 0), P(0, length * c, length * s)), Rafter(P(span, 0, 0), P(span, length * c, length * s)) });
            var list = new List<IAstObject>();
            double lift = RafterDepth / 2 + Depth(purlin) / 2;
            for (int i = 1; i <= purlins; i++)
            {
                double d = i * pitch, y = d * c - lift * s, z = d * s + lift * c;
                list.Add(Beam(purlin, P(0, y, z), P(span, y, z), slopeDegrees));
            }
            return list;
        }

        /// <summary>Rails every pitch up on the face of two columns span apart (depth across the wall); one rail may stand off the face.</summary>
        public static List<IAstObject> Wall(double span, int rails, double pitch, string rail, int offRail, double offBy, out AstObjectsArr columns)
        {
            columns = Arr(new IAstObject[] { Column(0, (rails + 1) * pitch), Column(span, (rails + 1) * pitch) });
            var list = new List<IAstObject>();
            double y = ColumnWidth / 2 + Depth(rail) / 2;
            for (int i = 1; i <= rails; i++)
            {
                double yi = y + (i == offRail ? offBy : 0);
                list.Add(Beam(rail, P(-150, yi, i * pitch), P(span + 150, yi, i * pitch), 90));
            }
            return list;
        }
    }
}
