// Stand-in for DataDynamics.ActiveReports.Export.Rtf.RtfExport: writes a report document as RTF, each line a
// paragraph with tab stops at the items' left edges, a page break between pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Rtf
{
    public class RtfExport
    {
        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            var rtf = new StringBuilder();
            // Every item uses the one Arial 8-point font of this fixed header. Fonts, colors,
            // borders and pictures of the page items are not written, unlike ActiveReports, which
            // keeps the report's formatting in RTF.
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs16").AppendLine();
            for (int p = 0; p < document.Pages.Count; p++)
            {
                if (p > 0) rtf.AppendLine(@"\page");
                Page page = document.Pages[p];
                float margin = float.MaxValue;
                foreach (PageItem i in page.Items) if (i.Text != null) margin = Math.Min(margin, i.Left);
                foreach (List<PageItem> row in page.Rows())
                {
                    rtf.Append(@"\pard");
                    foreach (PageItem item in row)
                        if (item.Left > margin) rtf.Append(@"\tx").Append((int)Math.Round((item.Left - margin) * 1440));
                    rtf.Append(' ');
                    bool first = true;
                    foreach (PageItem item in row)
                    {
                        if (!first || item.Left > margin) rtf.Append(@"\tab ");
                        first = false;
                        rtf.Append(Escape(item.Text));
                    }
                    rtf.AppendLine(@"\par");
                }
            }
            rtf.Append('}');
            File.WriteAllText(filePath, rtf.ToString(), Encoding.ASCII);
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (char ch in text ?? "")
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch > 127) sb.Append(@"\u").Append((int)(short)ch).Append('?');
                else if (ch == '\n') sb.Append(@"\line ");
                else if (ch != '\r') sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
