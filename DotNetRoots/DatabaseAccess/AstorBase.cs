/*
 * Gives the rest of the program typed access to the base database's tables. Getters hand out
 * tables through Copy or Filtered, and filter builders (TextEquals, NumberEquals and the criteria
 * methods) produce DataTable.Select expressions. Changes go back either as parameterised SQL
 * through Execute or as edited tables through TableWriter.Save. The stud bolt settings are stored
 * in base units: GetConvertedSetBoltsTable scales them for display, and ConvertSetBoltsTableRows
 * divides the edits back by the same factors, so both calls need the same unit sets. Stud
 * standards are exported to, and imported from, a separate SQLite file, with one INSERT OR REPLACE
 * per row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using DotNetRoots.Units;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product's base database (AstorBase, through ODBC): authors, the unit lists, the stud editor's tables
    /// (standards, grades, diameters, sources, bolt settings), the object property tables (materials, coatings,
    /// model roles, bolt coatings, notes, texts), the washer and nut sets, and the lists the preferred sizes pick from.
    /// Tables are handed out as copies that the caller may change and give back to the Save methods.
    /// </summary>
    public class AstorBase : DatabaseAccessBasis
    {
        /// <summary>
        /// Created on the first read of Instance and shared after that; the constructor is private,
        /// so no other instance can be made.
        /// </summary>
        private static AstorBase s_instance;

        private AstorBase() : base("AstorBase")
        {
        }

        public static AstorBase Instance
        {
            get { return s_instance ?? (s_instance = new AstorBase()); }
        }

        private static string Str(DataRow row, string column)
        {
            // A missing column or a DBNull gives an empty string rather than an exception; the
            // conversion uses the invariant culture.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToString(row[column], CultureInfo.InvariantCulture) : string.Empty;
        }

        private static double Dbl(DataRow row, string column)
        {
            // A missing column or a DBNull gives 0; the invariant culture means a stored "12.5"
            // reads as 12.5 under any locale.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToDouble(row[column], CultureInfo.InvariantCulture) : 0.0;
        }

        private static int Int(DataRow row, string column)
        {
            // A missing column or a DBNull gives 0, so callers can't tell a missing value from a
            // real zero.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToInt32(row[column], CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>A DataTable filter comparing a column with a text value.</summary>
        public static string TextEquals(string column, string value)
        {
            // Embedded quotes are doubled, so ("Name", "O'Neil") gives [Name] = 'O''Neil', and a
            // null value gives [Name] = ''.
            return "[" + column + "] = '" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>A DataTable filter comparing a column with a number.</summary>
        public static string NumberEquals(string column, double value)
        {
            // "R" with the invariant culture keeps every digit and a point separator, so 12.5
            // gives [Diameter] = 12.5, never 12,5.
            return "[" + column + "] = " + value.ToString("R", CultureInfo.InvariantCulture);
        }

        #region Authors

        /// <summary>The authors: key (column 0), name (column 1) and company.</summary>
        public DataTable getAuthorsTable()
        {
            return Copy("Authors");
        }

        public void writeToAuthorsTable(string ownerKey, string ownerText)
        {
            // INSERT OR REPLACE overwrites a row that clashes on a unique key; the company text is
            // written empty each time.
            Execute("INSERT OR REPLACE INTO Authors (OwnerKey, OwnerText, CompanyText) VALUES (?, ?, ?)", ownerKey, ownerText, string.Empty);
        }

        public void deleteFromAuthorsTable(string ownerKey)
        {
            Execute("DELETE FROM Authors WHERE OwnerKey = ?", ownerKey);
        }

        #endregion

        #region Units

        private const string UnitKey = "Key";
        private const string UnitName = "RunName";

        /// <summary>
        /// Each unit table is shown by RunName and selected by Key, as the out parameters tell the
        /// caller's list control.
        /// </summary>
        private DataTable UnitsTable(string tableName, out string display, out string value)
        {
            display = UnitName;
            value = UnitKey;
            return Copy(tableName);
        }

        public DataTable GetUnitsOfDistanceTable(out string display, out string value) { return UnitsTable("UnitsOfDistance", out display, out value); }
        public DataTable GetUnitsOfAngleTable(out string display, out string value) { return UnitsTable("UnitsOfAngle", out display, out value); }
        public DataTable GetUnitsOfAreaTable(out string display, out string value) { return UnitsTable("UnitsOfArea", out display, out value); }
        public DataTable GetUnitsOfAreaDistanceTable(out string display, out string value) { return UnitsTable("UnitsOfAreaDistance", out display, out value); }
        public DataTable GetUnitsOfWeightTable(out string display, out string value) { return UnitsTable("UnitsOfWeight", out display, out value); }
        public DataTable GetUnitsOfWeightDistanceTable(out string display, out string value) { return UnitsTable("UnitsOfWeightDistance", out display, out value); }
        public DataTable GetUnitsOfStressTable(out string display, out string value) { return UnitsTable("UnitsOfStress", out display, out value); }
        public DataTable GetUnitsOfDensityTable(out string display, out string value) { return UnitsTable("UnitsOfDensity", out display, out value); }
        public DataTable GetUnitsOfVolumeTable(out string display, out string value) { return UnitsTable("UnitsOfVolume", out display, out value); }

        /// <summary>The basis unit code of a unit row.</summary>
        public int GetUnitsBasisType(DataRow unit)
        {
            return Int(unit, "BasisType");
        }

        /// <summary>The factor from the base unit to the unit of the row (1 where the row gives none).</summary>
        public double GetUnitsFactor(DataRow unit, int basisType)
        {
            double factor = Dbl(unit, "Factor");
            // A Factor of 0 or a missing one becomes 1, so scaling by it never zeroes a value.
            return factor == 0 ? 1.0 : factor;
        }

        /// <summary>The display formats that suit the unit row's kind of quantity.</summary>
        public DataTable GetUnitsFormatTable(DataRow unit, out string display, out string value)
        {
            display = UnitName;
            value = UnitKey;
            // A unit row without a Kind filters on 0.
            return Filtered("UnitsType", "[Kind] = " + Int(unit, "Kind"));
        }

        /// <summary>The precisions offered for a display format (or unit) key.</summary>
        public DataTable GetUnitsPrecision(int formatKey, out string display, out string value)
        {
            display = UnitName;
            value = UnitKey;
            return Filtered("UnitsPrecision", "[FormatKey] = " + formatKey);
        }

        public DataTable GetUnitsPrecision(DataRow format, out string display, out string value)
        {
            return GetUnitsPrecision(Int(format, UnitKey), out display, out value);
        }

        /// <summary>The precisions that belong to no particular format.</summary>
        public DataTable GetUnitsPrecisionOther(out string display, out string value)
        {
            // Format key 0 selects the precision rows that belong to no format.
            return GetUnitsPrecision(0, out display, out value);
        }

        public DataTable GetUnitsOfStressPrecision(DataRow unit, out string display, out string value)
        {
            // The unit row's own Key is used as the format key.
            return GetUnitsPrecision(Int(unit, UnitKey), out display, out value);
        }

        private DataTable Filtered(string tableName, string filter)
        {
            DataTable all = ReadTable(tableName);
            // Clone copies only the schema; ImportRow then copies each matching row with its
            // values and state, and the name is set so the result carries the source table's name.
            DataTable result = all.Clone();
            foreach (DataRow row in all.Select(filter))
                result.ImportRow(row);
            result.TableName = tableName;
            return result;
        }

        #endregion

        #region Stud editor

        public const string StudSetBolts = "StudSetBolts";

        /// <summary>The stud standards; their name is also their key.</summary>
        public DataTable getStudStandard(out string nameField, out string keyField)
        {
            // The name doubles as the key, so both out parameters name the same column.
            nameField = keyField = "Name";
            return Copy("StudStandards");
        }

        public DataTable getStudGrades(out string keyField, out string nameField)
        {
            keyField = nameField = "Grade";
            return Copy("StudGrades");
        }

        public DataTable getSources(out string keyField, out string nameField)
        {
            keyField = nameField = "Name";
            return Copy("StudSources");
        }

        public DataTable getStudDiameters(out string keyField, out string nameField)
        {
            // Rows are selected by the numeric Diameter and shown by its text form.
            keyField = "Diameter";
            nameField = "DisplayDiameter";
            return Copy("StudDiameters");
        }

        public DataTable GetSourcesTable() { return Copy("StudSources"); }
        public DataTable GetStudDiametersTable() { return Copy("StudDiameters"); }
        public DataTable GetDiametersTable() { return Copy("StudDiameters"); }
        public DataTable GetStudGradeTable() { return Copy("StudGrades"); }
        public DataTable GetGradeTable() { return Copy("StudGrades"); }
        public DataTable GetStudDiameterParametersTable() { return Copy("StudDiameterParameters"); }

        /// <summary>The stud bolt settings in the base units (mm, kg).</summary>
        public DataTable GetSetBoltsTable() { return Copy(StudSetBolts); }

        public void SaveSourcesTable(DataTable table) { TableWriter.Save(this, table, "StudSources", "Name"); }
        public void SaveStudDiametersTable(DataTable table) { TableWriter.Save(this, table, "StudDiameters", "Diameter"); }
        /// <summary>
        /// The diameter parameters are keyed on two columns together, Diameter and Increment.
        /// </summary>
        public void SaveStudDiameterParametersTable(DataTable table) { TableWriter.Save(this, table, "StudDiameterParameters", "Diameter", "Increment"); }
        public void SaveStudGradeTable(DataTable table) { TableWriter.Save(this, table, "StudGrades", "Grade"); }
        public void SaveSetBoltsTable(DataTable table) { TableWriter.Save(this, table, StudSetBolts, "ID"); }

        public string CreateSearchParameters4Sources(string name) { return TextEquals("Name", name); }
        public string CreateSearchParameters4StudGrade(string grade) { return TextEquals("Grade", grade); }
        public string CreateSearchParameters4StudDiameters(double diameter) { return NumberEquals("Diameter", diameter); }

        public string CreateSearchParameters4StudDiameterParameters(double diameter, double increment)
        {
            // Both parts must match, for example [Diameter] = 12 AND [Increment] = 5.
            return NumberEquals("Diameter", diameter) + " AND " + NumberEquals("Increment", increment);
        }

        public void CreateSourcesRow(DataRow row, string name, string description)
        {
            row["Name"] = name;
            row["Description"] = description;
        }

        public void CreateStudGradeRow(DataRow row, string grade, string author)
        {
            row["Grade"] = grade;
            row["Author"] = author;
        }

        public void CreateStudDiametersRow(DataRow row, double diameter, string displayDiameter)
        {
            row["Diameter"] = diameter;
            row["DisplayDiameter"] = displayDiameter;
        }

        public void CreateStudDiameterParametersRow(DataRow row, double diameter, double increment, double along, double across)
        {
            row["Diameter"] = diameter;
            row["Increment"] = increment;
            row["Along"] = along;
            row["Across"] = across;
        }

        public void AddStudToStandard(string name, string author)
        {
            // INSERT OR IGNORE keeps an existing row with the same key unchanged; a null author is
            // stored as an empty string.
            Execute("INSERT OR IGNORE INTO StudStandards (Name, Author) VALUES (?, ?)", name, author ?? string.Empty);
        }

        public void RenameStudFromStandard(string oldName, string newName)
        {
            // The bolt settings and relations are renamed along with the standard, so their
            // Standard values still match it afterwards.
            Execute("UPDATE StudStandards SET Name = ? WHERE Name = ?", newName, oldName);
            Execute("UPDATE StudSetBolts SET Standard = ? WHERE Standard = ?", newName, oldName);
            Execute("UPDATE StudRelations SET Standard = ? WHERE Standard = ?", newName, oldName);
        }

        public void DeleteStudFromStandard(string name)
        {
            // Removes the standard and its grade/diameter relations.
            Execute("DELETE FROM StudStandards WHERE Name = ?", name);
            Execute("DELETE FROM StudRelations WHERE Standard = ?", name);
        }

        public void AddStudToRelation(string name, string grade, double diameter)
        {
            // A relation already present is left as it is.
            Execute("INSERT OR IGNORE INTO StudRelations (Standard, Grade, Diameter) VALUES (?, ?, ?)", name, grade, diameter);
        }

        /// <summary>A filter on the bolt settings: the standard, and the grade and diameter where given ("" and -1 for any).</summary>
        public string GetSetBoltsFilterCriteria(string standard, string grade, double diameter)
        {
            // ("M", "", -1) gives [Standard] = 'M'; ("M", "4.6", 12) adds AND [Grade] = '4.6' AND
            // [Diameter] = 12. A diameter of 0 is still filtered on, since only negatives mean
            // any.
            string filter = TextEquals("Standard", standard);
            if (!string.IsNullOrEmpty(grade))
                filter += " AND " + TextEquals("Grade", grade);
            if (diameter >= 0)
                filter += " AND " + NumberEquals("Diameter", diameter);
            return filter;
        }

        public string GetSetOfBoltsFilterCriteria(string standard, string grade, double diameter, string source)
        {
            string filter = GetSetBoltsFilterCriteria(standard, grade, diameter);
            if (!string.IsNullOrEmpty(source))
                filter += " AND " + TextEquals("Source", source);
            return filter;
        }

        public string GetSetBoltsSortColumn()
        {
            // A DataView sort expression, shortest length first.
            return "Length ASC";
        }

        /// <summary>The columns the bolt length grid shows, with the prompt keys of their headers.</summary>
        public ArrayList GetSetBoltsColumns(out ArrayList promptKeys)
        {
            // The two lists run in parallel: promptKeys[i] is the header prompt of column i.
            promptKeys = new ArrayList { "IDS_SS_COL_LENGTH", "IDS_SS_COL_WEIGHT" };
            return new ArrayList { "Length", "Weight" };
        }

        public void GetStudSetBoltsRowValues(DataRow row, out string standard, out string grade, out double diameter,
            out double across, out double along, out int corners, out string source)
        {
            standard = Str(row, "Standard");
            grade = Str(row, "Grade");
            diameter = Dbl(row, "Diameter");
            // ABolt is returned as across and BBolt as along.
            across = Dbl(row, "ABolt");
            along = Dbl(row, "BBolt");
            corners = Int(row, "Corners");
            source = Str(row, "Source");
        }

        /// <summary>The distances from the nut of the first settings row of a stud (0 where there is none).</summary>
        public void GetSetBoltsParameters(string standard, string grade, double diameter, out double aToBolt, out double bToBolt, out int corners)
        {
            aToBolt = bToBolt = 0;
            corners = 0;
            // No sort is applied, so with several matches the first row in table order is used.
            DataRow[] rows = ReadTable(StudSetBolts).Select(GetSetBoltsFilterCriteria(standard, grade, diameter));
            if (rows.Length > 0)
            {
                aToBolt = Dbl(rows[0], "ABolt");
                bToBolt = Dbl(rows[0], "BBolt");
                corners = Int(rows[0], "Corners");
            }
        }

        /// <summary>Stamps a bolt settings row (in display units) with its stud, grade, diameter and geometry.</summary>
        public void ModifySetBoltsStudRow(DataRow row, string standard, string grade, double diameter, double aToBolt, double bToBolt,
            int corners, string author, string source, UnitsSet distance)
        {
            Unit length = distance.GetUnit(Unit.eUnitType.LENGTH);
            row["Standard"] = standard;
            row["Grade"] = grade;
            row["Diameter"] = diameter;
            // The values are multiplied by the LENGTH unit's Factor; 5 with a factor of 25.4
            // stores 127.
            row["ABolt"] = aToBolt * length.Factor;
            row["BBolt"] = bToBolt * length.Factor;
            row["Corners"] = corners;
            row["Source"] = source;
            // An empty author leaves the row's existing author as it is.
            if (!string.IsNullOrEmpty(author))
                row["Author"] = author;
        }

        public void CopySetBoltsRow(DataRow target, DataRow source)
        {
            // ID is skipped so the target keeps its own key, and only the columns both tables
            // share are copied.
            foreach (DataColumn column in source.Table.Columns)
                if (column.ColumnName != "ID" && target.Table.Columns.Contains(column.ColumnName))
                    target[column.ColumnName] = source[column];
        }

        public void ModifyBoltStandard(DataRow row, string standard)
        {
            row["Standard"] = standard;
        }

        /// <summary>
        /// The length-type columns scaled by the distance factor; Weight is scaled by its own
        /// factor.
        /// </summary>
        private static readonly string[] s_lengthColumns = { "Length", "ABolt", "BBolt" };

        /// <summary>The bolt settings with lengths and weights shown in the given units.</summary>
        public DataTable GetConvertedSetBoltsTable(UnitsSet distance, UnitsSet weight)
        {
            DataTable table = GetSetBoltsTable();
            double lengthFactor = distance.GetUnit(Unit.eUnitType.LENGTH).Factor;
            double weightFactor = weight.GetUnit(Unit.eUnitType.FORCE).Factor;
            foreach (DataRow row in table.Rows)
            {
                foreach (string column in s_lengthColumns)
                    if (row[column] != DBNull.Value)
                        row[column] = Convert.ToDouble(row[column]) * lengthFactor;
                if (row["Weight"] != DBNull.Value)
                    row["Weight"] = Convert.ToDouble(row["Weight"]) * weightFactor;
            }
            // Accepting the changes marks the scaling as the starting state, so
            // ConvertSetBoltsTableRows later sees only the user's edits as changed rows.
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Carries the edits of the converted table (display units) over to the settings table (base units): changed
        /// rows by their ID, new rows added, deleted rows deleted.
        /// </summary>
        public void ConvertSetBoltsTableRows(DataTable converted, DataTable settings, UnitsSet distance, UnitsSet weight)
        {
            double lengthFactor = distance.GetUnit(Unit.eUnitType.LENGTH).Factor;
            double weightFactor = weight.GetUnit(Unit.eUnitType.FORCE).Factor;
            foreach (DataRow row in converted.Rows)
            {
                // Rows left unchanged since GetConvertedSetBoltsTable are skipped, so untouched
                // rows are never rewritten.
                if (row.RowState == DataRowState.Unchanged)
                    continue;
                if (row.RowState == DataRowState.Deleted)
                {
                    // A deleted row's current values can't be read, so its ID comes from the
                    // Original version.
                    object id = row["ID", DataRowVersion.Original];
                    foreach (DataRow target in settings.Select("[ID] = " + Convert.ToInt64(id)))
                        target.Delete();
                    continue;
                }
                // A row with no ID, or whose ID isn't in the settings, becomes a new settings row.
                DataRow found = row["ID"] == DBNull.Value ? null : settings.Select("[ID] = " + Convert.ToInt64(row["ID"])).FirstOrDefault();
                DataRow dest = found ?? settings.NewRow();
                foreach (DataColumn column in converted.Columns)
                {
                    if (column.ColumnName == "ID" || !settings.Columns.Contains(column.ColumnName))
                        continue;
                    object value = row[column];
                    // This reverses the display scaling: 127 with a length factor of 25.4 goes
                    // back as 5.
                    if (value != DBNull.Value && Array.IndexOf(s_lengthColumns, column.ColumnName) >= 0)
                        value = Convert.ToDouble(value) / lengthFactor;
                    else if (value != DBNull.Value && column.ColumnName == "Weight")
                        value = Convert.ToDouble(value) / weightFactor;
                    dest[column.ColumnName] = value;
                }
                // Found rows were edited in place; only new ones need adding.
                if (found == null)
                    settings.Rows.Add(dest);
            }
            // Accepting the changes drops the deleted rows and clears the change marks, so a
            // second call doesn't apply the same edits again.
            converted.AcceptChanges();
        }

        /// <summary>The grades that occur in the given settings rows.</summary>
        public DataTable GetFilteredStudGrades(DataTable settings)
        {
            // The distinct grades used by the given rows; only grade rows among them are kept.
            var grades = new HashSet<string>(settings.Rows.Cast<DataRow>().Select(r => Str(r, "Grade")));
            DataTable result = ReadTable("StudGrades").Clone();
            foreach (DataRow row in ReadTable("StudGrades").Rows)
                if (grades.Contains(Str(row, "Grade")))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>The diameters that occur in the given settings rows.</summary>
        public DataTable GetFilteredStudDiameters(DataTable settings)
        {
            // Diameters are matched by exact double equality, so 12.0 matches 12 but not
            // 12.000001.
            var diameters = new HashSet<double>(settings.Rows.Cast<DataRow>().Select(r => Dbl(r, "Diameter")));
            DataTable result = ReadTable("StudDiameters").Clone();
            foreach (DataRow row in ReadTable("StudDiameters").Rows)
                if (diameters.Contains(Dbl(row, "Diameter")))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>
        /// The order in which ImportStudEditorStuds copies the tables.
        /// </summary>
        private static readonly string[] s_studTables = { "StudStandards", "StudGrades", "StudDiameters", "StudDiameterParameters", "StudSources", "StudRelations", StudSetBolts };

        /// <summary>
        /// Writes a stud standard's tables to an export database file (made where it doesn't exist): the standard,
        /// its bolt settings (only the grade and diameter given, where given: "" and a diameter of 0 or less for
        /// all), and the grades, diameters, diameter parameters and sources those use. Rows already in the file
        /// are replaced.
        /// </summary>
        public void ExportStudEditorStuds(string fileName, string standard, string grade, double diameter)
        {
            DataTable settings = ReadTable(StudSetBolts);
            // A diameter of 0 or less becomes -1, which leaves the diameter out of the filter; an
            // empty grade leaves the grade out too.
            DataRow[] bolts = settings.Select(GetSetBoltsFilterCriteria(standard, grade, diameter > 0 ? diameter : -1));
            // The grades, diameters and sources used by the exported bolt settings decide which
            // rows of the related tables go with them.
            var grades = new HashSet<string>(bolts.Select(r => Str(r, "Grade")));
            var diameters = new HashSet<double>(bolts.Select(r => Dbl(r, "Diameter")));
            var sources = new HashSet<string>(bolts.Select(r => Str(r, "Source")));
            using (OdbcConnection file = OpenFile(fileName))
            {
                // CREATE TABLE IF NOT EXISTS keeps tables already in the file, so exporting into
                // an existing file adds to it.
                CreateStudTables(file);
                // Write takes the target table from each row's table name here, as no name is
                // passed.
                Write(file, ReadTable("StudStandards").Select(TextEquals("Name", standard)));
                Write(file, bolts);
                Write(file, ReadTable("StudGrades").Rows.Cast<DataRow>().Where(r => grades.Contains(Str(r, "Grade"))));
                Write(file, ReadTable("StudDiameters").Rows.Cast<DataRow>().Where(r => diameters.Contains(Dbl(r, "Diameter"))));
                Write(file, ReadTable("StudDiameterParameters").Rows.Cast<DataRow>().Where(r => diameters.Contains(Dbl(r, "Diameter"))));
                Write(file, ReadTable("StudSources").Rows.Cast<DataRow>().Where(r => sources.Contains(Str(r, "Name"))));
                // Only the relations of this standard whose grade and diameter both occur among
                // the exported bolts are written.
                Write(file, ReadTable("StudRelations").Rows.Cast<DataRow>().Where(r => Str(r, "Standard") == standard
                    && grades.Contains(Str(r, "Grade")) && diameters.Contains(Dbl(r, "Diameter"))));
            }
        }

        /// <summary>Reads every stud table of an export file into this database; rows of the same key are replaced.</summary>
        public void ImportStudEditorStuds(string fileName)
        {
            using (OdbcConnection file = OpenFile(fileName))
            using (OdbcConnection db = OpenConnection())
            {
                foreach (string table in s_studTables)
                {
                    var rows = new DataTable(table);
                    // Each table is read from the file under its own name, then written to the
                    // database under that same name.
                    using (var adapter = new OdbcDataAdapter("SELECT * FROM " + TableWriter.Quote(table), file))
                        adapter.Fill(rows);
                    Write(db, rows.Rows.Cast<DataRow>(), table);
                }
            }
            // Runs after the writes, once both connections have been closed.
            ResetCache();
        }

        /// <summary>The export file, a database of its own reached through the SQLite ODBC driver.</summary>
        public static string ExportConnectionString(string fileName)
        {
            return "Driver=SQLite3;Database=" + fileName;
        }

        private static OdbcConnection OpenFile(string fileName)
        {
            var connection = new OdbcConnection(ExportConnectionString(fileName));
            connection.Open();
            return connection;
        }

        private static void CreateStudTables(OdbcConnection file)
        {
            string[] ddl =
            {
                "CREATE TABLE IF NOT EXISTS StudStandards (Name TEXT PRIMARY KEY, Author TEXT)",
                "CREATE TABLE IF NOT EXISTS StudGrades (Grade TEXT PRIMARY KEY, Author TEXT)",
                "CREATE TABLE IF NOT EXISTS StudDiameters (Diameter REAL PRIMARY KEY, DisplayDiameter TEXT)",
                "CREATE TABLE IF NOT EXISTS StudDiameterParameters (Diameter REAL, Increment REAL, Along REAL, Across REAL, PRIMARY KEY (Diameter, Increment))",
                "CREATE TABLE IF NOT EXISTS StudSources (Name TEXT PRIMARY KEY, Description TEXT)",
                "CREATE TABLE IF NOT EXISTS StudRelations (Standard TEXT, Grade TEXT, Diameter REAL, PRIMARY KEY (Standard, Grade, Diameter))",
                "CREATE TABLE IF NOT EXISTS StudSetBolts (ID INTEGER PRIMARY KEY, Standard TEXT, Grade TEXT, Diameter REAL, Length REAL, Weight REAL, ABolt REAL, BBolt REAL, Corners INTEGER, Source TEXT, Author TEXT)"
            };
            foreach (string sql in ddl)
                using (var command = new OdbcCommand(sql, file))
                    command.ExecuteNonQuery();
        }

        private static void Write(OdbcConnection connection, IEnumerable<DataRow> rows, string tableName = null)
        {
            foreach (DataRow row in rows)
            {
                DataColumn[] columns = row.Table.Columns.Cast<DataColumn>().ToArray();
                // One statement per row, listing every column of the row's table with a ?
                // placeholder each; for example, a two-column Authors row gives INSERT OR REPLACE
                // INTO ... (..., ...) VALUES (?, ?).
                string sql = "INSERT OR REPLACE INTO " + TableWriter.Quote(tableName ?? row.Table.TableName) + " (" +
                    string.Join(", ", columns.Select(c => TableWriter.Quote(c.ColumnName))) + ") VALUES (" +
                    string.Join(", ", columns.Select(c => "?")) + ")";
                using (var command = new OdbcCommand(sql, connection))
                {
                    // ODBC binds placeholders by position, so parameters are added in the same
                    // column order as the statement lists them.
                    foreach (DataColumn column in columns)
                        command.Parameters.AddWithValue("?", row[column]);
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Object properties

        public DataTable GetMaterialTable() { return Copy("Material"); }
        public DataTable GetCoatingTable() { return Copy("Coating"); }
        public DataTable GetModelRoleTable() { return Copy("ModelRole"); }
        public DataTable GetBoltsCoatingTable() { return Copy("BoltsCoating"); }
        public DataTable GetNotesTable() { return Copy("Notes"); }
        public DataTable GetTextsTable() { return Copy("Texts"); }

        /// <summary>
        /// The column names the caller's list controls use for the value and the text of each
        /// property table.
        /// </summary>
        public void GetMaterialCols(out string id, out string name) { id = "ID"; name = "Name"; }
        public void GetCoatingCols(out string id, out string name) { id = "ID"; name = "Name"; }
        public void GetModelRoleCols(out string id, out string name) { id = "ID"; name = "Name"; }
        public void GetBoltsCoatingCols(out string id, out string name) { id = "ID"; name = "Name"; }
        public void GetNotesCols(out string name, out string description) { name = "Name"; description = "Description"; }
        public void GetTextsCols(out string name, out string description) { name = "Name"; description = "Description"; }

        public DataTable getMaterialGroups(out string id, out string name)
        {
            id = "ID";
            name = "Name";
            return Copy("MaterialGroups");
        }

        public DataTable getModelRoleGroups(out string id, out string name)
        {
            id = "ID";
            name = "Name";
            return Copy("ModelRoleGroups");
        }

        /// <summary>
        /// All values but the group come back as strings, empty where the column is missing or
        /// null.
        /// </summary>
        public void GetMaterialRowValues(DataRow row, out string id, out string name, out int group, out string density, out string remark,
            out string drawing, out string fy, out string fu, out string e)
        {
            id = Str(row, "ID");
            name = Str(row, "Name");
            group = Int(row, "MatGroup");
            density = Str(row, "Density");
            remark = Str(row, "Remark");
            drawing = Str(row, "Drawing");
            fy = Str(row, "Fy");
            fu = Str(row, "Fu");
            e = Str(row, "E");
        }

        public void GetCoatingRowValues(DataRow row, out string id, out string name, out string drawing)
        {
            id = Str(row, "ID");
            name = Str(row, "Name");
            drawing = Str(row, "Drawing");
        }

        public void GetModelRoleRowValues(DataRow row, out string id, out string name, out int group)
        {
            id = Str(row, "ID");
            name = Str(row, "Name");
            group = Int(row, "RoleGroup");
        }

        public void GetBoltsCoatingRowValues(DataRow row, out string id, out string name)
        {
            id = Str(row, "ID");
            name = Str(row, "Name");
        }

        public void GetNotesRowValues(DataRow row, out string name, out string description)
        {
            name = Str(row, "Name");
            description = Str(row, "Description");
        }

        public void GetTextsRowValues(DataRow row, out string name, out string description)
        {
            name = Str(row, "Name");
            description = Str(row, "Description");
        }

        public void ChangeMaterialEntry(string key, string name, int group, string density, string remark, string author,
            string drawing, string fy, string fu, string e)
        {
            // The parameters follow the placeholders in order, with the key last for the WHERE
            // clause.
            Execute("UPDATE Material SET Name = ?, MatGroup = ?, Density = ?, Remark = ?, Author = ?, Drawing = ?, Fy = ?, Fu = ?, E = ? WHERE ID = ?",
                name, group, density, remark, author, drawing, fy, fu, e, key);
        }

        public void ChangeCoatingEntry(string key, string name, string author, string drawing)
        {
            Execute("UPDATE Coating SET Name = ?, Author = ?, Drawing = ? WHERE ID = ?", name, author, drawing, key);
        }

        public void ChangeModelRoleEntry(string key, string name, string author, int group)
        {
            Execute("UPDATE ModelRole SET Name = ?, Author = ?, RoleGroup = ? WHERE ID = ?", name, author, group, key);
        }

        public void ChangeBoltsCoatingEntry(string key, string name, string author)
        {
            Execute("UPDATE BoltsCoating SET Name = ?, Author = ? WHERE ID = ?", name, author, key);
        }

        public void ChangeNotesEntry(string name, string description)
        {
            // Notes are matched by name, so a name can't be changed here.
            Execute("UPDATE Notes SET Description = ? WHERE Name = ?", description, name);
        }

        public void ChangeTextsEntry(string name, string description)
        {
            Execute("UPDATE Texts SET Description = ? WHERE Name = ?", description, name);
        }

        #endregion

        #region Washer and nut sets

        /// <summary>The set kinds (washers, nuts).</summary>
        public DataTable getWashersNutTypeTable(out string valueColumn, out string displayColumn)
        {
            valueColumn = "ID";
            displayColumn = "Name";
            return Copy("SetNutsBoltsTypes");
        }

        /// <summary>The washers or nuts of one set kind.</summary>
        public DataTable getWashersOrNutTable(int type, out string displayColumn, out string valueColumn)
        {
            displayColumn = "Name";
            // Items are both shown and selected by their name.
            valueColumn = "Name";
            return Filtered("SetNutsBoltsItems", "[TypeID] = " + type);
        }

        public DataTable getDiameters(out string valueColumn, out string displayColumn)
        {
            valueColumn = displayColumn = "Diameter";
            return Copy("StudDiameters");
        }

        public DataTable GetSetNutsBoltsTable() { return Copy("SetNutsBolts"); }

        /// <summary>The grades the set holds for an item.</summary>
        public DataTable GetSetNutsBoltsGradeCol(string item, int type, out string gradeColumn)
        {
            gradeColumn = "Grade";
            // ToTable(true, column) keeps only that one column with duplicate values removed.
            return Distinct(Filtered("SetNutsBolts", TextEquals("Item", item) + " AND [TypeID] = " + type), gradeColumn);
        }

        /// <summary>The diameters the set holds for an item and grade.</summary>
        public DataTable GetSetNutsBoltsDiamCol(string item, int type, string grade, out string diameterColumn)
        {
            diameterColumn = "Diameter";
            return Distinct(Filtered("SetNutsBolts", TextEquals("Item", item) + " AND [TypeID] = " + type + " AND " + TextEquals("Grade", grade)), diameterColumn);
        }

        private static DataTable Distinct(DataTable table, string column)
        {
            return table.DefaultView.ToTable(true, column);
        }

        #endregion

        #region Preferred sizes lists

        /// <summary>All rows of a table, with its key, description and sort columns.</summary>
        public DataTable getSelectionFromTable(string tableName, string keyColumn, string describeColumn, string sortColumn)
        {
            DataTable table = Copy(tableName);
            // A sort column that the table lacks is ignored rather than raising an error.
            if (!string.IsNullOrEmpty(sortColumn) && table.Columns.Contains(sortColumn))
                table.DefaultView.Sort = sortColumn + " ASC";
            // ToTable returns the rows in the view's sorted order.
            return table.DefaultView.ToTable();
        }

        /// <summary>The rows of a table whose key is among the selected items (selection[itemsKeyColumn]).</summary>
        public DataTable getSelectionForPSList(DataTable selection, string itemsKeyColumn, string tableName, string keyColumn,
            string describeColumn, string sortColumn)
        {
            // Keys are compared as strings, so a selection key "12" matches a table key 12.
            var keys = new HashSet<string>(selection.Rows.Cast<DataRow>().Select(r => Str(r, itemsKeyColumn)));
            DataTable all = getSelectionFromTable(tableName, keyColumn, describeColumn, sortColumn);
            DataTable result = all.Clone();
            foreach (DataRow row in all.Rows)
                if (keys.Contains(Str(row, keyColumn)))
                    result.ImportRow(row);
            return result;
        }

        /// <summary>The countries that are in use (their IDs listed in usedCountries, comma separated), with the country ID and name columns.</summary>
        public DataTable getFilteredCountryTableForPS(DataTable fullCountries, string usedCountries, out string idColumn, out string nameColumn)
        {
            idColumn = "ID";
            nameColumn = "Name";
            // "1, 3" gives the IDs "1" and "3"; a null list gives only an empty ID.
            var used = new HashSet<string>((usedCountries ?? string.Empty).Split(',').Select(s => s.Trim()));
            DataTable result = fullCountries.Clone();
            foreach (DataRow row in fullCountries.Rows)
                if (used.Contains(Str(row, "ID")))
                    result.ImportRow(row);
            return result;
        }

        #endregion

        /// <summary>
        /// The names of the ways objects linked to a work plane follow it when it moves, in the order of their
        /// numbers (table WorkingPlaneLinkMethods: ID, Name): 0 along the WCS Z axis, 1 in the WCS XOY plane.
        /// </summary>
        public void GetWorkingPlaneLinkMethods(out List<string> methods)
        {
            methods = new List<string>();
            // Ordering by ID makes each name's list position equal its number.
            DataTable table = Query("SELECT Name FROM WorkingPlaneLinkMethods ORDER BY ID");
            foreach (DataRow row in table.Rows)
                methods.Add(Convert.ToString(row[0]));
        }

        /// <summary>
        /// DBNull reads as 0.
        /// </summary>
        private static double D(object o) { return o == DBNull.Value ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture); }

        /// <summary>Fills the run name, ultimate and yield strength and elastic modulus of the named material (N/mm2).</summary>
        public void readMaterialEfforts(string name, ref string runName, ref double fu, ref double fy, ref double e)
        {
            DataTable t = Query("SELECT [RunName], [Fu], [Fy], [E] FROM Materials WHERE [Name] = ? OR [RunName] = ?", name, name);
            // With no matching material, the ref values keep what the caller passed in.
            if (t.Rows.Count == 0) return;
            runName = Convert.ToString(t.Rows[0][0]);
            fu = D(t.Rows[0][1]); fy = D(t.Rows[0][2]); e = D(t.Rows[0][3]);
        }

        private DataRow Bolt(string standard, double diameter)
        {
            // The diameter matches within 0.01; when the standard has no such bolt, the second
            // query takes any standard's bolt of that diameter.
            DataTable t = Query("SELECT [HeadHeight], [NutHeight], [WasherThickness], [HeadWidth], [NutWidth] FROM BoltDimensions WHERE [Standard] = ? AND abs([Diameter] - ?) < 0.01", standard ?? "", diameter);
            if (t.Rows.Count == 0)
                t = Query("SELECT [HeadHeight], [NutHeight], [WasherThickness], [HeadWidth], [NutWidth] FROM BoltDimensions WHERE abs([Diameter] - ?) < 0.01", diameter);
            // The first matching row is used; null when no standard has the diameter.
            return t.Rows.Count == 0 ? null : t.Rows[0];
        }

        /// <summary>The head height, nut height and washer thickness of the bolt.</summary>
        public void getBoltThicknesses(string standard, string material, double diameter, out double head, out double nut, out double washer)
        {
            DataRow r = Bolt(standard, diameter);
            // With no matching bolt, all three come back as 0.
            head = r == null ? 0 : D(r[0]); nut = r == null ? 0 : D(r[1]); washer = r == null ? 0 : D(r[2]);
        }

        /// <summary>
        /// Column 3 of the bolt query, the head width; 0 when no bolt matches.
        /// </summary>
        public double getBoltHeadWidth(string standard, string material, double diameter) { DataRow r = Bolt(standard, diameter); return r == null ? 0 : D(r[3]); }

        /// <summary>
        /// Column 4 of the bolt query, the nut width; 0 when no bolt matches.
        /// </summary>
        public double getNutHeadWidth(string standard, string material, double diameter) { DataRow r = Bolt(standard, diameter); return r == null ? 0 : D(r[4]); }
    }
}
