-- Tables of a job: its points, the stations set up, the observations and the survey log.
-- Read back through the SqlServerCe replacement as Int32, Double and String.

CREATE TABLE IF NOT EXISTS Coordinate (
    CoordID INTEGER PRIMARY KEY AUTOINCREMENT,
    PointName nvarchar(32) NOT NULL,
    N float NOT NULL,
    E float NOT NULL,
    Z float NULL
);

CREATE TABLE IF NOT EXISTS Station (
    StationID INTEGER PRIMARY KEY AUTOINCREMENT,
    N float NOT NULL,
    E float NOT NULL,
    Z float NULL,
    InstrumentHeight float NOT NULL,
    BackSightAngle float NOT NULL
);

CREATE TABLE IF NOT EXISTS RawData (
    RawID INTEGER PRIMARY KEY AUTOINCREMENT,
    CoordID int NOT NULL REFERENCES Coordinate (CoordID) ON DELETE CASCADE,
    HA float NOT NULL,
    VA float NOT NULL,
    SD float NOT NULL
);

CREATE TABLE IF NOT EXISTS LogRecord (
    LogID INTEGER PRIMARY KEY AUTOINCREMENT,
    LogTime nvarchar(32) NOT NULL,
    Kind nvarchar(32) NOT NULL,
    [Text] nvarchar(1000) NOT NULL
);
