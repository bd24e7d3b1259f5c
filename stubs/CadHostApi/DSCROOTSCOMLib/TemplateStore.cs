// Part of the stand-in for the host's database objects (DSCROOTSCOMLib): reads and writes list templates,
// report types, reports and model extracts in the three template databases (vendor, user, project).
using System;
using System.Data;
using DotNetRoots.DatabaseAccess;

namespace DSCROOTSCOMLib
{
    internal static class TemplateStore
    {
        private static int NextKey(DatabaseAccessBasis db, string table)
        {
            DataTable t = db.Query("SELECT COALESCE(MAX([Key]), 0) + 1 FROM " + table);
            return Convert.ToInt32(t.Rows[0][0]);
        }

        private static int Int(DataRow row, string column, int fallback)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToInt32(row[column]) : fallback;
        }

        private static string Str(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToString(row[column]) : "";
        }

        internal static void ReadTemplate(DatabaseAccessBasis db, int key, Template template)
        {
            DataTable t = db.Query("SELECT * FROM ReportTemplates WHERE [Key] = ?", key);
            if (t.Rows.Count == 0) return;
            DataRow row = t.Rows[0];
            template.Key = key;
            template.sRunName = Str(row, "RunName");
            template.Category = Int(row, "Type", -1);
            template.Data = Int(row, "Data", -1);
            template.ReportHeader = Int(row, "ReportHeader", -1);
            template.PageFooter = Int(row, "PageFooter", -1);
            template.ReportFooter = Int(row, "ReportFooter", -1);
            template.AvailableInQDM = Int(row, "AvailableInQDM", 0);
            template.sExamplePicture = Str(row, "ExamplePicture");
            template.sHelpText = Str(row, "HelpText");
            DataTable d = db.Query("SELECT Xml FROM ReportTemplateDefinition WHERE [Key] = ?", Int(row, "Xml", key));
            template.Xml = d.Rows.Count > 0 ? Convert.ToString(d.Rows[0][0]) : "";
        }

        /// <summary>Inserts the template (key -1 or unknown) or updates it; returns 1 when a row was written.</summary>
        internal static int SaveTemplate(DatabaseAccessBasis db, Template template)
        {
            bool exists = template.Key > 0 && db.Query("SELECT [Key] FROM ReportTemplates WHERE [Key] = ?", template.Key).Rows.Count > 0;
            if (!exists && template.Key <= 0)
                template.Key = NextKey(db, "ReportTemplates");
            int n;
            if (exists)
                n = db.Execute("UPDATE ReportTemplates SET RunName = ?, Type = ?, Data = ?, ReportHeader = ?, PageFooter = ?, ReportFooter = ?, Xml = ?, AvailableInQDM = ?, ExamplePicture = ?, HelpText = ? WHERE [Key] = ?",
                    template.sRunName, template.Category, template.Data, template.ReportHeader, template.PageFooter, template.ReportFooter, template.Key,
                    template.AvailableInQDM, template.sExamplePicture, template.sHelpText, template.Key);
            else
                n = db.Execute("INSERT INTO ReportTemplates ([Key], RunName, Type, Data, ReportHeader, PageFooter, ReportFooter, Xml, AvailableInQDM, ExamplePicture, HelpText) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                    template.Key, template.sRunName, template.Category, template.Data, template.ReportHeader, template.PageFooter, template.ReportFooter, template.Key,
                    template.AvailableInQDM, template.sExamplePicture, template.sHelpText);
            db.Execute("INSERT OR REPLACE INTO ReportTemplateDefinition ([Key], Xml) VALUES (?, ?)", template.Key, template.Xml ?? "");
            return n > 0 ? 1 : 0;
        }

        internal static void ReadReportType(DatabaseAccessBasis db, DataTable t, ReportType reportType)
        {
            if (t.Rows.Count == 0)
            {
                reportType.Key = -1;
                return;
            }
            DataRow row = t.Rows[0];
            reportType.Key = Int(row, "Key", -1);
            reportType.sRunName = Str(row, "RunName");
            reportType.Category = Int(row, "Category", -1);
        }

        internal static void ReadReportType(DatabaseAccessBasis db, int key, ReportType reportType)
        {
            DataTable t = db.Query("SELECT * FROM ReportType WHERE [Key] = ?", key);
            if (t.Rows.Count > 0) ReadReportType(db, t, reportType);
        }

        internal static void ReadReportType(DatabaseAccessBasis db, string name, ReportType reportType)
        {
            ReadReportType(db, db.Query("SELECT * FROM ReportType WHERE RunName = ?", name ?? ""), reportType);
        }

        internal static int SaveReportType(DatabaseAccessBasis db, ReportType reportType)
        {
            bool exists = reportType.Key > 0 && db.Query("SELECT [Key] FROM ReportType WHERE [Key] = ?", reportType.Key).Rows.Count > 0;
            if (!exists && reportType.Key <= 0)
                reportType.Key = NextKey(db, "ReportType");
            int n = exists
                ? db.Execute("UPDATE ReportType SET RunName = ?, Category = ? WHERE [Key] = ?", reportType.sRunName, reportType.Category, reportType.Key)
                : db.Execute("INSERT INTO ReportType ([Key], RunName, Category) VALUES (?, ?, ?)", reportType.Key, reportType.sRunName ?? "", reportType.Category);
            return n > 0 ? 1 : 0;
        }

        internal static int SaveReport(DatabaseAccessBasis db, Report report)
        {
            bool exists = report.Key > 0 && db.Query("SELECT [Key] FROM Reports WHERE [Key] = ?", report.Key).Rows.Count > 0;
            if (!exists && report.Key <= 0)
                report.Key = NextKey(db, "Reports");
            string date = report.Date.ToString("yyyy-MM-dd HH:mm:ss");
            int n = exists
                ? db.Execute("UPDATE Reports SET ModelExtract = ?, Template = ?, FileName = ?, RunName = ?, Status = ?, Date = ? WHERE [Key] = ?",
                    report.ModelExtract, report.Template, report.sFilenameOrURL, report.sRunName, report.Status, date, report.Key)
                : db.Execute("INSERT INTO Reports ([Key], ModelExtract, Template, FileName, RunName, Status, Date) VALUES (?, ?, ?, ?, ?, ?, ?)",
                    report.Key, report.ModelExtract, report.Template, report.sFilenameOrURL, report.sRunName, report.Status, date);
            return n > 0 ? 1 : 0;
        }

        internal static void ReadModelExtract(DatabaseAccessBasis db, int key, ModelExtract extract)
        {
            DataTable t = db.Query("SELECT * FROM ModelExtracts WHERE [Key] = ?", key);
            if (t.Rows.Count == 0) return;
            extract.Key = key;
            extract.sFilenameOrURL = Str(t.Rows[0], "FileName");
        }
    }
}
