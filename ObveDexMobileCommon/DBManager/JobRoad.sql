-- The road of a job, as its design data hands it over: the job information that makes the job a road
-- job, the horizontal alignment (elements starting at element points, EM, of the Coordinate table), the
-- vertical alignment (PVI points), the design cross-sections; and the poles measured in the road
-- cross-section survey. Angles are radians, azimuths clockwise from north; distances metres.

-- One row: the job is a road job. StructureType and XSectType are the codes of the enums of those names.
CREATE TABLE IF NOT EXISTS JobInfo (
    JobInfoID INTEGER PRIMARY KEY AUTOINCREMENT,
    StructureType int NOT NULL DEFAULT 0,
    XSectType int NOT NULL DEFAULT 0
);

-- The horizontal alignment, one row per element in the order of CumulativeDist (at the element's start).
-- ElementType 0 is a straight line, 1 a circular arc of Radius (positive turning right, negative left);
-- Azimuth is the direction at the start.
CREATE TABLE IF NOT EXISTS GmElement (
    GmElementID INTEGER PRIMARY KEY AUTOINCREMENT,
    ElementType int NOT NULL,
    StartCoordID int NOT NULL REFERENCES Coordinate (CoordID),
    Azimuth float NOT NULL,
    Length float NOT NULL,
    Radius float NULL,
    CumulativeDist float NOT NULL
);

-- The vertical alignment: its PVI points, each with the length of the vertical curve round it (0: none).
CREATE TABLE IF NOT EXISTS Vertical (
    VerticalID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name nvarchar(32) NULL
);

CREATE TABLE IF NOT EXISTS PVIPnt (
    PVIPntID INTEGER PRIMARY KEY AUTOINCREMENT,
    VerticalID int NOT NULL REFERENCES Vertical (VerticalID) ON DELETE CASCADE,
    CumulativeDist float NOT NULL,
    Elevation float NOT NULL,
    VCL float NOT NULL DEFAULT 0
);

-- The design cross-sections, each at a cumulative distance, and their points: distance across from the
-- centre line (right positive), elevation, code, and LocationType 1 for the centre point.
CREATE TABLE IF NOT EXISTS XSect (
    XSectID INTEGER PRIMARY KEY AUTOINCREMENT,
    XSectType int NOT NULL DEFAULT 0,
    CumulativeDist float NOT NULL,
    Name nvarchar(32) NULL
);

CREATE TABLE IF NOT EXISTS XSectPnt (
    XSectPntID INTEGER PRIMARY KEY AUTOINCREMENT,
    XSectID int NOT NULL REFERENCES XSect (XSectID) ON DELETE CASCADE,
    Code nvarchar(32) NULL,
    CLLength float NOT NULL,
    Height float NOT NULL,
    LocationType int NOT NULL DEFAULT 0
);

-- The poles (tape offsets) from a point measured on a road cross-section: a chain in the order of PoleNo,
-- each Width across (right positive) and Height up from the end of the one before (the first from the point).
CREATE TABLE IF NOT EXISTS XRadialMeasurePole (
    XRadialMeasurePoleID INTEGER PRIMARY KEY AUTOINCREMENT,
    XRadialMeasurePntID int NOT NULL REFERENCES XRadialMeasurePnt (XRadialMeasurePntID) ON DELETE CASCADE,
    PoleNo int NOT NULL,
    Width float NOT NULL,
    Height float NOT NULL
);
