-- 006 (list generator): the defaults it reads (strings and integers, by group and name).
CREATE TABLE IF NOT EXISTS Default_STR (GroupId INTEGER, Name TEXT, Value TEXT, PRIMARY KEY (GroupId, Name));
CREATE TABLE IF NOT EXISTS Default_INT (GroupId INTEGER, Name TEXT, Value INTEGER, PRIMARY KEY (GroupId, Name));
INSERT OR REPLACE INTO Default_STR (GroupId, Name, Value) VALUES (0, 'ODBC_OwnerKey', 'USER');
INSERT OR REPLACE INTO Default_STR (GroupId, Name, Value) VALUES (0, 'DSTVDrawingNo', '%DrawingNo');
INSERT OR REPLACE INTO Default_STR (GroupId, Name, Value) VALUES (0, 'RunNameFirstPrefix', '');
INSERT OR REPLACE INTO Default_STR (GroupId, Name, Value) VALUES (40, 'MainpartMarkSeparator', '-');
INSERT OR REPLACE INTO Default_STR (GroupId, Name, Value) VALUES (300, 'TypeExtern', '');
INSERT OR REPLACE INTO Default_INT (GroupId, Name, Value) VALUES (0, 'BOMSuppressLastZeros', 1);
