-- 009 (rule-joint base classes): the cold-rolled accessories tables the rules look sections up in.
-- UK_SPT_CR_Accessories columns by position: 0 key, 1 section class, 2 section name, 3 manufacturer,
-- 4 height, 5 thickness, 6 gauge-line count, 7-9 gauge lines, 10 rail, 11 purlin, 12 eaves (1 = usable as),
-- 13 standard key (into the struts and eaves-brace tables).
CREATE TABLE IF NOT EXISTS UK_SPT_CR_Accessories (
  ID INTEGER PRIMARY KEY, SectionClass TEXT, SectionName TEXT, Manufacturer TEXT,
  Height REAL, Thickness REAL, GaugeLines INTEGER, GaugeLine1 REAL, GaugeLine2 REAL, GaugeLine3 REAL,
  IsRail INTEGER, IsPurlin INTEGER, IsEaves INTEGER, StandardKEY TEXT);
INSERT OR REPLACE INTO UK_SPT_CR_Accessories VALUES
 (1, 'ZCR', 'Z14614', 'Northrail', 146, 1.4, 2, 45, 55, 0, 1, 1, 0, 'NR_Z145'),
 (2, 'ZCR', 'Z17016', 'Northrail', 170, 1.6, 2, 50, 70, 0, 1, 1, 0, 'NR_Z170'),
 (3, 'ZCR', 'Z20016', 'Northrail', 200, 1.6, 2, 55, 90, 0, 1, 1, 0, 'NR_Z200'),
 (4, 'ZCR', 'Z23218', 'Northrail', 232, 1.8, 2, 60, 112, 0, 1, 1, 0, 'NR_Z232'),
 (5, 'ZCR', 'Z30025', 'Northrail', 300, 2.5, 3, 60, 90, 90, 1, 1, 0, 'NR_Z300'),
 (6, 'CCR', 'C20018', 'Northrail', 200, 1.8, 2, 55, 90, 0, 0, 0, 1, 'NR_EB200'),
 (7, 'ZCR', 'Z20016', 'Southbeam', 200, 1.6, 2, 60, 80, 0, 1, 1, 0, 'SB_Z200');

-- Sections named by key: 1 section name, 2 section class.
CREATE TABLE IF NOT EXISTS UK_SPT_CR_Accessories_Sections (
  KEY TEXT PRIMARY KEY, SectionName TEXT, ClassName TEXT);
INSERT OR REPLACE INTO UK_SPT_CR_Accessories_Sections VALUES
 ('SEC_TUBE60', 'CHS 60.3x3.2', 'CHS'),
 ('SEC_TUBE76', 'CHS 76.1x3.2', 'CHS'),
 ('SEC_FL80', 'FL 80x6', 'FL'),
 ('SEC_FL100', 'FL 100x8', 'FL'),
 ('SEC_L80', 'L 80x60x6', 'L'),
 ('SEC_L100', 'L 100x75x8', 'L'),
 ('SEC_PP100', 'PL 100x3', 'PL');

-- Struts by standard key: 1 strut section, 2 cleat section (keys into the sections table), 3 CS rotation,
-- 4 end gap, 5 offset, 6 hole type, 7-8 holes in X / Y, 9 hole pitch in X, 10 cleat length, 11 cleat rotation,
-- 12 cleat reference axis, 13 cleat CS rotation, 14 point reference factor, 15 cleat offset, 16 bolt CS rotation,
-- 17-18 bolts in X / Y, 19 sag-bar position factor, 20 bolt diameter, 21 ridge cleat, 22 dropped cleat.
CREATE TABLE IF NOT EXISTS UK_SPT_CR_Accessories_Struts (
  KEY TEXT PRIMARY KEY, StrutSection TEXT, CleatSection TEXT, CSRotation REAL, EndGap REAL, Offset REAL,
  HoleType TEXT, HolesIn_X INTEGER, HolesIn_Y INTEGER, HolesPitch_X REAL, CleatLength REAL, CleatRotation REAL,
  CleatRefAxis INTEGER, CleatCSRotation REAL, PointRefFactor REAL, CleatOffset REAL, BoltCSRotation REAL,
  NumberOfBolts_X REAL, NumberOfBolts_Y REAL, SagBarPositionFac REAL, BoltDiameter REAL,
  RidgeCleatSection TEXT, DroppedCleatSection TEXT);
INSERT OR REPLACE INTO UK_SPT_CR_Accessories_Struts VALUES
 ('NR_Z145', 'SEC_TUBE60', 'SEC_FL80', 0, 10, 40, 'Round', 1, 2, 0, 120, 0, 1, 90, 0.5, 20, 0, 1, 2, 0.5, 12, 'SEC_L80', 'SEC_L80'),
 ('NR_Z170', 'SEC_TUBE60', 'SEC_FL80', 0, 10, 45, 'Round', 1, 2, 0, 140, 0, 1, 90, 0.5, 20, 0, 1, 2, 0.5, 12, 'SEC_L80', 'SEC_L80'),
 ('NR_Z200', 'SEC_TUBE76', 'SEC_FL100', 0, 12, 55, 'Round', 1, 2, 0, 160, 0, 1, 90, 0.5, 25, 0, 1, 2, 0.5, 16, 'SEC_L100', 'SEC_L80'),
 ('NR_Z232', 'SEC_TUBE76', 'SEC_FL100', 0, 12, 60, 'Round', 1, 2, 0, 180, 0, 1, 90, 0.5, 25, 0, 1, 2, 0.5, 16, 'SEC_L100', 'SEC_L100'),
 ('NR_Z300', 'SEC_TUBE76', 'SEC_FL100', 0, 15, 60, 'Slotted', 1, 3, 0, 240, 0, 1, 90, 0.5, 30, 0, 1, 3, 0.5, 16, 'SEC_L100', 'SEC_L100'),
 ('SB_Z200', 'SEC_TUBE60', 'SEC_FL100', 0, 8, 60, 'Round', 1, 2, 0, 150, 0, 1, 90, 0.4, 25, 0, 1, 2, 0.4, 12, 'SEC_L80', 'SEC_L80');

-- Eaves braces by eaves-beam key and tie type: 3-6 stiffener, tie, bottom cleat and top cleat sections (keys),
-- 7 stiffener weight, 8 holes, 9 web bend distance, 10 stiffener bottom gap, 11-12 cleat thicknesses,
-- 13-14 point offsets, 15 setting-out distance, 16-17 end distances, 18 bottom hole pitch, 19-22 bolt diameters
-- (web, flange, bottom, top), 23-25 lengths (stiffener, bottom cleat, top cleat), 26 tie offset,
-- 27 packing plate section (key), 28 flange hole distance, 29 flange hole pitch, 30 packing plate end distance,
-- 31 packing plate hole diameter.
CREATE TABLE IF NOT EXISTS UK_SPT_CR_Accessories_EavesBrace (
  ID INTEGER PRIMARY KEY, KEY TEXT, TieType TEXT, StiffenerSection TEXT, TieSection TEXT, BottomCleatSection TEXT,
  TopCleatSection TEXT, StiffenerWeight REAL, NumberOfEBholes INTEGER, WebBendDistance REAL, StiffenerBottomGap REAL,
  BottomCleatThickness REAL, TopCleatThickness REAL, BottomPointOffset REAL, TopPointOffset REAL, SetoutDistance REAL,
  BottomEndDistance REAL, TopEndDistance REAL, BottomHolesPitch REAL, WebBoltsDiameter REAL, FlangeBoltsDiameter REAL,
  BottomBoltsDiameter REAL, TopBoltsDiameter REAL, StiffenerLength REAL, BottomCleatLength REAL, TopCleatLength REAL,
  TieOffset REAL, PpSection TEXT, FlangeHoleDist REAL, FlangeHolePitch REAL, PackingPlateEndDist REAL, PackingPlateHoleDia REAL);
INSERT OR REPLACE INTO UK_SPT_CR_Accessories_EavesBrace VALUES
 (1, 'NR_EB200', 'Tie', 'SEC_FL80', 'SEC_TUBE60', 'SEC_L80', 'SEC_L80', 2.4, 2, 30, 10, 6, 6, 40, 40, 300, 35, 35, 70, 12, 12, 12, 12, 180, 120, 120, 25, 'SEC_PP100', 30, 60, 25, 14),
 (2, 'NR_EB200', 'Strut', 'SEC_FL100', 'SEC_TUBE76', 'SEC_L100', 'SEC_L100', 3.1, 3, 35, 12, 8, 8, 45, 45, 350, 40, 40, 75, 16, 16, 16, 16, 200, 150, 150, 30, 'SEC_PP100', 35, 70, 30, 18);

-- Object defaults the host's database helpers give out: class type, name, value.
CREATE TABLE IF NOT EXISTS ObjectDefaults (ClassType INTEGER, Name TEXT, Value TEXT, PRIMARY KEY (ClassType, Name));
INSERT OR REPLACE INTO ObjectDefaults VALUES
 (2, 'Diameter', '16'),
 (2, 'Grade', '8.8'),
 (3, 'Thickness', '6');
