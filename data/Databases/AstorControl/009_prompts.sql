-- 009 (rule-joint base classes): messages of the validators and rule checks, pick prompts, and the rules' titles.
INSERT OR REPLACE INTO GUI_PRP (ID, Text) VALUES
 (20098, 'The value is not in the table.'),
 (83033, 'Select the first purlin'),
 (83034, 'Select the second purlin'),
 (83035, 'Select the existing struts, or none'),
 (83251, 'The value must be a number.'),
 (83252, 'The value must not be negative.'),
 (83253, 'The value must be greater than zero.'),
 (83301, 'Selection cancelled.'),
 (83302, 'Nothing was selected.'),
 (83303, 'The selection timed out.'),
 (83305, 'Unknown keyword.'),
 (83306, 'The selected object is not of the required kind.'),
 (83526, 'Select the first rafter'),
 (83527, 'Select the second rafter'),
 (83550, 'Section {0} is not listed in the cold-rolled accessories table for this manufacturer.'),
 (83551, 'The members do not all have the same height.'),
 (83552, 'The members do not all face the same way.'),
 (83553, 'The members are not all parallel.'),
 (83554, 'The members do not lie in one plane.'),
 (83566, 'These members do not match the first one: ');
INSERT OR REPLACE INTO UPS_PRP (ID, Text) VALUES
 (90091, 'Roof anti-sag system'),
 (90092, 'Roof apex tie'),
 (90093, 'Side rail anti-sag system'),
 (90094, 'Vertical cladding rails at column');
