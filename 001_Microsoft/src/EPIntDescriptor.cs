/*
 * Presents a native integer property as int. When the attribute is set, it reads the value through
 * GetIntValue; otherwise it falls back to the base lookup.
 */
using System;
using System.Runtime.InteropServices;

internal class EPIntDescriptor : EntityPropertyDescriptor
{
    unsafe public EPIntDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface) : base(propertyData, aPropInteractionInterface)
    {
    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// When GetIsAttributeSet is true, the int read through GetIntValue is returned boxed. Otherwise the base lookup
    /// supplies the value.
    /// </summary>
    public override unsafe object GetValue(System.Object component)
    {
        object b;
        if (Module1.GetIsAttributeSet(m_propertyData)) {
            // Dereferences the pointer that GetIntValue returns and boxes the int at that moment,
            // so later native changes do not update this object.
            b = (object)(*Module1.GetIntValue((IntProperty*)m_propertyData));
        }
        else {
            b = base.GetValue(component);
        }
        return (object)b;
    }

    /// <summary>
    /// Declaring int lets the grid parse typed text as an integer.
    /// </summary>
    public override Type PropertyType { get { Type b = typeof(int); return (Type)b; }}

    /// <summary>
    /// The finally block makes sure base disposal runs even if this class's own cleanup throws.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (b)
        {
            try
            {
                ___Dispose();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
