// Stands in for the host's array of model objects.
using System.Collections;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAstObjectsArr : IEnumerable
    {
        int Count { get; }
        IAstObject this[object Index] { get; }
        void Add(IAstObject Item);
    }
}
