// Stand-in for the CAD host geometry type DSCGEOMCOMLib.vertexInfo.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public interface vertexInfo : IVertexInfo
    {
    }
}
