// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.RoleClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class RoleClass : Role
    {
        public RoleClass(string name) { Name = name; }
        public string Name { get; private set; }
        public eClassType ClassType { get; set; }
        /// <summary>The edit flag set per attribute (1 editable, 0 read-only).</summary>
        public Dictionary<eAttributeCodes, int> Attributes { get; } = new Dictionary<eAttributeCodes, int>();
        public void set_Attribute(eAttributeCodes attribute, int flag) { Attributes[attribute] = flag; }
    }
}
