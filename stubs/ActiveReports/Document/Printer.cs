// Stand-in for DataDynamics.ActiveReports.Document.Printer: the printer settings kept with a report document.
using System.Drawing.Printing;

namespace DataDynamics.ActiveReports.Document
{
    public class Printer
    {
        public string PrinterName { get; set; } = "";
        public PaperSize PaperSize { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    }
}
