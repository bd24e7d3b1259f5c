// Stands in for the Visual C++ 2008 standard library code the module's glue calls (msvcp90 and the
// std::vector / std::wstring template instantiations compiled into the module's native half):
// allocation, element construction and destruction, checked-iterator links, length errors. Declared
// only; a call off Windows fails plainly (DllNotFoundException).
using System.Runtime.InteropServices;

public static unsafe class StdLib
{
    /// <summary>
    /// The entry points are these method names as they stand; msvcp90.dll exports its C++ functions
    /// under decorated names, so where the library does load, a call ends in
    /// EntryPointNotFoundException instead of doing what the std function does.
    /// </summary>
    const string Cpp = "msvcp90.dll";

    // std::wstring
    [DllImport(Cpp)] public static extern std.basic_string* StringCtor(std.basic_string* self);
    [DllImport(Cpp)] public static extern std.basic_string* StringCtor(std.basic_string* self, std.basic_string* right);
    [DllImport(Cpp)] public static extern std.basic_string* StringAssign(std.basic_string* self, std.basic_string* right);
    /// <summary>~basic_string.</summary>
    [DllImport(Cpp)] public static extern void StringDtor(std.basic_string* self);

    // std::_Allocate for each element type (count, type tag)
    [DllImport(Cpp)] public static extern EPColor* AllocateEPColorBlock(uint count, EPColor* tag);
    [DllImport(Cpp)] public static extern Point2D* AllocatePoint2DBlock(uint count, Point2D* tag);
    [DllImport(Cpp)] public static extern Point2DWithWidth* AllocatePoint2DWithWidthBlock(uint count, int tag);
    [DllImport(Cpp)] public static extern Point3D* AllocatePoint3DBlock(uint count, int tag);
    [DllImport(Cpp)] public static extern EPString* AllocateEPStringBlock(uint count, int tag);
    [DllImport(Cpp)] public static extern std._Aux_cont* AllocateAuxContBlock(uint count, int tag);

    // std::_Destroy_range (first, last, allocator)
    [DllImport(Cpp)] public static extern void DestroyPoint2DElements(Point2D* first, Point2D* last, std.Point2DAllocator* al);
    [DllImport(Cpp)] public static extern void DestroyPoint2DWithWidthElements(Point2DWithWidth* first, Point2DWithWidth* last, std.Point2DWithWidthAllocator* al);
    [DllImport(Cpp)] public static extern void DestroyPoint3DElements(Point3D* first, Point3D* last, std.Point3DAllocator* al);
    [DllImport(Cpp)] public static extern void DestroyEPStringElements(EPString* first, EPString* last, std.EPStringAllocator* al);
    [DllImport(Cpp)] public static extern void DestroyEPColorElements(EPColor* first, EPColor* last, std.EPColorAllocator* al);

    // _Vector_val destructors
    [DllImport(Cpp)] public static extern void EPColorAllocBaseDtor(std.EPColorAllocBase* self);
    [DllImport(Cpp)] public static extern void Point2DAllocBaseDtor(std.Point2DAllocBase* self);
    [DllImport(Cpp)] public static extern void Point2DWithWidthAllocBaseDtor(std.Point2DWithWidthAllocBase* self);
    [DllImport(Cpp)] public static extern void Point3DAllocBaseDtor(std.Point3DAllocBase* self);
    [DllImport(Cpp)] public static extern void EPStringAllocBaseDtor(std.EPStringAllocBase* self);

    // vector iterators (iterator, element pointer, container)
    [DllImport(Cpp)] public static extern void MakeEPColorIterator(std.EPColorIterator* it, EPColor* ptr, std._Container_base_aux* cont);
    [DllImport(Cpp)] public static extern void MakePoint2DIterator(std.Point2DIterator* it, Point2D* ptr, std._Container_base_aux* cont);
    [DllImport(Cpp)] public static extern void MakePoint2DWithWidthIterator(std.Point2DWithWidthIterator* it, Point2DWithWidth* ptr, std._Container_base_aux* cont);
    [DllImport(Cpp)] public static extern void MakePoint3DIterator(std.Point3DIterator* it, Point3D* ptr, std._Container_base_aux* cont);
    [DllImport(Cpp)] public static extern void MakeEPStringIterator(std.EPStringIterator* it, EPString* ptr, std._Container_base_aux* cont);
    /// <summary>_Iterator_base_aux::_Set_container / _Getmycont.</summary>
    [DllImport(Cpp)] public static extern void SetIteratorContainer(std._Iterator_base_aux* it, std._Container_base_aux* cont);
    [DllImport(Cpp)] public static extern std._Container_base_aux* GetIteratorContainer(std._Iterator_base_aux* it);

    // length errors (vector<T>::_Xlen)
    [DllImport(Cpp)] public static extern void ThrowEPColorLengthError();
    [DllImport(Cpp)] public static extern void ThrowPoint2DLengthError();
    [DllImport(Cpp)] public static extern void ThrowPoint2DWithWidthLengthError();
    [DllImport(Cpp)] public static extern void ThrowPoint3DLengthError();
    [DllImport(Cpp)] public static extern void ThrowEPStringLengthError();

    // element construction (std::_Construct, copy construction) and uninitialized copy / fill / move
    [DllImport(Cpp)] public static extern void ConstructEPColor(EPColor* ptr, EPColor* val);
    [DllImport(Cpp)] public static extern void CopyEPColor(EPColor* ptr, EPColor* val);
    [DllImport(Cpp)] public static extern void ConstructPoint2D(Point2D* ptr, Point2D* val);
    [DllImport(Cpp)] public static extern void ConstructPoint2DWithWidth(Point2DWithWidth* ptr, Point2DWithWidth* val);
    [DllImport(Cpp)] public static extern void ConstructPoint3D(Point3D* ptr, Point3D* val);
    [DllImport(Cpp)] public static extern void ConstructEPString(EPString* ptr, EPString* val);
    [DllImport(Cpp)] public static extern void UninitializedFillEPColors(EPColor* ptr, uint count, EPColor* val, std.EPColorAllocator* al);
    [DllImport(Cpp)] public static extern Point2D* UninitializedCopyPoint2Ds(std.bd first, std.bd last, Point2D* dest, std.Point2DAllocator* al);
    [DllImport(Cpp)] public static extern Point2DWithWidth* UninitializedCopyPoint2DWithWidths(std.be first, std.be last, Point2DWithWidth* dest, std.Point2DWithWidthAllocator* al);
    [DllImport(Cpp)] public static extern Point3D* UninitializedCopyPoint3Ds(std.bf first, std.bf last, Point3D* dest, std.Point3DAllocator* al);
    [DllImport(Cpp)] public static extern EPString* UninitializedCopyEPStrings(std.bg first, std.bg last, EPString* dest, std.EPStringAllocator* al);
    [DllImport(Cpp)] public static extern EPColor* UninitializedMoveEPColors(EPColor* first, EPColor* last, EPColor* dest, std.EPColorAllocator* al);
    [DllImport(Cpp)] public static extern EPColor* UninitializedCopyEPColors(EPColor* first, EPColor* last, EPColor* dest, std.EPColorAllocator* al);
}
