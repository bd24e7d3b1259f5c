using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace LantaVia.Tests
{
    /// <summary>The small models the rules run on: rafters with purlins, an apex, columns with rails.</summary>
    internal static class Model
    {
        public const double RafterDepth = 406, ColumnWidth = 203.6;

        public static Point3d P(double x, double y, double z)
        {
            var p = new Point3dClass();
            p.Create(x, y, z);
            return p;
        }

        public static ProfTypeClass Zed(string name, double depth)
        {
            return new ProfTypeClass("ZCR", name, 65, depth);
        }

        public static StraightBeamClass Rafter(string name, Point3d a, Point3d b)
        {
            return new StraightBeamClass(name, a, b, new ProfTypeClass("UB", "UB406", 178, RafterDepth));
        }

        public static StraightBeamClass Column(string name, double x, double height)
        {
            return new StraightBeamClass(name, P(x, 0, 0), P(x, 0, height), new ProfTypeClass("UC", "UC203", ColumnWidth, 203.2));
        }

        public static AstObjectsArr Arr(IEnumerable<IAstObject> objects)
        {
            var arr = new AstObjectsArrClass();
            foreach (IAstObject o in objects)
                arr.Add(o);
            return arr;
        }

        /// <summary>Rafters at x = 0 and span rising at the slope; purlins sitting on them every pitch up the slope.</summary>
        public static List<IAstObject> Roof(double span, double slopeDegrees, int purlins, double pitch, ProfTypeClass purlin, out AstObjectsArr rafters)
        {
            double a = slopeDegrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a), length = (purlins + 1) * pitch;
            rafters = Arr(new IAstObject[] { Rafter("R1", P(0, 0, 0), P(0, length * c, length * s)), Rafter("R2", P(span, 0, 0), P(span, length * c, length * s)) });
            var list = new List<IAstObject>();
            double lift = RafterDepth / 2 + purlin.Height / 2;
            for (int i = 1; i <= purlins; i++)
            {
                double d = i * pitch, y = d * c - lift * s, z = d * s + lift * c;
                list.Add(new StraightBeamClass("P" + i, P(0, y, z), P(span, y, z), purlin, slopeDegrees));
            }
            return list;
        }

        /// <summary>Rails every pitch up on the face of two columns span apart (depth across the wall); one rail may stand off the face.</summary>
        public static List<IAstObject> Wall(double span, int rails, double pitch, ProfTypeClass rail, int offRail, double offBy, out AstObjectsArr columns)
        {
            columns = Arr(new IAstObject[] { Column("C1", 0, (rails + 1) * pitch), Column("C2", span, (rails + 1) * pitch) });
            var list = new List<IAstObject>();
            double y = ColumnWidth / 2 + rail.Height / 2;
            for (int i = 1; i <= rails; i++)
            {
                double yi = y + (i == offRail ? offBy : 0);
                list.Add(new StraightBeamClass("S" + i, P(-150, yi, i * pitch), P(span + 150, yi, i * pitch), rail, 90));
            }
            return list;
        }
    }
}
