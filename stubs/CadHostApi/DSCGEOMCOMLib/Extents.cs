// Stands in for the host geometry library's extents type (a box given by its minimum and maximum point).
namespace DSCGEOMCOMLib
{
    public interface Extents : AstSTEELAUTOMATIONLib.IExtents
    {
    }
}
