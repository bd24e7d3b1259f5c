// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IBentBeam.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IBentBeam : IBeam
    {
        Arc3dClass get_SystemlineArc3d(bool physical);
    }
}
