using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// GetValue and SetValue: the typed descriptors
/// call base.GetValue when the "is set" flag is off (the selected entities differ, so the grid shows a
/// blank), and EPBoolDescriptor calls base.SetValue after writing its bool.
/// </summary>
internal partial class EntityPropertyDescriptor
{
    /// <summary>The property's text when it is set (a string, or a number held as text), else null.</summary>
    public override unsafe object GetValue(object component)
    {
        if (!Module1.GetIsAttributeSet(m_propertyData))
        {
            return null;
        }
        StringBuilder text = new StringBuilder();
        ConvertStringToSB(ValueString(), text);
        return text.ToString();
    }

    /// <summary>
    /// Writes the value into the native property, marks it changed and set, reports the change to the
    /// host's interface, and raises ValueChanged.
    /// </summary>
    public override unsafe void SetValue(object component, object value)
    {
        StoreValue(value);
        Module1.SetHasAttributeChanged(m_propertyData, true);
        *(bool*)((nint)m_propertyData + 52) = true;
        IPropInteractionInterface.PropertyChangedFn propertyChanged = Marshal.GetDelegateForFunctionPointer<IPropInteractionInterface.PropertyChangedFn>(
            (IntPtr)m_propInteractionInterface->vtable[IPropInteractionInterface.PropertyChangedSlot]);
        propertyChanged(m_propInteractionInterface, m_propertyData);
        OnValueChanged(component, EventArgs.Empty);
    }

    /// <summary>The wstring a text value is read from and written to: a StringProperty's value.</summary>
    protected virtual unsafe std.basic_string* ValueString()
    {
        return Module1.GetStringValue((StringProperty*)m_propertyData);
    }

    /// <summary>An int goes to the IntProperty's value, text to ValueString(); a bool is already written
    /// by EPBoolDescriptor.</summary>
    protected virtual unsafe void StoreValue(object value)
    {
        if (value is int number)
        {
            Module1.SetIntValue((IntProperty*)m_propertyData, number);
        }
        else if (value is string text)
        {
            ConvertStringToWstr(ValueString(), text);
        }
    }
}
