// Stands in for the host's array of model objects, in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class AstObjectsArrClass : AstObjectsArr
    {
        private readonly List<IAstObject> m_Items = new List<IAstObject>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public IAstObject this[object Index]
        {
            get { return m_Items[Convert.ToInt32(Index)]; }
        }

        public void Add(IAstObject Item)
        {
            m_Items.Add(Item);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
