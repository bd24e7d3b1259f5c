// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IStraightBeam.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IStraightBeam : IBeam
    {
    }
}
