using System.Globalization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The sections database (AstorProfiles, through ODBC): section groups (ProfileSubtypes), section classes
    /// (ProfileMasterTable: SubTypeName, TypeName, RunName, TableName) and one table of sections per class
    /// (SectionName, StandardName). A section is named "TypeName#SectionName" (its class, then its name).
    /// </summary>
    public class AstorProfiles : DatabaseAccessBasis
    {
        private static AstorProfiles s_instance;

        private AstorProfiles() : base("AstorProfiles")
        {
        }

        public static AstorProfiles Instance
        {
            get { return s_instance ?? (s_instance = new AstorProfiles()); }
        }

        public const char NameSeparator = '#';

        public DataTable getSectionsTable(string tableName)
        {
            return Copy(tableName);
        }

        public DataTable getTableForPS(string tableName)
        {
            return Copy(tableName);
        }

        /// <summary>The section classes: TypeName is the key, RunName the shown name.</summary>
        public DataTable getSectionTableForPSList(out string keyColumn, out string nameColumn)
        {
            keyColumn = "TypeName";
            nameColumn = "RunName";
            return Copy("ProfileMasterTable");
        }

        /// <summary>The classes of a section group (the group's SubTypeName).</summary>
        public DataTable getSectionTableForPS(string group, out string keyColumn, out string describeColumn)
        {
            keyColumn = "RunName";
            describeColumn = "TypeName";
            return Filter(ReadTable("ProfileMasterTable"), AstorBase.TextEquals("SubTypeName", group));
        }

        /// <summary>The sections of a class (its TypeName).</summary>
        public DataTable getSectionsForPS(string typeName, out string keyColumn, out string sortColumn)
        {
            keyColumn = "SectionName";
            sortColumn = "StandardName";
            DataRow[] classes = ReadTable("ProfileMasterTable").Select(AstorBase.TextEquals("TypeName", typeName));
            return classes.Length == 0 ? null : Copy(Convert.ToString(classes[0]["TableName"]));
        }

        /// <summary>The section classes whose TypeName is among the selected items.</summary>
        public DataTable getFilteredSectionTableForPSList(DataTable selection, string itemsKeyColumn)
        {
            var keys = new HashSet<string>(selection.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[itemsKeyColumn])));
            DataTable master = ReadTable("ProfileMasterTable");
            DataTable result = master.Clone();
            foreach (DataRow row in master.Rows)
                if (keys.Contains(Convert.ToString(row["TypeName"])))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>
        /// The selected items as rows of the table behind them: the sections of the master class (masterKeyValue, a
        /// TypeName) when there is one, else the section classes; keyColumn names the column the items' keys match.
        /// </summary>
        public DataTable getSelectionForPSList(DataTable selection, string itemsKeyColumn, string keyColumn, string masterKeyValue,
            int masterTableId, string sortColumn)
        {
            DataTable source = null;
            if (!string.IsNullOrEmpty(masterKeyValue) && masterKeyValue != "-")
                source = getSectionsForPS(masterKeyValue, out _, out _);
            if (source == null)
                source = ReadTable("ProfileMasterTable");
            var keys = new HashSet<string>(selection.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[itemsKeyColumn])));
            DataTable result = source.Clone();
            if (!source.Columns.Contains(keyColumn))
                return result;
            foreach (DataRow row in source.Rows)
                if (keys.Contains(Convert.ToString(row[keyColumn])))
                    result.ImportRow(row);
            if (!string.IsNullOrEmpty(sortColumn) && result.Columns.Contains(sortColumn))
                result.DefaultView.Sort = sortColumn + " ASC";
            return result.DefaultView.ToTable();
        }

        /// <summary>The section's name as the defaults keep it, from its class's shown name and its section name.</summary>
        public string getSectionInternalName(string classRunName, string sectionName)
        {
            DataRow[] classes = ReadTable("ProfileMasterTable").Select(AstorBase.TextEquals("RunName", classRunName));
            string typeName = classes.Length == 0 ? classRunName : Convert.ToString(classes[0]["TypeName"]);
            return typeName + NameSeparator + sectionName;
        }

        /// <summary>The shown names of a section's group and class and its standard name; all "" where it is unknown.</summary>
        public void getSectionName(string internalName, out string group, out string sectionClass, out string section)
        {
            group = sectionClass = section = string.Empty;
            int split = (internalName ?? string.Empty).IndexOf(NameSeparator);
            if (split < 0)
                return;
            string typeName = internalName.Substring(0, split);
            string sectionName = internalName.Substring(split + 1);
            DataRow[] classes = ReadTable("ProfileMasterTable").Select(AstorBase.TextEquals("TypeName", typeName));
            if (classes.Length == 0)
                return;
            DataRow[] groups = ReadTable("ProfileSubtypes").Select(AstorBase.TextEquals("SubtypeName", Convert.ToString(classes[0]["SubTypeName"])));
            DataRow[] sections = ReadTable(Convert.ToString(classes[0]["TableName"])).Select(AstorBase.TextEquals("SectionName", sectionName));
            if (groups.Length == 0 || sections.Length == 0)
                return;
            group = Convert.ToString(groups[0]["Description"]);
            sectionClass = Convert.ToString(classes[0]["RunName"]);
            section = Convert.ToString(sections[0]["StandardName"]);
        }

        private static DataTable Filter(DataTable table, string filter)
        {
            DataTable result = table.Clone();
            foreach (DataRow row in table.Select(filter))
                result.ImportRow(row);
            return result;
        }

        public DataTable getProfileTypeClassDefinitionTable() { return ReadTable("ProfileTypeClassDefinition"); }

        private double Read(string column, string sectionClass, string section)
        {
            DataTable t = Query("SELECT [" + column + "] FROM SectionProperties WHERE [Section] = ?", (section ?? "").Replace(" ", ""));
            return t.Rows.Count == 0 || t.Rows[0][0] == DBNull.Value ? 0 : Convert.ToDouble(t.Rows[0][0], CultureInfo.InvariantCulture);
        }

        public double getSectionalArea(string sectionClass, string section) { return Read("A", sectionClass, section); }

        public double getMomentOfInertia(string sectionClass, string section) { return Read("Iy", sectionClass, section); }

        public double getPlasticCrossSectModulus(string sectionClass, string section, bool rotated) { return Read(rotated ? "Wplz" : "Wply", sectionClass, section); }
    }
}
