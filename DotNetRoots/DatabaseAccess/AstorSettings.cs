using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The settings database (AstorSettings, through ODBC): the default values (Default_INT, Default_DBL,
    /// Default_STR, each a table of Key and Value with their descriptions), the named profiles of them (a copy of
    /// each table per profile, named table_profile, listed in DefaultsProfiles), and the groups they are shown in.
    /// </summary>
    public class AstorSettings : DatabaseAccessBasis
    {
        private static AstorSettings s_instance;

        private AstorSettings() : base("AstorSettings")
        {
        }

        public static AstorSettings Instance
        {
            get { return s_instance ?? (s_instance = new AstorSettings()); }
        }

        private static readonly string[] s_defaultTables = { "Default_INT", "Default_DBL", "Default_STR" };

        private static string Q(string name)
        {
            return TableWriter.Quote(name);
        }

        /// <summary>The value of a default text setting (Default_STR), or "" where there is none.</summary>
        public string GetDefaultString(string key)
        {
            foreach (DataRow row in ReadTable("Default_STR").Select(AstorBase.TextEquals("Key", key)))
                return Convert.ToString(row["Value"]);
            return string.Empty;
        }

        /// <summary>The value of a default number setting (Default_DBL), or 0 where there is none.</summary>
        public double GetDefaultDouble(string key)
        {
            foreach (DataRow row in ReadTable("Default_DBL").Select(AstorBase.TextEquals("Key", key)))
                return Convert.ToDouble(row["Value"], CultureInfo.InvariantCulture);
            return 0;
        }

        public void SetStringValueInTable(string key, string value, string tableName)
        {
            Execute("UPDATE " + Q(tableName) + " SET Value = ? WHERE Key = ?", value ?? string.Empty, key);
        }

        public void SetNumberValueInTable(string key, object value, string tableName)
        {
            Execute("UPDATE " + Q(tableName) + " SET Value = ? WHERE Key = ?", Convert.ToDouble(value, CultureInfo.InvariantCulture), key);
        }

        #region Tables

        /// <summary>Whether the table can be read (a table that doesn't exist fails to).</summary>
        public bool DoesTableExist(string tableName)
        {
            try
            {
                Query("SELECT * FROM " + Q(tableName) + " WHERE 1 = 0");
                return true;
            }
            catch (OdbcException)
            {
                return false;
            }
        }

        /// <summary>Copies a table with its rows to a new table; replaceExisting drops a target that exists first.</summary>
        public void CopyTable(string source, string target, bool replaceExisting)
        {
            if (DoesTableExist(target))
            {
                if (!replaceExisting)
                    return;
                DropTable(target);
            }
            Execute("CREATE TABLE " + Q(target) + " AS SELECT * FROM " + Q(source));
        }

        public void RenameTable(string oldName, string newName)
        {
            Execute("ALTER TABLE " + Q(oldName) + " RENAME TO " + Q(newName));
        }

        public void DropTable(string tableName)
        {
            Execute("DROP TABLE IF EXISTS " + Q(tableName));
        }

        /// <summary>Replaces the rows of the table named as the given table (made where it doesn't exist) with the given rows.</summary>
        public void AddTable(DataTable table)
        {
            if (!DoesTableExist(table.TableName))
            {
                string columns = string.Join(", ", table.Columns.Cast<DataColumn>().Select(c => Q(c.ColumnName) + " " + SqlType(c.DataType)));
                Execute("CREATE TABLE " + Q(table.TableName) + " (" + columns + ")");
            }
            Execute("DELETE FROM " + Q(table.TableName));
            InsertRows(table, table.TableName);
        }

        /// <summary>
        /// Writes one profile's copy of a defaults table: the table named as the given one (e.g. Default_INT_Mine), made
        /// with the columns of the base table (baseTableName) where it doesn't exist, and filled with the given rows.
        /// </summary>
        public void AddDefaultsTable(DataTable table, string baseTableName)
        {
            if (!DoesTableExist(table.TableName))
                Execute("CREATE TABLE " + Q(table.TableName) + " AS SELECT * FROM " + Q(baseTableName) + " WHERE 1 = 0");
            Execute("DELETE FROM " + Q(table.TableName));
            InsertRows(table, table.TableName);
        }

        private void InsertRows(DataTable table, string tableName)
        {
            HashSet<string> dbColumns = new HashSet<string>(Query("SELECT * FROM " + Q(tableName) + " WHERE 1 = 0").Columns
                .Cast<DataColumn>().Select(c => c.ColumnName), StringComparer.OrdinalIgnoreCase);
            DataColumn[] columns = table.Columns.Cast<DataColumn>().Where(c => dbColumns.Contains(c.ColumnName)).ToArray();
            string sql = "INSERT INTO " + Q(tableName) + " (" + string.Join(", ", columns.Select(c => Q(c.ColumnName))) + ") VALUES (" +
                string.Join(", ", columns.Select(c => "?")) + ")";
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted)
                    Execute(sql, columns.Select(c => row[c]).ToArray());
        }

        private static string SqlType(Type type)
        {
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(bool))
                return "INTEGER";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "REAL";
            return "TEXT";
        }

        #endregion

        #region Profiles

        /// <summary>The names of the user's profiles.</summary>
        public string[] GetDefaultsProfiles()
        {
            return ReadTable("DefaultsProfiles").Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Name"])).OrderBy(n => n).ToArray();
        }

        /// <summary>The profile whose values are the current defaults, or "" where none is.</summary>
        public string GetDefaultsCurrentProfile()
        {
            foreach (DataRow row in ReadTable("DefaultsProfiles").Rows)
                if (Convert.ToInt32(row["IsCurrent"]) != 0)
                    return Convert.ToString(row["Name"]);
            return string.Empty;
        }

        public void AddProfile(string name)
        {
            Execute("INSERT OR IGNORE INTO DefaultsProfiles (Name, IsCurrent) VALUES (?, 0)", name);
        }

        public void RenameProfile(string oldName, string newName)
        {
            Execute("UPDATE DefaultsProfiles SET Name = ? WHERE Name = ?", newName, oldName);
        }

        public void DeleteProfile(string name)
        {
            Execute("DELETE FROM DefaultsProfiles WHERE Name = ?", name);
        }

        /// <summary>Makes the profile's values the current defaults (its copies written over Default_INT/DBL/STR).</summary>
        public void SetProfileAsDefault(string name)
        {
            foreach (string table in s_defaultTables)
            {
                if (!DoesTableExist(table + "_" + name))
                    continue;
                Execute("DELETE FROM " + Q(table));
                Execute("INSERT INTO " + Q(table) + " SELECT * FROM " + Q(table + "_" + name));
            }
            Execute("UPDATE DefaultsProfiles SET IsCurrent = CASE WHEN Name = ? THEN 1 ELSE 0 END", name);
        }

        #endregion

        /// <summary>The default text of the group, or "" where there is none.</summary>
        public string GetDefaultString(int group, string name)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_STR WHERE GroupId = ? AND Name = ?", group, name).Rows)
                return Convert.ToString(row[0]);
            return string.Empty;
        }

        /// <summary>The default integer of the group, or 0 where there is none.</summary>
        public int GetDefaultInt(int group, string name)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_INT WHERE GroupId = ? AND Name = ?", group, name).Rows)
                return Convert.ToInt32(row[0]);
            return 0;
        }

        public enum SettingsTypes
        {
            NSA = 0,
        }


        /// <summary>The default number of the group, or 0 where there is none.</summary>
        public double GetDefaultDouble(int group, string name)
        {
            foreach (DataRow row in Query("SELECT Value FROM Default_DBL WHERE GroupId = ? AND Name = ?", group, name).Rows)
                return Convert.ToDouble(row[0], CultureInfo.InvariantCulture);
            return 0;
        }

        public string GetDefaultString(DotNetConstants.eDatabases db, string name) { return GetDefaultString((int)db, name); }

        public int GetDefaultInt(DotNetConstants.eDatabases db, string name) { return GetDefaultInt((int)db, name); }

        public double GetDefaultDouble(DotNetConstants.eDatabases db, string name) { return GetDefaultDouble((int)db, name); }

        /// <summary>The anchor of the given defaults key: standard, set, material, diameter and a second value (length or distance).</summary>
        public void GetAnchorDefaults(int key, out string standard, out string set, out string material, out double diameter, out double secondValue)
        {
            standard = set = material = "";
            diameter = secondValue = 0;
            DataTable t = Query("SELECT Standard, AnchorSet, Material, Diameter, SecondValue FROM AnchorDefaults WHERE KeyId = ?", key);
            if (t.Rows.Count == 0) return;
            DataRow r = t.Rows[0];
            standard = Convert.ToString(r[0]); set = Convert.ToString(r[1]); material = Convert.ToString(r[2]);
            diameter = Convert.ToDouble(r[3], CultureInfo.InvariantCulture); secondValue = Convert.ToDouble(r[4], CultureInfo.InvariantCulture);
        }
    }
}
