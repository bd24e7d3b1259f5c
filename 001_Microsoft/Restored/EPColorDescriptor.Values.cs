using System;

/// <summary>
/// A colour property's value is an EPColor (three ints and the name at +12); the grid passes its name.
/// </summary>
internal partial class EPColorDescriptor
{
    protected override unsafe std.basic_string* ValueString()
    {
        return (std.basic_string*)((nint)Module1.GetColorValue((ColorProperty*)m_propertyData) + 12);
    }

    /// <summary>Copies the named entry of the host's colour table into the property.</summary>
    protected override unsafe void StoreValue(object value)
    {
        string name = (string)value;
        int index = m_converter.findColorByName(name);
        if (index < 0)
        {
            throw new ArgumentException("Unknown colour: " + name);
        }
        EPColor* source = Module1.EPColorAt(m_converter.ColorTable, (uint)index);
        EPColor* target = Module1.GetColorValue((ColorProperty*)m_propertyData);
        *(int*)target = *(int*)source;
        *(int*)((nint)target + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)source + 8);
        ConvertStringToWstr(ValueString(), name);
    }
}
