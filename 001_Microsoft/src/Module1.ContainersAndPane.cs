/*
 * Supplies the container plumbing for vectors of EPColor, Point2D, Point2DWithWidth, Point3D and
 * EPString, plus small accessors for pane, window, rectangle and property-dialog objects that read
 * and write fields at fixed byte offsets. Each vector keeps its allocator at byte 8, so
 * vector-level calls such as MaxSize, DestroyElements and UninitializedCopy forward to that
 * allocator. Checked iterators are built in a fixed order: the base chain runs first, then the
 * pointer is checked against the container's bounds, then the container is registered, and only
 * then is the raw pointer stored at byte 4. Advance and IteratorDifference depend on that
 * registration and on those bounds. Element teardown runs from DestroyRange through the
 * allocator's Destroy to DeletingDestructor with flag 0, so storage is released separately by
 * Deallocate.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Allocates room for _Count elements without constructing them. The 0 is passed through to
    /// AllocatePoint2DWithWidthBlock as its second argument.
    /// </summary>
    internal static unsafe Point2DWithWidth* AllocatorAllocate(std.Point2DWithWidthAllocator* self, uint _Count)
    {
        // Zero is the second argument, as for the other element allocators, and the slots it
        // returns are raw, so callers must fill them through Construct or an uninitialized copy
        // before use.
        Point2DWithWidth* result = AllocatePoint2DWithWidthBlock(_Count, 0);
        return result;
    }

    /// <summary>
    /// The vector has no limit of its own; it defers to its allocator's fixed maximum.
    /// </summary>
    internal static unsafe uint MaxSize(std.Point3DVector* self)
    {
        // Byte 8 of a vector is where its allocator sits, so this offset must match the vector
        // layout.
        uint result = MaxSize((std.Point3DAllocator*)((nint)self + 8));
        return result;
    }

    /// <summary>
    /// Only the elements in the range are destroyed; the block stays allocated until Deallocate is
    /// called.
    /// </summary>
    internal static unsafe void DestroyElements(std.Point3DVector* self, Point3D* _First, Point3D* _Last)
    {
        DestroyPoint3DElements(_First, _Last, (std.Point3DAllocator*)((nint)self + 8));
    }

    /// <summary>
    /// count is not used; the whole block is freed through delete, so _Ptr must be the start of a
    /// block from AllocatorAllocate.
    /// </summary>
    internal static unsafe void Deallocate(std.Point3DAllocator* self, Point3D* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Returns uninitialized storage for _Count Point3D objects.
    /// </summary>
    internal static unsafe Point3D* AllocatorAllocate(std.Point3DAllocator* self, uint _Count)
    {
        Point3D* result = AllocatePoint3DBlock(_Count, 0);
        return result;
    }

    internal static unsafe uint MaxSize(std.EPStringVector* self)
    {
        uint result = MaxSize((std.EPStringAllocator*)((nint)self + 8));
        return result;
    }

    /// <summary>
    /// Destruction runs through the allocator kept at byte 8 of the vector, as the other vector
    /// types do.
    /// </summary>
    internal static unsafe void DestroyElements(std.EPStringVector* self, EPString* _First, EPString* _Last)
    {
        DestroyEPStringElements(_First, _Last, (std.EPStringAllocator*)((nint)self + 8));
    }

    internal static unsafe void Deallocate(std.EPStringAllocator* self, EPString* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe EPString* AllocatorAllocate(std.EPStringAllocator* self, uint _Count)
    {
        EPString* result = AllocateEPStringBlock(_Count, 0);
        return result;
    }

    /// <summary>
    /// Initializes the wrapper by running the std.bc initializer on the same memory, then returns
    /// the wrapper so the call can be chained.
    /// </summary>
    internal static unsafe std.ck* InitIterator(std.ck* self, EPColor* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitIterator((std.bc*)(nint)self, _Ptr, _Pvector);
        std.ck* result = self;
        return result;
    }

    /// <summary>
    /// Iterators from different containers, or one with no container, trigger
    /// _invalid_parameter_noinfo before any subtraction.
    /// </summary>
    internal static unsafe int IteratorDifference(std.bc* self, std.bc* _Right)
    {
        if (!HasContainer((std._Iterator_base_aux*)self) || !SameContainer((std._Iterator_base_aux*)self, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        // Each iterator keeps its raw pointer at byte 4, and EPColor elements are 40 bytes apart.
        // If self holds 1080 and _Right holds 1000, the result is 80 / 40 = 2; with the operands
        // swapped it is -2.
        int result = (*((int*)((nint)self + 4)) - *((int*)((nint)_Right + 4))) / 40;
        return result;
    }

    internal static unsafe std.bd* InitIterator(std.bd* self, Point2D* _Ptr, std._Container_base_aux* _Pvector)
    {
        // The base is constructed first so that SetIteratorContainer can register the iterator with
        // the container afterwards.
        ConstructIteratorBase((std.Point2DRanit*)(nint)self);
        // _Ptr must lie between the container's lower bound at byte 12 and its upper bound at byte
        // 16, both ends included, so a one-past-the-end pointer is accepted. A null container also
        // fails.
        if (_Pvector == null || *((int*)((nint)_Pvector + 12)) > (nint)_Ptr || (nint)_Ptr > *((int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        // Registration comes before the pointer is stored, which is what later lets HasContainer
        // and SameContainer succeed.
        SetIteratorContainer((std._Iterator_base_aux*)self, _Pvector);
        *((int*)((nint)self + 4)) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Follows the same order as the Point2D version: base chain, bounds check, registration, then
    /// pointer at byte 4.
    /// </summary>
    internal static unsafe std.be* InitIterator(std.be* self, Point2DWithWidth* _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructIteratorBase((std.Point2DWithWidthRanit*)(nint)self);
        if (_Pvector == null || *((int*)((nint)_Pvector + 12)) > (nint)_Ptr || (nint)_Ptr > *((int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((std._Iterator_base_aux*)self, _Pvector);
        *((int*)((nint)self + 4)) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Builds a checked Point3D iterator in the same order as the other InitIterator overloads.
    /// </summary>
    internal static unsafe std.bf* InitIterator(std.bf* self, Point3D* _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructIteratorBase((std.Point3DRanit*)(nint)self);
        if (_Pvector == null || *((int*)((nint)_Pvector + 12)) > (nint)_Ptr || (nint)_Ptr > *((int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((std._Iterator_base_aux*)self, _Pvector);
        *((int*)((nint)self + 4)) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Builds a checked EPString iterator; a pointer outside the container's bounds is reported
    /// before registration.
    /// </summary>
    internal static unsafe std.bg* InitIterator(std.bg* self, EPString* _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructIteratorBase((std.EPStringRanit*)(nint)self);
        if (_Pvector == null || *((int*)((nint)_Pvector + 12)) > (nint)_Ptr || (nint)_Ptr > *((int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((std._Iterator_base_aux*)self, _Pvector);
        *((int*)((nint)self + 4)) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// This construction chain ends in IteratorBaseAuxCtor, which prepares the checked-iterator base. Each element
    /// type has its own chain.
    /// </summary>
    internal static unsafe std.Point2DRanit* ConstructIteratorBase(std.Point2DRanit* self)
    {
        ConstructRanitBase((std.Point2DRanitBase*)(nint)self);
        return self;
    }

    internal static unsafe std.Point2DWithWidthRanit* ConstructIteratorBase(std.Point2DWithWidthRanit* self)
    {
        ConstructRanitBase((std.Point2DWithWidthRanitBase*)(nint)self);
        return self;
    }

    internal static unsafe std.Point3DRanit* ConstructIteratorBase(std.Point3DRanit* self)
    {
        ConstructRanitBase((std.Point3DRanitBase*)(nint)self);
        return self;
    }

    internal static unsafe std.EPStringRanit* ConstructIteratorBase(std.EPStringRanit* self)
    {
        ConstructRanitBase((std.EPStringRanitBase*)(nint)self);
        return self;
    }

    /// <summary>
    /// Ends each Point2D base chain by preparing the shared iterator base.
    /// </summary>
    internal static unsafe std.Point2DRanitBase* ConstructRanitBase(std.Point2DRanitBase* self)
    {
        IteratorBaseAuxCtor((std._Iterator_base_aux*)self);
        return self;
    }

    internal static unsafe std.Point2DWithWidthRanitBase* ConstructRanitBase(std.Point2DWithWidthRanitBase* self)
    {
        IteratorBaseAuxCtor((std._Iterator_base_aux*)self);
        return self;
    }

    internal static unsafe std.Point3DRanitBase* ConstructRanitBase(std.Point3DRanitBase* self)
    {
        IteratorBaseAuxCtor((std._Iterator_base_aux*)self);
        return self;
    }

    internal static unsafe std.EPStringRanitBase* ConstructRanitBase(std.EPStringRanitBase* self)
    {
        IteratorBaseAuxCtor((std._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// Removes the EPColor elements through the allocator held at byte 8 of the vector.
    /// </summary>
    internal static unsafe void DestroyElements(std.EPColorVector* self, EPColor* _First, EPColor* _Last)
    {
        DestroyEPColorElements(_First, _Last, (std.EPColorAllocator*)((nint)self + 8));
    }

    /// <summary>
    /// As for the other element types, the count is ignored and the block is released in one
    /// delete.
    /// </summary>
    internal static unsafe void Deallocate(std.EPColorAllocator* self, EPColor* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// This is the largest element count an EPColor vector may request.
    /// </summary>
    internal static unsafe uint MaxSize(std.EPColorAllocator* self)
    {
        uint value = 107374182u;
        // The conditional keeps the result at least 1; with a nonzero constant it just returns the
        // constant.
        uint num = value > 0u ? value : 1u;
        return num;
    }

    /// <summary>
    /// Gives uninitialized storage for _Count auxiliary container records.
    /// </summary>
    internal static unsafe std._Aux_cont* AllocatorAllocate(std.AuxContAllocator* self, uint _Count)
    {
        std._Aux_cont* result = AllocateAuxContBlock(_Count, 0);
        return result;
    }

    /// <summary>
    /// Each element allocator returns its own fixed constant through the same at-least-one rule.
    /// </summary>
    internal static unsafe uint MaxSize(std.Point2DAllocator* self)
    {
        uint value = 76695844u;
        uint num = value > 0u ? value : 1u;
        return num;
    }

    internal static unsafe uint MaxSize(std.Point2DWithWidthAllocator* self)
    {
        uint value = 38347922u;
        uint num = value > 0u ? value : 1u;
        return num;
    }

    internal static unsafe uint MaxSize(std.Point3DAllocator* self)
    {
        uint value = 51130563u;
        uint num = value > 0u ? value : 1u;
        return num;
    }

    internal static unsafe uint MaxSize(std.EPStringAllocator* self)
    {
        uint value = 153391689u;
        uint num = value > 0u ? value : 1u;
        return num;
    }

    /// <summary>
    /// Moves the wrapper by running the std.bc Advance on the same memory, so the same checks
    /// apply.
    /// </summary>
    internal static unsafe std.ck* Advance(std.ck* self, int _Off)
    {
        Advance((std.bc*)(nint)self, _Off);
        std.ck* result = self;
        return result;
    }

    /// <summary>
    /// Builds a checked EPColor iterator in the same order as the others: base chain, bounds check
    /// against bytes 12 and 16, registration, then the pointer at byte 4.
    /// </summary>
    internal static unsafe std.bc* InitIterator(std.bc* self, EPColor* _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructIteratorBase((std.EPColorRanit*)(nint)self);
        if (_Pvector == null || *((int*)((nint)_Pvector + 12)) > (nint)_Ptr || (nint)_Ptr > *((int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((std._Iterator_base_aux*)self, _Pvector);
        *((int*)((nint)self + 4)) = (int)_Ptr;
        return self;
    }

    internal static unsafe std.EPColorRanit* ConstructIteratorBase(std.EPColorRanit* self)
    {
        ConstructRanitBase((std.EPColorRanitBase*)(nint)self);
        return self;
    }

    internal static unsafe std.EPColorRanitBase* ConstructRanitBase(std.EPColorRanitBase* self)
    {
        IteratorBaseAuxCtor((std._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// Moves the iterator by _Off elements of 40 bytes each, checking the target before it is
    /// stored.
    /// </summary>
    internal static unsafe std.bc* Advance(std.bc* self, int _Off)
    {
        // An unregistered iterator is reported first, because the bounds check below reads the
        // container.
        if (!HasContainer((std._Iterator_base_aux*)self))
        {
            _invalid_parameter_noinfo();
        }
        // The target is compared as unsigned against the container's upper bound at byte 16 and
        // lower bound at byte 12. From 1000, an _Off of 3 gives 1120, which is valid if it does
        // not pass the upper bound; reaching the upper bound exactly is allowed.
        if ((uint)(*((int*)((nint)self + 4)) + _Off * 40) > (uint)*((int*)((nint)GetIteratorContainer((std._Iterator_base_aux*)self) + 16)) || (uint)(*((int*)((nint)self + 4)) + _Off * 40) < (uint)*((int*)((nint)GetIteratorContainer((std._Iterator_base_aux*)self) + 12)))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)((nint)self + 4)) = *((int*)((nint)self + 4)) + _Off * 40;
        std.bc* result = self;
        return result;
    }

    /// <summary>
    /// The vector's allocator at byte 8 constructs each copy into the raw destination; the returned
    /// pointer marks the end of what was written.
    /// </summary>
    internal static unsafe Point2D* UninitializedCopy(std.Point2DVector* self, std.bd _First, std.bd _Last, Point2D* _Ptr)
    {
        Point2D* result = UninitializedCopyPoint2Ds(_First, _Last, _Ptr, (std.Point2DAllocator*)((nint)self + 8));
        return result;
    }

    internal static unsafe Point2DWithWidth* UninitializedCopy(std.Point2DWithWidthVector* self, std.be _First, std.be _Last, Point2DWithWidth* _Ptr)
    {
        Point2DWithWidth* result = UninitializedCopyPoint2DWithWidths(_First, _Last, _Ptr, (std.Point2DWithWidthAllocator*)((nint)self + 8));
        return result;
    }

    internal static unsafe Point3D* UninitializedCopy(std.Point3DVector* self, std.bf _First, std.bf _Last, Point3D* _Ptr)
    {
        Point3D* result = UninitializedCopyPoint3Ds(_First, _Last, _Ptr, (std.Point3DAllocator*)((nint)self + 8));
        return result;
    }

    internal static unsafe EPString* UninitializedCopy(std.EPStringVector* self, std.bg _First, std.bg _Last, EPString* _Ptr)
    {
        EPString* result = UninitializedCopyEPStrings(_First, _Last, _Ptr, (std.EPStringAllocator*)((nint)self + 8));
        return result;
    }

    /// <summary>
    /// Hands the range to the allocator-aware move helper, which the undefined move tag reduces to
    /// a copy.
    /// </summary>
    internal static unsafe EPColor* UninitializedMove(std.EPColorVector* self, EPColor* _First, EPColor* _Last, EPColor* _Ptr)
    {
        EPColor* result = UninitializedMoveEPColors(_First, _Last, _Ptr, (std.EPColorAllocator*)((nint)self + 8));
        return result;
    }

    /// <summary>
    /// The allocators carry no state, so converting from any element allocator only returns self.
    /// The same holds for each overload below.
    /// </summary>
    internal static unsafe std.AuxContAllocator* ConstructAuxAllocator(std.AuxContAllocator* self, std.EPColorAllocator* other)
    {
        return self;
    }

    internal static unsafe std.AuxContAllocator* ConstructAuxAllocator(std.AuxContAllocator* self, std.Point2DAllocator* other)
    {
        return self;
    }

    internal static unsafe std.AuxContAllocator* ConstructAuxAllocator(std.AuxContAllocator* self, std.Point2DWithWidthAllocator* other)
    {
        return self;
    }

    internal static unsafe std.AuxContAllocator* ConstructAuxAllocator(std.AuxContAllocator* self, std.Point3DAllocator* other)
    {
        return self;
    }

    internal static unsafe std.AuxContAllocator* ConstructAuxAllocator(std.AuxContAllocator* self, std.EPStringAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// The returned tag carries no data; it exists only to choose the overload that destroys
    /// elements one at a time.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(EPColor** first, EPColor** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Chooses the unchanged-base overload, which just dereferences _It because a raw pointer
    /// already is its own base.
    /// </summary>
    internal static unsafe EPColor* CheckedBase(EPColor** _It)
    {
        std._Unchanged_checked_iterator_base_type_tag nullRef = default;
        EPColor* result = CheckedBase(_It, nullRef);
        return result;
    }

    /// <summary>
    /// Copy-constructs *_Val into every 40-byte slot from _First up to _Last. An empty range, where
    /// _First equals _Last, writes nothing.
    /// </summary>
    internal static unsafe void UninitializedFill(EPColor* _First, EPColor* _Last, EPColor* _Val)
    {
        while (_First != _Last)
        {
            CopyEPColor(_First, _Val);
            _First = (EPColor*)((nint)_First + 40);
        }
    }

    /// <summary>
    /// Hands back the caller's tag unchanged, which marks EPColor pointers as random access.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* tag, EPColor** first, EPColor** last)
    {
        std.random_access_iterator_tag* result = tag;
        return result;
    }

    /// <summary>
    /// The undefined move tag sends moves down the copy path, as UninitializedMove shows.
    /// </summary>
    internal static unsafe std._Undefined_move_tag MoveCategory(EPColor** first)
    {
        std._Undefined_move_tag result = default;
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(Point2D** first, Point2D** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Destroys each Point2D in place, stepping 56 bytes at a time; the range must be a whole
    /// number of elements or the loop runs past _Last.
    /// </summary>
    internal static unsafe void DestroyRange(Point2D* _First, Point2D* _Last, std.Point2DAllocator* _Al, std._Nonscalar_ptr_iterator_tag pointerTag)
    {
        while (_First != _Last)
        {
            Destroy(_Al, _First);
            _First = (Point2D*)((nint)_First + 56);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(Point2DWithWidth** first, Point2DWithWidth** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Same loop as for Point2D, stepping 112 bytes per Point2DWithWidth.
    /// </summary>
    internal static unsafe void DestroyRange(Point2DWithWidth* _First, Point2DWithWidth* _Last, std.Point2DWithWidthAllocator* _Al, std._Nonscalar_ptr_iterator_tag pointerTag)
    {
        while (_First != _Last)
        {
            Destroy(_Al, _First);
            _First = (Point2DWithWidth*)((nint)_First + 112);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(Point3D** first, Point3D** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Same loop, stepping 84 bytes per Point3D.
    /// </summary>
    internal static unsafe void DestroyRange(Point3D* _First, Point3D* _Last, std.Point3DAllocator* _Al, std._Nonscalar_ptr_iterator_tag pointerTag)
    {
        while (_First != _Last)
        {
            Destroy(_Al, _First);
            _First = (Point3D*)((nint)_First + 84);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(EPString** first, EPString** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Same loop, stepping 28 bytes per EPString.
    /// </summary>
    internal static unsafe void DestroyRange(EPString* _First, EPString* _Last, std.EPStringAllocator* _Al, std._Nonscalar_ptr_iterator_tag pointerTag)
    {
        while (_First != _Last)
        {
            Destroy(_Al, _First);
            _First = (EPString*)((nint)_First + 28);
        }
    }

    /// <summary>
    /// Same loop, stepping 40 bytes per EPColor, matching the stride used by the EPColor iterator.
    /// </summary>
    internal static unsafe void DestroyRange(EPColor* _First, EPColor* _Last, std.EPColorAllocator* _Al, std._Nonscalar_ptr_iterator_tag pointerTag)
    {
        while (_First != _Last)
        {
            Destroy(_Al, _First);
            _First = (EPColor*)((nint)_First + 40);
        }
    }

    /// <summary>
    /// Copy-constructs _Val into the raw slot _Ptr; the allocator itself is not used.
    /// </summary>
    internal static unsafe void Construct(std.EPColorAllocator* self, EPColor* _Ptr, EPColor* _Val)
    {
        ConstructEPColor(_Ptr, _Val);
    }

    /// <summary>
    /// Each allocator's Destroy forwards to the element-level Destroy, which runs the destructor
    /// without freeing memory.
    /// </summary>
    internal static unsafe void Destroy(std.EPColorAllocator* self, EPColor* _Ptr)
    {
        Destroy(_Ptr);
    }

    internal static unsafe void Destroy(std.Point2DAllocator* self, Point2D* _Ptr)
    {
        Destroy(_Ptr);
    }

    internal static unsafe void Destroy(std.Point2DWithWidthAllocator* self, Point2DWithWidth* _Ptr)
    {
        Destroy(_Ptr);
    }

    internal static unsafe void Destroy(std.Point3DAllocator* self, Point3D* _Ptr)
    {
        Destroy(_Ptr);
    }

    internal static unsafe void Destroy(std.EPStringAllocator* self, EPString* _Ptr)
    {
        Destroy(_Ptr);
    }

    /// <summary>
    /// Checked iterators take the different-base overload, which unwraps them to the raw pointer at
    /// byte 4.
    /// </summary>
    internal static unsafe Point2D* CheckedBase(std.bd* _It)
    {
        std._Different_checked_iterator_base_type_tag nullRef = default;
        Point2D* result = CheckedBase(_It, nullRef);
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.bd* first, Point2D** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    internal static unsafe Point2DWithWidth* CheckedBase(std.be* _It)
    {
        std._Different_checked_iterator_base_type_tag nullRef = default;
        Point2DWithWidth* result = CheckedBase(_It, nullRef);
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.be* first, Point2DWithWidth** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    internal static unsafe Point3D* CheckedBase(std.bf* _It)
    {
        std._Different_checked_iterator_base_type_tag nullRef = default;
        Point3D* result = CheckedBase(_It, nullRef);
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.bf* first, Point3D** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    internal static unsafe EPString* CheckedBase(std.bg* _It)
    {
        std._Different_checked_iterator_base_type_tag nullRef = default;
        EPString* result = CheckedBase(_It, nullRef);
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.bg* first, EPString** dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// The move tag is undefined for EPColor, so UninitializedCopyEPColors performs the transfer
    /// through the allocator.
    /// </summary>
    internal static unsafe EPColor* UninitializedMove(EPColor* _First, EPColor* _Last, EPColor* _Dest, std.EPColorAllocator* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
    {
        EPColor* result = UninitializedCopyEPColors(_First, _Last, _Dest, _Al);
        return result;
    }

    /// <summary>
    /// For a raw pointer the base is just the value stored at _It.
    /// </summary>
    internal static unsafe EPColor* CheckedBase(EPColor** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
    {
        EPColor* result = *((EPColor**)_It);
        return result;
    }

    /// <summary>
    /// Flag 0 runs the destructor but leaves the storage alone, because the vector still owns its
    /// block.
    /// </summary>
    internal static unsafe void Destroy(EPColor* _Ptr)
    {
        DeletingDestructor(_Ptr, 0u);
    }

    internal static unsafe void Destroy(Point2D* _Ptr)
    {
        DeletingDestructor(_Ptr, 0u);
    }

    internal static unsafe void Destroy(Point2DWithWidth* _Ptr)
    {
        DeletingDestructor(_Ptr, 0u);
    }

    internal static unsafe void Destroy(Point3D* _Ptr)
    {
        DeletingDestructor(_Ptr, 0u);
    }

    internal static unsafe void Destroy(EPString* _Ptr)
    {
        DeletingDestructor(_Ptr, 0u);
    }

    /// <summary>
    /// The destructor always runs; memory is freed only when bit 1 of _Flags is set. Either way
    /// self comes back, so after a freeing call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DeletingDestructor(EPColor* self, uint _Flags)
    {
        EPColorDtor(self);
        if ((_Flags & 1u) != 0)
        {
            delete(self);
        }
        void* result = (void*)self;
        return result;
    }

    internal static unsafe void* DeletingDestructor(Point2D* self, uint _Flags)
    {
        Point2DDtor(self);
        if ((_Flags & 1u) != 0)
        {
            delete(self);
        }
        void* result = (void*)self;
        return result;
    }

    internal static unsafe void* DeletingDestructor(Point2DWithWidth* self, uint _Flags)
    {
        Point2DWithWidthDtor(self);
        if ((_Flags & 1u) != 0)
        {
            delete(self);
        }
        void* result = (void*)self;
        return result;
    }

    internal static unsafe void* DeletingDestructor(Point3D* self, uint _Flags)
    {
        Point3DDtor(self);
        if ((_Flags & 1u) != 0)
        {
            delete(self);
        }
        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// Tears down through EPStringDestructor and frees only when bit 1 of _Flags is set.
    /// </summary>
    internal static unsafe void* DeletingDestructor(EPString* self, uint _Flags)
    {
        EPStringDestructor(self);
        if ((_Flags & 1u) != 0)
        {
            delete(self);
        }
        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// The string is treated as its std.basic_string base and torn down through StringDtor.
    /// </summary>
    internal static unsafe void EPStringDestructor(EPString* self)
    {
        StringDtor((std.basic_string*)self);
    }

    /// <summary>
    /// Copy-constructs _Val into raw storage; used by the uninitialized copy paths.
    /// </summary>
    internal static unsafe void Construct(std.Point2DAllocator* self, Point2D* _Ptr, Point2D* _Val)
    {
        ConstructPoint2D(_Ptr, _Val);
    }

    internal static unsafe void Construct(std.Point2DWithWidthAllocator* self, Point2DWithWidth* _Ptr, Point2DWithWidth* _Val)
    {
        ConstructPoint2DWithWidth(_Ptr, _Val);
    }

    internal static unsafe void Construct(std.Point3DAllocator* self, Point3D* _Ptr, Point3D* _Val)
    {
        ConstructPoint3D(_Ptr, _Val);
    }

    internal static unsafe void Construct(std.EPStringAllocator* self, EPString* _Ptr, EPString* _Val)
    {
        ConstructEPString(_Ptr, _Val);
    }

    /// <summary>
    /// Returns the raw Point2D pointer at byte 4 without checking bounds again.
    /// </summary>
    internal static unsafe Point2D* CheckedBase(std.bd* _It, std._Different_checked_iterator_base_type_tag baseTag)
    {
        Point2D* result = IteratorPointer(_It);
        return result;
    }

    internal static unsafe Point2DWithWidth* CheckedBase(std.be* _It, std._Different_checked_iterator_base_type_tag baseTag)
    {
        Point2DWithWidth* result = IteratorPointer(_It);
        return result;
    }

    internal static unsafe Point3D* CheckedBase(std.bf* _It, std._Different_checked_iterator_base_type_tag baseTag)
    {
        Point3D* result = IteratorPointer(_It);
        return result;
    }

    internal static unsafe EPString* CheckedBase(std.bg* _It, std._Different_checked_iterator_base_type_tag baseTag)
    {
        EPString* result = IteratorPointer(_It);
        return result;
    }

    /// <summary>
    /// Copies from the back so the destination may overlap the source when it lies further right.
    /// With two elements and _Dest at D, slot D-40 gets the last element first, then D-80 gets the
    /// first; the result is D-80, the start of the written range.
    /// </summary>
    internal static unsafe EPColor* CopyBackward(EPColor* _First, EPColor* _Last, EPColor* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
    {
        while (_First != _Last)
        {
            // Both pointers are decremented before copying, so _Last and _Dest point one past
            // their ranges on entry.
            _Last = (EPColor*)((nint)_Last - 40);
            CopyEPColor(_Dest = (EPColor*)((nint)_Dest - 40), _Last);
        }
        EPColor* result = _Dest;
        return result;
    }

    /// <summary>
    /// Assigns through the std.basic_string base and returns self, so assignments can be chained.
    /// </summary>
    internal static unsafe EPString* AssignEPString(EPString* self, EPString* _Right)
    {
        StringAssign((std.basic_string*)self, (std.basic_string*)_Right);
        return self;
    }

    /// <summary>
    /// Byte 4 of a checked iterator holds the element pointer that InitIterator stored.
    /// </summary>
    internal static unsafe Point2D* IteratorPointer(std.bd* self)
    {
        Point2D* result = *((Point2D**)((nint)self + 4));
        return result;
    }

    internal static unsafe Point2DWithWidth* IteratorPointer(std.be* self)
    {
        Point2DWithWidth* result = *((Point2DWithWidth**)((nint)self + 4));
        return result;
    }

    internal static unsafe Point3D* IteratorPointer(std.bf* self)
    {
        Point3D* result = *((Point3D**)((nint)self + 4));
        return result;
    }

    internal static unsafe EPString* IteratorPointer(std.bg* self)
    {
        EPString* result = *((EPString**)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// Does nothing; no work is needed before a layout recalculation.
    /// </summary>
    internal static unsafe void OnBeforeRecalc(CDockablePane* self, uint bInRecalc)
    {
    }

    /// <summary>
    /// Reads the pane's hit-test value kept at byte 756.
    /// </summary>
    internal static unsafe uint GetPaneHitTest(CDockablePane* self)
    {
        uint result = (uint)(*((int*)((nint)self + 756)));
        return result;
    }

    /// <summary>
    /// Returns 0 only when the words at bytes 744 and 752 are both nonzero; if either is zero the
    /// tab area counts as empty and the result is 1.
    /// </summary>
    internal static unsafe int IsPaneTabAreaEmpty(CDockablePane* self)
    {
        int num = *((int*)((nint)self + 744)) != 0 && *((int*)((nint)self + 752)) != 0 ? 0 : 1;
        return num;
    }

    internal static unsafe int GetPaneCaptionHeight(CDockablePane* self)
    {
        // The value comes from ne, not from a field of self.
        int result = *ne;
        return result;
    }

    /// <summary>
    /// Reads the caption style kept at byte 684.
    /// </summary>
    internal static unsafe int GetPaneCaptionStyle(CDockablePane* self)
    {
        int result = *((int*)((nint)self + 684));
        return result;
    }

    /// <summary>
    /// This pane always reports that it can auto-hide, and the same holds for floating below.
    /// </summary>
    internal static unsafe int CanPaneAutoHide(CDockablePane* self)
    {
        int result = 1;
        return result;
    }

    internal static unsafe int CanPaneFloat(CDockablePane* self)
    {
        int result = 1;
        return result;
    }

    internal static unsafe void MakeRectEmpty(CRect* self)
    {
        SetRectEmpty((tagRECT*)self);
    }

    /// <summary>
    /// Both rectangles are cleared, so callers always get an empty tab area.
    /// </summary>
    internal static unsafe void GetTabArea(CDockablePane* self, CRect* rectTabAreaTop, CRect* rectTabAreaBottom)
    {
        MakeRectEmpty(rectTabAreaTop);
        MakeRectEmpty(rectTabAreaBottom);
    }

    internal static unsafe void OnPaneActivate(CPane* self, int bActive)
    {
    }

    internal static unsafe void AdjustCaptionRect(CPane* self, int* pCaptionRect)
    {
    }

    internal static unsafe void OnPaneUpdate(CDockablePane* self)
    {
    }

    /// <summary>
    /// Always reports the menu result as handled.
    /// </summary>
    internal static unsafe int OnPaneMenuResult(CPane* self, int nMenuResult)
    {
        int result = 1;
        return result;
    }

    internal static unsafe int OnPaneContextMenu(CPane* self, CMenu* pMenu)
    {
        int result = 1;
        return result;
    }

    /// <summary>
    /// Fills the caller's CSize with 0 by 0 and returns that same pointer, whatever the dock
    /// direction.
    /// </summary>
    internal static unsafe CSize* CalcAvailableSize(CPane* self, CSize* csAvail, int bVertDock)
    {
        ConstructSize(csAvail, 0, 0);
        CSize* csAvail2 = csAvail;
        return csAvail2;
    }

    /// <summary>
    /// Bytes 328 hold the exclusive flag, shared by IsPaneExclusive, SetPaneExclusive and
    /// IsPaneNotExclusive.
    /// </summary>
    internal static unsafe int IsPaneExclusive(CPane* self)
    {
        int result = *((int*)((nint)self + 328));
        return result;
    }

    internal static unsafe void SetPaneExclusive(CPane* self, int bExclusive)
    {
        *((int*)((nint)self + 328)) = bExclusive;
    }

    internal static unsafe int CanPaneBeDocked(CPane* self)
    {
        int result = 1;
        return result;
    }

    /// <summary>
    /// Returns 1 when the flag at byte 328 is zero and 0 otherwise, so it is the exact inverse of
    /// IsPaneExclusive in truth value.
    /// </summary>
    internal static unsafe int IsPaneNotExclusive(CPane* self)
    {
        int num = *((int*)((nint)self + 328)) == 0 ? 1 : 0;
        return num;
    }

    /// <summary>
    /// -1 means the pane has no default index.
    /// </summary>
    internal static unsafe int GetPaneDefaultIndex(CPane* self)
    {
        int result = -1;
        return result;
    }

    /// <summary>
    /// Reads the pane order kept at byte 324.
    /// </summary>
    internal static unsafe int GetPaneOrder(CPane* self)
    {
        int result = *((int*)((nint)self + 324));
        return result;
    }

    internal static unsafe void OnBasePaneChange(CBasePane* self, int bNoAdjustLayout)
    {
    }

    internal static unsafe int IsPaneTabbed(CDockablePane* self)
    {
        int result = 0;
        return result;
    }

    internal static unsafe int CanBasePaneDock(CBasePane* self)
    {
        int result = 1;
        return result;
    }

    internal static unsafe void OnMiniFrameAttach(CBasePane* self, CPaneFrameWnd* pMiniFrame)
    {
    }

    internal static unsafe void OnBasePaneUpdate(CBasePane* self)
    {
    }

    /// <summary>
    /// Like CalcAvailableSize, writes 0 by 0 into the caller's CSize and returns it.
    /// </summary>
    internal static unsafe CSize* CalcFixedSize(CBasePane* self, CSize* csDefault, int nLength, int bVert)
    {
        ConstructSize(csDefault, 0, 0);
        CSize* csDefault2 = csDefault;
        return csDefault2;
    }

    internal static unsafe void OnDividerChange(CBasePane* self, CPaneDivider* divider)
    {
    }

    internal static unsafe void OnBasePaneRefresh(CBasePane* self)
    {
    }

    /// <summary>
    /// The control-bar style at byte 116 is the word read by GetControlBarStyle and tested by
    /// GetStyleBit4 and GetStyleBit8.
    /// </summary>
    internal static unsafe void SetControlBarStyle(CBasePane* self, uint dwNewStyle)
    {
        *((int*)((nint)self + 116)) = (int)dwNewStyle;
    }

    /// <summary>
    /// The pane style at byte 112 is the same word SetPaneAlignment edits.
    /// </summary>
    internal static unsafe void SetPaneStyle(CBasePane* self, uint dwNewStyle)
    {
        *((int*)((nint)self + 112)) = (int)dwNewStyle;
    }

    /// <summary>
    /// A fixed mask first clears the old alignment bits, so the OR cannot leave a previous
    /// alignment behind; other style bits are kept.
    /// </summary>
    internal static unsafe void SetPaneAlignment(CBasePane* self, uint dwAlignment)
    {
        *((int*)((nint)self + 112)) &= -61441;
        *((int*)((nint)self + 112)) |= (int)dwAlignment;
    }

    internal static unsafe int CanBasePaneFloat(CBasePane* self)
    {
        int result = 1;
        return result;
    }

    /// <summary>
    /// Returns 4 or 0, not 1 or 0, so callers should test for nonzero.
    /// </summary>
    internal static unsafe int GetStyleBit4(CBasePane* self)
    {
        int result = *((int*)((nint)self + 116)) & 4;
        return result;
    }

    internal static unsafe int GetStyleBit8(CBasePane* self)
    {
        int result = *((int*)((nint)self + 116)) & 8;
        return result;
    }

    internal static unsafe uint GetControlBarStyle(CBasePane* self)
    {
        uint result = (uint)(*((int*)((nint)self + 116)));
        return result;
    }

    internal static unsafe uint GetPaneStyle(CBasePane* self)
    {
        uint result = (uint)(*((int*)((nint)self + 112)));
        return result;
    }

    /// <summary>
    /// The window handle lives at byte 32 of a CWnd, the same handle used by the other window
    /// helpers here.
    /// </summary>
    internal static unsafe HICON__* GetWindowIcon(CWnd* self, int bBigIcon)
    {
        HICON__* result = (HICON__*)SendMessage((HWND__*)*((int*)((nint)self + 32)), 127u, (uint)bBigIcon, 0);
        return result;
    }

    /// <summary>
    /// Treats the pane as a window and asks it for its icon.
    /// </summary>
    internal static unsafe HICON__* GetPaneIcon(CBasePane* self, int bBigIcon)
    {
        HICON__* result = GetWindowIcon((CWnd*)(nint)self, bBigIcon);
        return result;
    }

    /// <summary>
    /// Bytes 92 hold the pane state; GetPaneState reads the same word.
    /// </summary>
    internal static unsafe void SetPaneState(CBasePane* self, int bState)
    {
        *((int*)((nint)self + 92)) = bState;
    }

    internal static unsafe int GetPaneState(CBasePane* self)
    {
        int result = *((int*)((nint)self + 92));
        return result;
    }

    internal static unsafe int GetPaneActivity(CBasePane* self)
    {
        int result = *((int*)((nint)self + 88));
        return result;
    }

    /// <summary>
    /// Returns the dock site pointer stored at byte 140, which may be null.
    /// </summary>
    internal static unsafe CDockSite* GetParentDockSite(CBasePane* self)
    {
        CDockSite* result = *((CDockSite**)((nint)self + 140));
        return result;
    }

    internal static unsafe int CanPaneAcceptTabs(CDockablePane* self)
    {
        int result = 1;
        return result;
    }

    internal static unsafe uint GetCurrentAlignment(CBasePane* self)
    {
        uint result = (uint)(*((int*)((nint)self + 108)));
        return result;
    }

    internal static unsafe int CanPaneShowCaption(CDockablePane* self)
    {
        int result = 1;
        return result;
    }

    internal static unsafe void DoDataExchange(CWnd* self, CDataExchange* pDX)
    {
    }

    internal static unsafe void delete(void* pointer, void* _Where)
    {
    }

    /// <summary>
    /// Placement allocation: returns _Where unchanged, so the object is built in memory the caller
    /// provides.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        void* result = _Where;
        return result;
    }

    /// <summary>
    /// Compares this window's handle with the parent's, and GetSafeHwnd turns a null parent into a
    /// null handle.
    /// </summary>
    internal static unsafe int IsChildOf(CWnd* self, CWnd* pWndParent)
    {
        int result = IsChild(*((int*)((nint)self + 32)), GetSafeHwnd(pWndParent));
        return result;
    }

    /// <summary>
    /// Wraps the handle of the focused window in a CWnd.
    /// </summary>
    internal static unsafe CWnd* GetFocusWindow()
    {
        CWnd* result = CWndFromHandle(GetFocus());
        return result;
    }

    internal static unsafe void* GetSafeHandle(CGdiObject* self)
    {
        // A null object gives a null handle; otherwise the handle is read from byte 4.
        void* result = (self == null) ? null : (void*)*((int*)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// A null region becomes a null handle through GetSafeHandle, so no region is passed.
    /// </summary>
    internal static unsafe int RedrawWnd(CWnd* self, tagRECT* lpRectUpdate, CRgn* prgnUpdate, uint flags)
    {
        int result = RedrawWindow(*((int*)((nint)self + 32)), lpRectUpdate, (HRGN__*)GetSafeHandle((CGdiObject*)prgnUpdate), flags);
        return result;
    }

    /// <summary>
    /// Reads the pane mode kept at byte 708.
    /// </summary>
    internal static unsafe int GetPaneMode(CDockablePane* self)
    {
        int result = *((int*)((nint)self + 708));
        return result;
    }

    /// <summary>
    /// Passes the message straight through to SendMessageW and returns its result.
    /// </summary>
    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        int result = SendMessageW(hWnd, Msg, wParam, lParam);
        return result;
    }

    /// <summary>
    /// Writes the word at byte 108 that GetCurrentAlignment reads; the pane style is not touched.
    /// </summary>
    internal static unsafe void SetCurrentAlignment(CBasePane* self, uint dwAlignment)
    {
        *((int*)((nint)self + 108)) = (int)dwAlignment;
    }

    /// <summary>
    /// Plain heap allocation of nSize bytes; FreeMemory is its counterpart.
    /// </summary>
    internal static unsafe void* Allocate(uint nSize)
    {
        void* result = @new(nSize);
        return result;
    }

    /// <summary>
    /// Converts a left, top, right, bottom rectangle to a position plus a size. For (10,20,110,70),
    /// CWndMoveWindow receives x 10, y 20, width 100 and height 50.
    /// </summary>
    internal static unsafe void MoveWnd(CWnd* self, tagRECT* lpRect, int bRepaint)
    {
        CWndMoveWindow(self, *((int*)lpRect), *((int*)((nint)lpRect + 4)), *((int*)((nint)lpRect + 8)) - *((int*)lpRect), *((int*)((nint)lpRect + 12)) - *((int*)((nint)lpRect + 4)), bRepaint);
    }

    /// <summary>
    /// Fills lpRect from the handle stored at byte 32 of the window.
    /// </summary>
    internal static unsafe void GetClientRectangle(CWnd* self, tagRECT* lpRect)
    {
        GetClientRect(*((int*)((nint)self + 32)), lpRect);
    }

    /// <summary>
    /// A point is two ints, x then y.
    /// </summary>
    internal static unsafe CPoint* ConstructPoint(CPoint* self, int initX, int initY)
    {
        *((int*)self) = initX;
        *((int*)((nint)self + 4)) = initY;
        return self;
    }

    internal static unsafe CPoint* CenterPoint(CRect* self, CPoint* pt)
    {
        // Takes the midpoint of each axis with integer division, which rounds toward zero.
        // (10,20,110,70) gives (60,45); an x span from -3 to 0 gives -1.
        ConstructPoint(pt, (*((int*)self) + *((int*)((nint)self + 8))) / 2, (*((int*)((nint)self + 4)) + *((int*)((nint)self + 12))) / 2);
        CPoint* pt2 = pt;
        return pt2;
    }

    /// <summary>
    /// Right minus left; the result is negative when the rectangle is inverted.
    /// </summary>
    internal static unsafe int RectWidth(CRect* self)
    {
        int result = *((int*)((nint)self + 8)) - *((int*)self);
        return result;
    }

    /// <summary>
    /// Bottom minus top, with the same sign rule as RectWidth.
    /// </summary>
    internal static unsafe int RectHeight(CRect* self)
    {
        int result = *((int*)((nint)self + 12)) - *((int*)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// Writes width and height into the caller's CSize and returns it.
    /// </summary>
    internal static unsafe CSize* RectSize(CRect* self, CSize* size)
    {
        ConstructSize(size, *((int*)((nint)self + 8)) - *((int*)self), *((int*)((nint)self + 12)) - *((int*)((nint)self + 4)));
        CSize* size2 = size;
        return size2;
    }

    internal static unsafe tagRECT* AsRect(CRect* self)
    {
        tagRECT* result = (tagRECT*)self;
        return result;
    }

    /// <summary>
    /// Unlike the other window helpers, this one accepts a null window and returns a null handle.
    /// </summary>
    internal static unsafe HWND__* GetSafeHwnd(CWnd* self)
    {
        HWND__* result = (self == null) ? null : (HWND__*)*((int*)((nint)self + 32));
        return result;
    }

    /// <summary>
    /// Stores left, top, right and bottom in that order, the layout MoveWnd and the size helpers
    /// read.
    /// </summary>
    internal static unsafe CRect* ConstructRect(CRect* self, int l, int t, int r, int bottom)
    {
        *((int*)self) = l;
        *((int*)((nint)self + 4)) = t;
        *((int*)((nint)self + 8)) = r;
        *((int*)((nint)self + 12)) = bottom;
        return self;
    }

    /// <summary>
    /// Fills lpRect with the window's screen bounds from the handle at byte 32.
    /// </summary>
    internal static unsafe void GetWindowRectangle(CWnd* self, tagRECT* lpRect)
    {
        GetWindowRect(*((int*)((nint)self + 32)), lpRect);
    }

    internal static unsafe CSize* ConstructSize(CSize* self, int initCX, int initCY)
    {
        *((int*)self) = initCX;
        *((int*)((nint)self + 4)) = initCY;
        return self;
    }

    /// <summary>
    /// These default constructors and DestroyObject have no fields to set up, so each leaves the
    /// memory as it is.
    /// </summary>
    internal static unsafe CObject* ConstructObject(CObject* self)
    {
        return self;
    }

    internal static unsafe void DestroyObject(CObject* self)
    {
    }

    internal static unsafe CPoint* ConstructPoint(CPoint* self)
    {
        return self;
    }

    internal static unsafe CRect* ConstructRect(CRect* self)
    {
        return self;
    }

    internal static unsafe CSize* ConstructSize(CSize* self)
    {
        return self;
    }

    /// <summary>
    /// Releases memory obtained from Allocate.
    /// </summary>
    internal static unsafe void FreeMemory(void* p)
    {
        delete(p);
    }

    /// <summary>
    /// Bytes 24 hold the status word that SetStatus writes.
    /// </summary>
    internal static unsafe int GetStatus(CEntPropDialogInterface* self)
    {
        int result = *((int*)((nint)self + 24));
        return result;
    }

    internal static unsafe void SetStatus(CEntPropDialogInterface* self, int status)
    {
        *((int*)((nint)self + 24)) = status;
    }

    /// <summary>
    /// Byte 4 holds the dialog pointer that SetPropDialog stores.
    /// </summary>
    internal static unsafe CDialog* GetPropDialog(CEntPropDialogInterface* self)
    {
        CDialog* result = *((CDialog**)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// The pointer is stored in a 32-bit int slot, the same width GetPropDialog reads back.
    /// </summary>
    internal static unsafe void SetPropDialog(CEntPropDialogInterface* self, CDialog* aPropDialog)
    {
        *((int*)((nint)self + 4)) = (int)aPropDialog;
    }

    /// <summary>
    /// Byte 8 holds the property pane that SetPropWindow stores.
    /// </summary>
    internal static unsafe CDockablePane* GetPropWindow(CEntPropDialogInterface* self)
    {
        CDockablePane* result = *((CDockablePane**)((nint)self + 8));
        return result;
    }

    internal static unsafe void SetPropWindow(CEntPropDialogInterface* self, CDockablePane* aPropWindow)
    {
        *((int*)((nint)self + 8)) = (int)aPropWindow;
    }

    /// <summary>
    /// Reads the frame pointer at byte 12; no setter for it appears here.
    /// </summary>
    internal static unsafe CMDIFrameWndEx* GetMainFrame(CEntPropDialogInterface* self)
    {
        CMDIFrameWndEx* result = *((CMDIFrameWndEx**)((nint)self + 12));
        return result;
    }
}
