-- 006 (list generator): the saw-cut pictures by the signs of the end-cut angles and the profile class ('#' for any).
CREATE TABLE IF NOT EXISTS SawCutBitmaps (AngleSign1 INTEGER, AngleSign2 INTEGER, ProfileTypeClass TEXT, WebFileName TEXT, FlangeFileName TEXT);
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (-1, -1, '#', 'SawCut_0_0_web.bmp', 'SawCut_0_0_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (-1, 0, '#', 'SawCut_0_1_web.bmp', 'SawCut_0_1_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (-1, 1, '#', 'SawCut_0_2_web.bmp', 'SawCut_0_2_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (0, -1, '#', 'SawCut_1_0_web.bmp', 'SawCut_1_0_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (0, 0, '#', 'SawCut_1_1_web.bmp', 'SawCut_1_1_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (0, 1, '#', 'SawCut_1_2_web.bmp', 'SawCut_1_2_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (1, -1, '#', 'SawCut_2_0_web.bmp', 'SawCut_2_0_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (1, 0, '#', 'SawCut_2_1_web.bmp', 'SawCut_2_1_flange.bmp');
INSERT INTO SawCutBitmaps (AngleSign1, AngleSign2, ProfileTypeClass, WebFileName, FlangeFileName) VALUES (1, 1, '#', 'SawCut_2_2_web.bmp', 'SawCut_2_2_flange.bmp');
