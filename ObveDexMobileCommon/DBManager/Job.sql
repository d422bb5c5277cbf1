-- Tables of a job: its points, the stations set up, the observations, the survey log and the
-- coordinate stakeout list. Read back through the SqlServerCe replacement as Int32, Double, Boolean
-- and String.

CREATE TABLE IF NOT EXISTS Coordinate (
    CoordID INTEGER PRIMARY KEY AUTOINCREMENT,
    PointName nvarchar(32) NOT NULL,
    N float NULL,
    E float NULL,
    Z float NULL,
    PointType int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Station (
    StationID INTEGER PRIMARY KEY AUTOINCREMENT,
    N float NOT NULL,
    E float NOT NULL,
    Z float NULL,
    InstrumentHeight float NOT NULL,
    BackSightAngle float NOT NULL,
    PointName nvarchar(32) NULL
);

-- The job's station setup: the Station row of the last station setup or HA 0-set, kept when the job
-- is closed; no row while the station is not set up.
CREATE TABLE IF NOT EXISTS StationSetup (
    StationID int NOT NULL REFERENCES Station (StationID) ON DELETE CASCADE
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

-- The coordinate stakeout list: one row per point of the list. SO_ID is the ID the record form gave
-- the point's recorded result, 0 while it is not recorded.
CREATE TABLE IF NOT EXISTS CoordSOInfo (
    SOInfoID INTEGER PRIMARY KEY AUTOINCREMENT,
    CoordID int NOT NULL REFERENCES Coordinate (CoordID) ON DELETE CASCADE,
    Measured bit NOT NULL DEFAULT 0,
    Recorded bit NOT NULL DEFAULT 0,
    SO_ID int NOT NULL DEFAULT 0
);

-- The cross-section sections (a road section at a cumulative distance, with its name) and the points
-- measured on them: each point is a job point with its observation (RawData); a point measured by
-- coordinates belongs to no section. CLLength is the distance across (from the centre line, or from
-- the station for a point by coordinates), Height its height.
CREATE TABLE IF NOT EXISTS XRadialMeasurePnts (
    XRadialMeasurePntsID INTEGER PRIMARY KEY AUTOINCREMENT,
    CumulativeDist float NULL,
    Name nvarchar(32) NULL
);

CREATE TABLE IF NOT EXISTS XRadialMeasurePnt (
    XRadialMeasurePntID INTEGER PRIMARY KEY AUTOINCREMENT,
    XRadialMeasurePntsID int NULL REFERENCES XRadialMeasurePnts (XRadialMeasurePntsID) ON DELETE CASCADE,
    CoordID int NOT NULL REFERENCES Coordinate (CoordID) ON DELETE CASCADE,
    CLLength float NOT NULL,
    Height float NOT NULL,
    PoleExist bit NOT NULL DEFAULT 0
);
