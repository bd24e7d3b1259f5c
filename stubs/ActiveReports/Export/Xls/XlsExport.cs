// Stand-in for DataDynamics.ActiveReports.Export.Xls.XlsExport: writes a report document as an Excel 97-2003
// workbook (BIFF8, through NPOI's HSSF), the rows of all pages one after another, numbers as numeric cells.
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace DataDynamics.ActiveReports.Export.Xls
{
    public class XlsExport
    {
        public bool RemoveVerticalSpace { get; set; }
        /// <summary>
        /// This is kept but never read, so it has no effect here. In ActiveReports it sizes rows to
        /// fit their content.
        /// </summary>
        public bool AutoRowHeight { get; set; }

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            var workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            int r = 0;
            foreach (var page in document.Pages)
            {
                foreach (string[] cells in Grid.Cells(page))
                {
                    IRow row = sheet.CreateRow(r++);
                    for (int c = 0; c < cells.Length; c++)
                    {
                        if (cells[c] == null) continue;
                        ICell cell = row.CreateCell(c);
                        double number;
                        if (double.TryParse(cells[c], NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                            cell.SetCellValue(number);
                        else
                            cell.SetCellValue(cells[c]);
                    }
                }
                if (!RemoveVerticalSpace) r++;
            }
            using (var stream = File.Create(filePath))
                workbook.Write(stream);
        }
    }
}
