/*
 * Descriptor for numeric properties that reports string as its type and adds no value handling of
 * its own. EP3DPointComponentDescriptor builds on it.
 */
using System;
using System.Runtime.InteropServices;

internal class EPDoubleDescriptor : EntityPropertyDescriptor
{
    unsafe public EPDoubleDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface) : base(propertyData, aPropInteractionInterface)
    {
    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// Reporting string means the grid edits the value as text, not as a number.
    /// </summary>
    public override Type PropertyType { get { Type b = typeof(string); return (Type)b; }}

    /// <summary>
    /// The finally block keeps the base disposal running even when this class's own cleanup throws.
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
