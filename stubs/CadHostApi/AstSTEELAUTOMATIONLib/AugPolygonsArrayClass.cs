// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.AugPolygonsArrayClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class AugPolygonsArrayClass : AugPolygonsArray
    {
        private readonly List<AugPolygon3dClass> m_items = new List<AugPolygon3dClass>();

        public int Count { get { return m_items.Count; } }
        public AugPolygon3dClass this[int index] { get { return m_items[index]; } }
        public void Add(IAugPolygon3d polygon) { m_items.Add((AugPolygon3dClass)polygon); }
    }
}
