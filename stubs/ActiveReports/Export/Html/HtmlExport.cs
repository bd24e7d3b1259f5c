// Stand-in for DataDynamics.ActiveReports.Export.Html.HtmlExport: writes a report document as one HTML file, a table per page.
using System.IO;
using System.Net;
using System.Text;

namespace DataDynamics.ActiveReports.Export.Html
{
    public class HtmlExport
    {
        public string Title { get; set; } = "Report";

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(document.Name ?? Title) + "</title></head><body>");
            foreach (var page in document.Pages)
            {
                html.AppendLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\">");
                foreach (string[] row in Grid.Cells(page))
                {
                    html.Append("<tr>");
                    foreach (string cell in row)
                        html.Append("<td>").Append(WebUtility.HtmlEncode(cell ?? "")).Append("</td>");
                    html.AppendLine("</tr>");
                }
                html.AppendLine("</table>");
                html.AppendLine("<hr>");
            }
            html.AppendLine("</body></html>");
            File.WriteAllText(filePath, html.ToString(), new UTF8Encoding(false));
        }
    }
}
