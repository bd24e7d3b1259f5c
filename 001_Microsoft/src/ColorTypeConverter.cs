/*
 * Supplies the standard values for a color property from m_colorNameList and finds a name's
 * position in that list by exact ordinal match. Conversions go straight to the TypeConverter base
 * behaviour. ConvertStringToWstr rebuilds a native wide string from a managed string one char at a
 * time.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

internal partial class ColorTypeConverter : TypeConverter
{
    /// <summary>
    /// The order of this list sets the indices that findColorByName returns, and it is the order
    /// the grid shows in GetStandardValues.
    /// </summary>
    ArrayList m_colorNameList = null;
    unsafe std.EPColorVector* m_colorTable;
    unsafe IPropInteractionInterface* m_propInteractionInterface;

    /// <summary>
    /// Returning true makes the property grid offer a drop-down built from GetStandardValues.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
        bool b = true;
        return b;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
        StandardValuesCollection b = null;
        // The collection wraps m_colorNameList, so entries keep the list's order and count.
        b = new StandardValuesCollection((ICollection)(m_colorNameList));
        StandardValuesCollection e = b;
        return e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        bool b = base.CanConvertFrom(context, sourceType);
        return b;
    }

    public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
    {
        Object b = ((Object)(base.ConvertFrom(context, culture, value)));
        return b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        bool b = base.CanConvertTo(context, destinationType);
        return b;
    }

    public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
    {
        Object b = ((Object)(base.ConvertTo(context, culture, value, destinationType)));
        return b;
    }

    /// <summary>
    /// Linear scan that returns the first exact, case-sensitive match. For example, with the list
    /// ["Red", "Green"], "Green" gives 1 and "green" gives -1.
    /// </summary>
    public int findColorByName(string colorName)
    {
        for (int b = 0; b < (int)((int)(m_colorNameList.Count)); b = (int)(b + 1)) {
            if (string.Compare((string)(m_colorNameList[b]), (string)(colorName), StringComparison.Ordinal) == 0)
            {
                int result;
                result = b;
                return result;
            }
        }
        {
            int result;
            // Reached when no entry matches, which includes an empty list.
            result = -1;
            return result;
        }
    }


    /// <summary>
    /// The target is cleared first, so old content never survives. Each char is then appended in
    /// order.
    /// </summary>
    unsafe private void ConvertStringToWstr(std.basic_string* dstStr, string srcStr)
    {
        Module1.WstrClear(dstStr);
        for (int b = 0; b < (int)((int)(srcStr.Length)); b = (int)(b + 1)) {
            char e = (char)(srcStr[b]);
            Module1.WstrPushBack(dstStr, e);
        }
    }
}
