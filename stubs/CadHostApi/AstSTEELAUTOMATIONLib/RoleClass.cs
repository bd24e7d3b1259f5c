// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.RoleClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class RoleClass : IRole
    {
        public RoleClass(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
