// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.WeldClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class WeldClass : IWeld, EqualPartObject
    {
        public WeldClass(string role, double thickness, eWeldType type = eWeldType.Fillet)
        {
            RoleObject = new RoleClass(role); Thickness = thickness; m_type = type;
        }

        private readonly eWeldType m_type;
        public IRole RoleObject { get; private set; }
        public double Thickness { get; private set; }
        public string Material { get { return ""; } }
        public bool IsKindOf(eClassType type) { return false; }
        public eClassType Type { get { return eClassType.kWeld; } }
        public int IsCombiWelding() { return 0; }
        public eWeldType GetWeldType(eWeldSeam seam) { return m_type; }
    }
}
