-- Tables of the background drawings (DXF imports) of a job, in SQLite's form.
-- int, float, bit and nvarchar come back as Int32, Double, Boolean and String through the
-- SqlServerCe replacement; an identity column is INTEGER PRIMARY KEY AUTOINCREMENT (numbered from 1,
-- numbers never reused) and comes back as Int32 too. Only the Z columns may be NULL.
-- Deleting a drawing deletes its layers, their entities and the entities' details with it.

CREATE TABLE IF NOT EXISTS BgiManager (
    BgiID INTEGER PRIMARY KEY AUTOINCREMENT,
    Title nvarchar(255) NOT NULL,
    Visible bit NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiLayer (
    LayerID INTEGER PRIMARY KEY AUTOINCREMENT,
    BgiID int NOT NULL REFERENCES BgiManager (BgiID) ON DELETE CASCADE,
    LayerName nvarchar(32) NOT NULL,
    ColorCode int NOT NULL,
    LineStyle int NOT NULL,
    Visible bit NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiEntity (
    EntityID INTEGER PRIMARY KEY AUTOINCREMENT,
    LayerID int NOT NULL REFERENCES BgiLayer (LayerID) ON DELETE CASCADE,
    BgiID int NOT NULL,
    EOrder int NOT NULL,
    EntityType int NOT NULL,
    ColorCode int NOT NULL,
    LineStyle int NOT NULL,
    SourceType int NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiEntityPoint (
    EntityID int NOT NULL PRIMARY KEY REFERENCES BgiEntity (EntityID) ON DELETE CASCADE,
    N float NOT NULL,
    E float NOT NULL,
    Z float NULL
);

CREATE TABLE IF NOT EXISTS BgiEntityCircle (
    EntityID int NOT NULL PRIMARY KEY REFERENCES BgiEntity (EntityID) ON DELETE CASCADE,
    CenterN float NOT NULL,
    CenterE float NOT NULL,
    CenterZ float NULL,
    Radius float NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiEntityLine (
    EntityID int NOT NULL PRIMARY KEY REFERENCES BgiEntity (EntityID) ON DELETE CASCADE,
    N1 float NOT NULL,
    E1 float NOT NULL,
    Z1 float NULL,
    N2 float NOT NULL,
    E2 float NOT NULL,
    Z2 float NULL,
    Bulge float NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiEntityText (
    EntityID int NOT NULL PRIMARY KEY REFERENCES BgiEntity (EntityID) ON DELETE CASCADE,
    N float NOT NULL,
    E float NOT NULL,
    Z float NULL,
    Height float NOT NULL,
    Anchor int NOT NULL,
    Rotation float NOT NULL,
    [Text] nvarchar(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiEntityPolyline (
    EntityID int NOT NULL PRIMARY KEY REFERENCES BgiEntity (EntityID) ON DELETE CASCADE,
    Closed bit NOT NULL
);

CREATE TABLE IF NOT EXISTS BgiPolylineVertex (
    EntityID int NOT NULL REFERENCES BgiEntity (EntityID) ON DELETE CASCADE,
    VOrder int NOT NULL,
    N float NOT NULL,
    E float NOT NULL,
    Z float NULL,
    Bulge float NOT NULL,
    PRIMARY KEY (EntityID, VOrder)
);
