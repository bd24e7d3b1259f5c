-- 008 (joint design): steels (EN 10025-2, t <= 40 mm; strengths and modulus in N/mm2) and bolt
-- set dimensions in mm (head height k, nut height m, washer thickness h, head and nut width across flats s).
CREATE TABLE IF NOT EXISTS Materials (Name TEXT PRIMARY KEY, RunName TEXT, Fu REAL, Fy REAL, E REAL);
CREATE TABLE IF NOT EXISTS BoltDimensions (Standard TEXT, Diameter REAL, HeadHeight REAL, NutHeight REAL, WasherThickness REAL, HeadWidth REAL, NutWidth REAL, PRIMARY KEY (Standard, Diameter));
INSERT OR REPLACE INTO Materials VALUES ('S235', 'S235', 360, 235, 210000), ('S275', 'S275', 430, 275, 210000),
  ('S355', 'S355', 490, 355, 210000), ('S420', 'S420', 520, 420, 210000), ('S460', 'S460', 540, 460, 210000),
  ('S235JR', 'S235', 360, 235, 210000), ('S355J2', 'S355', 490, 355, 210000);
INSERT OR REPLACE INTO BoltDimensions VALUES ('EN 14399-4', 12, 8, 10, 3, 22, 22), ('EN 14399-4', 16, 10, 13, 4, 27, 27),
  ('EN 14399-4', 20, 13, 16, 4, 32, 32), ('EN 14399-4', 22, 14, 18, 4, 36, 36), ('EN 14399-4', 24, 15, 20, 4, 41, 41),
  ('EN 14399-4', 27, 17, 22, 5, 46, 46), ('EN 14399-4', 30, 19, 24, 5, 50, 50), ('EN 14399-4', 36, 23, 29, 6, 60, 60),
  ('EN ISO 4014', 12, 7.5, 10.8, 2.5, 18, 18), ('EN ISO 4014', 16, 10, 14.8, 3, 24, 24), ('EN ISO 4014', 20, 12.5, 18, 3, 30, 30),
  ('EN ISO 4014', 24, 15, 21.5, 4, 36, 36), ('EN ISO 4014', 30, 18.7, 25.6, 4, 46, 46), ('EN ISO 4014', 36, 22.5, 31, 5, 55, 55);
