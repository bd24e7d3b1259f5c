-- 006 (list generator): the defaults it reads (strings and integers, by group and name).
-- The tables' shape is 003's (Key, the settings window's columns, GroupId and Name); 006 reads Key, or GroupId and Name.
CREATE TABLE IF NOT EXISTS Default_STR (Key TEXT PRIMARY KEY, Value TEXT, Short TEXT, Long TEXT, Tab TEXT, TypeValue INTEGER, UnitValueType INTEGER, KeyGroupAssignment INTEGER, GeneralBitmap INTEGER, Hidden INTEGER, Type TEXT, GroupId INTEGER, Name TEXT);
CREATE TABLE IF NOT EXISTS Default_INT (Key TEXT PRIMARY KEY, Value INTEGER, Short TEXT, Long TEXT, Tab TEXT, TypeValue INTEGER, UnitValueType INTEGER, KeyGroupAssignment INTEGER, GeneralBitmap INTEGER, Hidden INTEGER, Type TEXT, GroupId INTEGER, Name TEXT);
INSERT OR IGNORE INTO Default_STR (Key, GroupId, Name, Value) VALUES ('ODBC_OwnerKey', 0, 'ODBC_OwnerKey', 'USER');
INSERT OR IGNORE INTO Default_STR (Key, GroupId, Name, Value) VALUES ('DSTVDrawingNo', 0, 'DSTVDrawingNo', '%DrawingNo');
INSERT OR IGNORE INTO Default_STR (Key, GroupId, Name, Value) VALUES ('RunNameFirstPrefix', 0, 'RunNameFirstPrefix', '');
INSERT OR IGNORE INTO Default_STR (Key, GroupId, Name, Value) VALUES ('40_MainpartMarkSeparator', 40, 'MainpartMarkSeparator', '-');
INSERT OR IGNORE INTO Default_STR (Key, GroupId, Name, Value) VALUES ('300_TypeExtern', 300, 'TypeExtern', '');
INSERT OR IGNORE INTO Default_INT (Key, GroupId, Name, Value) VALUES ('BOMSuppressLastZeros', 0, 'BOMSuppressLastZeros', 1);
