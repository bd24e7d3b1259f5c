-- The settings database's defaults as the manager's defaults editor reads them (part 003): the current values
-- (Default_INT, Default_DBL, Default_STR), their groups, and the named profiles (DefaultsProfiles; each profile
-- keeps its copies as Default_INT_<name> and so on, made by the editor).
CREATE TABLE IF NOT EXISTS Default_INT (Key TEXT PRIMARY KEY, Value INTEGER, Short TEXT, Long TEXT, Tab TEXT, TypeValue INTEGER, UnitValueType INTEGER, KeyGroupAssignment INTEGER, GeneralBitmap INTEGER, Hidden INTEGER, Type TEXT, GroupId INTEGER, Name TEXT);
CREATE TABLE IF NOT EXISTS Default_DBL (Key TEXT PRIMARY KEY, Value REAL, Short TEXT, Long TEXT, Tab TEXT, TypeValue INTEGER, UnitValueType INTEGER, KeyGroupAssignment INTEGER, GeneralBitmap INTEGER, Hidden INTEGER, Type TEXT, GroupId INTEGER, Name TEXT);
CREATE TABLE IF NOT EXISTS Default_STR (Key TEXT PRIMARY KEY, Value TEXT, Short TEXT, Long TEXT, Tab TEXT, TypeValue INTEGER, UnitValueType INTEGER, KeyGroupAssignment INTEGER, GeneralBitmap INTEGER, Hidden INTEGER, Type TEXT, GroupId INTEGER, Name TEXT);
CREATE TABLE IF NOT EXISTS Default_Groups (KodGroup INTEGER PRIMARY KEY, GroupName TEXT, Hidden INTEGER);
CREATE TABLE IF NOT EXISTS Default_SubGroups (Key INTEGER PRIMARY KEY, SubGroupName TEXT);
CREATE TABLE IF NOT EXISTS Default_GroupAssignment (KeyGroupAssignment INTEGER PRIMARY KEY, KodGroup INTEGER, CodeSubGroup INTEGER);
CREATE TABLE IF NOT EXISTS Default_Bitmaps (Key INTEGER PRIMARY KEY, RunName TEXT);
CREATE TABLE IF NOT EXISTS DefaultsProfiles (Name TEXT PRIMARY KEY, IsCurrent INTEGER NOT NULL DEFAULT 0);

INSERT OR IGNORE INTO Default_Groups VALUES (1, 'General', 0), (2, 'Drawing', 0);
INSERT OR IGNORE INTO Default_SubGroups VALUES (1, 'Owner'), (2, 'Dimensions'), (3, 'Layout');
INSERT OR IGNORE INTO Default_GroupAssignment VALUES (1, 1, 1), (2, 2, 2), (3, 2, 3);
INSERT OR IGNORE INTO Default_INT VALUES ('C40_DimensionArrowType', 1, 'Arrow type', 'The arrow type of dimension lines', 'Drawing', 0, 0, 2, 0, 0, 'INT', 0, NULL);
INSERT OR IGNORE INTO Default_INT VALUES ('C40_ColorOfAxes', 1, 'Colour of axes', 'The colour index of grid axes', 'Drawing', 2, 0, 3, 0, 0, 'INT', 0, NULL);
INSERT OR IGNORE INTO Default_DBL VALUES ('C40_DimensionTextHeight', 2.5, 'Dimension text height', 'The height of dimension texts', 'Drawing', 0, 1, 2, 0, 0, 'DBL', 0, NULL);
INSERT OR IGNORE INTO Default_DBL VALUES ('C40_ScaleFactor', 0.5, 'Scale factor', 'A pure factor', 'Drawing', 0, 8, 3, 0, 0, 'DBL', 0, NULL);
INSERT OR IGNORE INTO Default_STR VALUES ('ODBC_OwnerKey', 'DSC', 'Owner key', 'The author recorded with new entries', 'General', 0, 0, 1, 0, 0, 'STR', 0, NULL);
INSERT OR IGNORE INTO Default_STR VALUES ('ODBC_OwnerText', 'Default', 'Owner', 'The author''s name', 'General', 0, 0, 1, 0, 0, 'STR', 0, NULL);
INSERT OR IGNORE INTO Default_STR VALUES ('C40_LinetypeFilename', 'default.lin', 'Linetype file', 'The file the linetypes are read from', 'Drawing', 0, 0, 3, 0, 0, 'STR', 0, NULL);
INSERT OR IGNORE INTO DefaultsProfiles VALUES ('Default', 1);
