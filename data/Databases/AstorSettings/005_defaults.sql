-- Default values of the product's settings, by name (AstorSettings.GetDefaultDouble). Lengths are in mm.
CREATE TABLE IF NOT EXISTS Defaults (Name TEXT PRIMARY KEY, Value TEXT);
INSERT OR REPLACE INTO Defaults (Name, Value) VALUES ('C0_LevelHeight', '3000');
