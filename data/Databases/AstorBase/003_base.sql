-- The base database's tables that the manager's editors read and write (part 003).
CREATE TABLE IF NOT EXISTS Authors (OwnerKey TEXT PRIMARY KEY, OwnerText TEXT, CompanyText TEXT);
INSERT OR IGNORE INTO Authors VALUES ('DSC', 'Default', 'DSC');
INSERT OR IGNORE INTO Authors VALUES ('UK1', 'United Kingdom', 'UK1');

-- Units: Key (the unit's code, also its basis type), RunName (shown), Kind (1 length, 2 angle, 3 area,
-- 4 weight, 6 stress, 7 density, 8 volume), Factor (from the base unit: mm, degree, mm2, kg, N/mm2, kg/m3, mm3).
CREATE TABLE IF NOT EXISTS UnitsOfDistance (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfDistance VALUES (5, 'mm', 5, 1, 1.0), (6, 'cm', 6, 1, 0.1), (7, 'm', 7, 1, 0.001), (8, 'inch', 8, 1, 0.0393700787401575), (9, 'feet', 9, 1, 0.00328083989501312);
CREATE TABLE IF NOT EXISTS UnitsOfAngle (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfAngle VALUES (2006, 'Degree', 2006, 2, 1.0), (2007, 'Radian', 2007, 2, 0.0174532925199433), (2008, 'Grad', 2008, 2, 1.11111111111111);
CREATE TABLE IF NOT EXISTS UnitsOfArea (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfArea VALUES (3005, 'mm2', 3005, 3, 1.0), (3006, 'cm2', 3006, 3, 0.01), (3007, 'm2', 3007, 3, 0.000001);
CREATE TABLE IF NOT EXISTS UnitsOfAreaDistance (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfAreaDistance VALUES (5, 'mm', 5, 1, 1.0), (7, 'm', 7, 1, 0.001);
CREATE TABLE IF NOT EXISTS UnitsOfWeight (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfWeight VALUES (1009, 'kg', 1009, 4, 1.0), (1010, 't', 1010, 4, 0.001), (1011, 'lb', 1011, 4, 2.20462262184878);
CREATE TABLE IF NOT EXISTS UnitsOfWeightDistance (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfWeightDistance VALUES (5, 'mm', 5, 1, 1.0), (7, 'm', 7, 1, 0.001);
CREATE TABLE IF NOT EXISTS UnitsOfStress (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfStress VALUES (6002, 'N/mm2', 6002, 6, 1.0), (6003, 'kN/cm2', 6003, 6, 0.1), (6004, 'ksi', 6004, 6, 0.145037737730209);
CREATE TABLE IF NOT EXISTS UnitsOfDensity (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfDensity VALUES (7001, 'kg/m3', 7001, 7, 1.0), (7002, 't/m3', 7002, 7, 0.001), (7003, 'lb/ft3', 7003, 7, 0.0624279605761446);
CREATE TABLE IF NOT EXISTS UnitsOfVolume (Key INTEGER PRIMARY KEY, RunName TEXT, BasisType INTEGER, Kind INTEGER, Factor REAL);
INSERT OR IGNORE INTO UnitsOfVolume VALUES (8001, 'mm3', 8001, 8, 1.0), (8002, 'cm3', 8002, 8, 0.001), (8003, 'm3', 8003, 8, 0.000000001);
-- Display formats per kind of quantity, and the precisions per format (FormatKey 0: for any).
CREATE TABLE IF NOT EXISTS UnitsType (Key INTEGER PRIMARY KEY, RunName TEXT, Kind INTEGER);
INSERT OR IGNORE INTO UnitsType VALUES (1, 'Decimal', 1), (2, 'Engineering', 1), (3, 'Architectural', 1), (31, 'Decimal', 3), (32, 'Scientific', 3), (81, 'Decimal', 8), (82, 'Scientific', 8);
CREATE TABLE IF NOT EXISTS UnitsPrecision (Key INTEGER PRIMARY KEY, RunName TEXT, FormatKey INTEGER);
INSERT OR IGNORE INTO UnitsPrecision VALUES (100, '0', 1), (101, '0.0', 1), (102, '0.00', 1), (103, '0.000', 1), (111, '1/16', 3), (112, '1/32', 3),
  (131, '0.0', 31), (132, '0.00', 31), (181, '0.0', 81), (182, '0.00', 81), (200, '0', 2006), (201, '0.0', 2006), (202, '0.00', 2006),
  (600, '0', 6002), (601, '0.0', 6002), (700, '0', 7001), (701, '0.0', 7001), (900, '0', 0), (901, '0.0', 0), (902, '0.00', 0);

-- The stud editor: standards, grades, diameters (mm), diameter parameters, sources, the grades and diameters a
-- standard has (relations), and the bolt settings (lengths in mm, weights in kg).
CREATE TABLE IF NOT EXISTS StudStandards (Name TEXT PRIMARY KEY, Author TEXT);
CREATE TABLE IF NOT EXISTS StudGrades (Grade TEXT PRIMARY KEY, Author TEXT);
CREATE TABLE IF NOT EXISTS StudDiameters (Diameter REAL PRIMARY KEY, DisplayDiameter TEXT);
CREATE TABLE IF NOT EXISTS StudDiameterParameters (Diameter REAL, Increment REAL, Along REAL, Across REAL, PRIMARY KEY (Diameter, Increment));
CREATE TABLE IF NOT EXISTS StudSources (Name TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE IF NOT EXISTS StudRelations (Standard TEXT, Grade TEXT, Diameter REAL, PRIMARY KEY (Standard, Grade, Diameter));
CREATE TABLE IF NOT EXISTS StudSetBolts (ID INTEGER PRIMARY KEY, Standard TEXT, Grade TEXT, Diameter REAL, Length REAL, Weight REAL, ABolt REAL, BBolt REAL, Corners INTEGER, Source TEXT, Author TEXT);
INSERT OR IGNORE INTO StudStandards VALUES ('Headed stud', 'DSC');
INSERT OR IGNORE INTO StudGrades VALUES ('4.6', 'DSC'), ('St37-3K', 'DSC');
INSERT OR IGNORE INTO StudDiameters VALUES (16, 'M16'), (19, 'M19'), (22, 'M22');
INSERT OR IGNORE INTO StudDiameterParameters VALUES (16, 5, 32, 32), (19, 5, 38, 38), (22, 5, 44, 44);
INSERT OR IGNORE INTO StudSources VALUES ('Catalogue', 'Manufacturer catalogue');
INSERT OR IGNORE INTO StudRelations VALUES ('Headed stud', 'St37-3K', 19), ('Headed stud', 'St37-3K', 22);
INSERT OR IGNORE INTO StudSetBolts VALUES (1, 'Headed stud', 'St37-3K', 19, 75, 0.21, 10, 32, 0, 'Catalogue', 'DSC'),
  (2, 'Headed stud', 'St37-3K', 19, 100, 0.26, 10, 32, 0, 'Catalogue', 'DSC'),
  (3, 'Headed stud', 'St37-3K', 22, 100, 0.34, 10, 35, 0, 'Catalogue', 'DSC');

-- Object properties.
CREATE TABLE IF NOT EXISTS MaterialGroups (ID INTEGER PRIMARY KEY, Name TEXT);
INSERT OR IGNORE INTO MaterialGroups VALUES (1, 'Steel'), (2, 'Stainless steel');
CREATE TABLE IF NOT EXISTS Material (ID TEXT PRIMARY KEY, Name TEXT, MatGroup INTEGER, Density TEXT, Remark TEXT, Author TEXT, Drawing TEXT, Fy TEXT, Fu TEXT, E TEXT);
INSERT OR IGNORE INTO Material VALUES ('S235', 'S235', 1, '7.85e-9', '-', 'DSC', 'S235', '235', '360', '210000'), ('S355', 'S355', 1, '7.85e-9', '-', 'DSC', 'S355', '355', '510', '210000');
CREATE TABLE IF NOT EXISTS Coating (ID TEXT PRIMARY KEY, Name TEXT, Author TEXT, Drawing TEXT);
INSERT OR IGNORE INTO Coating VALUES ('Galvanized', 'Galvanized', 'DSC', 'galv.');
CREATE TABLE IF NOT EXISTS ModelRoleGroups (ID INTEGER PRIMARY KEY, Name TEXT);
INSERT OR IGNORE INTO ModelRoleGroups VALUES (0, 'Main members'), (1, 'Secondary members');
CREATE TABLE IF NOT EXISTS ModelRole (ID TEXT PRIMARY KEY, Name TEXT, Author TEXT, RoleGroup INTEGER);
INSERT OR IGNORE INTO ModelRole VALUES ('Beam', 'Beam', 'DSC', 0), ('Column', 'Column', 'DSC', 0), ('Purlin', 'Purlin', 'DSC', 1);
CREATE TABLE IF NOT EXISTS BoltsCoating (ID TEXT PRIMARY KEY, Name TEXT, Author TEXT);
INSERT OR IGNORE INTO BoltsCoating VALUES ('Black', 'Black', 'DSC'), ('Galvanized', 'Galvanized', 'DSC');
CREATE TABLE IF NOT EXISTS Notes (Name TEXT PRIMARY KEY, Description TEXT);
CREATE TABLE IF NOT EXISTS Texts (Name TEXT PRIMARY KEY, Description TEXT);

-- Washer and nut sets.
CREATE TABLE IF NOT EXISTS SetNutsBoltsTypes (ID INTEGER PRIMARY KEY, Name TEXT);
INSERT OR IGNORE INTO SetNutsBoltsTypes VALUES (1, 'Washers'), (2, 'Nuts');
CREATE TABLE IF NOT EXISTS SetNutsBoltsItems (TypeID INTEGER, Name TEXT, PRIMARY KEY (TypeID, Name));
INSERT OR IGNORE INTO SetNutsBoltsItems VALUES (1, 'Round washer'), (2, 'Hexagon nut');
CREATE TABLE IF NOT EXISTS SetNutsBolts (TypeID INTEGER, Item TEXT, Grade TEXT, Diameter REAL, PRIMARY KEY (TypeID, Item, Grade, Diameter));
INSERT OR IGNORE INTO SetNutsBolts VALUES (1, 'Round washer', '8.8', 16), (1, 'Round washer', '8.8', 20), (2, 'Hexagon nut', '8', 16);

-- The anchors the defaults refer to.
CREATE TABLE IF NOT EXISTS AnchorsName (ID INTEGER PRIMARY KEY, Standard TEXT, MaterialKey TEXT, Diameter REAL, SetName TEXT);
INSERT OR IGNORE INTO AnchorsName VALUES (1, 'Hook anchor', '4.6', 16, 'Default'), (2, 'Hook anchor', '4.6', 20, 'Default');

-- The bolts editor's table: bolt standards by grade, diameter and length (mm, kg).
CREATE TABLE IF NOT EXISTS BoltDefinitions (ID INTEGER PRIMARY KEY, Standard TEXT, Grade TEXT, Diameter REAL, Length REAL, Weight REAL, Author TEXT);
INSERT OR IGNORE INTO BoltDefinitions VALUES (1, 'ISO 4014', '8.8', 16, 60, 0.13, 'DSC'), (2, 'ISO 4014', '8.8', 20, 70, 0.24, 'DSC');
