// Stands in for the host geometry library's point array.
using System.Collections;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Point3dArray : IPoint3dArray
    {
        private readonly List<Point3d> m_Points = new List<Point3d>();

        public int Count
        {
            get { return m_Points.Count; }
        }

        public Point3d this[int Index]
        {
            get { return m_Points[Index]; }
        }

        public void Add(IPoint3d Point)
        {
            var p = new Point3d();
            p.setFrom(Point);
            m_Points.Add(p);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Points.GetEnumerator();
        }
    }
}
