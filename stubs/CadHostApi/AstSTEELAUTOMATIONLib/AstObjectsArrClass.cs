// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.AstObjectsArrClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A list of model objects; items come back typed at run time (the host hands out COM objects).</summary>
    public class AstObjectsArrClass : AstObjectsArr
    {
        private readonly List<object> m_items = new List<object>();

        public int Count { get { return m_items.Count; } }
        public dynamic this[object index] { get { return m_items[Convert.ToInt32(index)]; } }
        public void Add(object item) { m_items.Add(item); }
        public System.Collections.IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
        public void RemoveAt(int index) { m_items.RemoveAt(index); }
    }
}
