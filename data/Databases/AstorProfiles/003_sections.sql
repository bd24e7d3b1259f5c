-- The sections database as the manager reads it (part 003): section groups, classes and one table per class.
CREATE TABLE IF NOT EXISTS ProfileSubtypes (SubtypeName TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE IF NOT EXISTS ProfileMasterTable (SubTypeName TEXT, TypeName TEXT PRIMARY KEY, RunName TEXT, TableName TEXT);
CREATE TABLE IF NOT EXISTS ProfileHEA (SectionName TEXT PRIMARY KEY, StandardName TEXT);
CREATE TABLE IF NOT EXISTS ProfileIPE (SectionName TEXT PRIMARY KEY, StandardName TEXT);
INSERT OR IGNORE INTO ProfileSubtypes VALUES ('I', 'I sections'), ('U', 'Channels');
INSERT OR IGNORE INTO ProfileMasterTable VALUES ('I', 'HEA', 'HEA (Euronorm)', 'ProfileHEA'), ('I', 'IPE', 'IPE (Euronorm)', 'ProfileIPE');
INSERT OR IGNORE INTO ProfileHEA VALUES ('HEA200', 'HEA 200'), ('HEA300', 'HEA 300');
INSERT OR IGNORE INTO ProfileIPE VALUES ('IPE200', 'IPE 200'), ('IPE300', 'IPE 300');
