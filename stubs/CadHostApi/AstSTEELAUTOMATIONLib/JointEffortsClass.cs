// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointEffortsClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class JointEffortsClass : JointEfforts
    {
        private readonly List<JointEffort> m_items = new List<JointEffort>();

        public int Count { get { return m_items.Count; } }
        public JointEffort this[int index] { get { return m_items[index]; } }
        public void Add(IJointEffort effort) { m_items.Add((JointEffort)effort); }
    }
}
