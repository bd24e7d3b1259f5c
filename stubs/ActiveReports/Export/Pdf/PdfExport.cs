// Stand-in for DataDynamics.ActiveReports.Export.Pdf.PdfExport: writes a report document as a PDF file through
// PdfPig's document builder, one PDF page per page, each text item placed at its position in the standard
// Helvetica font, with the lines of each item's border.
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
                // Pictures and band fills are not written to the PDF here, though ActiveReports
                // exports include them.
                foreach (PageItem item in page.Items)
                {
                    Border b = item.Border;
                    if (b.Any)
                    {
                        double x0 = item.Left * 72, x1 = (item.Left + item.Width) * 72, y0 = h - item.Top * 72, y1 = h - (item.Top + item.Height) * 72;
                        pdfPage.SetStrokeColor(b.Color.R, b.Color.G, b.Color.B);
                        if (b.Left) pdfPage.DrawLine(new PdfPoint(x0, y0), new PdfPoint(x0, y1));
                        if (b.Top) pdfPage.DrawLine(new PdfPoint(x0, y0), new PdfPoint(x1, y0));
                        if (b.Right) pdfPage.DrawLine(new PdfPoint(x1, y0), new PdfPoint(x1, y1));
                        if (b.Bottom) pdfPage.DrawLine(new PdfPoint(x0, y1), new PdfPoint(x1, y1));
                    }
                    if (string.IsNullOrEmpty(item.Text)) continue;
                    // Line breaks become spaces, and the text is neither wrapped nor clipped to
                    // the item's box, unlike the ActiveReports export, which renders text as it
                    // was laid out.
                    pdfPage.AddText(item.Text.Replace("\r", "").Replace("\n", " "), FontSize, new PdfPoint(item.Left * 72, h - item.Top * 72 - FontSize), font);
                }
            }
            File.WriteAllBytes(filePath, builder.Build());
        }
    }
}
