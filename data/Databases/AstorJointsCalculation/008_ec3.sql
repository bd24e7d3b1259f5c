-- 008 (joint design): EN 1993-1-8 and EN 1993-1-1 values, bolt data (EN 1993-1-8 Table 3.1, EN ISO 898-1), concrete
-- (EN 1992-1-1 Table 3.1), oversized holes (EN 1090-2 Table 11), the weld names of the reports, the joint-parameter
-- descriptions and the report pictures of each module.
CREATE TABLE IF NOT EXISTS PartialSafetyFactors (Name TEXT PRIMARY KEY, Value REAL);
CREATE TABLE IF NOT EXISTS WeldNames (ID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS FilletWeldCorrelation (Steel TEXT PRIMARY KEY, Beta REAL);
CREATE TABLE IF NOT EXISTS BoltGrades (Grade TEXT PRIMARY KEY, Fyb REAL, Fub REAL);
CREATE TABLE IF NOT EXISTS BoltTensileArea (Diameter REAL PRIMARY KEY, "As" REAL);
CREATE TABLE IF NOT EXISTS ImperfectionFactors (Curve TEXT PRIMARY KEY, Alpha REAL);
CREATE TABLE IF NOT EXISTS ConcreteClasses (Class TEXT PRIMARY KEY, Fck REAL, Ecm REAL);
CREATE TABLE IF NOT EXISTS OversizedHoles (Diameter REAL PRIMARY KEY, Hole REAL);
CREATE TABLE IF NOT EXISTS JointParametersDescription (Module TEXT, Position INTEGER, Description TEXT, Value TEXT, Type INTEGER, PRIMARY KEY (Module, Position));
CREATE TABLE IF NOT EXISTS JointDesignReportPictures (ModuleInternalName TEXT, ViewName TEXT, PRIMARY KEY (ModuleInternalName, ViewName));
INSERT OR REPLACE INTO PartialSafetyFactors VALUES ('gammaM0', 1.00), ('gammaM1', 1.00), ('gammaM2', 1.25), ('gammaM3', 1.25),
  ('gammaM3ser', 1.10), ('gammaM4', 1.00), ('gammaM5', 1.00), ('gammaM6ser', 1.00), ('gammaM7', 1.10), ('gammaMc', 1.50),
  ('gammaC', 1.50), ('gammaMb', 1.25), ('gammaMw', 1.25), ('gammaMp', 1.25), ('gammaMs', 1.25);
INSERT OR REPLACE INTO FilletWeldCorrelation VALUES ('S235', 0.80), ('S275', 0.85), ('S355', 0.90), ('S420', 1.00), ('S460', 1.00);
INSERT OR REPLACE INTO BoltGrades VALUES ('4.6', 240, 400), ('4.8', 320, 400), ('5.6', 300, 500), ('5.8', 400, 500),
  ('6.8', 480, 600), ('8.8', 640, 800), ('10.9', 900, 1000);
INSERT OR REPLACE INTO BoltTensileArea VALUES (12, 84.3), (14, 115), (16, 157), (18, 192), (20, 245), (22, 303), (24, 353),
  (27, 459), (30, 561), (33, 694), (36, 817);
INSERT OR REPLACE INTO ImperfectionFactors VALUES ('a0', 0.13), ('a', 0.21), ('b', 0.34), ('c', 0.49), ('d', 0.76);
INSERT OR REPLACE INTO ConcreteClasses VALUES ('C12/15', 12, 27000), ('C16/20', 16, 29000), ('C20/25', 20, 30000), ('C25/30', 25, 31000),
  ('C30/37', 30, 33000), ('C35/45', 35, 34000), ('C40/50', 40, 35000), ('C45/55', 45, 36000), ('C50/60', 50, 37000);
INSERT OR REPLACE INTO OversizedHoles VALUES (12, 15), (14, 17), (16, 20), (18, 22), (20, 24), (22, 26), (24, 30), (27, 35), (30, 38), (36, 44);
INSERT OR REPLACE INTO WeldNames VALUES (0, 'Weld on the column side'), (1, 'Web weld'), (2, 'Bottom flange weld'), (3, 'Top flange weld'),
  (4, 'Angle weld'), (5, 'Web weld'), (6, 'Weld on the main beam'), (7, 'Weld on the secondary beam'), (8, 'Weld of diagonal {0}'),
  (9, 'Gusset to column weld'), (10, 'Gusset to end plate weld'), (11, 'Bracing to gusset weld'), (12, 'Sandwich plate weld'),
  (13, 'Flange weld'), (14, 'Web weld'), (15, 'Weld on the main beam web'), (16, 'End plate weld'), (17, 'Top flange weld'),
  (18, 'Bottom flange weld'), (19, 'Top flange plate weld, first beam'), (20, 'Top flange plate weld, second beam'),
  (21, 'Bottom flange plate weld, first beam'), (22, 'Bottom flange plate weld, second beam'), (23, 'End plate to tube weld'),
  (24, 'Haunch flange weld'), (25, 'Haunch web weld'), (26, 'Top haunch flange to plate weld'), (27, 'Bottom haunch flange to plate weld'),
  (28, 'Top haunch web to flange weld'), (29, 'Bottom haunch web to flange weld'), (30, 'Top haunch web to plate weld'),
  (31, 'Bottom haunch web to plate weld'), (32, 'Top haunch web to beam weld'), (33, 'Bottom haunch web to beam weld');
-- What each module's report lists under "Joint parameters": the description, the joint parameters (arithmetic of
-- them is evaluated; each ends with two spaces, as the word reader stops short of the last characters) and how the value is shown (0 number, 1 distance, 2 angle, 3 weight, 4 area, 5 volume).
INSERT OR REPLACE INTO JointParametersDescription VALUES
  ('EC3BASEPLATE_NSAMODULE', 1, 'Base plate thickness:', 'BaseThickness  ', 1),
  ('EC3BASEPLATE_NSAMODULE', 2, 'Base plate length:', 'BaseLength  ', 1),
  ('EC3BASEPLATE_NSAMODULE', 3, 'Base plate width:', 'BaseWidth  ', 1),
  ('EC3BASEPLATE_NSAMODULE', 4, 'Number of anchors:', 'ColumnNumber * RowNumber  ', 0),
  ('EC3BASEPLATE_NSAMODULE', 5, 'Anchor diameter:', 'AnchorDiameter  ', 1),
  ('EC3MOMENTENDPLATE_NSAMODULE', 1, 'End plate thickness:', 'PlateThickness  ', 1),
  ('EC3MOMENTENDPLATE_NSAMODULE', 2, 'Bolt diameter:', 'BoltDiameter  ', 1),
  ('EC3SHEARPLATE_NSAMODULE', 1, 'Plate thickness:', 'PlateThickness  ', 1),
  ('EC3SHEARPLATE_NSAMODULE', 2, 'Number of bolts:', 'HorizNoBolts * Gr1NoLines  ', 0),
  ('EC3SHEARPLATE_NSAMODULE', 3, 'Bolt diameter:', 'BoltsDiameter  ', 1),
  ('EC3SINGLESIDEENDPLATE_NSAMODULE', 1, 'End plate thickness:', 'PlateThickness  ', 1),
  ('EC3SINGLEGUSSET_NSAMODULE', 1, 'Gusset thickness:', 'PlateThickness  ', 1);
-- Report wording that comes before the embedded resources' (Prompts): none here, the modules' own texts serve.
CREATE TABLE IF NOT EXISTS EC3_PRP ([Key] TEXT PRIMARY KEY, Text TEXT NOT NULL);
