// Stand-in for the RTF engine's document writer: writes a plain RTF file (text, bold/italic/colour/size,
// alignment, simple tables, images as a placeholder line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RTFENGINECOMLib
{
    public class GrRtfDocumentEngine
    {
        private StringBuilder m_body = new StringBuilder();
        private string m_path;
        private readonly List<uint> m_colors = new List<uint>();
        private bool m_bold, m_italic;
        private uint m_color;
        private short m_size = 20;
        private string m_align = "\\ql";
        private int[] m_cellWidths = new int[0];

        public void OpenDocumentA(string path, GrRtfEngineAccessModeConstants mode, ushort langId, ushort farEastLangId, ushort bidiLangId,
            GrRtfEngineLanguageIDTypeConstants langIdType, bool unicode)
        {
            m_path = path;
        }

        public void StartDocumentFontTable(bool useDefaults) { }
        public void EndDocumentFontTable() { }
        public void StartDocumentColorTable(bool useDefaults) { }
        public void EndDocumentColorTable() { }
        public void StartDocumentListTable(bool useDefaults) { }
        public void EndDocumentListTable() { }
        public void StartDocumentStylesTable(bool a, bool b, GrRtfEngineTableOfContentsConstants toc, bool c, GrRtfEngineTabLeaderConstants leader) { }
        public void WriteStyleToStylesTableS(ref GrRTFEngineStyleSheet style, ref GrRTFEngineCharProperties charProp, ref GrRTFEngineParProperties parProp) { }
        public void EndDocumentStylesTable() { }

        public void SetFontFormatD(string fontName, int flags, short size, uint color) { m_size = size; m_color = color; }
        public void SetBold(bool on) { m_bold = on; }
        public void SetItalic(bool on) { m_italic = on; }
        public void SetFontColor(uint color) { m_color = color; }
        public void SetFontSize(short size) { m_size = size; }
        public void SetParagraphSpacing(short before, short after, short between) { }

        public void SetParagraphAlignment(GrRtfEngineAlignTypeConstants align)
        {
            m_align = Align(align);
        }

        public void WriteText(string text, string style, bool newParagraph)
        {
            m_body.Append(Run(text));
            if (newParagraph) m_body.Append("\\par\n");
        }

        public void WriteParagraph(string text, string style, bool keepFormat)
        {
            m_body.Append("\\pard").Append(m_align).Append(' ').Append(Run(text)).Append("\\par\n");
        }

        public void WriteSymbolText(string symbol, string font, string sub, string sup)
        {
            if (!string.IsNullOrEmpty(sub)) m_body.Append("{\\sub ").Append(Escape(sub)).Append('}');
            if (!string.IsNullOrEmpty(sup)) m_body.Append("{\\super ").Append(Escape(sup)).Append('}');
        }

        public void WriteTOCLD(short depth, bool hyperlinks, string title) { }

        public void WritePageJump() { m_body.Append("\\page\n"); }

        public void WriteImageS(string path, GrRtfEngineImageFormatConstants format, ref GrRTFEngineImageDimensions dims, int flags)
        {
            m_body.Append("\\pard ").Append(Escape("[" + Path.GetFileName(path) + "]")).Append("\\par\n");
        }

        public void StartTable(short columns, GrRtfEngineWidthConstants widthUnit, Array widths, bool autoFit)
        {
            m_cellWidths = new int[columns];
            int x = 0;
            for (int i = 0; i < columns; i++)
            {
                int w = widths != null && i < widths.Length ? Convert.ToInt32(widths.GetValue(i)) * 20 : 1500;
                x += w > 0 ? w : 1500;
                m_cellWidths[i] = x;
            }
        }

        public void SetTableDataFormatD(short column, GrRtfEngineBorderStyleConstants border, GrRtfEngineBorderTypeConstants borderType,
            GrRtfEngineAlignTypeConstants align, int shading, bool wrap) { }

        public void WriteTableTitle(short columns, Array titles, string style, object a, object b, bool repeat)
        {
            WriteRow(titles, null, true);
        }

        public void WriteTableLine(Array cells, object a, object b, Array aligns, object c, object d)
        {
            WriteRow(cells, aligns, false);
        }

        public void EndTable() { m_body.Append("\\pard\n"); }

        public void CloseDocument(bool save)
        {
            if (!save || m_path == null) return;
            var doc = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}{\\colortbl;");
            foreach (uint c in m_colors)
                doc.AppendFormat("\\red{0}\\green{1}\\blue{2};", c & 0xFF, (c >> 8) & 0xFF, (c >> 16) & 0xFF);
            doc.Append("}\n").Append(m_body).Append('}');
            File.WriteAllText(m_path, doc.ToString(), Encoding.ASCII);
        }

        private void WriteRow(Array cells, Array aligns, bool bold)
        {
            m_body.Append("\\trowd");
            foreach (int w in m_cellWidths) m_body.Append("\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs\\cellx").Append(w);
            m_body.Append('\n');
            for (int i = 0; i < cells.Length; i++)
            {
                string align = aligns != null && i < aligns.Length ? Align((GrRtfEngineAlignTypeConstants)aligns.GetValue(i)) : "\\ql";
                m_body.Append("\\pard\\intbl").Append(align).Append(bold ? "{\\b " : "{").Append(Escape(Convert.ToString(cells.GetValue(i)))).Append("}\\cell\n");
            }
            m_body.Append("\\row\n");
        }

        private string Run(string text)
        {
            int color = m_colors.IndexOf(m_color);
            if (color < 0) { m_colors.Add(m_color); color = m_colors.Count - 1; }
            return "{" + (m_bold ? "\\b" : "") + (m_italic ? "\\i" : "") + "\\fs" + m_size + "\\cf" + (color + 1) + " " + Escape(text) + "}";
        }

        private static string Align(GrRtfEngineAlignTypeConstants align)
        {
            return align == GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter ? "\\qc" : align == GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeRight ? "\\qr" : "\\ql";
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (char ch in text ?? "")
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch > 127) sb.Append("\\u").Append((int)(short)ch).Append('?');
                else if (ch == '\n') sb.Append("\\line ");
                else sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
