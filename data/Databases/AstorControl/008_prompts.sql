-- 008 (EC3 joint design): texts read through AstCrtlDb.readUPS_PRP / readGUI_PRP.
-- Rule-page titles and the sheet prompt of the joint dialogs.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88136, 'Forces');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88140, 'Design settings');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88160, 'Forces, diagonal 1');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88161, 'Forces, diagonal 2');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88162, 'Forces, diagonal 3');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (88136, 'Forces');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (88140, 'Design settings');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (88160, 'Forces, diagonal 1');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (88161, 'Forces, diagonal 2');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (88162, 'Forces, diagonal 3');
-- The eRs ids (values of the host enum stand-in: kuColumnBeam = 0 ... kuTorsorsPageCaption = 5).
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (0, 'Column');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (1, 'Gusset plate');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (2, 'Second connected element');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (3, 'Settings');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (4, 'Diagonal');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (5, 'Forces');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (3, 'Settings');
INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (5, 'Forces');
-- Names of the connected elements in the report table.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (40102, 'Column');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (81385, 'Diagonal');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (87279, 'Rafter');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96842, 'Beam');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (130001, 'Supporting member');
-- Table of connected elements: title and column headings.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96834, 'Connected elements');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96835, 'Element');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96836, 'Section');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (31152, 'Height / length');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (31102, 'Width');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96837, 'Web thickness');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96838, 'Flange thickness');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96839, 'Root radius');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (14402, 'Material');
-- Table of internal forces per load case (also the headings of the forces grid).
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96843, 'Internal forces');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96844, 'Load case');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (41200, 'Bending moment M');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (41201, 'Axial force N');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (41202, 'Shear force V');
-- Table of welds.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96840, 'Welds');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96841, 'Weld');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (87826, 'Throat thickness');
-- Joint parameters heading and the conclusion chapter.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (83732, 'Joint parameters');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96847, 'CONCLUSION');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96845, 'The joint satisfies EN 1993-1-8.');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96846, 'The joint is rejected: it does not satisfy EN 1993-1-8.');
-- Settings dialog: group box, labels and the bolt thread condition choices.
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88148, 'Report');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (88150, 'Report format');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96824, 'Text report format');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (41172, 'Bolt thread condition');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (41203, 'Shear plane passes through the threaded part');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (41204, 'Shear plane passes through the unthreaded part');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96723, 'Concrete class');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (71332, 'Standard');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (81009, 'Bolts');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (95224, 'Friction class');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96829, 'Load direction');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96830, 'Slip resistance');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96831, 'Grout layer');
INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (96832, 'Display options');
