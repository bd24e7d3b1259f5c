-- 006 (list generator): the report types and list templates of this database.
INSERT OR REPLACE INTO ReportType ([Key], RunName, Category) VALUES (1, 'Parts list', 1);
INSERT OR REPLACE INTO ReportType ([Key], RunName, Category) VALUES (2, 'DSTV list', 2);
