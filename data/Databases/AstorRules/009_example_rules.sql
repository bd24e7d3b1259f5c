-- 009 (rule-joint base classes): the defaults tables of the example rules in examples/Host. Each has one row
-- whose first column is 'Default'; the other columns are named as the rule's properties.
CREATE TABLE IF NOT EXISTS EX_RoofAntiSag_Defaults (
  Id TEXT PRIMARY KEY, RoofSystemType TEXT, SettingOut1 REAL, SettingOut2 REAL, SettingOut3 REAL, RoofCondition TEXT,
  CantileverPurlinRestraintOffset REAL, BoltsType TEXT, BoltsGrade TEXT, BoltsAssembly TEXT, BoltsCoating TEXT,
  BoltsModelRoleName TEXT, UpperWeldSize REAL, LowerWeldSize REAL, WeldLocation TEXT, TieType TEXT);
INSERT OR REPLACE INTO EX_RoofAntiSag_Defaults VALUES
 ('Default', 'ThirdSpan', 1500, 1500, 1500, 'Standard', 150, 'SET', '8.8', 'Standard', 'HDG', 'Purlin bolt', 5, 5, 'Site', 'Tie');

CREATE TABLE IF NOT EXISTS EX_RoofApexTie_Defaults (
  Id TEXT PRIMARY KEY, ApexSystemType TEXT, SettingOut1 REAL, SettingOut2 REAL, RoofCladdingType TEXT, LotOrPhase TEXT,
  BoltsType TEXT, BoltsGrade TEXT, BoltsModelRoleName TEXT);
INSERT OR REPLACE INTO EX_RoofApexTie_Defaults VALUES
 ('Default', 'MidSpan', 1200, 0, 'Restrained', 'Phase 1', 'SET', '8.8', 'Apex bolt');

CREATE TABLE IF NOT EXISTS EX_SideAntiSag_Defaults (
  Id TEXT PRIMARY KEY, SideRailSystemType TEXT, SettingOut1 REAL, SettingOut2 REAL, SettingOut3 REAL);
INSERT OR REPLACE INTO EX_SideAntiSag_Defaults VALUES
 ('Default', 'ThirdSpan', 1500, 1200, 900);

CREATE TABLE IF NOT EXISTS EX_VCRAtColumn_Defaults (
  Id TEXT PRIMARY KEY, CleatGap REAL, CleatSection TEXT);
INSERT OR REPLACE INTO EX_VCRAtColumn_Defaults VALUES
 ('Default', 10, 'SEC_L100');
