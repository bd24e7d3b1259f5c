// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.StraightBeam.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface StraightBeam : IStraightBeam
    {
    }
}
