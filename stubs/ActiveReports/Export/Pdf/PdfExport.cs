// Stand-in for DataDynamics.ActiveReports.Export.Pdf.PdfExport: writes a report document as a PDF file through
// PdfPig's document builder, one PDF page per page, each text item placed at its position in the standard
// Helvetica font.
using System.IO;
using DataDynamics.ActiveReports.Document;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace DataDynamics.ActiveReports.Export.Pdf
{
    public class PdfExport
    {
        public float FontSize { get; set; } = 8f;

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            var builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(UglyToad.PdfPig.Fonts.Standard14Fonts.Standard14Font.Helvetica);
            foreach (Page page in document.Pages)
            {
                double h = page.Height * 72;
                PdfPageBuilder pdfPage = builder.AddPage(page.Width * 72, h);
                foreach (PageItem item in page.Items)
                {
                    if (string.IsNullOrEmpty(item.Text)) continue;
                    pdfPage.AddText(item.Text.Replace("\r", "").Replace("\n", " "), FontSize, new PdfPoint(item.Left * 72, h - item.Top * 72 - FontSize), font);
                }
            }
            File.WriteAllBytes(filePath, builder.Build());
        }
    }
}
