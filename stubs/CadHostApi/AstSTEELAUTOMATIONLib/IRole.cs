// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IRole.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IRole
    {
        string Name { get; }
        eClassType ClassType { get; set; }
        void set_Attribute(eAttributeCodes attribute, int flag);
    }
}
