// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.VertexInfoArrayClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class VertexInfoArrayClass : IVertexInfoArray
    {
        private readonly List<vertexInfoClass> m_items = new List<vertexInfoClass>();

        public int Count { get { return m_items.Count; } }
        public vertexInfoClass this[int index] { get { return m_items[index]; } }

        public void Add(IVertexInfo info)
        {
            var v = new vertexInfoClass();
            v.setFrom(info);
            m_items.Add(v);
        }
    }
}
