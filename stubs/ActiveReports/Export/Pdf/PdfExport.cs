// Stand-in for DataDynamics.ActiveReports.Export.Pdf.PdfExport: writes a report document as a PDF 1.4 file, one
// PDF page per page, each text item placed at its position in the standard Helvetica font (WinAnsi encoding).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Pdf
{
    public class PdfExport
    {
        public float FontSize { get; set; } = 8f;

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            Encoding latin = Encoding.GetEncoding(1252);
            var objects = new List<byte[]>();
            int pageCount = document.Pages.Count;
            // Objects: 1 catalog, 2 pages, 3 font, then per page: page object, content stream.
            var kids = new StringBuilder();
            for (int p = 0; p < pageCount; p++) kids.Append(4 + 2 * p).Append(" 0 R ");
            objects.Add(latin.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(latin.GetBytes("<< /Type /Pages /Kids [" + kids + "] /Count " + pageCount + " >>"));
            objects.Add(latin.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            for (int p = 0; p < pageCount; p++)
            {
                Page page = document.Pages[p];
                float w = page.Width * 72, h = page.Height * 72;
                var content = new StringBuilder();
                foreach (PageItem item in page.Items)
                {
                    if (string.IsNullOrEmpty(item.Text)) continue;
                    float x = item.Left * 72, y = h - item.Top * 72 - FontSize;
                    content.Append("BT /F1 ").Append(N(FontSize)).Append(" Tf ").Append(N(x)).Append(' ').Append(N(y))
                           .Append(" Td (").Append(Escape(item.Text)).Append(") Tj ET\n");
                }
                byte[] stream = latin.GetBytes(content.ToString());
                objects.Add(latin.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + N(w) + " " + N(h) + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>"));
                var s = new MemoryStream();
                byte[] head = latin.GetBytes("<< /Length " + stream.Length + " >>\nstream\n");
                s.Write(head, 0, head.Length);
                s.Write(stream, 0, stream.Length);
                byte[] tail = latin.GetBytes("\nendstream");
                s.Write(tail, 0, tail.Length);
                objects.Add(s.ToArray());
            }
            using (var file = File.Create(filePath))
            {
                var offsets = new List<long>();
                Write(file, latin, "%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(file.Position);
                    Write(file, latin, (i + 1) + " 0 obj\n");
                    file.Write(objects[i], 0, objects[i].Length);
                    Write(file, latin, "\nendobj\n");
                }
                long xref = file.Position;
                var x = new StringBuilder();
                x.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
                foreach (long o in offsets) x.Append(o.ToString("D10")).Append(" 00000 n \n");
                x.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
                Write(file, latin, x.ToString());
            }
        }

        private static void Write(Stream s, Encoding e, string text)
        {
            byte[] b = e.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        private static string N(float v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "").Replace("\n", " ");
        }
    }
}
