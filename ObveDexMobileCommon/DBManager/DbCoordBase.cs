using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.DBManager
{
    /// <summary>
    /// The point types of the job's Coordinate table (its PointType column). Each type has its list in
    /// the job's CoordinateControlList.
    /// </summary>
    public static class DbPointType
    {
        /// <summary>A control point.</summary>
        public const int CP = 1;
        /// <summary>A bench mark (often a height only).</summary>
        public const int BM = 2;
        /// <summary>An element point of an alignment.</summary>
        public const int EM = 4;
        /// <summary>An intersection point (PI) of an alignment.</summary>
        public const int IP = 8;
        /// <summary>An intermediate point of an alignment.</summary>
        public const int Mid = 16;
        /// <summary>A side shot: a point measured with the instrument and recorded.</summary>
        public const int SS = 32;
        /// <summary>A calculated coordinate.</summary>
        public const int CC = 256;
    }

    /// <summary>A point of the job as its Coordinate table holds it: ID, type, name and coordinate.</summary>
    public class DbCoordBase
    {
        protected DbCoordBase(int coordID, int pointType, string pointName, Coordinate coordValue)
        {
            CoordID = coordID;
            PointType = pointType;
            PointName = pointName;
            CoordValue = coordValue;
        }

        /// <summary>The point's ID in the job.</summary>
        public int CoordID { get; private set; }

        /// <summary>The point's type: one of the DbPointType codes.</summary>
        public int PointType { get; private set; }

        public string PointName { get; private set; }

        /// <summary>N, E and Z; a bench mark may have a height only.</summary>
        public Coordinate CoordValue { get; private set; }
    }

    /// <summary>A user-defined point, a side shot or a calculated coordinate.</summary>
    public partial class DbCoordinate : DbCoordBase
    {
        public DbCoordinate(int coordID, int pointType, string pointName, Coordinate coordValue)
            : base(coordID, pointType, pointName, coordValue)
        {
        }
    }

    /// <summary>A bench mark.</summary>
    public class DbBenchMark : DbCoordBase
    {
        public DbBenchMark(int coordID, string pointName, Coordinate coordValue)
            : base(coordID, DbPointType.BM, pointName, coordValue)
        {
        }
    }

    /// <summary>A control point.</summary>
    public class DbControlPoint : DbCoordBase
    {
        public DbControlPoint(int coordID, string pointName, Coordinate coordValue)
            : base(coordID, DbPointType.CP, pointName, coordValue)
        {
        }
    }

    /// <summary>An element point of an alignment.</summary>
    public class DbElementPnt : DbCoordBase
    {
        public DbElementPnt(int coordID, string pointName, Coordinate coordValue)
            : base(coordID, DbPointType.EM, pointName, coordValue)
        {
        }
    }

    /// <summary>An intermediate point of an alignment.</summary>
    public class DbIntermediatePnt : DbCoordBase
    {
        public DbIntermediatePnt(int coordID, string pointName, Coordinate coordValue)
            : base(coordID, DbPointType.Mid, pointName, coordValue)
        {
        }
    }

    /// <summary>An intersection point (PI) of an alignment.</summary>
    public class DbPI : DbCoordBase
    {
        public DbPI(int coordID, string pointName, Coordinate coordValue)
            : base(coordID, DbPointType.IP, pointName, coordValue)
        {
        }
    }
}
