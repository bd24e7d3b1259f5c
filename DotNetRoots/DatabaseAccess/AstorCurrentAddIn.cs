/*
 * Gives one lazily created instance for reading and writing the add-in database. Reads go through
 * ReadTable or Copy and are then filtered and sorted in memory with DataTable.Select filter
 * strings. Writes go through Execute or Query as SQL with positional ? parameters. The
 * count-then-index getters for categories and assignments re-read and re-sort on every call, so a
 * count and the indexes used with it assume the table has not changed between calls. The item
 * filters from GetPreferredSizesItemsFormat and CreateSearchParametersPS test the same columns
 * that CreatePreferredSizesItemsRow fills, including an empty string in place of a null master
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The user's add-in database (AstorCurrentAddIn, through ODBC): the preferred sizes (profiles per country,
    /// the items chosen in them, and the categories, groups, types and source tables the editor shows), and the
    /// user's own object properties (materials, coatings, model roles, bolt coatings, notes, texts), kept in tables
    /// of the same shape as the base database's.
    /// </summary>
    public class AstorCurrentAddIn : DatabaseAccessBasis
    {
        /// <summary>
        /// Built on the first read of Instance and returned on every later read.
        /// </summary>
        private static AstorCurrentAddIn s_instance;

        private AstorCurrentAddIn() : base("AstorCurrentAddIn")
        {
        }

        public static AstorCurrentAddIn Instance
        {
            get { return s_instance ?? (s_instance = new AstorCurrentAddIn()); }
        }

        /// <summary>
        /// Null and DBNull both become 0, so an empty ID reads the same as the 0 that the lookups
        /// below return for "not found". A numeric string such as "12" gives 12 under the invariant
        /// culture; a non-numeric string makes Convert throw.
        /// </summary>
        private static int ToInt(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        #region Preferred sizes: profiles and items

        /// <summary>
        /// The countries, and (in usedCountries) the IDs of those that have profiles, comma separated; with all set,
        /// every country counts as used.
        /// </summary>
        public DataTable getPreferredSizesProfileCountries(bool all, out string usedCountries)
        {
            DataTable countries = Copy("PreferredSizesCountries");
            // With all set, the list holds each country's own ID; otherwise it holds the CountryID
            // of each profile row. Distinct removes repeats, so profiles for countries 3, 3 and 5
            // give "3,5", and an empty profiles table gives an empty string.
            IEnumerable<string> used = all
                ? countries.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ID"]))
                : ReadTable("PreferredSizesProfiles").Rows.Cast<DataRow>().Select(r => Convert.ToString(r["CountryID"]));
            usedCountries = string.Join(",", used.Distinct());
            return countries;
        }

        public DataTable getPreferredSizesProfiles(int countryId, out string idColumn, out string nameColumn)
        {
            idColumn = "ID";
            nameColumn = "Name";
            DataTable all = ReadTable("PreferredSizesProfiles");
            // Clone copies only the schema; ImportRow then copies the country's rows in name order
            // into the new table, leaving the table from ReadTable untouched.
            DataTable result = all.Clone();
            foreach (DataRow row in all.Select("[CountryID] = " + countryId, "Name ASC"))
                result.ImportRow(row);
            return result;
        }

        /// <summary>Adds a profile for the country and gives its ID.</summary>
        public int AddPreferredSizesProfile(string name, int countryId)
        {
            Execute("INSERT INTO PreferredSizesProfiles (Name, CountryID, Selected) VALUES (?, ?, 0)", name, countryId);
            // The new ID is found by taking MAX(ID) over rows with the same name and country. If
            // that name already exists for the country, the highest matching ID is returned. If
            // nothing matches, ToInt turns the null result into 0.
            return ToInt(Query("SELECT MAX(ID) FROM PreferredSizesProfiles WHERE Name = ? AND CountryID = ?", name, countryId).Rows[0][0]);
        }

        public void DuplicatePreferredSizesProfileItems(int fromProfile, int toProfile)
        {
            // Copies every item row of fromProfile and changes only ProfileID. Items already in
            // toProfile stay, so running this twice gives each item twice.
            Execute("INSERT INTO PreferredSizesItems (TypeID, CategoryID, ProfileID, TableID, KeyValue, MasterTableID, MasterKeyValue) " +
                "SELECT TypeID, CategoryID, ?, TableID, KeyValue, MasterTableID, MasterKeyValue FROM PreferredSizesItems WHERE ProfileID = ?",
                toProfile, fromProfile);
        }

        public void DeleteProfile(int profileId)
        {
            // The profile's items are deleted before the profile itself, so no item row is left
            // pointing at a removed profile ID.
            Execute("DELETE FROM PreferredSizesItems WHERE ProfileID = ?", profileId);
            Execute("DELETE FROM PreferredSizesProfiles WHERE ID = ?", profileId);
        }

        public DataTable GetPreferredSizesItems()
        {
            return Copy("PreferredSizesItems");
        }

        public void SetPreferredSizesItems(DataTable items)
        {
            TableWriter.Save(this, items, "PreferredSizesItems", "ID");
        }

        public string GetPreferredSizesItemsKeyColumn()
        {
            return "KeyValue";
        }

        /// <summary>The filter on the items of one list: its type, category, profile, table and master item.</summary>
        public string GetPreferredSizesItemsFormat(int typeId, int categoryId, int profileId, int tableId, int masterTableId, string masterKeyValue)
        {
            // For type 2, category 1, profile 7, table 4, master table 0 and a null master key,
            // this gives "[TypeID] = 2 AND [CategoryID] = 1 AND [ProfileID] = 7 AND [TableID] = 4
            // AND [MasterTableID] = 0 AND " followed by a text test of MasterKeyValue against the
            // empty string. That empty string matches the value CreatePreferredSizesItemsRow
            // stores for a null master key.
            return "[TypeID] = " + typeId + " AND [CategoryID] = " + categoryId + " AND [ProfileID] = " + profileId +
                " AND [TableID] = " + tableId + " AND [MasterTableID] = " + masterTableId + " AND " +
                AstorBase.TextEquals("MasterKeyValue", masterKeyValue ?? string.Empty);
        }

        public string CreateSearchParametersPS(int typeId, int categoryId, int profileId, int tableId, string key, int masterTableId, string masterKeyValue)
        {
            // Adds a match on KeyValue to the list filter, narrowing it from one list's items to
            // the single chosen key within that list.
            return GetPreferredSizesItemsFormat(typeId, categoryId, profileId, tableId, masterTableId, masterKeyValue) + " AND " +
                AstorBase.TextEquals("KeyValue", key);
        }

        public void CreatePreferredSizesItemsRow(DataRow row, int typeId, int categoryId, int profileId, int tableId, string key,
            int masterTableId, string masterKeyValue)
        {
            // Fills only the list and key columns; ID is not set here.
            row["TypeID"] = typeId;
            row["CategoryID"] = categoryId;
            row["ProfileID"] = profileId;
            row["TableID"] = tableId;
            row["KeyValue"] = key;
            row["MasterTableID"] = masterTableId;
            row["MasterKeyValue"] = masterKeyValue ?? string.Empty;
        }

        #endregion

        #region Preferred sizes: categories, types and tables

        private DataRow[] Categories()
        {
            // An empty filter keeps every row, and the rows are ordered by Position. The index
            // passed to getPreferredSizesCategory counts from 0 in this order. An index past the
            // end throws.
            return ReadTable("PreferredSizesCategories").Select(string.Empty, "Position ASC");
        }

        public int getPreferredSizesCategoryCount()
        {
            return Categories().Length;
        }

        public void getPreferredSizesCategory(int index, ref int id, ref string name)
        {
            DataRow row = Categories()[index];
            id = ToInt(row["ID"]);
            name = Convert.ToString(row["Name"]);
        }

        private DataRow[] Assignments(int categoryId)
        {
            // Returns a category's group assignments in Position order;
            // getPreferredSizesCategoryAssignment indexes into this array from 0.
            return ReadTable("PreferredSizesCategoryAssignment").Select("[CategoryID] = " + categoryId, "Position ASC");
        }

        public int getPreferredSizesCategoryAssignmentCount(int categoryId)
        {
            return Assignments(categoryId).Length;
        }

        /// <summary>The name of a category's group at the index, and its group ID.</summary>
        public string getPreferredSizesCategoryAssignment(int categoryId, int index, ref int groupId)
        {
            DataRow row = Assignments(categoryId)[index];
            groupId = ToInt(row["GroupID"]);
            return Convert.ToString(row["Name"]);
        }

        /// <summary>Whether the group lists the rows of a table, and which.</summary>
        public bool getPreferredSizesGroupByforCategoryTable(int groupId, ref int tableId)
        {
            // The first group row with a positive TableID wins. Rows whose TableID is 0 or null
            // are skipped. On false, tableId keeps the value the caller passed in.
            foreach (DataRow row in ReadTable("PreferredSizesGroups").Select("[GroupID] = " + groupId))
            {
                int id = ToInt(row["TableID"]);
                if (id > 0)
                {
                    tableId = id;
                    return true;
                }
            }
            return false;
        }

        public string getPreferredSizesSubCategoryName(int groupId)
        {
            // Only the first matching row is read; an unknown group gives an empty name.
            foreach (DataRow row in ReadTable("PreferredSizesGroups").Select("[GroupID] = " + groupId))
                return Convert.ToString(row["SubCategoryName"]);
            return string.Empty;
        }

        /// <summary>Where a preferred sizes table's rows come from; false where the table is unknown.</summary>
        public bool getPreferredSizesTableInfo(int tableId, out string tableName, out string databaseName, out string keyColumn,
            out string describeColumn, out string sortColumn)
        {
            // Every out value is set to empty first, so each one is defined even when the table is
            // unknown and the method returns false.
            tableName = databaseName = keyColumn = describeColumn = sortColumn = string.Empty;
            DataRow[] rows = ReadTable("PreferredSizesTables").Select("[TableID] = " + tableId);
            if (rows.Length == 0)
                return false;
            tableName = Convert.ToString(rows[0]["TableName"]);
            databaseName = Convert.ToString(rows[0]["DatabaseName"]);
            keyColumn = Convert.ToString(rows[0]["KeyColumn"]);
            describeColumn = Convert.ToString(rows[0]["DescribeColumn"]);
            sortColumn = Convert.ToString(rows[0]["SortColumn"]);
            return true;
        }

        public int getPreferredSizesTableRelationID(int tableId)
        {
            return TableColumn(tableId, "RelationTableID");
        }

        public int getPreferredSizesGroupByTable(int tableId)
        {
            return TableColumn(tableId, "GroupByTableID");
        }

        private int TableColumn(int tableId, string column)
        {
            // Reads the column from the first row for the table. An unknown table and a null value
            // both give 0, so a caller cannot tell them apart.
            foreach (DataRow row in ReadTable("PreferredSizesTables").Select("[TableID] = " + tableId))
                return ToInt(row[column]);
            return 0;
        }

        public int getPreferredSizesTypeTable(int typeId)
        {
            foreach (DataRow row in ReadTable("PreferredSizesTypes").Select("[TypeID] = " + typeId))
                return ToInt(row["TableID"]);
            return 0;
        }

        private int TypeOfRole(string role, out string name)
        {
            name = string.Empty;
            // Finds the first type whose Role matches. When no type has the role, the result is 0
            // with an empty name.
            foreach (DataRow row in ReadTable("PreferredSizesTypes").Select(AstorBase.TextEquals("Role", role)))
            {
                name = Convert.ToString(row["Name"]);
                return ToInt(row["TypeID"]);
            }
            return 0;
        }

        /// <summary>The type of the sections lists.</summary>
        public int getPreferredSizesSectionsID()
        {
            // The type's name is not needed here and is discarded.
            return TypeOfRole("Sections", out _);
        }

        /// <summary>The type of the section groups list, and its name.</summary>
        public int getPreferredSizesSectionGpID(out string name)
        {
            return TypeOfRole("SectionGroup", out name);
        }

        /// <summary>The type of the section classes list.</summary>
        public int getPreferredSizesSectionClassID()
        {
            return TypeOfRole("SectionClass", out _);
        }

        #endregion

        #region Object properties of the user

        public DataTable GetMaterialTable() { return Copy("Material"); }
        public DataTable GetCoatingTable() { return Copy("Coating"); }
        public DataTable GetModelRoleTable() { return Copy("ModelRole"); }
        public DataTable GetBoltsCoatingTable() { return Copy("BoltsCoating"); }
        public DataTable GetNotesTable() { return Copy("Notes"); }
        public DataTable GetTextsTable() { return Copy("Texts"); }

        public void ModifyMaterialTable(string key, string name, int group, string density, string remark, string author,
            string drawing, string fy, string fu, string e)
        {
            // INSERT OR REPLACE replaces an existing row that clashes on a unique key. With ID as
            // that key, the same call both adds a material and edits an existing one.
            Execute("INSERT OR REPLACE INTO Material (ID, Name, MatGroup, Density, Remark, Author, Drawing, Fy, Fu, E) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                key, name, group, density, remark, author, drawing, fy, fu, e);
        }

        public void ModifyCoatingTable(string key, string name, string author, string drawing)
        {
            Execute("INSERT OR REPLACE INTO Coating (ID, Name, Author, Drawing) VALUES (?, ?, ?, ?)", key, name, author, drawing);
        }

        public void ModifyModelRoleTable(string key, string name, string author, int group)
        {
            Execute("INSERT OR REPLACE INTO ModelRole (ID, Name, Author, RoleGroup) VALUES (?, ?, ?, ?)", key, name, author, group);
        }

        public void ModifyBoltsCoatingTable(string key, string name, string author)
        {
            Execute("INSERT OR REPLACE INTO BoltsCoating (ID, Name, Author) VALUES (?, ?, ?)", key, name, author);
        }

        public void ModifyNotesTable(string name, string description)
        {
            // Notes and texts have no ID column in these statements and are matched by Name
            // instead.
            Execute("INSERT OR REPLACE INTO Notes (Name, Description) VALUES (?, ?)", name, description);
        }

        public void ModifyTextsTable(string name, string description)
        {
            Execute("INSERT OR REPLACE INTO Texts (Name, Description) VALUES (?, ?)", name, description);
        }

        /// <summary>
        /// Deletes one row by its key. A key that matches no row leaves the table unchanged.
        /// </summary>
        public void DeleteFromMaterialTable(string key) { Execute("DELETE FROM Material WHERE ID = ?", key); }
        public void DeleteFromCoatingTable(string key) { Execute("DELETE FROM Coating WHERE ID = ?", key); }
        public void DeleteFromModelRoleTable(string key) { Execute("DELETE FROM ModelRole WHERE ID = ?", key); }
        public void DeleteFromBoltsCoatingTable(string key) { Execute("DELETE FROM BoltsCoating WHERE ID = ?", key); }
        public void DeleteFromNotesTable(string name) { Execute("DELETE FROM Notes WHERE Name = ?", name); }
        public void DeleteFromTextsTable(string name) { Execute("DELETE FROM Texts WHERE Name = ?", name); }

        #endregion

        /// <summary>
        /// Returns the template mapping table as ReadTable gives it, with no filter or sort.
        /// </summary>
        public DataTable getTemplateMappingTable() { return ReadTable("TemplateMapping"); }
    }
}
