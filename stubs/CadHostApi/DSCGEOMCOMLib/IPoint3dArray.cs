// Stands in for the host geometry library's point-array interface.
using System.Collections;

namespace DSCGEOMCOMLib
{
    public interface IPoint3dArray : IEnumerable
    {
        int Count { get; }
    }
}
