// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.StressModuleJoint.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface StressModuleJoint : IStressModuleJoint
    {
    }
}
