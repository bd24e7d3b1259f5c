-- 007 (report library): the texts DocumentReport reads into every report, and the RTF report's language.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (89199, 'Failed verifications:');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96823, 'All verifications are satisfied.');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (31111, 'Status');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96833, 'Work ratio');
-- The language id of the RTF report (1033: English, United States).
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (22912, '1033');
