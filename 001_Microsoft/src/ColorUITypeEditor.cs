/*
 * Drop-down style type editor for a color property that keeps the shared ColorTypeConverter and
 * the native interaction pointer. It reports painted value previews as supported and follows the
 * standard Dispose pattern.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

internal partial class ColorUITypeEditor : UITypeEditor, IDisposable
{
    protected ColorTypeConverter m_TypeConverter;
    unsafe protected IPropInteractionInterface* m_propInteractionInterface;

    /// <summary>
    /// propertyData is accepted but not stored. Only the interface pointer and the converter are
    /// kept.
    /// </summary>
    unsafe public ColorUITypeEditor(IPropInteractionInterface* aPropInteractionInterface, ParamCoordinator* propertyData, ColorTypeConverter aColorConverter)
    {
        m_propInteractionInterface = aPropInteractionInterface;
        m_TypeConverter = aColorConverter;
    }

    private void ___Dispose()
    {
    }

    protected IWindowsFormsEditorService edSvc;

    /// <summary>
    /// True tells the grid it may draw a small preview next to the value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
        bool b = true;
        return b;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (b)
        {
            ___Dispose();
        }
    }

    public void Dispose()
    {
        ((ColorUITypeEditor)(this)).Dispose(true);
        // Finalization is suppressed because Dispose(true) has already run the cleanup.
        GC.SuppressFinalize(this);
    }
}
