/*
 * Descriptor that presents a native property as a string and leaves reading and writing to the
 * base descriptor.
 */
using System;
using System.Runtime.InteropServices;

internal class EPStringDescriptor : EntityPropertyDescriptor
{
    unsafe public EPStringDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface) : base(propertyData, aPropInteractionInterface)
    {
    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// Reporting string makes the grid show a plain text editor for the value.
    /// </summary>
    public override Type PropertyType { get { Type b = typeof(string); return (Type)b; }}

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
