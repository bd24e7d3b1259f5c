/*
 * Array drop-down editor for 2D points that adds nothing to the base list editor. initList is not
 * overridden, so its list stays empty.
 */
using System.Runtime.InteropServices;

internal class EntProp2DPointArrayUITypeEditor : EntPropArrayUITypeEditor
{
    /// <summary>
    /// The base constructor creates the ListBox and calls initList with propertyData.
    /// </summary>
    unsafe public EntProp2DPointArrayUITypeEditor(ParamCoordinator* propertyData) : base(propertyData)
    {
    }

    private void ___Dispose()
    {
    }

    /// <summary>
    /// The finally block keeps base disposal running even if own cleanup throws.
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
