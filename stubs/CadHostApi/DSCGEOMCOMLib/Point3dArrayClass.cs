// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Point3dArrayClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Point3dArrayClass : Point3dArray
    {
        internal readonly List<Point3dClass> Items = new List<Point3dClass>();

        public int Count { get { return Items.Count; } }
        public Point3dClass this[int index] { get { return Items[index]; } }
        public void Add(IPoint3d p) { Items.Add(new Point3dClass(p.x, p.y, p.z)); }
        public void Clear() { Items.Clear(); }
        public System.Collections.IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        public void setFrom(IPoint3dArray other)
        {
            Items.Clear();
            for (int i = 0; i < other.Count; i++) Add(other[i]);
        }
    }
}
