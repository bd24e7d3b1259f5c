// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.EffortSetClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class EffortSetClass : EffortSet
    {
        public double Fx { get; set; }
        public double Fy { get; set; }
        public double Fz { get; set; }
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
        public string LoadingCase { get; set; }
    }
}
