// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointLoadingCasesClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class JointLoadingCasesClass : JointLoadingCases
    {
        private readonly List<JointLoadingCase> m_items = new List<JointLoadingCase>();

        public int Count { get { return m_items.Count; } }
        public JointLoadingCase this[int index] { get { return m_items[index]; } }
        public void Add(IJointLoadingCase loadingCase) { m_items.Add((JointLoadingCase)loadingCase); }
    }
}
