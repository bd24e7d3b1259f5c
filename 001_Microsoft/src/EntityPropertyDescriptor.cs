/*
 * Base property descriptor over a native ParamCoordinator. It reads the description string each
 * time and splits it at the first ':' into Category and DisplayName. Read-only state comes from
 * native data, and reset and serialization are always refused. Helpers copy text between native
 * wide strings and managed strings for subclasses.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Runtime.InteropServices;

internal partial class EntityPropertyDescriptor : PropertyDescriptor, IDisposable
{
    public int Index;

    unsafe protected IPropInteractionInterface* m_propInteractionInterface;

    unsafe protected ParamCoordinator* m_propertyData;

    /// <summary>
    /// Every instance gets the base name "Property", so the visible text comes only from the
    /// DisplayName override.
    /// </summary>
    unsafe public EntityPropertyDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface) : base("Property", null)
    {
        m_propInteractionInterface = aPropInteractionInterface;
        m_propertyData = propertyData;

    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// Reports int as the component type no matter which object the grid passes in.
    /// </summary>
    public override Type ComponentType { get { Type b = typeof(int); return (Type)b; }}

    /// <summary>
    /// Checked on each access, so a native change to the read-only state shows up the next time the
    /// grid asks.
    /// </summary>
    public override unsafe bool IsReadOnly { [return:MarshalAs(UnmanagedType.U1)] get { bool b = Module1.GetIsReadOnly(m_propertyData);
    return b; } }

    [return:MarshalAs(UnmanagedType.U1)]
    public override bool CanResetValue(System.Object component)
    {
        // Always false, so the grid never offers Reset, and ResetValue below does nothing.
        bool b = false;
        return b;
    }

    public override void ResetValue(System.Object component)
    {
    }

    [return:MarshalAs(UnmanagedType.U1)]
    public override bool ShouldSerializeValue(System.Object component)
    {
        // Always false, so the grid never shows the value in bold as changed from its default.
        bool b = false;
        return b;
    }

    /// <summary>
    /// Returns the text after the first ':' in GetDescription's string, e.g. "Geometry:Radius" gives "Radius".
    /// </summary>
    public override unsafe string DisplayName { get {
        System.Text.StringBuilder b = null;
        b = new System.Text.StringBuilder();
        uint l;
        // Advances l to the index of the first ':'. If there is no colon, l stops at the string's
        // length.
        for (l = 0; l < Module1.WstrSize(Module1.GetDescription(m_propertyData)) && *(ushort*)Module1.WstrAt(Module1.GetDescription(m_propertyData), l) != ':';
            l = (uint)(l + 1)) ;
        // The colon is skipped only if one was found. "Radius" with no colon leaves l at 6, so the
        // display name is empty. "A:B:C" gives "B:C".
        if (l < Module1.WstrSize(Module1.GetDescription(m_propertyData)))
            l = (uint)(l + 1);
        // For "Geometry:Radius", the colon is at 8 and l becomes 9, so the length is 15 - 9 = 6.
        b.Length = (int)(Module1.WstrSize(Module1.GetDescription(m_propertyData)) - l);
        for (uint o = l; o < Module1.WstrSize(Module1.GetDescription(m_propertyData));
            o = (uint)(o + 1)) {
            b[(int)(o - l)] = (char)(*(ushort*)Module1.WstrAt(Module1.GetDescription(m_propertyData), o));
        }
        string p = b.ToString();
        return (string)p;
    }}

    public override unsafe string Category { get {
        System.Text.StringBuilder b = null;
        uint l = default, o = default;
        b = new System.Text.StringBuilder();
        // Same scan as DisplayName. "Geometry:Radius" gives "Geometry", and a description with no
        // colon becomes the whole category.
        for (l = 0; l < Module1.WstrSize(Module1.GetDescription(m_propertyData)) && *(ushort*)Module1.WstrAt(Module1.GetDescription(m_propertyData), l) != ':'; l=(uint)(l + 1));
        b.Length = (int)l;
        for (o = 0; o < l; o = (uint)(o + 1)) {
            b[(int)o] = (char)(*(ushort*)Module1.WstrAt(Module1.GetDescription(m_propertyData), o));
        }
        string p = b.ToString();
        return (string)p;
    }}

    /// <summary>
    /// int is only a default. The EP subclasses override it with the type they present.
    /// </summary>
    public override Type PropertyType { get { Type b = typeof(int); return (Type)b; }}

    protected unsafe void ConvertStringToSB(std.basic_string* srcStr, System.Text.StringBuilder dstStr)
    {
        // The length is set before the indexed writes so each index is valid. Each native UTF-16
        // unit becomes one char.
        dstStr.Length = (int)Module1.WstrSize(srcStr);
        for (uint b = 0; b < Module1.WstrSize(srcStr); b = (uint)(b + 1))
        {
            dstStr[(int)b] = (char)(*(ushort*)Module1.WstrAt(srcStr, b));
        }
    }


    /// <summary>
    /// WstrClear runs once before the loop, and then the chars are appended in order.
    /// </summary>
    protected unsafe void ConvertStringToWstr(std.basic_string* dstStr, string srcStr)
    {
        Module1.WstrClear(dstStr);
        for (int b = 0; b < (int)((int)(srcStr.Length)); b = (int)(b + 1)) {
            char e = (char)(srcStr[b]);
            Module1.WstrPushBack(dstStr, e);
        }
    }

    /// <summary>
    /// Only disposing == true runs the cleanup. There is no finalizer here that passes false.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (b)
        {
            ___Dispose();
        }
    }

    public void Dispose()
    {
        ((EntityPropertyDescriptor)(this)).Dispose(true);
        // Finalization is suppressed because Dispose(true) has already cleaned up.
        GC.SuppressFinalize(this);
    }
}
