-- 008 (joint design): the choices of the design settings page, in the order of their stored values (ID).
CREATE TABLE IF NOT EXISTS RULE_JDDisplayOptions (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JDFormatRaport (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JDBoltsOption (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JDFrictionClass (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JDLoadDirection (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JSlipResistant (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JDGroutLayer (ID INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS RULE_JDExposedOption (ID INTEGER PRIMARY KEY, Text TEXT);
INSERT OR REPLACE INTO RULE_JDDisplayOptions VALUES (0, 'Detailed'), (1, 'Simplified'), (2, 'Detailed for failed checks only'), (3, 'None'), (4, 'For all load cases');
INSERT OR REPLACE INTO RULE_JDFormatRaport VALUES (0, 'RTF'), (1, 'HTML');
INSERT OR REPLACE INTO RULE_JDBoltsOption VALUES (0, 'Not preloaded'), (1, 'Preloaded');
INSERT OR REPLACE INTO RULE_JDFrictionClass VALUES (0, 'Class A (mu = 0.5)'), (1, 'Class B (mu = 0.4)'), (2, 'Class C (mu = 0.3)'), (3, 'Class D (mu = 0.2)');
INSERT OR REPLACE INTO RULE_JDLoadDirection VALUES (0, 'Parallel with the web'), (1, 'Parallel with the flange');
INSERT OR REPLACE INTO RULE_JSlipResistant VALUES (0, 'Serviceability limit state'), (1, 'Ultimate limit state');
INSERT OR REPLACE INTO RULE_JDGroutLayer VALUES (0, 'Cement mortar with aggregate'), (1, 'Fine grout');
INSERT OR REPLACE INTO RULE_JDExposedOption VALUES (0, 'Exposed'), (1, 'Not exposed');
