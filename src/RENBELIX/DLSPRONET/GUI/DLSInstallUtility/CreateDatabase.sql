-- The tables of the DLS database, in plain SQL that both SQLite and SQL Server accept.
-- DLSInstallUtility /createdatabase creates each one the database does not have yet.
CREATE TABLE ConfigDocuments (Id INTEGER PRIMARY KEY, Data TEXT);
CREATE TABLE Devices (Id INTEGER PRIMARY KEY, Name VARCHAR(100), Active INTEGER);
