-- The control database: the localised prompts of the user interface (GUI_PRP) and of messages and reports (UPS_PRP).
CREATE TABLE GUI_PRP (ID INTEGER PRIMARY KEY, Text TEXT NOT NULL);
CREATE TABLE UPS_PRP (ID INTEGER PRIMARY KEY, Text TEXT NOT NULL);
