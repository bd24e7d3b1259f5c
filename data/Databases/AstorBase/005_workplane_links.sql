-- How the objects linked to a work plane follow it when it moves (AstorBase.GetWorkingPlaneLinkMethods).
CREATE TABLE IF NOT EXISTS WorkingPlaneLinkMethods (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL);
INSERT OR REPLACE INTO WorkingPlaneLinkMethods (ID, Name) VALUES
(0, 'Along the WCS Z axis'),
(1, 'In the WCS XOY plane');
