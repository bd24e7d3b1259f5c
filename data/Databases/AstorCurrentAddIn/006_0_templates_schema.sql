-- 006 (list generator): the list-template store of this database: categories, report types, templates and their XML.
CREATE TABLE IF NOT EXISTS ReportCategories ([Key] INTEGER PRIMARY KEY, RunName TEXT);
CREATE TABLE IF NOT EXISTS ReportType ([Key] INTEGER PRIMARY KEY, RunName TEXT, Category INTEGER);
CREATE TABLE IF NOT EXISTS ReportTemplates ([Key] INTEGER PRIMARY KEY, RunName TEXT, Type INTEGER, Data INTEGER, ReportHeader INTEGER, PageFooter INTEGER, ReportFooter INTEGER, Xml INTEGER, AvailableInQDM INTEGER, ExamplePicture TEXT, HelpText TEXT);
CREATE TABLE IF NOT EXISTS ReportTemplateDefinition ([Key] INTEGER PRIMARY KEY, Xml TEXT);
INSERT OR REPLACE INTO ReportCategories ([Key], RunName) VALUES (1, 'Lists');
INSERT OR REPLACE INTO ReportCategories ([Key], RunName) VALUES (2, 'DSTV');
INSERT OR REPLACE INTO ReportCategories ([Key], RunName) VALUES (3, 'Drawing lists');
INSERT OR REPLACE INTO ReportCategories ([Key], RunName) VALUES (4, 'Derived documents');
CREATE TABLE IF NOT EXISTS TemplateMapping ([Key] INTEGER PRIMARY KEY, RunName TEXT, Kernel TEXT, [Values] TEXT);
