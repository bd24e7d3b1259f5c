using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The project database: the project's list templates, report types and categories, its model
    /// extracts, their selections and the reports made.
    /// </summary>
    public class AstorCurrentProject : DatabaseAccessBasis
    {
        private static AstorCurrentProject s_instance;

        private AstorCurrentProject() : base("AstorCurrentProject")
        {
        }

        public static AstorCurrentProject Instance
        {
            get { return s_instance ?? (s_instance = new AstorCurrentProject()); }
        }

        public DataTable getModelExtractsTable() { return ReadTable("ModelExtracts"); }

        public DataTable getModelSelectionApplicationsTable() { return ReadTable("ModelSelectionApplications"); }

        public void addReportType(int key, string runName, int category)
        {
            Execute("INSERT OR REPLACE INTO ReportType ([Key], RunName, Category) VALUES (?, ?, ?)", key, runName, category);
        }

        public void deleteModelExtract(int key)
        {
            Execute("DELETE FROM ModelExtracts WHERE [Key] = ?", key);
        }

        /// <summary>The key of a report made with the template, or -1.</summary>
        public int getReportsKey(int templateKey)
        {
            foreach (DataRow row in ReadTable("Reports").Select("Template = " + templateKey))
                return Convert.ToInt32(row["Key"]);
            return -1;
        }
    }
}
