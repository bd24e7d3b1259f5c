// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.JointLoadingCaseClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class JointLoadingCaseClass : JointLoadingCase
    {
        public string Name { get; set; }
        public JointEfforts JointEfforts { get; set; } = new JointEffortsClass();
    }
}
