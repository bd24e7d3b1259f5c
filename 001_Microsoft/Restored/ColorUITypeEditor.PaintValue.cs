using System.Drawing;
using System.Drawing.Design;

/// <summary>
/// PaintValue: the grid calls it for the swatch box that GetPaintValueSupported
/// reserves, for the row and for each name of its drop-down list. The value is a colour's name; the box is
/// filled with that entry of the host's colour table, its three ints taken as red, green and blue, as
/// EPColorDescriptor copies them.
/// </summary>
internal partial class ColorUITypeEditor
{
    public override unsafe void PaintValue(PaintValueEventArgs e)
    {
        int index = e.Value is string name ? m_TypeConverter.findColorByName(name) : -1;
        if (index < 0)
        {
            return;
        }
        int* color = (int*)Module1.EPColorAt(m_TypeConverter.ColorTable, (uint)index);
        using (SolidBrush brush = new SolidBrush(Color.FromArgb(color[0], color[1], color[2])))
        {
            e.Graphics.FillRectangle(brush, e.Bounds);
        }
    }
}
