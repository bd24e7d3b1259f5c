using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// The constructor EPColorDescriptor calls: it takes the host's colour table from
/// the interface and lists the colour names in table order.
/// </summary>
internal partial class ColorTypeConverter
{
    unsafe public ColorTypeConverter(IPropInteractionInterface* aPropInteractionInterface)
    {
        m_propInteractionInterface = aPropInteractionInterface;
        IPropInteractionInterface.GetColorTableFn getColorTable = Marshal.GetDelegateForFunctionPointer<IPropInteractionInterface.GetColorTableFn>(
            (IntPtr)aPropInteractionInterface->vtable[IPropInteractionInterface.GetColorTableSlot]);
        m_colorTable = getColorTable(aPropInteractionInterface);
        m_colorNameList = new ArrayList();
        for (uint i = 0; i < Module1.EPColorCount(m_colorTable); i++)
        {
            std.basic_string* name = (std.basic_string*)((nint)Module1.EPColorAt(m_colorTable, i) + 12);
            StringBuilder text = new StringBuilder();
            for (uint c = 0; c < Module1.WstrSize(name); c++)
            {
                text.Append(*Module1.WstrAt(name, c));
            }
            m_colorNameList.Add(text.ToString());
        }
    }

    /// <summary>The host's colour table the names came from.</summary>
    internal unsafe std.EPColorVector* ColorTable
    {
        get { return m_colorTable; }
    }
}
