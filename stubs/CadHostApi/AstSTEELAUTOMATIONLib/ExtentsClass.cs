// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.ExtentsClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>An axis-aligned box around points.</summary>
    public class ExtentsClass : DSCGEOMCOMLib.Extents
    {
        public Point3dClass MinPoint { get; private set; }
        public Point3dClass MaxPoint { get; private set; }

        public void ExtendByPoints(IPoint3dArray points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                if (MinPoint == null) { MinPoint = p.Clone(); MaxPoint = p.Clone(); continue; }
                MinPoint = new Point3dClass(Math.Min(MinPoint.x, p.x), Math.Min(MinPoint.y, p.y), Math.Min(MinPoint.z, p.z));
                MaxPoint = new Point3dClass(Math.Max(MaxPoint.x, p.x), Math.Max(MaxPoint.y, p.y), Math.Max(MaxPoint.z, p.z));
            }
            if (MinPoint == null) { MinPoint = new Point3dClass(); MaxPoint = new Point3dClass(); }
        }
    }
}
