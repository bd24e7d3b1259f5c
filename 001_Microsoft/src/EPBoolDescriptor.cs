/*
 * Presents a native bool property to the grid as a bool. Reads take the stored byte when the
 * attribute is set, and writes go to native storage first and then to the base descriptor.
 */
using System;
using System.Runtime.InteropServices;

internal class EPBoolDescriptor : EntityPropertyDescriptor
{
    unsafe public EPBoolDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface) : base(propertyData, aPropInteractionInterface)
    {
    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// When GetIsAttributeSet is true, any non-zero stored byte reads as true. Otherwise the base lookup supplies
    /// the value.
    /// </summary>
    public override unsafe object GetValue(System.Object component)
    {
        object b;
        if (Module1.GetIsAttributeSet(m_propertyData)) {
            b = (object)(*(byte*)Module1.GetBoolValue((BoolProperty*)m_propertyData) != 0);
        }
        else {
            b = base.GetValue(component);
        }
        return (object)b;
    }

    public override unsafe void SetValue(System.Object component, System.Object value)
    {
        // The unboxing cast throws InvalidCastException unless value is a boxed bool. Native
        // storage is updated before base.SetValue runs.
        Module1.SetBoolValue((BoolProperty*)m_propertyData, (System.Boolean)(value));
        base.SetValue(component, value);
    }

    /// <summary>
    /// Declaring bool lets the grid offer its usual true/false choice for this property.
    /// </summary>
    public override Type PropertyType { get { Type b = typeof(bool); return (Type)b; }}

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
