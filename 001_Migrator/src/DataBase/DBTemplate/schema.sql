-- Schema of the project store Projects.db (the template copied to the app data folder).
-- The Projects columns are the ones the pre-installer (002_Database) writes.
CREATE TABLE Projects (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PTitle TEXT,
    SourceSOLRIFENType INTEGER,
    TargetSOLRIFENType INTEGER,
    FSSourcePath TEXT,
    ServerName TEXT,
    UserName TEXT,
    LPassword TEXT,
    FilterID INTEGER NOT NULL DEFAULT 0,
    UseBrowserAuth INTEGER NOT NULL DEFAULT 0
);

-- One filter per project, linked by Projects.FilterID.
CREATE TABLE Filters (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Title TEXT,
    TransferFS2SP INTEGER NOT NULL DEFAULT 0,
    TransferSP2FS INTEGER NOT NULL DEFAULT 0
);

-- SOLRIFENType is the system whose items the condition checks (1 file system, 3 SharePoint).
CREATE TABLE FilterConditions (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    FilterID INTEGER NOT NULL,
    SOLRIFENType INTEGER NOT NULL,
    AttributeID INTEGER NOT NULL,
    ConditionID INTEGER NOT NULL,
    ConditionValue TEXT,
    CustomFieldName TEXT
);

-- Name/value pairs: LoggingLevel, LastProjectID.
CREATE TABLE Settings (
    Name TEXT PRIMARY KEY,
    Value TEXT
);
