// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointEffortClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class JointEffortClass : JointEffort
    {
        public double value { get; set; }
    }
}
