-- 006 (list generator): the profile type classes (for the saw-cut pictures).
CREATE TABLE IF NOT EXISTS ProfileTypeClassDefinition (TypeName TEXT PRIMARY KEY, Class TEXT);
INSERT OR REPLACE INTO ProfileTypeClassDefinition (TypeName, Class) VALUES ('HEA', 'I');
INSERT OR REPLACE INTO ProfileTypeClassDefinition (TypeName, Class) VALUES ('HEB', 'I');
INSERT OR REPLACE INTO ProfileTypeClassDefinition (TypeName, Class) VALUES ('IPE', 'I');
INSERT OR REPLACE INTO ProfileTypeClassDefinition (TypeName, Class) VALUES ('UPN', 'U');
INSERT OR REPLACE INTO ProfileTypeClassDefinition (TypeName, Class) VALUES ('L', 'L');
INSERT OR REPLACE INTO ProfileTypeClassDefinition (TypeName, Class) VALUES ('RHS', 'Box');
