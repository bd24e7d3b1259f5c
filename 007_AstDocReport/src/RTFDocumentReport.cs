/*
 * Turns an XML-serialized DocumentReport into an RTF file through the GrRtfDocumentEngine COM
 * object. The constructor deserializes the stream and splits the target path into a directory and
 * a file name. ParseXML then deletes any old file and writes the header tables and styles, the
 * title, subtitle, table of contents and description sections, and finally the load-case chapters.
 * For most display options, CompareLoadCases first folds the other load cases into load case 0,
 * preferring the paragraphs whose first numeric Data value is larger. It then filters paragraphs
 * by display option before the ReportX methods walk chapters, sections, subsections, paragraphs
 * and tables.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using RTFENGINECOMLib;
using DotNetRoots.DatabaseAccess;

namespace AstDocReport
{
    /// <summary>
    /// Single-use writer: build it with the serialized report and the target path, optionally set
    /// SupportMathMlAndGreekLetters, then call ParseXML once to write the file.
    /// </summary>
    public class RTFDocumentReport
    {
        /// <summary>
        /// Deserialized report, or null when deserialization failed; CompareLoadCases rewrites the
        /// chapters of its load case 0 in place.
        /// </summary>
        private DocumentReport m_Report;
        /// <summary>
        /// After the constructor, holds only the directory part including its trailing backslash;
        /// pictures named in paragraphs are resolved against it as well.
        /// </summary>
        private string m_sFilePath;
        /// <summary>
        /// Output file name, the last backslash-separated segment of the path given to the
        /// constructor.
        /// </summary>
        private string m_sRTFName;
        /// <summary>
        /// Defaults to true; when set, Greek names become RTF escapes and sub/sup tags are written
        /// as symbol text, otherwise paragraph text is written as one piece.
        /// </summary>
        private bool m_bSupportMathMlAndGreekLetters;
        /// <summary>
        /// Holds the deserialization exception so ParseXML can attach it as the inner exception.
        /// </summary>
        private Exception m_LoadError;

        /// <summary>
        /// The path is split only on backslashes, e.g. "dir\rep.rtf" gives m_sRTFName "rep.rtf" and
        /// m_sFilePath "dir\", so m_sFilePath + m_sRTFName rebuilds the original path.
        /// </summary>
        public RTFDocumentReport(Stream stream, string path)
        {
            m_sFilePath = path;

            // Deserialization errors are caught here rather than thrown, so construction always
            // succeeds and the failure surfaces later in ParseXML.
            XmlSerializer serializer = new XmlSerializer(typeof(DocumentReport));
            try
            {
                // The stream is rewound before and after reading so the caller can read it again.
                // A failed deserialize leaves m_Report null, and ParseXML then throws with the
                // original error.
                stream.Position = 0;
                m_Report = (DocumentReport)serializer.Deserialize(stream);
                stream.Position = 0;
            }
            catch (Exception ex) { m_LoadError = ex; }

            // Math and Greek handling is on unless the caller turns it off through the property
            // before ParseXML runs.
            m_bSupportMathMlAndGreekLetters = true;

            // With no backslash in the path the whole path becomes the file name and the directory
            // part ends up empty.
            string[] ss = m_sFilePath.Split(new char[]{'\\'} );
            if (ss.Length - 1 > -1)
            {
                m_sRTFName = ss[ss.Length - 1];
            }
            m_sFilePath = m_sFilePath.Replace(m_sRTFName, "");
        }

        /// <summary>
        /// Returns false only when the old output file cannot be deleted; File.Delete does not
        /// throw when the file is simply absent. A null report throws instead, and true means the
        /// document was closed after writing.
        /// </summary>
        public bool ParseXML()
        {
            try
            {
                // The existing output file is removed before the engine opens the same path for
                // writing.
                File.Delete(m_sFilePath+m_sRTFName);
            }
            catch (Exception)
            {
                return false;
            }
            // Checked after the delete, so a report that failed to load still removes any previous
            // output before throwing.
            if (m_Report == null)
                throw new InvalidOperationException("The report could not be read.", m_LoadError);
            
            // The engine keeps current formatting as state, so every writer below sets each
            // attribute it relies on before writing.
            GrRtfDocumentEngine rtfDoc = new GrRtfDocumentEngine();

            // Falls back to 1033 when the stored property cannot be read, is not numeric, or does
            // not fit in a ushort.
            ushort nDefLangID = 1033; // Default en-us
            try
            {
                nDefLangID = ushort.Parse(AstCrtlDb.Instance.readUPS_PRP(22912));
            }
            catch (Exception)
            {
                nDefLangID = 1033;
            }

            // Opens the output for writing with the default language ID and two fixed language
            // IDs, which are passed in hex form.
            rtfDoc.OpenDocumentA(m_sFilePath + m_sRTFName, GrRtfEngineAccessModeConstants.rtfEngineAccessModeWrite, nDefLangID,
                                  (ushort)2052, (ushort)1081, GrRtfEngineLanguageIDTypeConstants.rtfEngineLanguageIDHex, false);

            // Collects the full path of each picture written, with each path kept once (see
            // ReportParagraph).
            ArrayList arrImagesToDelete = new ArrayList();

            // build font table
            rtfDoc.StartDocumentFontTable(true);
            // The font, color and list tables are started and ended with nothing in between; the
            // styles table follows, and body text is written only after it closes.
            rtfDoc.EndDocumentFontTable();


            // build color table 
            rtfDoc.StartDocumentColorTable(true);
            rtfDoc.EndDocumentColorTable();


            // build list table
            rtfDoc.StartDocumentListTable(true);
            rtfDoc.EndDocumentListTable();


            // build style sheet table
            rtfDoc.StartDocumentStylesTable(false, true, GrRtfEngineTableOfContentsConstants.rtfEngineStyleSheetTOCAsHyperlinks |
                                                                     GrRtfEngineTableOfContentsConstants.rtfEngineStyleSheetTOCUseStyleOutlineLevel, true,
                                                                     GrRtfEngineTabLeaderConstants.rtfEngineTabLeaderNone);

          
            // Case matters in these names: HeadingStyle1 holds the "Table Title" style used for
            // table headers, while headingStyle1 holds "Heading 1" for chapter and description
            // names and headingStyle2 holds "Heading 2" for section names.
            GrRTFEngineStyleSheet HeadingStyle1 = getStyle("Table Title", "Heading 1", ColorToUInt(Color.Black), 9, 200, GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter);
            GrRTFEngineStyleSheet headingStyle1 = getStyle("Heading 1", "Heading 2", ColorToUInt(Color.Black), 16, 200, GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter);
            GrRTFEngineStyleSheet headingStyle2 = getStyle("Heading 2", "Heading 3", ColorToUInt(Color.Blue), 11, 100, GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft);


            // Each style is passed together with its own character and paragraph property blocks,
            // as produced by getStyle.
            rtfDoc.WriteStyleToStylesTableS(ref HeadingStyle1, ref HeadingStyle1.CharProp, ref HeadingStyle1.ParProp);
            rtfDoc.WriteStyleToStylesTableS(ref headingStyle1, ref headingStyle1.CharProp, ref headingStyle1.ParProp);
            rtfDoc.WriteStyleToStylesTableS(ref headingStyle2, ref headingStyle2.CharProp, ref headingStyle2.ParProp);
            
            rtfDoc.EndDocumentStylesTable();

            // set default character formatting for document
            rtfDoc.SetFontFormatD("Arial", 0, 20, ColorToUInt(Color.Black));
            rtfDoc.SetBold(true);
            rtfDoc.SetItalic(false);
            rtfDoc.SetFontColor(ColorToUInt(Color.Black));
            rtfDoc.SetFontSize(24);
            rtfDoc.SetParagraphAlignment(GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter);
            rtfDoc.SetParagraphSpacing(300, 300, 300);
            rtfDoc.WriteParagraph(m_Report.Name, null, false);

            // The subtitle uses the same settings except for size 20; they are set again in full
            // instead of relying on the title's state.
            rtfDoc.SetBold(true);
            rtfDoc.SetItalic(false);
            rtfDoc.SetFontColor(ColorToUInt(Color.Black));
            rtfDoc.SetFontSize(20);
            rtfDoc.SetParagraphAlignment(GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter);
            rtfDoc.SetParagraphSpacing(300, 300, 300);
            rtfDoc.WriteParagraph(m_Report.SubTitle, null, false);

            // The table of contents is written before the body, and a page jump separates it from
            // the description sections.
            rtfDoc.WriteTOCLD(2, true, null);
            rtfDoc.WritePageJump();

            // Each description gets a "Heading 1" title, then its paragraphs, subsections and
            // tables, in that order.
            if (m_Report.Description != null)
            {
                foreach (DocumentDescription desc in m_Report.Description)
                {
                    rtfDoc.WriteParagraph(desc.Name, headingStyle1.StyleName, false);

                    if (desc.Paragraph != null)
                    {
                        foreach (DocumentParagraph paraphra in desc.Paragraph)
                        {
                            ReportParagraph(rtfDoc, arrImagesToDelete, paraphra);
                        }
                    }
                    if (desc.SubSection != null)
                    {
                        ReportSubSections(rtfDoc, arrImagesToDelete, desc.SubSection);
                    }

                    if (desc.DocumentTable != null)
                    {
                        // The table header row is written in the "Table Title" style, not in a
                        // heading style.
                        ReportTables(rtfDoc, desc.DocumentTable, HeadingStyle1.StyleName);
                    }
                }
            }

            rtfDoc.WritePageJump();

            // Four options merge and filter the load cases and write only load case 0;
            // ForAllLoadcases writes each load case separately under its own heading, without
            // merging or filtering. Any other value writes no chapters.
            switch (m_Report.DisplayOptions)
            {
                case eDisplayOptions.Detailed:
                case eDisplayOptions.Simplified:
                case eDisplayOptions.DetailedForFailedChecksOnly:
                case eDisplayOptions.None:
                    // LoadCase must hold at least one element here, because both CompareLoadCases
                    // and the next check index element 0.
                    if (m_Report.LoadCase != null)
                    {
                        // CompareLoadCases rewrites load case 0 in place, so the chapters written
                        // next are the merged and filtered result.
                        CompareLoadCases();

                        if (m_Report.LoadCase[0].Chapter != null)
                        {
                            ReportChapters(rtfDoc, m_Report.LoadCase[0].Chapter, arrImagesToDelete, headingStyle1, headingStyle2);
                        }
                    }
                    break;
                case eDisplayOptions.ForAllLoadcases:
                    if (m_Report.LoadCase != null)
                    {
                        foreach (LoadCase loadCase in m_Report.LoadCase)
                        {
                            // In this mode each load case name is a "Heading 1" paragraph placed
                            // above its chapters, which use the same heading style.
                            rtfDoc.WriteParagraph(loadCase.Name, headingStyle1.StyleName, false);
                            if (loadCase.Chapter != null)
                            {
                                ReportChapters(rtfDoc, loadCase.Chapter, arrImagesToDelete, headingStyle1, headingStyle2);
                            }
                        }
                    }
                    break;
            }

            // Closing the document is the final step; nothing is written after it.
            rtfDoc.CloseDocument(true);
            return true;

        }
        /// <summary>
        /// Packs the color with red in the low byte, then green, then blue, and alpha in the top
        /// byte: Color.Blue (A 255, R 0, G 0, B 255) gives 0xFFFF0000, and Color.Red gives
        /// 0xFF0000FF.
        /// </summary>
        private uint ColorToUInt(Color color)
        {
            return (uint)color.A << 24 | (uint)color.R << 0 | (uint)color.G << 8 | (uint)color.B << 16;
        }
        private void MakeSubstitutions(ref string str)
        {
            str = str.Replace("≤", "\\u8804\\ ");//Знак меньше равно 
            str = str.Replace("²", "\\u178\\ ");
            str = str.Replace("³", "\\u179\\ ");
            str = str.Replace("°", "\\u176\\ ");
            // MathMl wrapper tags are removed in either spelling, and their content stays in the
            // text.
            str = str.Replace("<MathMl>", "");
            str = str.Replace("</MathMl>", "");
            str = str.Replace("<MathMI>", "");
            str = str.Replace("</MathMI>", "");
            
            // Greek replacements run only when math support is on. "Phi" and "PHI" map to
            // different escapes because matching is case-sensitive.
            if (m_bSupportMathMlAndGreekLetters)
            {
                str = str.Replace("alpha", "\\u945\\ ");
                str = str.Replace("beta", "\\u946\\ ");
                str = str.Replace("gamma", "\\u947\\ ");
                str = str.Replace("delta", "\\u948\\ ");
                str = str.Replace("epsilon", "\\u949\\ ");
                str = str.Replace("Phi", "\\u966\\ ");
                str = str.Replace("PHI", "\\u934\\ ");
                str = str.Replace("omega", "\\u969\\ ");
                str = str.Replace("rho", "\\u961\\ ");
                str = str.Replace("tau", "\\u964\\ ");
                str = str.Replace("PI", "\\u960\\ ");
                str = str.Replace("SUM", "\\u931\\ ");
                str = str.Replace("sigma", "\\u963\\ ");
                str = str.Replace("miu", "\\u956\\ ");
                str = str.Replace("Zxi", "\\u967\\ ");
            }
        }
        /// <summary>
        /// Set before ParseXML, since it is read while paragraphs are written.
        /// </summary>
        public bool SupportMathMlAndGreekLetters
        {
            get
            {
                return m_bSupportMathMlAndGreekLetters;
            }
            set
            {
                m_bSupportMathMlAndGreekLetters = value;
            }
        }
        /// <summary>
        /// Writes each chapter name in the given first heading style, then its sections with
        /// section names in the second style.
        /// </summary>
        private void ReportChapters(GrRtfDocumentEngine rtfDoc, DocumentChapter[] chapters, ArrayList arrImagesToDelete, 
                                    GrRTFEngineStyleSheet headingStyle1, GrRTFEngineStyleSheet headingStyle2)
        {
            foreach (DocumentChapter chapter in chapters)
            {
                rtfDoc.WriteParagraph(chapter.Name, headingStyle1.StyleName, false);

                ReportSections(rtfDoc, arrImagesToDelete, chapter, headingStyle2);
            }
        }
        /// <summary>
        /// A chapter with no sections writes only its name; sections write their paragraphs before
        /// their subsections.
        /// </summary>
        private void ReportSections(GrRtfDocumentEngine rtfDoc, ArrayList arrImagesToDelete, DocumentChapter chapter, GrRTFEngineStyleSheet headingStyle)
        {
            if (chapter.Section != null)
            {
                foreach (DocumentSection section in chapter.Section)
                {
                    rtfDoc.WriteParagraph(section.Name, headingStyle.StyleName, false);

                    if (section.Paragraph != null)
                    {
                        foreach (DocumentParagraph paragraph in section.Paragraph)
                        {
                            ReportParagraph(rtfDoc, arrImagesToDelete, paragraph);
                        }
                    }
                    if (section.SubSection != null)
                    {
                        ReportSubSections(rtfDoc, arrImagesToDelete, section.SubSection);
                    }
                }
            }
        }
        /// <summary>
        /// Subsection names use plain blue size-11 left-aligned formatting instead of a style, so
        /// they do not appear as headings.
        /// </summary>
        private void ReportSubSections(GrRtfDocumentEngine rtfDoc, ArrayList arrImagesToDelete, DocumentSubSection[] subSections)
        {
            if (subSections != null)
            {
                foreach (DocumentSubSection subSection in subSections)
                {
                    rtfDoc.SetBold(false);
                    rtfDoc.SetItalic(false);
                    rtfDoc.SetFontColor(ColorToUInt(Color.Blue));
                    rtfDoc.SetFontSize(11);
                    rtfDoc.SetParagraphAlignment(GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft);
                    rtfDoc.SetParagraphSpacing(0, 0, 0);
                    rtfDoc.WriteParagraph(subSection.Name, null, false);

                    if (subSection.Paragraph != null)
                    {
                        foreach (DocumentParagraph paragraph in subSection.Paragraph)
                        {
                            ReportParagraph(rtfDoc, arrImagesToDelete, paragraph);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes one paragraph. The status picks its formatting, Picture paragraphs are written as
        /// an image, and all other text goes through substitution and optional sub/sup splitting.
        /// </summary>
        private void ReportParagraph(GrRtfDocumentEngine rtfDoc, ArrayList arrImagesToDelete, DocumentParagraph paragraph)
        {
            string sParagraphText = paragraph.Text;
            // Substitution runs before the picture name is taken from the text, so a picture name
            // is also subject to it.
            MakeSubstitutions(ref sParagraphText);

            bool bIsImageIncluded = false;
            int nParagraphStatus = paragraph.ParagraphStatus;

            // Defaults for every status: plain black size 11, left-aligned, no spacing. Title,
            // Data, Description and unknown statuses keep these, and Title only adds bold.
            rtfDoc.SetBold(false);
            rtfDoc.SetItalic(false);
            rtfDoc.SetFontColor(ColorToUInt(Color.Black));
            rtfDoc.SetFontSize(11);
            rtfDoc.SetParagraphAlignment(GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft);
            rtfDoc.SetParagraphSpacing(0, 0, 0);

            switch (nParagraphStatus)
            {
                // Success, Fail and Warning differ only in color: bold italic green, red or
                // orange, with 100 as the after-spacing.
                case (int)eParagraphStatus.Success:

                    rtfDoc.SetBold(true);
                    rtfDoc.SetItalic(true);
                    rtfDoc.SetFontColor(ColorToUInt(Color.Green));
                    rtfDoc.SetParagraphSpacing(0, 100, 0);
                    break;

                case (int)eParagraphStatus.Fail:

                    rtfDoc.SetBold(true);
                    rtfDoc.SetItalic(true);
                    rtfDoc.SetFontColor(ColorToUInt(Color.Red));
                    rtfDoc.SetParagraphSpacing(0, 100, 0);
                    break;

                case (int)eParagraphStatus.Warning:

                    rtfDoc.SetBold(true);
                    rtfDoc.SetItalic(true);
                    rtfDoc.SetFontColor(ColorToUInt(Color.Orange));
                    rtfDoc.SetParagraphSpacing(0, 100, 0);
                    break;

                case (int)eParagraphStatus.Title:

                    rtfDoc.SetBold(true);
                    rtfDoc.SetItalic(false);
                    break;

                // The picture name is the text between the first two double quotes, e.g. `Image
                // "fig1.jpg"` has quotes at 6 and 15 and gives Substring(7, 8) = "fig1.jpg". The
                // text must contain both quotes, or the Substring call throws.
                case (int)eParagraphStatus.Picture:

                    string sPictureNameFromText = "";
                    int nFirstQuotesPosition = sParagraphText.IndexOf('\"');
                    int nSecondQuotesPosition = sParagraphText.IndexOf('\"', nFirstQuotesPosition+1);
                    sPictureNameFromText = sParagraphText.Substring(nFirstQuotesPosition+1, nSecondQuotesPosition-nFirstQuotesPosition-1);

                    // With an empty name between the quotes no image is written, and the paragraph
                    // falls through to be written as text.
                    if (sPictureNameFromText != "")
                    {
                        bIsImageIncluded = true;

                        GrRTFEngineImageDimensions imgDims = new GrRTFEngineImageDimensions();
                        GrRtfEngineImageFormatConstants imgFormat = GrRtfEngineImageFormatConstants.rtfEngineImageFormatJPEG;
                        // Format is BMP when the name contains ".BMP" in any case; everything else
                        // is sent as JPEG.
                        if (sPictureNameFromText.ToUpper().Contains(".BMP"))
                            imgFormat = GrRtfEngineImageFormatConstants.rtfEngineImageFormatBMP;

                        // The image is read from the output file's directory, and an empty
                        // paragraph ends the line after it.
                        rtfDoc.WriteImageS(m_sFilePath + sPictureNameFromText, imgFormat, ref imgDims, 0);
                        rtfDoc.WriteParagraph("", null, true);

                        // Each picture path is recorded once, even when several paragraphs show
                        // it.
                        if (!arrImagesToDelete.Contains(m_sFilePath + sPictureNameFromText))
                            arrImagesToDelete.Add(m_sFilePath + sPictureNameFromText);
                    }
                    break;
            }

            if (!bIsImageIncluded)
            {
                if (m_bSupportMathMlAndGreekLetters)
                {
                    // Splits the text around <sub> and <sup> tags, e.g. "m<sup>2</sup> area"
                    // writes "m", then symbol text with superscript "2", then " area". Nested tags
                    // are not matched, because the captured content cannot contain '<'.
                    MatchCollection matches = Regex.Matches(sParagraphText, "<sub>\\s*(?<sub>[^<]+)\\s*</sub>|<sup>\\s*(?<sup>[^<]+)\\s*</sup>");
                    if (matches.Count > 0)
                    {
                        // nIndex1 marks where the plain text not yet written begins, and nIndex2
                        // where the current tag starts.
                        int nIndex1 = 0, nIndex2 = 0;;

                        foreach (Match match in matches)
                        {
                            nIndex2 = match.Index;
                            rtfDoc.WriteText(sParagraphText.Substring(nIndex1, nIndex2 - nIndex1), null, false);
                            nIndex1 = nIndex2 + match.Length;
                            // A match fills exactly one of the two named groups; it goes in the
                            // third argument for sub and the fourth for sup.
                            if (match.Groups["sub"].Success)
                                rtfDoc.WriteSymbolText("", "", match.Groups["sub"].Value, "");
                            else
                                rtfDoc.WriteSymbolText("", "", "", match.Groups["sup"].Value);
                        }
                        // Plain text after the last tag is written only when something remains.
                        if (nIndex1 < sParagraphText.Length)
                            rtfDoc.WriteText(sParagraphText.Substring(nIndex1, sParagraphText.Length - nIndex1), null, false);
                    }
                    else
                        rtfDoc.WriteText(sParagraphText, null, false);

                    // Pieces written with WriteText are joined into one paragraph by this empty
                    // paragraph write.
                    rtfDoc.WriteParagraph("", null, true);
                }
                else
                    rtfDoc.WriteParagraph(sParagraphText, null, true);
            }
        }
        /// <summary>
        /// Writes each table between blank paragraphs, with a blue name line. Row 0 is taken as the
        /// header and supplies the column count, texts and per-column alignment. Later rows are
        /// written with their own per-cell alignment.
        /// </summary>
        private void ReportTables(GrRtfDocumentEngine rtfDoc, DocumentTable[] tables, string sTableTitleStyle)
        {
            foreach (DocumentTable table in tables)
            {

                rtfDoc.WriteParagraph(" ", null, true);

                rtfDoc.SetBold(false);
                rtfDoc.SetItalic(false);
                rtfDoc.SetFontColor(ColorToUInt(Color.Blue));
                rtfDoc.SetFontSize(11);
                rtfDoc.SetParagraphAlignment(GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft);
                rtfDoc.SetParagraphSpacing(0, 0, 0);
                
                rtfDoc.WriteParagraph(table.Name, null, false);

                rtfDoc.SetBold(false);
                rtfDoc.SetItalic(false);
                rtfDoc.SetFontColor(ColorToUInt(Color.Black));
                rtfDoc.SetFontSize(11);
                rtfDoc.SetParagraphAlignment(GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft);
                rtfDoc.SetParagraphSpacing(0, 0, 0);

                // Every table must have at least one row, and the header row fixes how many
                // columns each line has.
                short nColumnsCount = (short)table.Row[0].Column.Length;

                //Condense table Titles into array
                ArrayList Titles = new ArrayList();
                Array.ForEach(table.Row[0].Column, (TableColumn col) => { Titles.Add(col.Text); });
               
                // Widths come from GetTitleWidts, which measures the text of every row.
                rtfDoc.StartTable(nColumnsCount, GrRtfEngineWidthConstants.rtfEngineWidthPoints, (Array)GetTitleWidts(table), false);
                for (short i = 0; i < nColumnsCount; i++)
                {
                    // Each column's data format gets single borders on all sides and the alignment
                    // of that column's header cell.
                    rtfDoc.SetTableDataFormatD(i, GrRtfEngineBorderStyleConstants.rtfEngineBorderSingle, GrRtfEngineBorderTypeConstants.rtfEngineBorderTypeAll,
                                               GetAlignType(table.Row[0].Column[i].Align), 0, true);
                }

                rtfDoc.WriteTableTitle(nColumnsCount, (Array)Titles.ToArray(typeof(string)),sTableTitleStyle, null, null, false);

                // Data rows start at index 1 because row 0 was already written as the title.
                for (int i = 1; i < table.Row.Length; i++)
                {
                    // Condense array's from Object Model into row convertable arrays
                    ArrayList TableLine = new ArrayList();
                    ArrayList AlignStyles = new ArrayList();
                    // Text and alignment are gathered side by side so the two arrays match cell
                    // for cell.
                    Array.ForEach(table.Row[i].Column, (TableColumn col) => { TableLine.Add(col.Text); AlignStyles.Add(GetAlignType(col.Align)); });

                    rtfDoc.WriteTableLine((Array)TableLine.ToArray(typeof(string)), null, null, 
                        (Array)(GrRtfEngineAlignTypeConstants[])AlignStyles.ToArray(typeof(GrRtfEngineAlignTypeConstants)), null, null);
                }

                rtfDoc.EndTable();
                rtfDoc.WriteParagraph(" ", null, true);
            }
        }
        /// <summary>
        /// All three styles are built the same way: Arial, bold and italic (flags 3), with one
        /// value used for before, after and line spacing.
        /// </summary>
        private GrRTFEngineStyleSheet getStyle(string sStyleName, string sNextSyleName, uint nColor, short fontSize, short paragraphSpacing, GrRtfEngineAlignTypeConstants paragraphAlignment)
        {
            GrRTFEngineStyleSheet returnStyle = new GrRTFEngineStyleSheet();

            returnStyle.AutoUpdate = 1;
            returnStyle.BaseStyleName = sStyleName;

            returnStyle.StyleName = sStyleName;
            returnStyle.NextStyleName = sNextSyleName;

            returnStyle.CharacterStyle = 0;
            returnStyle.StyleRTFSpecs = "None";

            returnStyle.CharProp.FontName = "Arial";
            returnStyle.CharProp.FontColor = nColor;
            returnStyle.CharProp.FontSize = fontSize;
            returnStyle.CharProp.FontFlags = 3; //rtfFormatFlagBold|rtfFormatFlagItalic;

            returnStyle.ParProp.SpacesAfter = paragraphSpacing;
            returnStyle.ParProp.SpacesBefore = paragraphSpacing;
            returnStyle.ParProp.SpacesBetweenLines = paragraphSpacing;
            returnStyle.ParProp.Justify = paragraphAlignment;

            return returnStyle;
        }
        /// <summary>
        /// Maps the report's table alignment to the engine constant; unlisted values fall back to
        /// center.
        /// </summary>
        private GrRtfEngineAlignTypeConstants GetAlignType(TableAlignment align)
        {
            switch (align)
            {
                case TableAlignment.center:
                    return GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter;
                case TableAlignment.left:
                    return GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeLeft;
                case TableAlignment.right:
                    return GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeRight;
                default:
                    return GrRtfEngineAlignTypeConstants.rtfEngineAlignTypeCenter;
            }
        }
        /// <summary>
        /// Measures each cell as Arial 11 pt on a 1x1 bitmap, divides by 25.4, and keeps the
        /// largest value per column. If the column total is under 17.6, the measured widths are
        /// returned repeated once per row, e.g. [2,3,5] for 2 rows gives [2,3,5,2,3,5]. Otherwise
        /// every entry is 17.6 / column count, e.g. 3 columns and 4 rows give twelve values of
        /// about 5.867. Every row must have at least as many cells as row 0.
        /// </summary>
        private double[] GetTitleWidts(DocumentTable table)
        {
            short nColumnsCount = (short)table.Row[0].Column.Length;
            Bitmap img = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(img);

            ArrayList columnsWidts = new ArrayList();

            for (int i = 0; i < nColumnsCount; i++)
            {
                double maxWidthLength = 0;
                for (int j = 0; j < table.Row.Length; j++)
                {
                    SizeF width = g.MeasureString(table.Row[j].Column[i].Text, new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Point));
                    if (maxWidthLength < (width.Width / 25.4))
                        maxWidthLength = width.Width / 25.4;
                }
                columnsWidts.Add(maxWidthLength);
            }

            double nWidthSum = 0; //sum of columns width lengths;
            double tableWidth = 17.6; //default table width;
            for (int i = 0; i < columnsWidts.Count; i++)
            {
                nWidthSum += (double)columnsWidts[i];
            }

            // Both branches return column count × row count values, laid out row after row.
            if (nWidthSum < tableWidth)
            {
                tableWidth = nWidthSum;
                ArrayList columnsWidtsNew = new ArrayList();
                for (int j = 0; j < table.Row.Length; j++)
                    columnsWidtsNew.AddRange(columnsWidts);
                columnsWidts = columnsWidtsNew;
            }
            else
                columnsWidts = ArrayList.Repeat(tableWidth / nColumnsCount, nColumnsCount * table.Row.Length);

            return (double[])columnsWidts.ToArray(typeof(double));
        }
        /// <summary>
        /// Merges load cases 1..n into load case 0, then keeps only the chapters, sections and
        /// subsections that still hold paragraphs after display-option filtering. Requires at least
        /// one load case.
        /// </summary>
        public void CompareLoadCases()
        {
            DocumentChapter[] chapters;
            // For every extra load case, its chapters are merged into load case 0, and chapters[]
            // is a fresh array so CompareChapters can resize it. The element objects are shared,
            // not cloned, so renames and Section changes write through to the original report
            // objects. The outer loop repeats the whole merge once per chapter of load case 0, and
            // it runs only when load case 0 has chapters.
            for (int i = 0; m_Report.LoadCase[0].Chapter != null && i < m_Report.LoadCase[0].Chapter.Length; i++)
            {
                if (m_Report.LoadCase[0].Chapter != null)
                {
                    for (int j = 1; j < m_Report.LoadCase.Length; j++)
                    {
                        chapters = new DocumentChapter[m_Report.LoadCase[0].Chapter.Length];
                        Array.Copy(m_Report.LoadCase[0].Chapter, chapters, chapters.Length);

                        CompareChapters(ref chapters, m_Report.LoadCase[j].Chapter, m_Report.LoadCase[j].Name, m_Report.LoadCase[0].Name);

                        m_Report.LoadCase[0].Chapter = chapters;
                    }
                }
            }

            //remove empty paragraphs and sections
            List<DocumentChapter> chapterList = new List<DocumentChapter>();
            // The new chapter, section and subsection objects carry only the Name and the filtered
            // arrays, so the result replaces the chapters of load case 0 entirely.
            foreach (DocumentChapter chapter in m_Report.LoadCase[0].Chapter ?? new DocumentChapter[0])
            {
                List<DocumentSection> sectionList = new List<DocumentSection>();
                if (chapter.Section != null)
                {
                    foreach (DocumentSection section in chapter.Section)
                    {
                        // A section with no paragraphs is treated as having an empty list, so only
                        // its subsections can keep it.
                        DocumentParagraph[] paragraph = new DocumentParagraph[0];
                        if (section.Paragraph != null)
                        {
                            paragraph = new DocumentParagraph[section.Paragraph.Length];
                            Array.Copy(section.Paragraph, paragraph, paragraph.Length);
                            // In Detailed mode filtering acts only as a test: if any paragraph
                            // passes, the full unfiltered list is kept. If none pass, the list
                            // stays empty.
                            GetParagraph(ref paragraph);
                            if (m_Report.DisplayOptions == eDisplayOptions.Detailed && paragraph.Length != 0)
                                paragraph = section.Paragraph;
                        }
                        
                        List<DocumentSubSection> subSectionList = new List<DocumentSubSection>();
                        if (section.SubSection != null)
                        {
                            foreach (DocumentSubSection subSection in section.SubSection)
                            {
                                if (subSection.Paragraph != null)
                                {
                                    DocumentParagraph[] subParagraph = new DocumentParagraph[subSection.Paragraph.Length];
                                    Array.Copy(subSection.Paragraph, subParagraph, subParagraph.Length);
                                    GetParagraph(ref subParagraph);
                                    if (m_Report.DisplayOptions == eDisplayOptions.Detailed && subParagraph.Length != 0)
                                        subParagraph = subSection.Paragraph;

                                    // A subsection is kept only if some paragraph survives;
                                    // subsections with null paragraphs are dropped.
                                    if (subParagraph.Length != 0)
                                    {
                                        subSectionList.Add(new DocumentSubSection
                                        {
                                            Name = subSection.Name,
                                            Paragraph = subParagraph
                                        });
                                    }
                                }
                            }
                        }

                        // A section survives when it has its own paragraphs or a surviving
                        // subsection, and a chapter survives when any section does.
                        if (paragraph.Length != 0 || subSectionList.Count != 0)
                        {
                            sectionList.Add(new DocumentSection
                            {
                                Name = section.Name,
                                Paragraph = paragraph,
                                SubSection = subSectionList.ToArray()
                            });
                        }
                    }
                }

                if (sectionList.Count != 0)
                {
                    chapterList.Add(new DocumentChapter
                    {
                        Name = chapter.Name,
                        Section = sectionList.ToArray()
                    });
                }
            }
            m_Report.LoadCase[0].Chapter = chapterList.ToArray();
        }
        /// <summary>
        /// Merges another load case's chapters into inputChapters by name. A match is the first
        /// input chapter whose name contains the other name as a substring, and matched chapters
        /// merge their sections. An unmatched chapter is renamed with " - caseName" and either
        /// appended or inserted at index i. The inserted objects are the other case's own objects,
        /// renamed in place.
        /// </summary>
        private void CompareChapters(ref DocumentChapter[] inputChapters, DocumentChapter[] otherChapters, string caseName, string firstCaseName)
        {
            for (int i = 0; i < otherChapters.Length; i++)
            {
                // Because renamed chapters still contain the original name, repeating the merge
                // finds them instead of inserting them again.
                int index = Array.FindIndex(inputChapters, (DocumentChapter s) => { return s.Name.Contains(otherChapters[i].Name); });
                if (index != -1)
                {
                    if (inputChapters[index].Section != null && otherChapters[i].Section != null)
                    {
                        DocumentSection[] sections = new DocumentSection[inputChapters[index].Section.Length];
                        Array.Copy(inputChapters[index].Section, sections, sections.Length);

                        CompareSections(ref sections, otherChapters[i].Section, caseName, firstCaseName);

                        inputChapters[index].Section = sections;
                    }
                }
                else if (i >= inputChapters.Length)
                {
                    Array.Resize(ref inputChapters, inputChapters.Length + 1);
                    inputChapters[inputChapters.Length - 1] = otherChapters[i];

                    inputChapters[inputChapters.Length - 1].Name = otherChapters[i].Name + " - " + caseName;
                }
                else
                {
                    // Insert at i: for input [A,B,C] and unmatched other[1] = X, tempElements gets
                    // [B,C], slot 1 becomes "X - case", and after the resize the tail is copied
                    // back, giving [A, X - case, B, C].
                    DocumentChapter[] tempElements = new DocumentChapter[inputChapters.Length - i];

                    Array.Copy(inputChapters, i, tempElements, 0, tempElements.Length);
                    inputChapters[i] = otherChapters[i];
                    inputChapters[i].Name = otherChapters[i].Name + " - " + caseName;
                    Array.Resize(ref inputChapters, inputChapters.Length + 1);
                    Array.Copy(tempElements, 0, inputChapters, i + 1, tempElements.Length);
                }
            }
        }
        /// <summary>
        /// Same name-matching merge as CompareChapters, at section level. Matched sections also
        /// compare paragraphs and then merge their subsections.
        /// </summary>
        private void CompareSections(ref DocumentSection[] inputSections, DocumentSection[] otherSections, string caseName, string firstCaseName)
        {
            for (int i = 0; i < otherSections.Length; i++)
            {
                int index = Array.FindIndex(inputSections, (DocumentSection s) => { return s.Name.Contains(otherSections[i].Name); });
                if (index != -1)
                {
                    if (inputSections[index].Paragraph != null && otherSections[i].Paragraph != null)
                    {
                        bool bReplceParagraph, bDoubleValueFound;
                        DocumentParagraph[] paragraphs = new DocumentParagraph[inputSections[index].Paragraph.Length];
                        Array.Copy(inputSections[index].Paragraph, paragraphs, paragraphs.Length);
                        CompareParagraphs(ref paragraphs, otherSections[i].Paragraph, out bDoubleValueFound, out bReplceParagraph);

                        // The other case's paragraphs replace the section only when its Data value
                        // is larger and the section has no subsections; the section then takes the
                        // other case's name plus " - caseName". Otherwise, when both values were
                        // numeric and the name holds no load case name yet, the first case's name
                        // is appended.
                        if (bReplceParagraph && inputSections[index].SubSection == null)
                        {
                            inputSections[index].Paragraph = paragraphs;
                            inputSections[index].Name = otherSections[i].Name + " - " + caseName;
                        }else if (bDoubleValueFound && InsertCaseName(inputSections[index].Name))
                            inputSections[index].Name = inputSections[index].Name + " - " + firstCaseName;
                    }

                    if (inputSections[index].SubSection != null && otherSections[i].SubSection != null)
                    {
                        DocumentSubSection[] subSections = new DocumentSubSection[inputSections[index].SubSection.Length];
                        Array.Copy(inputSections[index].SubSection, subSections, subSections.Length);
                        CompareSubSections(ref subSections, otherSections[i].SubSection, caseName, firstCaseName);
                        inputSections[index].SubSection = subSections;
                    }
                }
                else if (i >= inputSections.Length)
                {
                    Array.Resize(ref inputSections, inputSections.Length + 1);
                    inputSections[inputSections.Length - 1] = otherSections[i];
                    inputSections[inputSections.Length - 1].Name = otherSections[i].Name + " - " + caseName;
                }
                else
                {
                    DocumentSection[] tempElements = new DocumentSection[inputSections.Length - i];

                    Array.Copy(inputSections, i, tempElements, 0, tempElements.Length);
                    inputSections[i] = otherSections[i];
                    inputSections[i].Name = otherSections[i].Name + " - " + caseName;
                    Array.Resize(ref inputSections, inputSections.Length + 1);
                    Array.Copy(tempElements, 0, inputSections, i + 1, tempElements.Length);
                }
            }
        }
        /// <summary>
        /// Same as CompareSections one level down, except a larger Data value replaces the
        /// paragraphs whether or not anything else is attached.
        /// </summary>
        private void CompareSubSections(ref DocumentSubSection[] inputSubSections, DocumentSubSection[] otherSubSections, string caseName, string firstCaseName)
        {
            for (int i = 0; i < otherSubSections.Length; i++)
            {
                int index = Array.FindIndex(inputSubSections, (DocumentSubSection s) => { return s.Name.Contains(otherSubSections[i].Name); });
                if (index != -1)
                {
                    if (inputSubSections[index].Paragraph != null && otherSubSections[i].Paragraph != null)
                    {
                        bool bReplceParagraph, bDoubleValueFound;
                        DocumentParagraph[] paragraphs = new DocumentParagraph[inputSubSections[index].Paragraph.Length];
                        Array.Copy(inputSubSections[index].Paragraph, paragraphs, paragraphs.Length);
                        CompareParagraphs(ref paragraphs, otherSubSections[i].Paragraph, out bDoubleValueFound, out bReplceParagraph);

                        if (bReplceParagraph)
                        {
                            inputSubSections[index].Paragraph = paragraphs;
                            inputSubSections[index].Name = otherSubSections[i].Name + " - " + caseName;
                        }
                        else if(bDoubleValueFound && InsertCaseName(inputSubSections[index].Name))
                            inputSubSections[index].Name = inputSubSections[index].Name + " - " + firstCaseName;
                    }
                }
                else if (i >= inputSubSections.Length)
                {
                    Array.Resize(ref inputSubSections, inputSubSections.Length + 1);
                    inputSubSections[inputSubSections.Length - 1] = otherSubSections[i];

                    inputSubSections[inputSubSections.Length - 1].Name = otherSubSections[i].Name + " - " + caseName;
                }
                else
                {
                    DocumentSubSection[] tempElements = new DocumentSubSection[inputSubSections.Length - i];

                    Array.Copy(inputSubSections, i, tempElements, 0, tempElements.Length);
                    inputSubSections[i] = otherSubSections[i];
                    inputSubSections[i].Name = otherSubSections[i].Name + " - " + caseName;
                    Array.Resize(ref inputSubSections, inputSubSections.Length + 1);
                    Array.Copy(tempElements, 0, inputSubSections, i + 1, tempElements.Length);
                }
            }
        }
        /// <summary>
        /// Looks only at the first Data paragraph of each list. It strips '%', parses both with the
        /// current culture, and replaces inputParagraphs with the other array itself when the input
        /// value is smaller, e.g. "85%" against "92%" replaces. Equal values, or any value that
        /// does not parse, leave the input unchanged.
        /// </summary>
        private void CompareParagraphs(ref DocumentParagraph[] inputParagraphs, DocumentParagraph[] otherParagraphs, out bool bDoubleValueFound, out bool bReplaceParagraph)
        {
            bDoubleValueFound = bReplaceParagraph = false;

            DocumentParagraph par1 = Array.Find(inputParagraphs, (DocumentParagraph p) => { return p.ParagraphStatus == (int)eParagraphStatus.Data; });
            DocumentParagraph par2 = Array.Find(otherParagraphs, (DocumentParagraph p) => { return p.ParagraphStatus == (int)eParagraphStatus.Data; });
            
            if (par1 != null && par2 != null)
            {
                string sValue1 = par1.Text.Replace("%", "");
                string sValue2 = par2.Text.Replace("%", "");
                double doubleValue1 = 0, doubleValue2 = 0;

                if (double.TryParse(sValue1, out doubleValue1) && double.TryParse(sValue2, out doubleValue2))
                {
                    bDoubleValueFound = true;
                    if (doubleValue1 < doubleValue2)
                    {
                        inputParagraphs = otherParagraphs;
                        bReplaceParagraph = true;
                    }
                }
            }
        }
        /// <summary>
        /// True only if the name contains none of the load case names, e.g. "Bending - LC2" gives
        /// false when a case is named "LC2", so a case suffix is never added twice.
        /// </summary>
        private bool InsertCaseName(string verificationName)
        {
            bool insert = true;
            for (int i = 0; i < m_Report.LoadCase.Length; i++)
            {
                if (verificationName.Contains(m_Report.LoadCase[i].Name))
                    insert = false;
            }
            return insert;
        }
        /// <summary>
        /// True when any paragraph has Success or Fail status.
        /// </summary>
        private bool ParagraphHasFormula(DocumentParagraph[] paragraphs)
        {
            return Array.FindIndex(paragraphs, (DocumentParagraph p) => { return p.ParagraphStatus == (int)eParagraphStatus.Success || p.ParagraphStatus == (int)eParagraphStatus.Fail; }) == -1 ? false : true;
        }
        /// <summary>
        /// Filters the array in place according to the display option. Any option not listed here,
        /// such as ForAllLoadcases, leaves it unchanged.
        /// </summary>
        private void GetParagraph(ref DocumentParagraph[] paragraph)
        {
            switch (m_Report.DisplayOptions)
            {
                case eDisplayOptions.None:
                    {
                        // None keeps check results, pictures and data, but drops warnings.
                        paragraph = Array.FindAll(paragraph, 
                            delegate(DocumentParagraph p) 
                            { return p.ParagraphStatus == (int)eParagraphStatus.Fail || p.ParagraphStatus == (int)eParagraphStatus.Success || 
                                     p.ParagraphStatus == (int)eParagraphStatus.Picture || p.ParagraphStatus == (int)eParagraphStatus.Data; });
                        break;
                    }
                case eDisplayOptions.Simplified:
                    {
                        // Simplified keeps every status except Description and Title, including
                        // warnings and unknown values.
                        paragraph = Array.FindAll(paragraph, 
                            delegate(DocumentParagraph p) 
                            { return p.ParagraphStatus != (int)eParagraphStatus.Description && p.ParagraphStatus != (int)eParagraphStatus.Title; });
                        break;
                    }
                case eDisplayOptions.Detailed:
                    {
                        // Detailed keeps what None keeps plus warnings; CompareLoadCases then
                        // restores the full list whenever anything passes.
                        paragraph = Array.FindAll(paragraph,
                            (DocumentParagraph p) => { return p.ParagraphStatus == (int)eParagraphStatus.Fail || p.ParagraphStatus == (int)eParagraphStatus.Success || 
                                                              p.ParagraphStatus == (int)eParagraphStatus.Warning || p.ParagraphStatus == (int)eParagraphStatus.Picture || 
                                                              p.ParagraphStatus == (int)eParagraphStatus.Data; });
                        break;
                    }
                case eDisplayOptions.DetailedForFailedChecksOnly:
                    {
                        // With a failed check present, the array is left whole so the full detail
                        // is shown. Without one, it is trimmed to successes, pictures and data.
                        DocumentParagraph paragraphFail = Array.Find(paragraph, (DocumentParagraph p) => { return p.ParagraphStatus == (int)eParagraphStatus.Fail; });
                        if (paragraphFail == null)
                        {
                            paragraph = Array.FindAll(paragraph,
                                (DocumentParagraph p) => { return p.ParagraphStatus == (int)eParagraphStatus.Success ||
                                                              p.ParagraphStatus == (int)eParagraphStatus.Picture || p.ParagraphStatus == (int)eParagraphStatus.Data; });
                        }
                        break;
                    }
            }
        }
    }
}
