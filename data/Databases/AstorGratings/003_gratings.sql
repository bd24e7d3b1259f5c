-- The gratings database as the manager reads it (part 003): grating classes and one table per class.
CREATE TABLE IF NOT EXISTS GratingStandardMaster (ClassName TEXT PRIMARY KEY, ClassRunName TEXT, TableName TEXT);
CREATE TABLE IF NOT EXISTS GratingVariableMaster (ClassName TEXT PRIMARY KEY, ClassRunName TEXT, TableName TEXT);
CREATE TABLE IF NOT EXISTS GratingsStandard (Name TEXT PRIMARY KEY, RunName TEXT);
INSERT OR IGNORE INTO GratingStandardMaster VALUES ('Standard', 'Standard gratings', 'GratingsStandard');
INSERT OR IGNORE INTO GratingsStandard VALUES ('G30-2', '30/2 mesh'), ('G33-3', '33/3 mesh');
