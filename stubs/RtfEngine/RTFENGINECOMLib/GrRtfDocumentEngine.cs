// Stand-in for the third-party RTF engine COM component's document writer (RTFENGINECOMLib.GrRtfDocumentEngine):
// writes a real RTF file with font, colour and style tables, a table-of-contents field, formatted paragraphs,
// sub- and superscript, bordered tables, BMP/JPEG pictures and page breaks. Only the members 007 calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace RTFENGINECOMLib
{
    public class GrRtfDocumentEngine
    {
        private class Style
        {
            public string Name, BaseName, NextName, Specs;
            public bool AutoUpdate;
            public GrRTFEngineCharProperties Char;
            public GrRTFEngineParProperties Par;
            public int OutlineLevel = -1;
        }

        private class Heading
        {
            public int Level;
            public string Text, Bookmark;
        }

        private const int TwipsPerCentimetre = 567;
        private const int TwipsPerPixel = 15;

        private string m_path;
        private GrRtfEngineAccessModeConstants m_mode;
        private ushort m_lang = 1033, m_langFarEast, m_langBidi;

        private readonly List<string> m_fonts = new List<string>();
        private readonly List<uint> m_colors = new List<uint>();
        private readonly List<Style> m_styles = new List<Style>();
        private readonly List<Heading> m_headings = new List<Heading>();
        private GrRtfEngineTableOfContentsConstants m_tocOptions;

        // Current character and paragraph format.
        private int m_font;
        private bool m_bold, m_italic, m_underline;
        private uint m_color;
        private short m_size = 10;
        private GrRtfEngineAlignTypeConstants m_align = GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft;
        private short m_spaceBefore, m_spaceAfter, m_lineSpacing;

        private readonly StringBuilder m_body = new StringBuilder();
        private readonly StringBuilder m_line = new StringBuilder(); // text written but not yet closed by a paragraph
        private int m_tocPosition = -1, m_tocLevels;

        // The table being written.
        private short m_columns;
        private double[] m_cellWidths;
        private GrRtfEngineAlignTypeConstants[] m_columnAlign;
        private bool[] m_columnBorder;
        private int[] m_columnShading;
        private int m_tableRow;

        public void OpenDocumentA(string fileName, GrRtfEngineAccessModeConstants accessMode, ushort languageId, ushort farEastLanguageId,
                                  ushort bidiLanguageId, GrRtfEngineLanguageIDTypeConstants languageIdType, bool append)
        {
            m_path = fileName;
            m_mode = accessMode;
            m_lang = languageId;
            m_langFarEast = farEastLanguageId;
            m_langBidi = bidiLanguageId;
            m_fonts.Clear();
            m_fonts.Add("Arial");
            m_colors.Clear();
            m_styles.Clear();
            m_styles.Add(new Style { Name = "Normal", Char = new GrRTFEngineCharProperties { FontName = "Arial", FontSize = 10 } });
            m_body.Clear();
            m_line.Clear();
            m_headings.Clear();
            m_tocPosition = -1;
        }

        // The tables are written in front of the text when the document is closed, holding what the text uses;
        // with defaults, they start with the engine's standard entries.
        public void StartDocumentFontTable(bool withDefaults)
        {
            if (withDefaults)
            {
                FontIndex("Times New Roman");
                FontIndex("Symbol");
            }
        }

        public void EndDocumentFontTable()
        {
        }

        public void StartDocumentColorTable(bool withDefaults)
        {
            if (withDefaults)
            {
                ColorIndex(0xFF000000);  // black
                ColorIndex(0xFFFFFFFF);  // white
            }
        }

        public void EndDocumentColorTable()
        {
        }

        /// <summary>The engine writes no numbered or bulleted lists, so the list table stays empty.</summary>
        public void StartDocumentListTable(bool withDefaults)
        {
        }

        public void EndDocumentListTable()
        {
        }

        public void StartDocumentStylesTable(bool withDefaultStyles, bool withTocStyles, GrRtfEngineTableOfContentsConstants tocOptions,
                                             bool tocPageNumbers, GrRtfEngineTabLeaderConstants tocTabLeader)
        {
            m_tocOptions = tocOptions;
        }

        public void WriteStyleToStylesTableS(ref GrRTFEngineStyleSheet style, ref GrRTFEngineCharProperties charProp, ref GrRTFEngineParProperties parProp)
        {
            var entry = new Style
            {
                Name = style.StyleName,
                BaseName = style.BaseStyleName,
                NextName = style.NextStyleName,
                Specs = style.StyleRTFSpecs,
                AutoUpdate = style.AutoUpdate != 0,
                Char = charProp,
                Par = parProp
            };
            Match heading = Regex.Match(style.StyleName ?? "", @"^Heading (\d)$");
            if (heading.Success && (m_tocOptions & GrRtfEngineTableOfContentsConstants.rtfEngineStyleSheetTOCUseStyleOutlineLevel) != 0)
                entry.OutlineLevel = int.Parse(heading.Groups[1].Value) - 1;
            FontIndex(charProp.FontName);
            ColorIndex(charProp.FontColor);
            int existing = StyleIndex(style.StyleName);
            if (existing >= 0)
                m_styles[existing] = entry;
            else
                m_styles.Add(entry);
        }

        public void EndDocumentStylesTable()
        {
        }

        /// <summary>Sets the whole character format: font, flags (1 bold, 2 italic, 4 underline), size in points and colour.</summary>
        public void SetFontFormatD(string fontName, int fontFlags, short fontSize, uint fontColor)
        {
            m_font = FontIndex(fontName);
            m_bold = (fontFlags & 1) != 0;
            m_italic = (fontFlags & 2) != 0;
            m_underline = (fontFlags & 4) != 0;
            m_size = fontSize;
            m_color = fontColor;
        }

        public void SetBold(bool bold)
        {
            m_bold = bold;
        }

        public void SetItalic(bool italic)
        {
            m_italic = italic;
        }

        /// <summary>The colour as 0xAABBGGRR, red in the low byte.</summary>
        public void SetFontColor(uint color)
        {
            m_color = color;
        }

        /// <summary>The size in points.</summary>
        public void SetFontSize(short size)
        {
            m_size = size;
        }

        public void SetParagraphAlignment(GrRtfEngineAlignTypeConstants alignment)
        {
            m_align = alignment;
        }

        /// <summary>Space before and after the paragraph and the least line pitch, all in twips (0: none / single).</summary>
        public void SetParagraphSpacing(short spaceBefore, short spaceAfter, short spaceBetweenLines)
        {
            m_spaceBefore = spaceBefore;
            m_spaceAfter = spaceAfter;
            m_lineSpacing = spaceBetweenLines;
        }

        /// <summary>
        /// Adds text to the current paragraph, in the style's character format if a style is named, else in the
        /// current one; with newParagraph the paragraph is closed after it.
        /// </summary>
        public void WriteText(string text, string styleName, bool newParagraph)
        {
            m_line.Append(Run(text, StyleOrNull(styleName)));
            if (newParagraph)
                WriteParagraph("", styleName, true);
        }

        /// <summary>Adds to the current paragraph: text, then a symbol in the Symbol font, then a subscript and a superscript.</summary>
        public void WriteSymbolText(string text, string symbol, string subscript, string superscript)
        {
            if (!string.IsNullOrEmpty(text))
                m_line.Append(Run(text, null));
            if (!string.IsNullOrEmpty(symbol))
                m_line.Append(Run(symbol, null, "\\f" + FontIndex("Symbol")));
            if (!string.IsNullOrEmpty(subscript))
                m_line.Append(Run(subscript, null, "\\sub"));
            if (!string.IsNullOrEmpty(superscript))
                m_line.Append(Run(superscript, null, "\\super"));
        }

        /// <summary>
        /// Writes a paragraph: what WriteText, WriteSymbolText and WriteImageS put in the current paragraph, then
        /// the text. A named style gives the paragraph and character format, else the current format is used.
        /// The current format is kept afterwards either way.
        /// </summary>
        public void WriteParagraph(string text, string styleName, bool keepFormat)
        {
            Style style = StyleOrNull(styleName);
            var par = new StringBuilder("\\pard\\plain");
            if (style != null)
            {
                par.Append("\\s").Append(m_styles.IndexOf(style));
                if (style.OutlineLevel >= 0)
                    par.Append("\\outlinelevel").Append(style.OutlineLevel);
                par.Append(ParagraphFormat(style.Par.Justify, style.Par.SpacesBefore, style.Par.SpacesAfter, style.Par.SpacesBetweenLines));
            }
            else
                par.Append(ParagraphFormat(m_align, m_spaceBefore, m_spaceAfter, m_lineSpacing));
            par.Append(' ').Append(m_line);
            m_line.Clear();

            string run = string.IsNullOrEmpty(text) ? "" : Run(text, style);
            if (style != null && style.OutlineLevel >= 0 && !string.IsNullOrEmpty(text))
            {
                var heading = new Heading { Level = style.OutlineLevel, Text = text, Bookmark = "_Toc" + (m_headings.Count + 1).ToString("D6") };
                m_headings.Add(heading);
                run = "{\\*\\bkmkstart " + heading.Bookmark + "}" + run + "{\\*\\bkmkend " + heading.Bookmark + "}";
            }
            par.Append(run).Append("\\par\n");
            m_body.Append(par);
        }

        /// <summary>
        /// Writes a table-of-contents field over the headings of outline level below the given depth; its entries
        /// are filled in from the headings written up to the close of the document.
        /// </summary>
        public void WriteTOCLD(short levels, bool withTitle, string title)
        {
            FlushLine();
            if (withTitle && !string.IsNullOrEmpty(title))
                WriteParagraph(title, null, true);
            m_tocLevels = Math.Max((short)1, levels);
            for (int level = 1; level <= m_tocLevels; level++)
            {
                if (StyleIndex("toc " + level) < 0)
                    m_styles.Add(new Style
                    {
                        Name = "toc " + level,
                        NextName = "Normal",
                        Char = new GrRTFEngineCharProperties { FontName = "Arial", FontSize = 10 },
                        Par = new GrRTFEngineParProperties { SpacesAfter = 60 }
                    });
            }
            m_tocPosition = m_body.Length;
        }

        public void WritePageJump()
        {
            FlushLine();
            m_body.Append("\\page\n");
        }

        /// <summary>
        /// Adds a picture to the current paragraph. A relative file name that isn't found from the current
        /// folder is looked for in the document's folder. The dimensions are filled in; scalePercent 0 is 100 %.
        /// </summary>
        public void WriteImageS(string fileName, GrRtfEngineImageFormatConstants format, ref GrRTFEngineImageDimensions dimensions, int scalePercent)
        {
            string file = fileName;
            if (!File.Exists(file) && !Path.IsPathRooted(file) && m_path != null)
                file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_path)), fileName.Replace('\\', Path.DirectorySeparatorChar));
            byte[] bytes = File.ReadAllBytes(file);

            using (var stream = new MemoryStream(bytes))
            using (Image image = Image.FromStream(stream))
            {
                dimensions.Width = image.Width;
                dimensions.Height = image.Height;
            }
            int scale = scalePercent > 0 ? scalePercent : 100;
            dimensions.WidthGoal = dimensions.Width * TwipsPerPixel * scale / 100;
            dimensions.HeightGoal = dimensions.Height * TwipsPerPixel * scale / 100;

            int offset = 0;
            var pict = new StringBuilder("{\\pict");
            if (format == GrRtfEngineImageFormatConstants.rtfEngineImageFormatBMP)
            {
                // A device-independent bitmap is the BMP file without its 14-byte file header.
                pict.Append("\\dibitmap0");
                offset = 14;
            }
            else
                pict.Append("\\jpegblip");
            pict.Append("\\picw").Append(dimensions.Width).Append("\\pich").Append(dimensions.Height)
                .Append("\\picwgoal").Append(dimensions.Width * TwipsPerPixel).Append("\\pichgoal").Append(dimensions.Height * TwipsPerPixel);
            if (scale != 100)
                pict.Append("\\picscalex").Append(scale).Append("\\picscaley").Append(scale);
            pict.Append('\n');
            for (int i = offset; i < bytes.Length; i++)
            {
                pict.Append(bytes[i].ToString("x2"));
                if ((i - offset) % 64 == 63)
                    pict.Append('\n');
            }
            pict.Append("}");
            m_line.Append(pict);
        }

        /// <summary>Starts a table of the given columns; the widths are one per cell, row by row (see GrRtfEngineWidthConstants).</summary>
        public void StartTable(short columns, GrRtfEngineWidthConstants widthType, Array widths, bool autoFit)
        {
            FlushLine();
            m_columns = columns;
            m_cellWidths = new double[widths == null ? 0 : widths.Length];
            for (int i = 0; i < m_cellWidths.Length; i++)
                m_cellWidths[i] = Convert.ToDouble(widths.GetValue(i), CultureInfo.InvariantCulture);
            m_columnAlign = new GrRtfEngineAlignTypeConstants[columns];
            m_columnBorder = new bool[columns];
            m_columnShading = new int[columns];
            m_tableRow = 0;
        }

        /// <summary>The border, alignment and shading (in percent, 0 for none) of a column's cells.</summary>
        public void SetTableDataFormatD(short column, GrRtfEngineBorderStyleConstants borderStyle, GrRtfEngineBorderTypeConstants borderType,
                                        GrRtfEngineAlignTypeConstants alignment, int shadingPercent, bool wrapText)
        {
            m_columnAlign[column] = alignment;
            m_columnBorder[column] = borderType == GrRtfEngineBorderTypeConstants.rtfEngineBorderTypeAll;
            m_columnShading[column] = shadingPercent;
        }

        /// <summary>Writes the title row: the texts in the named style's character format, aligned as the columns are.</summary>
        public void WriteTableTitle(short columns, Array titles, string styleName, Array fontColors, Array backColors, bool repeatOnEachPage)
        {
            WriteRow(titles, StyleOrNull(styleName), null, repeatOnEachPage);
        }

        /// <summary>Writes a row in the current character format; alignments per cell, else the columns' own.</summary>
        public void WriteTableLine(Array texts, Array fontColors, Array backColors, Array alignments, Array fontSizes, Array fontFlags)
        {
            WriteRow(texts, null, alignments, false);
        }

        public void EndTable()
        {
            m_body.Append("\\pard\\plain\n");
            m_columns = 0;
        }

        /// <summary>Saves the document (when asked and opened for writing) and ends it.</summary>
        public void CloseDocument(bool save)
        {
            FlushLine();
            if (save && m_mode == GrRtfEngineAccessModeConstants.rtfEngineAccessModeWrite && m_path != null)
                File.WriteAllText(m_path, Document(), Encoding.ASCII);
            m_path = null;
        }

        private string Document()
        {
            var body = new StringBuilder(m_body.ToString());
            if (m_tocPosition >= 0)
                body.Insert(m_tocPosition, TableOfContents());

            var doc = new StringBuilder();
            doc.Append("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang").Append(m_lang)
               .Append("\\deflangfe").Append(m_langFarEast).Append("\\adeflang").Append(m_langBidi).Append('\n');

            // The styles go first so that their fonts and colours are in the tables.
            var styles = new StringBuilder("{\\stylesheet\n");
            for (int i = 0; i < m_styles.Count; i++)
            {
                Style s = m_styles[i];
                styles.Append('{');
                if (i > 0)
                    styles.Append("\\s").Append(i);
                if (s.OutlineLevel >= 0)
                    styles.Append("\\outlinelevel").Append(s.OutlineLevel);
                styles.Append(ParagraphFormat(s.Par.Justify, s.Par.SpacesBefore, s.Par.SpacesAfter, s.Par.SpacesBetweenLines))
                      .Append(CharacterFormat(s.Char));
                int baseIndex = StyleIndex(s.BaseName);
                if (baseIndex >= 0 && baseIndex != i)
                    styles.Append("\\sbasedon").Append(baseIndex);
                int nextIndex = StyleIndex(s.NextName);
                styles.Append("\\snext").Append(nextIndex >= 0 ? nextIndex : i);
                if (s.AutoUpdate)
                    styles.Append("\\sautoupd");
                if (!string.IsNullOrEmpty(s.Specs) && s.Specs != "None")
                    styles.Append(s.Specs);
                styles.Append(' ').Append(Escape(s.Name)).Append(";}\n");
            }
            styles.Append("}\n");

            doc.Append("{\\fonttbl");
            for (int i = 0; i < m_fonts.Count; i++)
            {
                string name = m_fonts[i];
                string family = name == "Symbol" ? "\\ftech\\fcharset2" : name.StartsWith("Times") ? "\\froman\\fcharset0" : "\\fswiss\\fcharset0";
                doc.Append("{\\f").Append(i).Append(family).Append(' ').Append(Escape(name)).Append(";}");
            }
            doc.Append("}\n{\\colortbl;");
            foreach (uint c in m_colors)
                doc.Append("\\red").Append(c & 0xFF).Append("\\green").Append((c >> 8) & 0xFF).Append("\\blue").Append((c >> 16) & 0xFF).Append(';');
            doc.Append("}\n").Append(styles);
            // A4 with 1.7 cm side margins: 17.6 cm of text width.
            doc.Append("\\paperw11906\\paperh16838\\margl964\\margr964\\margt1134\\margb1134\\uc1\n");
            doc.Append(body).Append("}\n");
            return doc.ToString();
        }

        private string TableOfContents()
        {
            var toc = new StringBuilder("{\\field{\\*\\fldinst { TOC \\\\o \"1-").Append(m_tocLevels).Append('"');
            bool links = (m_tocOptions & GrRtfEngineTableOfContentsConstants.rtfEngineStyleSheetTOCAsHyperlinks) != 0;
            if (links)
                toc.Append(" \\\\h");
            if ((m_tocOptions & GrRtfEngineTableOfContentsConstants.rtfEngineStyleSheetTOCUseStyleOutlineLevel) != 0)
                toc.Append(" \\\\u");
            toc.Append(" }}{\\fldrslt\n");
            bool any = false;
            foreach (Heading h in m_headings)
            {
                if (h.Level >= m_tocLevels)
                    continue;
                int styleIndex = StyleIndex("toc " + (h.Level + 1));
                toc.Append("\\pard\\plain\\s").Append(styleIndex).Append("\\li").Append(h.Level * 360).Append("\\sa60 ");
                string text = Run(h.Text, m_styles[styleIndex]);
                if (links)
                    toc.Append("{\\field{\\*\\fldinst { HYPERLINK \\\\l \"").Append(h.Bookmark).Append("\" }}{\\fldrslt ").Append(text).Append("}}");
                else
                    toc.Append(text);
                toc.Append("\\par\n");
                any = true;
            }
            if (!any)
                toc.Append("\\pard\\plain\\par\n");
            toc.Append("}}\n");
            return toc.ToString();
        }

        private void WriteRow(Array texts, Style style, Array alignments, bool header)
        {
            FlushLine();
            int cells = Math.Max(m_columns, texts == null ? 0 : (short)texts.Length);
            var row = new StringBuilder("\\trowd\\trgaph70\\trleft0");
            if (header)
                row.Append("\\trhdr");
            int right = 0;
            for (int c = 0; c < cells; c++)
            {
                if (c < m_columnShading.Length && m_columnShading[c] > 0)
                    row.Append("\\clshdng").Append(m_columnShading[c] * 100);
                if (c < m_columnBorder.Length && m_columnBorder[c])
                    row.Append("\\clbrdrt\\brdrs\\brdrw10\\clbrdrl\\brdrs\\brdrw10\\clbrdrb\\brdrs\\brdrw10\\clbrdrr\\brdrs\\brdrw10");
                right += CellWidth(c);
                row.Append("\\cellx").Append(right);
            }
            row.Append('\n');
            for (int c = 0; c < cells; c++)
            {
                GrRtfEngineAlignTypeConstants align = c < m_columnAlign.Length ? m_columnAlign[c] : GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft;
                if (alignments != null && c < alignments.Length)
                    align = (GrRtfEngineAlignTypeConstants)alignments.GetValue(c);
                string text = texts != null && c < texts.Length ? Convert.ToString(texts.GetValue(c)) : "";
                row.Append("\\pard\\plain\\intbl").Append(AlignWord(align)).Append(' ').Append(Run(text, style)).Append("\\cell\n");
            }
            row.Append("\\row\n");
            m_body.Append(row);
            m_tableRow++;
        }

        private int CellWidth(int column)
        {
            int index = m_tableRow * m_columns + column;
            if (index >= m_cellWidths.Length)
                index = column;
            double cm = index < m_cellWidths.Length ? m_cellWidths[index] : 0;
            if (cm <= 0)
                cm = 17.6 / Math.Max((short)1, m_columns);
            return Math.Max(1, (int)Math.Round(cm * TwipsPerCentimetre));
        }

        private void FlushLine()
        {
            if (m_line.Length > 0)
                WriteParagraph("", null, true);
        }

        private string Run(string text, Style style, string extra = null)
        {
            var run = new StringBuilder("{");
            if (style != null)
                run.Append(CharacterFormat(style.Char));
            else
            {
                run.Append("\\f").Append(m_font).Append("\\fs").Append(m_size * 2);
                int color = ColorIndex(m_color);
                if (color > 0)
                    run.Append("\\cf").Append(color);
                if (m_bold)
                    run.Append("\\b");
                if (m_italic)
                    run.Append("\\i");
                if (m_underline)
                    run.Append("\\ul");
            }
            run.Append(extra).Append(' ').Append(Escape(text)).Append('}');
            return run.ToString();
        }

        private string CharacterFormat(GrRTFEngineCharProperties cp)
        {
            var format = new StringBuilder();
            format.Append("\\f").Append(FontIndex(cp.FontName)).Append("\\fs").Append((cp.FontSize > 0 ? cp.FontSize : 10) * 2);
            int color = ColorIndex(cp.FontColor);
            if (color > 0)
                format.Append("\\cf").Append(color);
            if ((cp.FontFlags & 1) != 0)
                format.Append("\\b");
            if ((cp.FontFlags & 2) != 0)
                format.Append("\\i");
            if ((cp.FontFlags & 4) != 0)
                format.Append("\\ul");
            return format.ToString();
        }

        private static string ParagraphFormat(GrRtfEngineAlignTypeConstants align, short before, short after, short between)
        {
            var format = new StringBuilder(AlignWord(align));
            if (before > 0)
                format.Append("\\sb").Append(before);
            if (after > 0)
                format.Append("\\sa").Append(after);
            if (between > 0)
                format.Append("\\sl").Append(between).Append("\\slmult0");
            return format.ToString();
        }

        private static string AlignWord(GrRtfEngineAlignTypeConstants align)
        {
            switch (align)
            {
                case GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter: return "\\qc";
                case GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeRight: return "\\qr";
                default: return "\\ql";
            }
        }

        private Style StyleOrNull(string name)
        {
            int index = StyleIndex(name);
            return index >= 0 ? m_styles[index] : null;
        }

        private int StyleIndex(string name)
        {
            if (string.IsNullOrEmpty(name))
                return -1;
            return m_styles.FindIndex(s => s.Name == name);
        }

        private int FontIndex(string name)
        {
            if (string.IsNullOrEmpty(name))
                return 0;
            int index = m_fonts.IndexOf(name);
            if (index < 0)
            {
                m_fonts.Add(name);
                index = m_fonts.Count - 1;
            }
            return index;
        }

        /// <summary>The colour's entry in the colour table, counted from 1 (0 is the automatic colour).</summary>
        private int ColorIndex(uint color)
        {
            uint rgb = color & 0xFFFFFF;
            int index = m_colors.FindIndex(c => (c & 0xFFFFFF) == rgb);
            if (index < 0)
            {
                m_colors.Add(rgb);
                index = m_colors.Count - 1;
            }
            return index + 1;
        }

        // An RTF Unicode escape that the caller already put in the text (\uN, then its one-character fallback
        // "\ " or "?") is kept, written in the standard form "\uN?"; everything else is escaped.
        private static readonly Regex s_unicodeEscape = new Regex(@"\\(u-?\d+)(\\ |\?)?");

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            if (string.IsNullOrEmpty(text))
                return "";
            int pos = 0;
            foreach (Match m in s_unicodeEscape.Matches(text))
            {
                EscapePlain(sb, text.Substring(pos, m.Index - pos));
                sb.Append('\\').Append(m.Groups[1].Value).Append('?');
                pos = m.Index + m.Length;
            }
            EscapePlain(sb, text.Substring(pos));
            return sb.ToString();
        }

        private static void EscapePlain(StringBuilder sb, string text)
        {
            foreach (char ch in text)
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                    sb.Append('\\').Append(ch);
                else if (ch == '\n')
                    sb.Append("\\line ");
                else if (ch == '\t')
                    sb.Append("\\tab ");
                else if (ch == '\r')
                    continue;
                else if (ch > 127)
                    sb.Append("\\u").Append((int)(short)ch).Append('?');
                else
                    sb.Append(ch);
            }
        }
    }
}
