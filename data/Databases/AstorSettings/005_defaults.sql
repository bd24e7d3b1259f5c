-- The default height of a new level, in mm (AstorSettings.GetDefaultDouble).
INSERT OR IGNORE INTO Default_DBL (Key, Value, Short, Long, Tab, Type, GroupId, Name) VALUES ('C0_LevelHeight', 3000, 'Level height', 'The height of a new level above the one below it', 'General', 'DBL', 0, 'LevelHeight');
