-- The manual cross-section survey (width stakes and levelling) of a job: its sections, the points
-- measured on them with their observations, and the poles (tape offsets) taken from a point.
-- The observations are in the local frame of their station (Station table): HA, VA in radians,
-- distances and heights in metres.

-- One row per section. HeightType tells how its heights are referred: 0 from its centre, or one of
-- the width-stake / bench-mark ways. The heights and widths are those known or typed in (NULL: none).
CREATE TABLE IF NOT EXISTS XMeasurePnts (
    XMeasurePntsID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name nvarchar(32) NOT NULL,
    HeightType int NOT NULL DEFAULT 0,
    HeightCenter float NULL,
    HeightInput float NULL,
    HeightRef float NULL,
    HeightBuff float NULL,
    Width float NULL,
    WidthBuff float NULL,
    WidthInput float NULL,
    EccentricDist float NULL,
    WidthType int NOT NULL DEFAULT 0
);

-- One row per observation of the survey; CoordID is the job point it hit (0: none).
CREATE TABLE IF NOT EXISTS TSRawData (
    TSRawID INTEGER PRIMARY KEY AUTOINCREMENT,
    StationID int NOT NULL DEFAULT 0,
    CoordID int NOT NULL DEFAULT 0,
    HA float NOT NULL,
    VA float NOT NULL,
    SD float NOT NULL,
    TargetHeight float NOT NULL DEFAULT 0,
    MeasureTime nvarchar(32) NULL,
    Temperature float NOT NULL DEFAULT 0,
    Pressure float NOT NULL DEFAULT 0,
    PrismConstant float NOT NULL DEFAULT 0
);

-- One row per point of a section: the backsight of each set-up (BackSight 1, ParentID the point it
-- stands on, NULL for the section's start), bench marks and the points measured forward. PointType,
-- TPNumber and LeftSide are the codes of the survey; MsrState 0 is an instrument on the section.
CREATE TABLE IF NOT EXISTS XMeasurePnt (
    XMeasurePntID INTEGER PRIMARY KEY AUTOINCREMENT,
    XMeasurePntsID int NOT NULL REFERENCES XMeasurePnts (XMeasurePntsID) ON DELETE CASCADE,
    ParentID int NULL,
    TSRawID int NOT NULL REFERENCES TSRawData (TSRawID),
    BackSight bit NOT NULL DEFAULT 0,
    StakeLen float NULL,
    PointType int NOT NULL,
    TPNumber int NOT NULL DEFAULT -1,
    NoSortFlag bit NOT NULL DEFAULT 0,
    LeftSide int NOT NULL DEFAULT -1,
    MsrState int NOT NULL DEFAULT 0
);

-- The poles taken from a point, in order: each offset across (OffsetW) and up (OffsetH) from the end
-- of the one before.
CREATE TABLE IF NOT EXISTS XMeasureTapeOffset (
    XMeasureTapeOffsetID INTEGER PRIMARY KEY AUTOINCREMENT,
    XMeasurePntID int NOT NULL REFERENCES XMeasurePnt (XMeasurePntID) ON DELETE CASCADE,
    OffsetW float NOT NULL,
    OffsetH float NOT NULL
);
