// Stand-in for DataDynamics.ActiveReports.Document.Page: one laid-out page of a report document (inches).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DataDynamics.ActiveReports.Document
{
    public class Page
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public List<PageItem> Items { get; } = new List<PageItem>();

        /// <summary>The text items by line (same top), each line ordered left to right.</summary>
        public List<List<PageItem>> Rows()
        {
            return Items.Where(i => i.Text != null)
                        .GroupBy(i => (int)Math.Round(i.Top * 100))
                        .OrderBy(g => g.Key)
                        .Select(g => g.OrderBy(i => i.Left).ToList())
                        .ToList();
        }

        /// <summary>Draws the page scaled into the rectangle.</summary>
        public void Draw(Graphics g, RectangleF r)
        {
            float scale = Width > 0 ? r.Width / Width : 1f;
            // Every text is drawn in one sans-serif font at a size that follows the scale, since
            // items carry no font, whereas ActiveReports pages draw each text in its control's own
            // font.
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, 0.11f * scale), GraphicsUnit.Pixel))
            {
                g.FillRectangle(Brushes.White, r);
                foreach (PageItem item in Items)
                {
                    var box = new RectangleF(r.X + item.Left * scale, r.Y + item.Top * scale, item.Width * scale, item.Height * scale);
                    if (item.BackColor != 0)
                        using (var b = new SolidBrush(Color.FromArgb(item.BackColor))) g.FillRectangle(b, box);
                    if (item.Image != null)
                        g.DrawImage(item.Image, box);
                    if (item.Border.Any)
                        using (var pen = new Pen(item.Border.Color))
                        {
                            if (item.Border.Left) g.DrawLine(pen, box.Left, box.Top, box.Left, box.Bottom);
                            if (item.Border.Top) g.DrawLine(pen, box.Left, box.Top, box.Right, box.Top);
                            if (item.Border.Right) g.DrawLine(pen, box.Right, box.Top, box.Right, box.Bottom);
                            if (item.Border.Bottom) g.DrawLine(pen, box.Left, box.Bottom, box.Right, box.Bottom);
                        }
                    if (!string.IsNullOrEmpty(item.Text))
                    {
                        var format = new StringFormat();
                        if (item.Alignment == "Right") format.Alignment = StringAlignment.Far;
                        else if (item.Alignment == "Center") format.Alignment = StringAlignment.Center;
                        g.DrawString(item.Text, font, Brushes.Black, box, format);
                    }
                }
            }
        }
    }
}
