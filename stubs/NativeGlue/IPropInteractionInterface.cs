// Stands in for IPropInteractionInterface, the host's native callback interface (a C++ abstract class the
// host implements and hands to the pane): a vtable pointer at +0. Its member names were lost with the
// native half; the module uses two entries, in this order: the host's colour table (a
// std::vector<EPColor>), and the report that a property was changed in the grid.
using System.Runtime.InteropServices;

public unsafe struct IPropInteractionInterface
{
    public void** vtable;

    public const int GetColorTableSlot = 0;
    public const int PropertyChangedSlot = 1;

    [UnmanagedFunctionPointer(CallingConvention.ThisCall)]
    public delegate std.EPColorVector* GetColorTableFn(IPropInteractionInterface* self);

    [UnmanagedFunctionPointer(CallingConvention.ThisCall)]
    public delegate void PropertyChangedFn(IPropInteractionInterface* self, ParamCoordinator* property);
}
