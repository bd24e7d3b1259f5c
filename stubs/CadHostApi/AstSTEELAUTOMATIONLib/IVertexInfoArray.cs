// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IVertexInfoArray.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IVertexInfoArray
    {
        int Count { get; }
        vertexInfoClass this[int index] { get; }
        void Add(IVertexInfo info);
    }
}
