CREATE TABLE IF NOT EXISTS Projects (
    ProjectID INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectName TEXT,
    Location TEXT,
    ProjectSummary TEXT
);
CREATE TABLE IF NOT EXISTS Pipelines (
    PipelineID INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectID INTEGER,
    PipelineName TEXT,
    PipelineSummary TEXT
);
CREATE TABLE IF NOT EXISTS Records (
    RecordID INTEGER PRIMARY KEY AUTOINCREMENT,
    PipelineID INTEGER,
    TimeStart TEXT,
    TimeEnd TEXT,
    KPStart TEXT,
    KPEnd TEXT,
    Video1 TEXT,
    Video2 TEXT,
    Video3 TEXT,
    Video4 TEXT
);
CREATE TABLE IF NOT EXISTS Events (
    EventID INTEGER PRIMARY KEY AUTOINCREMENT,
    RecordID INTEGER,
    EventTime TEXT,
    Description TEXT,
    GeneralComment TEXT,
    Comment TEXT,
    KP TEXT,
    Easting TEXT,
    Northing TEXT
);
CREATE TABLE IF NOT EXISTS Data (
    DataID INTEGER PRIMARY KEY AUTOINCREMENT,
    RecordID INTEGER,
    DataTime TEXT,
    KP TEXT,
    Easting TEXT,
    Northing TEXT,
    CP TEXT
);
