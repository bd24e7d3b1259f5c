// Stand-in for DataDynamics.ActiveReports.Export.Text.TextExport: writes a report document as plain text, one line
// per printed line, each item at the character column of its left edge (10 columns per inch), pages split by a form feed.
using System;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Text
{
    public class TextExport
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public string PageDelimiter { get; set; } = "\f";

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            using (var writer = new StreamWriter(filePath, false, Encoding))
            {
                for (int p = 0; p < document.Pages.Count; p++)
                {
                    if (p > 0) writer.Write(PageDelimiter);
                    Page page = document.Pages[p];
                    float margin = float.MaxValue;
                    foreach (PageItem i in page.Items) if (i.Text != null) margin = Math.Min(margin, i.Left);
                    foreach (var row in page.Rows())
                    {
                        var line = new StringBuilder();
                        foreach (PageItem item in row)
                        {
                            if (string.IsNullOrEmpty(item.Text)) continue;
                            int column = (int)Math.Round((item.Left - margin) * 10);
                            if (line.Length > 0 && line.Length >= column) line.Append(' ');
                            while (line.Length < column) line.Append(' ');
                            line.Append(item.Text.Replace("\r", " ").Replace("\n", " "));
                        }
                        writer.WriteLine(line.ToString().TrimEnd());
                    }
                }
            }
        }
    }
}
