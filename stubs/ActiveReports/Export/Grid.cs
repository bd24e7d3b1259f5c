// Part of the report-engine stand-in: turns a document's pages into rows and columns for the table exporters
// (a column per distinct left edge of a text item on the page).
using System;
using System.Collections.Generic;
using System.Linq;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export
{
    internal static class Grid
    {
        /// <summary>The page's text as rows of cells, each placed in the column of its left edge.</summary>
        internal static List<string[]> Cells(Page page)
        {
            List<List<PageItem>> rows = page.Rows();
            List<int> lefts = rows.SelectMany(r => r).Select(i => Key(i.Left)).Distinct().OrderBy(x => x).ToList();
            var result = new List<string[]>();
            foreach (List<PageItem> row in rows)
            {
                var cells = new string[lefts.Count];
                foreach (PageItem item in row)
                {
                    int c = lefts.IndexOf(Key(item.Left));
                    cells[c] = cells[c] == null ? item.Text : cells[c] + " " + item.Text;
                }
                result.Add(cells);
            }
            return result;
        }

        private static int Key(float inches)
        {
            return (int)Math.Round(inches * 100);
        }
    }
}
