-- The user's add-in database as the manager reads it (part 003): preferred sizes and the user's own object properties.
CREATE TABLE IF NOT EXISTS PreferredSizesCountries (ID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS PreferredSizesProfiles (ID INTEGER PRIMARY KEY, Name TEXT, CountryID INTEGER, Selected INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS PreferredSizesItems (ID INTEGER PRIMARY KEY, TypeID INTEGER, CategoryID INTEGER, ProfileID INTEGER, TableID INTEGER, KeyValue TEXT, MasterTableID INTEGER, MasterKeyValue TEXT);
CREATE TABLE IF NOT EXISTS PreferredSizesCategories (ID INTEGER PRIMARY KEY, Position INTEGER, Name TEXT);
CREATE TABLE IF NOT EXISTS PreferredSizesCategoryAssignment (CategoryID INTEGER, Position INTEGER, GroupID INTEGER, Name TEXT, PRIMARY KEY (CategoryID, Position));
CREATE TABLE IF NOT EXISTS PreferredSizesGroups (GroupID INTEGER PRIMARY KEY, TableID INTEGER, SubCategoryName TEXT);
CREATE TABLE IF NOT EXISTS PreferredSizesTables (TableID INTEGER PRIMARY KEY, TableName TEXT, DatabaseName TEXT, KeyColumn TEXT, DescribeColumn TEXT, SortColumn TEXT, RelationTableID INTEGER, GroupByTableID INTEGER);
CREATE TABLE IF NOT EXISTS PreferredSizesTypes (TypeID INTEGER PRIMARY KEY, Name TEXT, TableID INTEGER, Role TEXT);
INSERT OR IGNORE INTO PreferredSizesCountries VALUES (1, 'International'), (2, 'United Kingdom');
INSERT OR IGNORE INTO PreferredSizesProfiles VALUES (1, 'Standard', 1, 1);
INSERT OR IGNORE INTO PreferredSizesCategories VALUES (1, 0, 'Sections'), (2, 1, 'Gratings');
INSERT OR IGNORE INTO PreferredSizesCategoryAssignment VALUES (1, 0, 21, 'Section classes'), (2, 0, 17, 'Standard gratings');
INSERT OR IGNORE INTO PreferredSizesGroups VALUES (21, 22, 'Section classes'), (17, 30, 'Standard gratings');
INSERT OR IGNORE INTO PreferredSizesTables VALUES (1, 'ProfileMasterTable', 'AstorProfiles', 'TypeName', 'RunName', 'RunName', 0, 1),
  (22, 'ProfileSubtypes', 'AstorProfiles', 'SubtypeName', 'Description', 'Description', 1, 1),
  (30, 'GratingStandardMaster', 'AstorGratings', 'ClassName', 'ClassRunName', 'ClassRunName', 0, 30);
INSERT OR IGNORE INTO PreferredSizesTypes VALUES (1, 'Sections', 1, 'Sections'), (21, 'Section groups', 22, 'SectionGroup'), (2, 'Section classes', 1, 'SectionClass'), (17, 'Standard gratings', 30, 'Gratings');
INSERT OR IGNORE INTO PreferredSizesItems VALUES (1, 21, 1, 1, 22, 'I', 0, '-'), (2, 1, 1, 1, 1, 'HEA', 0, '-'), (3, 17, 2, 1, 30, 'Standard', 0, '-');

CREATE TABLE IF NOT EXISTS Material (ID TEXT PRIMARY KEY, Name TEXT, MatGroup INTEGER, Density TEXT, Remark TEXT, Author TEXT, Drawing TEXT, Fy TEXT, Fu TEXT, E TEXT);
CREATE TABLE IF NOT EXISTS Coating (ID TEXT PRIMARY KEY, Name TEXT, Author TEXT, Drawing TEXT);
CREATE TABLE IF NOT EXISTS ModelRole (ID TEXT PRIMARY KEY, Name TEXT, Author TEXT, RoleGroup INTEGER);
CREATE TABLE IF NOT EXISTS BoltsCoating (ID TEXT PRIMARY KEY, Name TEXT, Author TEXT);
CREATE TABLE IF NOT EXISTS Notes (Name TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE IF NOT EXISTS Texts (Name TEXT PRIMARY KEY, Description TEXT);
