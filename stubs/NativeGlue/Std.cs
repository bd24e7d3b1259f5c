// Stands in for the Visual C++ 2008 standard library (namespace std) as the module's glue uses it:
// containers of the module's element types, their allocators, checked iterators and tag types.
// Opaque: the glue reaches their fields through byte offsets (32-bit layout).
namespace std
{
    /// <summary>std::wstring (28 bytes, 32-bit layout: +4 buffer or pointer, +20 size, +24 capacity).</summary>
    public struct basic_string { }
    /// <summary>std::vector of the module's element types (+12 first, +16 last, +20 end of storage; allocator at +8).</summary>
    public struct EPColorVector { }
    public struct Point2DVector { }
    public struct Point2DWithWidthVector { }
    public struct Point3DVector { }
    public struct EPStringVector { }
    /// <summary>Their _Vector_val and allocator bases.</summary>
    public struct EPColorVectorVal { }
    public struct Point2DVectorVal { }
    public struct Point2DWithWidthVectorVal { }
    public struct Point3DVectorVal { }
    public struct EPStringVectorVal { }
    public struct EPColorAllocBase { }
    public struct Point2DAllocBase { }
    public struct Point2DWithWidthAllocBase { }
    public struct Point3DAllocBase { }
    public struct EPStringAllocBase { }
    /// <summary>Allocators (stateless) of the EPColor, Point2D, Point2DWithWidth, Point3D and EPString elements and of the
    /// auxiliary container.</summary>
    public struct EPColorAllocator { }
    public struct Point2DAllocator { }
    public struct Point2DWithWidthAllocator { }
    public struct Point3DAllocator { }
    public struct EPStringAllocator { }
    public struct AuxContAllocator { }
    /// <summary>Checked iterators and their bases (_Vector_const_iterator, _Ranit, _Iterator_base_aux).</summary>
    public struct EPColorIterator { }
    public struct Point2DIterator { }
    public struct Point2DWithWidthIterator { }
    public struct Point3DIterator { }
    public struct EPStringIterator { }
    /// <summary>bc, bd, be, bf, bg: the EPColor, Point2D, Point2DWithWidth, Point3D and EPString _Vector_const_iterator
    /// (each constructs its _Ranit base itself); ck: the EPColor _Vector_iterator, built on bc. Whether any is one of the
    /// iterator types above, which begin and end make, the code doesn't show, so they keep their names.</summary>
    public struct bc { }
    public struct bd { }
    public struct be { }
    public struct bf { }
    public struct bg { }
    public struct ck { }
    /// <summary>The const iterators' _Ranit bases and the bases those _Ranits construct in turn, down to
    /// _Iterator_base_aux.</summary>
    public struct EPColorRanit { }
    public struct Point2DRanit { }
    public struct Point2DWithWidthRanit { }
    public struct Point3DRanit { }
    public struct EPStringRanit { }
    public struct EPColorRanitBase { }
    public struct Point2DRanitBase { }
    public struct Point2DWithWidthRanitBase { }
    public struct Point3DRanitBase { }
    public struct EPStringRanitBase { }
    public struct _Aux_cont { }
    public struct _Container_base_aux { }
    public struct _Iterator_base_aux { }
    /// <summary>Iterator and algorithm tags.</summary>
    public struct _Different_checked_iterator_base_type_tag { }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Range_checked_iterator_tag { }
    public struct _Unchanged_checked_iterator_base_type_tag { }
    public struct _Undefined_move_tag { }
    public struct forward_iterator_tag { }
    public struct random_access_iterator_tag { }
    /// <summary>std::basic_ostream&lt;char&gt; and its sentry (ok flag at +4).</summary>
    public struct ostream { public struct sentry { } }
}
