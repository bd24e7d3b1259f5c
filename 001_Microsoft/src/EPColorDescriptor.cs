/*
 * Describes a color property shown as a string. It builds one ColorTypeConverter and one
 * ColorUITypeEditor that share that converter, and returns them as the converter and the editor.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

internal partial class EPColorDescriptor : EntityPropertyDescriptor
{
    /// <summary>
    /// The same converter instance is passed to m_colorUIEditor, so both use one color name list.
    /// </summary>
    ColorTypeConverter m_converter;
    ColorUITypeEditor m_colorUIEditor;
    unsafe public EPColorDescriptor(ParamCoordinator* propertyData, IPropInteractionInterface* aPropInteractionInterface) : base(propertyData, aPropInteractionInterface)
    {
        // If either construction throws, the sentry stays false, so base.Dispose(true) runs before
        // the exception propagates.
        bool _Sentry = false;
        try
        {
            // The converter must exist before the editor, because the editor's constructor takes
            // it.
            m_converter = new ColorTypeConverter(aPropInteractionInterface);
            m_colorUIEditor = new ColorUITypeEditor(aPropInteractionInterface, propertyData, m_converter);
            _Sentry = true;
        }
        finally
        {
            if (!_Sentry)
            {
                base.Dispose(true);
            }
        }
    }

    private void ___Dispose()
    {
    }

    public override Type PropertyType { get { Type b = typeof(string); return (Type)b; }}

    /// <summary>
    /// The same editor instance is returned whatever editorBaseType is asked for.
    /// </summary>
    public override object GetEditor(Type editorBaseType)
    {
        object b = m_colorUIEditor;
        return (object)b;
    }

    public override TypeConverter Converter { get { TypeConverter b = m_converter; return (TypeConverter)b; }}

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
